/*
 * Makes a snake boss run "count" Bezier passes, one by default, each entering the room, shooting
 * during the pass and leaving. In starts the locus and the round for the chosen curve. update
 * moves to Stay once the boss is no longer outside the leave box, and any space contact during
 * Stay moves to Out. In Out the pass ends when the locus is over and the boss has left the leave
 * box. Each finished pass either re-enters In for the next curve or flags the skill finished.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Object = System.Object;

namespace GamePlay
{
    public class SnakeSecondSkill : SnakeSkill
    {
        private int _currentCount;
        private int _count;
        private float _delay;
        private float _currentDelay;
        /// <summary>
        /// Grows by one per pass and is taken modulo the curve count when a curve is picked.
        /// </summary>
        private int _curveIndex;

        private SnakeSecondSkillStatus _status;

        private SnakeSecondSkillStatus status
        {
            get { return this._status; }
            set
            {
                this._status = value;
                if (this._status == SnakeSecondSkillStatus.In)
                {
                    List<Object> curves = ObjectConvert.toList(this._config["curve"]);
                    if (this._currentCount == 0)
                    {
                        // The first pass picks a random curve and later passes take the following
                        // ones, wrapping around. With 4 curves, a first pick of 2 and a count of
                        // 3, the passes use curves 2, 3 and 0.
                        this._curveIndex = IntConvert.toWDRandomIndex(curves.Count);
                    }
                    else
                    {
                        this._curveIndex++;
                    }

                    List<Object> curve = ObjectConvert.toList(curves[this._curveIndex % curves.Count]);
                    Dictionary<String, Object> param = new Dictionary<string, object>();
                    List<Dictionary<string, Object>> locations = this.unit.getBezierCurveLocations(curve, false);
                    param["curve"] = locations;
                    param["needUpdateLinearVel"] = true;
                    this.unit.triggerFixNextFuncLocus(param, LocusType.Bezier, false, "Locus", false, true);
                    this.unit.setBodyPosition(DictionaryConvert.listValue<Vector3>(locations[0], "vs")[0]);
                    ((SnakeBoss)this.unit).resetPosition();
                    this._roundObject.start(this._curveIndex);
                }
            }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            this._currentCount = 0;
            // Defaults to a single pass when "count" is absent.
            this._count = 1;

            if (parameters.ContainsKey("count"))
            {
                this._count = DictionaryConvert.intValue(parameters, "count");
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            this.status = SnakeSecondSkillStatus.In;
        }

        public override void update(float dt)
        {
            base.update(dt);
            this._roundObject.update(dt);

            Boss boss = this.unit as Boss;
            if (_status == SnakeSecondSkillStatus.In)
            {
                // In ends as soon as checkOutsideLeaveBox returns false.
                bool outsideLeaveBox = boss.checkOutsideLeaveBox();
                if (!outsideLeaveBox)
                {
                    this.status = SnakeSecondSkillStatus.Stay;
                }
            }
            else if (_status == SnakeSecondSkillStatus.Out)
            {
                bool locusOver = boss.otherData.UnitLocusOver;
                bool insideLeaveBox = boss.checkInsideLeaveBox();

                // Both the finished locus and leaving the leave box are needed before the pass
                // counts as done.
                if (locusOver && !insideLeaveBox)
                {
                    this.unit.removeFixNextFuncLocus();
                    this._currentCount++;

                    if (this._currentCount >= this._count)
                    {
                        this._normalOver = true;
                    }
                    else
                    {
                        this.status = SnakeSecondSkillStatus.In;
                    }
                }
            }
        }

        private void createBullet(Dictionary<string, Object> bulletObj)
        {
            // Fires one bullet from a randomly chosen joint of a copied list without its first and
            // last joints. It returns without firing when no inner joint is left.
            List<SnakeJointObject> joints = ListConvert.copy(((SnakeBoss)this.unit).joints.list);
            joints.RemoveAt(0);
            joints.RemoveAt(joints.Count - 1);
            if (joints.Count == 0)
            {
                return;
            }

            Boss boss = this.unit as Boss;
            Unit enemy = boss.getCurrentEnemy();
            int index = IntConvert.toWDRandomIndex(joints.Count);
            Dictionary<String, Object> jointObj = ObjectConvert.toDictionary(joints[index]);
            SkeletonAnimation sa = jointObj["sa"] as SkeletonAnimation;
            Vector3 bonePosition = sa.getBonePosition(boss.baseNode, "shoot");
            Dictionary<string, object> param = DictionaryConvert.copy(bulletObj);
            param["nodeFixAngle"] = 90;
            param["bodyFixRadian"] = -FC.PI_2;
            param["point"] = bonePosition;
            // Aims at the current enemy's damage center at the time of firing.
            param["targetVec"] = enemy.damageCenter;
            updateBulletProperty(param, "shot");
            updateShotBulletProperty(param);
            this.unitMgr.createUnit(UnitGroup.Bullet, ObjectConvert.toString(param["className"]), param);
        }

        public override void beginContactWithSpace(Contact contact)
        {
            // Any space contact during Stay starts the exit, whatever the collider's name;
            // contacts in In or Out are ignored.
            if (_status == SnakeSecondSkillStatus.Stay)
            {
                this.status = SnakeSecondSkillStatus.Out;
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
