/*
 * Hero projectile that follows the attack's declining parabola locus, checks space contacts with
 * the B string set and deals no contact damage. Before deletion it spawns a HeroAreaBullet at its
 * current position, built from this bullet's config.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class HeroParabolaBullet : HeroAttackBullet
    {
        protected override void createExtraParts()
        {
            base.createExtraParts();
            triggerLocus(attackInstance.locusConfig, LocusType.DecliningParabolaLocus);
            _checkContactSpaceStrings = DataUtils.bulletCheckContactSpaceBStrings;

            string track = DictionaryConvert.stringValue(_config, "track");

            if (track != null)
            {
                sa.setAnimationForTrack(0, track, DictionaryConvert.boolValue(_config, "loop"));
            }
        }

        protected override void presolveDelete()
        {
            base.presolveDelete();
            Dictionary<string, object> config = DictionaryConvert.copy(_config);
            // The area bullet reads its radius and other settings from this config, with point set
            // to where this bullet ended.
            config["point"] = position;
            baseNode.unitMgr.prepareCreateUnit(UnitGroup.Bullet, "HeroAreaBullet", config);
        }

        /// <summary>
        /// Left empty so that only the spawned area bullet deals damage.
        /// </summary>
        public override void triggerTargetDamageByContact(Unit unit, Contact contact)
        {
            //do nothing
        }
    }
}
