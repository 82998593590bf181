/*
 * Hero bullet that flies along the attack's line locus, with an optional config animation, and
 * picks a random delete effect from deleteAnimate. It marks itself for deletion when it reaches
 * the locus target.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class HeroLineBullet : HeroAttackBullet
    {
        protected override void createExtraParts()
        {
            base.createExtraParts();
            List<object> deleteAnimateList = DictionaryConvert.listValue(_config, "deleteAnimate");

            if (deleteAnimateList != null && deleteAnimateList.Count > 0)
            {
                // Example: with three entries, the index is drawn from a count of 3 and selects
                // one entry for this bullet.
                int objId = deleteAnimateList.Count.toWDRandomIndex();
                _deleteAnimeString = ObjectConvert.toString(deleteAnimateList[objId]);
            }

            triggerLocus(attackInstance.locusConfig, LocusType.Line);

            string track = DictionaryConvert.stringValue(_config, "track");

            if (track != null)
            {
                sa.setAnimationForTrack(0, track, DictionaryConvert.boolValue(_config, "loop"));
            }
        }

        /// <summary>
        /// Arriving ends the bullet no matter which skill reports it.
        /// </summary>
        public override void arriveTarget(Skill skill)
        {
            deleteLater = true;
        }
    }
}
