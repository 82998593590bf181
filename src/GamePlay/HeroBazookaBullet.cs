/*
 * Hero rocket that travels along the attack's line locus and deals no damage on contact. When it
 * is about to be deleted, it spawns a HeroAreaBullet at its current position, and that bullet
 * carries the damage.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class HeroBazookaBullet : HeroAttackBullet
    {
        protected override void createExtraParts()
        {
            base.createExtraParts();
            triggerLocus(attackInstance.locusConfig, LocusType.Line);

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
            // The area bullet gets this bullet's config settings plus the point where this bullet
            // ended.
            config["point"] = position;
            baseNode.unitMgr.prepareCreateUnit(UnitGroup.Bullet, "HeroAreaBullet", config);
        }

        /// <summary>
        /// Left empty so that direct hits from the rocket deal no damage.
        /// </summary>
        public override void triggerTargetDamageByContact(Unit unit, Contact contact)
        {
            //do nothing
        }
    }
}
