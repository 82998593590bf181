/*
 * Healing orb for a boss. It follows its own source unit with a DirectFollow locus at speed 8 and
 * zero target offset. On arrival it cures the source by the config cure amount, plays a sound and
 * deletes itself. If the source unit is being deleted first, the orb is removed without healing.
 */
using UnityEngine;

namespace GamePlay
{
  public class PomponCureBullet : BossBullet 
  {



        public PomponCureBullet()
        {
            

        }

        protected override void prepareCreate()
        {



            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = "Boss2103";
            _fixAngleType = FixAngleType.None;
            _deleteAnimeType = BulletDeleteAnimeType.None;
            _checkContactSpaceStrings = null;
        }

        protected override void createNode()
        {


            base.createNode();
            string[] arr = { "heti1", "heti2" };
            sa.runSeriesAnimation(arr);
        }
        protected override void createExtraParts()
        {



            base.createExtraParts();
            // These keys must be in _config before triggerLocus reads it on the next line.
            _config["speed"] = 8;
            _config["targetUnit"] = sourceUnit;
            _config["targetVecRate"] = Vector3.zero;

            triggerLocus(_config, LocusType.DirectFollow);
        }

        public override void update(float dt)
        {


            base.update(dt);

            if (sourceUnit.waitingDelete)
            {
                deleteLater = true;
            }
        }

        public override void arriveTarget(Skill skill)
        {


            sourceUnit.cure(DictionaryConvert.intValue(_config, "cure"));
            soundManager.addSound("BossCounterArcherRecovery");
            deleteLater = true;
        }

  }

}
