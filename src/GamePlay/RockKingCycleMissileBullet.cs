/*
 * A boss missile that starts one collision radius out from its spawn point and circles it on a
 * CircleLine locus. It plays one of several random "ammo" animations, on a skeleton chosen by the
 * boss's rage state. Bullets in one group share associatedUnits, and contact damage is held back
 * once any other member is waiting for deletion.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class RockKingCycleMissileBullet : BossBullet
    {
        #region OVERRIDE
        protected override void OnDestory()
        {
            // Drops the group list reference before base teardown; deleteExtraParts does the same.
            associatedUnits = null;
            base.OnDestory();
        }
        #endregion
//---------------------- PROTECTED ------------------------/

        protected override void prepareCreate()
        {//override
            base.prepareCreate();
            float targetRadian = DictionaryConvert.floatValue(_config, "targetRadian");
            // Horizontal facing comes from the sign of the target direction's cosine, so a
            // targetRadian of π gives -1 and 0 gives 1.
            _scaleX = (Mathf.Cos(targetRadian) > 0) ? 1 : -1;
            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = (((Boss)sourceUnit).isRage) ? "eft_ammo_147" : "eft_ammo_2";
            // The animation name is "ammo" followed by the random index plus one; createNode plays
            // it on track 0.
            int index = IntConvert.toWDRandomIndex(4) + 1;
            _animeName = "ammo" + index;
        }


        protected override void createNode()
        {//override
            base.createNode();
            sa.setAnimationForTrack(0, _animeName, loop:true);
        }

        protected override void createExtraParts()
        {//override
            base.createExtraParts();
            // 添加碰撞核
            BulletCollisionBoxObject collisionBox = (BulletCollisionBoxObject)_config["collisionBox"];
            // The absolute collision box x serves as the orbit radius.
            _radius = Mathf.Abs(collisionBox.x);
            // 需要矫正角度
            _fixAngleType = FixAngleType.Sprite;
            // 添加轨迹
            float startRadian = DictionaryConvert.floatValue(_config, "startRadian");
            Vector3 position = this.position;
            float dx = _radius * Mathf.Cos(startRadian);
            float dy = _radius * Mathf.Sin(startRadian);
            // Moves the bullet out along startRadian by the radius, converted with
            // FloatConvert.toMP; for example, radius 50 and startRadian 0 give dx 50 and dy 0, a
            // shift along x only.
            this.position = new Vector3(position.x + FloatConvert.toMP(dx), position.y + FloatConvert.toMP(dy));
            Dictionary<string, object> locusConfig = DictionaryConvert.copy(_config);
            // The centre is relative to the moved bullet, so (-dx, -dy) points back at the
            // original spawn point.
            locusConfig["center"] = new Dictionary<string, object> { { "x", -dx }, { "y", -dy } };
            locusConfig["angle"] = FloatConvert.toAngle(DictionaryConvert.floatValue(_config, "targetRadian"));
            triggerLocus(locusConfig, LocusType.CircleLine);
        }

        protected override void deleteExtraParts()
        {
            associatedUnits = null;
            base.deleteExtraParts();
        }

        public override void triggerTargetDamageByContact(Unit unit, Contact contact)
        {
            bool needTrigger = true;
            // Any other unit in the list that is waiting for deletion cancels this hit; the
            // bullet's own entry is skipped.
            foreach (Unit aUnit in associatedUnits)
            {
                if (aUnit == this) continue;
                if (aUnit.waitingDelete)
                {
                    needTrigger = false;
                }
            }
            if (!needTrigger) return;
            base.triggerTargetDamageByContact(unit, contact);
        }
//---------------------- DATA ------------------------/

        private float _scaleX;
        private float _radius;
        private string _animeName;
        public List<Unit> associatedUnits;
    }
}
