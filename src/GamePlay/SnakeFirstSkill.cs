/*
 * Makes a snake boss cross the room once per entry of the config "location" list, in order, firing
 * shot bullets during each crossing. Stay places the body at the location, starts a straight-line
 * locus at its angle and starts the round for that index. A contact with the space collider on the
 * side the snake is heading toward switches to Out. In Out, once the boss is outside the leave
 * box, the locus is removed and the next location starts, or the skill finishes after the last
 * one.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Object = System.Object;

namespace GamePlay
{
    public class SnakeFirstSkill : SnakeSkill
    {
        private int _currentCount;
        private int _count;
        /// <summary>
        /// Name of the space collider whose contact ends Stay, chosen from the direction of travel.
        /// </summary>
        private string _spaceUserData;

        private SnakeFirstSkillStatus _status;

        private SnakeFirstSkillStatus status
        {
            get { return this._status; }
            set
            {
                this._status = value;
                if (this._status == SnakeFirstSkillStatus.Stay)
                {
                    // _currentCount serves both as the index into "location" and as the round
                    // index passed to start.
                    Dictionary<String, Object> location = ListConvert.dictionaryValue(DictionaryConvert.listValue(this._config, "location"), this._currentCount);
                    Vector3 point = this.unit.getRoomLocationVec(location, false);
                    this.unit.setBodyPosition(point);
                    ((SnakeBoss)this.unit).resetPosition();
                    float angle = DictionaryConvert.floatValue(location, "angle");
                    float radian = FloatConvert.toRadian(angle);
                    Dictionary<String, Object> param = DictionaryConvert.copy(location);
                    param["targetRadian"] = radian;
                    param["continuousUpdate"] = true;
                    this.unit.triggerFixNextFuncLocus(param, LocusType.Line, false, "Locus", false, false);
                    float sin = Mathf.Sin(radian);
                    // A positive sine selects Lowercase.Top and anything else Lowercase.Bottom:
                    // angle 90 gives sine 1 and Top, while angle 0 or -90 gives Bottom.
                    this._spaceUserData = sin > 0f ? Lowercase.Top : Lowercase.Bottom;
                    this._roundObject.start(this._currentCount);
                }
            }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            // The number of crossings equals the number of configured locations.
            this._count = ((List<Object>)DictionaryConvert.listValue(parameters, "location")).Count;
            this._currentCount = 0;
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            this.status = SnakeFirstSkillStatus.Stay;
        }

        public override void update(float dt)
        {
            base.update(dt);
            this._roundObject.update(dt);
            if (_status == SnakeFirstSkillStatus.Out)
            {
                Boss boss = this.unit as Boss;
                bool insideLeaveBox = boss.checkInsideLeaveBox();

                // Setting Stay again starts the next crossing; after the last one the status stays
                // in Out with the skill flagged finished.
                if (!insideLeaveBox)
                {
                    this.unit.removeFixNextFuncLocus();
                    this._currentCount++;

                    if (this._currentCount >= this._count)
                    {
                        this._normalOver = true;
                    }
                    else
                    {
                        this.status = SnakeFirstSkillStatus.Stay;
                    }
                }
            }
        }

        private void createBullet(Dictionary<string, Object> bulletObj)
        {
            // Works on a copy of the joint list with its first and last joints removed, so bullets
            // come only from inner joints.
            List<SnakeJointObject> joints = ListConvert.copy(((SnakeBoss)this.unit).joints.list);
            joints.RemoveAt(0);
            joints.RemoveAt(joints.Count - 1);
            Boss boss = this.unit as Boss;
            Unit enemy = boss.getCurrentEnemy();
            // The loop bound is one, so each call fires at most one bullet.
            for (int i = 1, j = 0; j < i; j++)
            {
                // With no inner joints left, no bullet is fired.
                if (joints.Count == 0)
                {
                    break;
                }

                int index = IntConvert.toWDRandomIndex(joints.Count);
                Dictionary<String, Object> jointObj = ObjectConvert.toDictionary(joints[index]);
                SkeletonAnimation sa = jointObj["sa"] as SkeletonAnimation;
                Vector3 bonePosition = sa.getBonePosition(boss.baseNode, "shoot");
                Dictionary<string, object> param = DictionaryConvert.copy(bulletObj);
                param["nodeFixAngle"] = 90;
                param["bodyFixRadian"] = -FC.PI_2;
                param["point"] = bonePosition;
                // Aimed at the current enemy's damage center at the moment of firing.
                param["targetVec"] = enemy.damageCenter;
                updateBulletProperty(param, "shot");
                updateShotBulletProperty(param);
                this.unitMgr.createUnit(UnitGroup.Bullet, ObjectConvert.toString(param["className"]), param);
                joints.RemoveAt(index);
            }
        }

        public override void beginContactWithSpace(Contact contact)
        {
            // Contacts with other space colliders, or any contact outside Stay, are ignored.
            if (_status == SnakeFirstSkillStatus.Stay && StringConvert.equals(this._spaceUserData, contact.otherColliderName))
            {
                this.status = SnakeFirstSkillStatus.Out;
            }
        }

        public override void roundCreateBullet(List<Object> bulletObjs, RoundObject roundObject)
        {
            foreach (string bulletObjId in bulletObjs)
            {
                Dictionary<string, Object> bulletObj = DictionaryConvert.dictionaryValue<string, Object>(DictionaryConvert.dictionaryValue(this._config, "bullet"), bulletObjId);
                createBullet(bulletObj);
            }
        }
    }
}
