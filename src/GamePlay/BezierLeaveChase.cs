/*
 * Moves the unit along a Bezier curve, built from the configured "curve" points, before it enters.
 * The prepare action installs the curve locus with this skill as its delegate. The locus's
 * arriveTarget callback sets status to Enter, and the enter action then removes that locus.
 */
using System.Collections.Generic;

using UnityEngine;

namespace GamePlay
{
    //回到固定点上的追击
    public class BezierLeaveChase : LeaveChase, LocusProtocol
    {
        public BezierLeaveChase()
        { }

        protected override void updateEnterPrepare(float dt)
        {
            _currentDelay += dt;
        }

        protected override void playEnterPrepareAction()
        {
            Dictionary<string, object> functionParameters = new Dictionary<string, object>();
            functionParameters["curve"] = unit.getBezierCurveLocations(_config.listValue("curve"));
            functionParameters["delegate"] = this;
            unit.triggerFixNextFuncLocus(functionParameters, LocusType.Bezier);
        }
        
        protected override void playEnterAction(float curDelay)
        {
            base.playEnterAction(curDelay);

            // Runs after the base enter action so the finished curve locus is no longer attached
            // to the unit.
            unit.removeFixNextFuncLocus();
        }

        void LocusProtocol.arriveTarget(Skill skill)
        {
            status = LeaveChaseStatus.Enter;
        }
    }
}
