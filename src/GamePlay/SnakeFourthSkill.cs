/*
 * Makes a snake boss follow each Bezier curve in the config "curve" list once, in order, without
 * firing bullets. Each entry into Stay builds the locus for the current curve and moves the body
 * to its start. update waits for the locus to finish and the boss to leave the leave box, then
 * starts the next curve or finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

namespace GamePlay
{
    public class SnakeFourthSkill : SnakeSkill
    {
        private int _currentCount;
        private int _count;

        private SnakeFourthSkillStatus _status;

        private SnakeFourthSkillStatus status
        {
            get { return this._status; }
            set
            {
                // The setter has no equality check, so assigning Stay while already in Stay
                // re-runs the entry actions; update relies on this to start the next curve.
                this._status = value;
                if (this._status == SnakeFourthSkillStatus.Stay)
                {
                    List<Object> curves = DictionaryConvert.listValue(this._config, "curve");
                    // Because _count equals the number of curves, the modulo keeps the index in
                    // range. With 3 curves the passes use 0, 1 and 2, and then the skill finishes.
                    int index = this._currentCount % curves.Count;
                    List<Object> curve = ObjectConvert.toList(curves[index]);
                    Dictionary<String, Object> param = new Dictionary<string, object>();
                    List<Dictionary<string, Object>> locations = this.unit.getBezierCurveLocations(curve, false);
                    param["curve"] = locations;
                    param["needUpdateLinearVel"] = true;
                    this.unit.triggerFixNextFuncLocus(param, LocusType.Bezier, false, "Locus", false, true);
                    this.unit.setBodyPosition(DictionaryConvert.listValue<Vector3>(locations[0], "vs")[0]);
                    ((SnakeBoss)this.unit).resetPosition();
                }
            }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            this._currentCount = 0;
            // The number of passes equals the number of configured curves.
            this._count = ((List<Object>)DictionaryConvert.listValue(parameters, "curve")).Count;
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            this.status = SnakeFourthSkillStatus.Stay;
        }

        public override void update(float dt)
        {
            base.update(dt);
            Boss boss = this.unit as Boss;
            if (_status == SnakeFourthSkillStatus.Stay)
            {
                bool locusOver = boss.otherData.UnitLocusOver;
                bool insideLeaveBox = boss.checkInsideLeaveBox();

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
                        this.status = SnakeFourthSkillStatus.Stay;
                    }
                }
            }
        }
    }
}
