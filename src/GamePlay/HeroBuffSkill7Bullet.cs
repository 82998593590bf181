/*
 * Buff card bullet that flies along a straight locus with a particle display attached. If it
 * touched a unit, it spawns a HeroBuffSkill7BombBullet at its own position when it is deleted.
 * Contact only sets a flag. The bomb gets this bullet's config entries, such as radius and
 * effectTime, with point, source, parent and skill id overwritten.
 */
using System.Collections.Generic;
using GamePlay;
using Spine;
using UnityEngine;

namespace GamePlay
{
    public class HeroBuffSkill7Bullet : HeroBuffBullet
    {
        private bool _prepareCreate;

        public HeroBuffSkill7Bullet()
        {
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = "eft_buffcard_3";
            _deleteAnimeType = BulletDeleteAnimeType.None;
            _needUpdateFixture = true;
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            triggerLocus(_config, LocusType.Line);
            sa.setAnimationForTrack(0, "buffcard1", false);

            var data = new Dictionary<string, object>();
            data["bone"] = "root";
            data["name"] = "Particle13";

            triggerSkillInterval("ParticleDisplay", CommonDefine.Display, false, data);
        }

        protected override void presolveDelete()
        {
            if (_prepareCreate)
            {
                // Only bullets that touched something leave a bomb; a bullet that expires
                // untouched is deleted without one.
                triggerBomb();
            }
            base.presolveDelete();
        }

        public override void triggerTargetDamageByContact(Unit unit, Contact contact)
        {
            // The base method is not called, so contact applies no damage here; it only arms the
            // bomb for deletion.
            _prepareCreate = true;
        }

        private void triggerBomb()
        {
            var config = DictionaryConvert.copy(_config);
            config["point"] = position;
            config["sourceUnit"] = sourceUnit;
            config["parent"] = ShowTag.BattleForeSkeletonNode;
            config["skillId"] = skillId;
            // The bomb is created by type name in the bullet group, so the string must match the
            // bomb class.
            unitMgr.createUnit(UnitGroup.Bullet, "HeroBuffSkill7BombBullet", config);
        }
    }
}
