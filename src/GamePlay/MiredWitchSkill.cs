/*
 * Shared base for the witch skills: it starts in Stay, switches to Over when the round stops, and
 * handles the danceShot bullet key. status is virtual, so subclasses can add entry work to each
 * state after this setter stores the value. createDanceShot fires a ring of bullets from a shoot
 * bone, links the bullets to each other, plays a muzzle effect and triggers a weapon display
 * effect on the boss.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

namespace GamePlay
{
    public class MiredWitchSkill : StageCounter
    {
        protected float _currentDelay;
        protected float _delay;
        protected MiredWitchStatus _status;

        protected virtual MiredWitchStatus status
        {
            get { return _status; }
            set { _status = value; }
        }
        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            status = MiredWitchStatus.Stay;
        }

        public override void roundStop(RoundObject roundObject)
        {
            status = MiredWitchStatus.Over;
        }
        public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
        {
            if (key == "danceShot")
            {
                createDanceShot(bulletObj);
            }
        }

        void createDanceShot(Dictionary<string, object> bulletObj)
        {
            Boss boss = unit as Boss;
            Dictionary<string, object> parameters = bulletObj.copy();

            parameters["nodeFixAngle"] = 0;
            parameters["bodyFixRadian"] = 0;
            parameters["collisionBox"] = DataUtils.bulletNormalCollisionBox;

            updateBulletProperty(parameters, "danceShot");

            int count = parameters.intValue("count", 0);
            // Spreads count bullets evenly around a circle; with count 4, delta is PI/2 and the
            // start radians are PI/2, PI, 3PI/2 and 2PI. With count 0 the loop creates nothing.
            float delta = FC.PI * 2 / count;
            // The bone is named from the shoot parameter, so the default gives shoot4.
            int shoot = parameters.intValue("shoot", 4);
            string boneName = "shoot" + shoot;

            // The presence of a circles entry, whatever its value, picks the dance bullet class.
            string bulletKey = parameters.ContainsKey("circles") ? "MiredWitchDanceBullet" : "MiredWitchRotationBullet";
            Vector3 point = boss.sa.getBonePosition(boss.baseNode, boneName);
            List<MiredWitchBullet> bullets = new List<MiredWitchBullet>();
            for (int i = 0; i < count; i++)
            {
                float radian = delta * i + FC.PI * 0.5f;
                // The same parameters dictionary goes to every createUnit call, with startRadian
                // rewritten on each pass.
                parameters["startRadian"] = radian;
                parameters["point"] = point;
                // Points toward 0 when the boss node faces positive x and toward PI when it is
                // mirrored.
                parameters["targetRadian"] = boss.node.scaleX > 0 ? 0 : FC.PI;

                Unit bulletUnit = boss.unitMgr.createUnit(UnitGroup.Bullet, bulletKey, parameters);
                bullets.Add(bulletUnit as MiredWitchBullet);
            }
            foreach (var item in bullets)
            {
                // Each bullet in the volley gets the same list, which holds every member of that
                // volley.
                item.associatedUnits = bullets;
            }

            SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_ammo_77");
            // Drawn on the boss's parent one z above the boss, and mirrored with the boss's
            // scaleX.
            boss.node.parent.addChild(sa, boss.node.zOrder + 1);
            sa.position = point;
            sa.scaleX = boss.node.scaleX;

            sa.runRemoveActionByAnimation("ammo3");

            Dictionary<string, object> triggerParameters = new Dictionary<string, object>();
            triggerParameters["boneName"] = "weapon";
            triggerParameters["animeName"] = "boss8";
            triggerParameters["eftName"] = "eft_boss_10";
            triggerParameters["needUpdatePosition"] = true;
            triggerParameters["loop"] = false;

            TriggerSkillParamsObject paramsObj = new TriggerSkillParamsObject();
            paramsObj.parameters = triggerParameters;
            paramsObj.className = "MiredWitchBulletEffectDisplay";
            paramsObj.tag = CommonDefine.Display;

            boss.triggerSkillInterval(paramsObj);
        }
    }
}
