/*
 * Base for Ninja skills that styles their kunai bullets, plays a throw sound per volley and
 * handles the circleRound bullet key. startWithUnit registers for UnitFinishSkillNotification, and
 * stop removes that registration before the base stop. In between, a finish message from this
 * skill's unit sets _normalOver whatever the state. Aimed and circle-round bullets start at the
 * bone given by getBonePointByOtherConfig and aim at the current enemy's damageCenter.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

namespace GamePlay
{
    public class NinjaSkill : StageCounter
    {
        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            noticeCenter.Register("UnitFinishSkillNotification", this, (msg) =>
                {
                    finishSkill(msg);
                });
        }

        public override void stop()
        {
            noticeCenter.RemoveRegister("UnitFinishSkillNotification", this, null);
            base.stop();
        }

        public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
        {
            if (key == "circleRound")
            {
                createCircleRoundBullet(bulletObj);
            }
        }

        public override void updateShotBulletProperty(Dictionary<string, object> parameters)
        {
            parameters["nodeFixAngle"] = 0;
            parameters["bodyFixRadian"] = 0;

            // Rage switches the bullet spine between two effect keys; the shot and aim property
            // setters apply the same values.
            parameters["spineKey"] = (unit as Boss).isRage ? "eft_ammo_168" : "eft_ammo_76";
            parameters["track"] = "ammo1";
            parameters["loop"] = true;
        }
        public override void updateAimBulletProperty(Dictionary<string, object> parameters)
        {
            parameters["nodeFixAngle"] = 0;
            parameters["bodyFixRadian"] = 0;

            parameters["spineKey"] = (unit as Boss).isRage ? "eft_ammo_168" : "eft_ammo_76";
            parameters["track"] = "ammo1";
            parameters["loop"] = true;
        }

        public override void createShotBullet(Dictionary<string, object> bulletObj)
        {
            base.createShotBullet(bulletObj);
            List<object> angles = bulletObj.listValue("angle", null);
            // More than two angles in the volley picks the second kunai sound; otherwise the first
            // plays.
            if (angles.Count > 2)
            {
                soundManager.addSound("BossCounterCatKunai2");
            }
            else
            {
                soundManager.addSound("BossCounterCatKunai1");
            }
        }
        public override void createAimBullet(Dictionary<string, object> bulletObj)
        {
            Boss boss = unit as Boss;
            Vector3 bonePoint = getBonePointByOtherConfig();
            Unit enemy = boss.getCurrentEnemy();
            float baseRadian = Vector3Convert.radian(bonePoint, enemy.damageCenter, 0);
            float angle = FloatConvert.toRadian(bulletObj.floatValue("angle", 0));
            // At least one bullet is fired, even when count is missing or zero.
            int count = Mathf.Max(bulletObj.intValue("count", 0), 1);
            for (int i = 0; i < count; i++)
            {
                Dictionary<string, object> parameters = bulletObj.copy();
                parameters["point"] = bonePoint;

                updateBulletProperty(parameters, "aim");
                // Fans the bullets symmetrically around the enemy direction: with count 3 and a 10
                // degree step, the targets are base - 10, base and base + 10 degrees, in radians.
                // It is assigned after updateBulletProperty, so this value is the one createUnit
                // receives.
                parameters["targetRadian"] = baseRadian - angle * (count - 1) * 0.5f + i * angle;
                
                // className is set before updateAimBulletProperty and then read back to choose the
                // unit class.
                parameters["className"] = "BossMissileSkeletonBullet";
                updateAimBulletProperty(parameters);

                unitMgr.createUnit(UnitGroup.Bullet, parameters.stringValue("className"), parameters);
            }

            if (count > 2)
            {
                soundManager.addSound("BossCounterCatKunai2");
            }
            else
            {
                soundManager.addSound("BossCounterCatKunai1");
            }
        }

        void createCircleRoundBullet(Dictionary<string, object> bulletObj)
        {
            Boss boss = unit as Boss;
            Vector3 bonePoint = getBonePointByOtherConfig();

            Dictionary<string, object> parameters = bulletObj.copy();
            parameters["point"] = bonePoint;

            updateBulletProperty(parameters, "cycleRound");
            Unit enemy = boss.getCurrentEnemy();
            float radian = Vector3Convert.radian(bonePoint, enemy.damageCenter, 0);
            parameters["targetRadian"] = radian;

            parameters["className"] = "NinjaCircleRoundBullet";
            unitMgr.createUnit(UnitGroup.Bullet, parameters.stringValue("className"), parameters);
        }

        void finishSkill(QuavoLin.NotificationCenter.NotificationMessage msg)
        {
            // Finish notifications from any other unit are ignored, because every registered skill
            // listens to the same notification name.
            if (msg.Source as Unit != unit) 
                return;

            _normalOver = true;
        }
    }
}
