/*
 * Sends the unit along a declining parabola from its current body center through a vertex offset
 * toward a mirrored target point. It stores the start point in the unit's "StartVec" info, adds
 * suicide control, and checks counters each frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GamePlay
{
    public class DecliningParabolaChase : StageChase
    {
        public override void update(float dt)
        {
            base.update(dt);
            checkCounter(dt);
        }
        protected override void updateChaseParamsFirstTime()
        {
            base.updateChaseParamsFirstTime();
            Vector3 center = unit.bodyCenter;
            unit.setOtherInfo("StartVec", center);
            BattleData battleData_0 = battleData;
            Dictionary<string, object> copy = new Dictionary<string, object>();
            float radian = _config.floatValue("angle", 0.0f).toRadian();
            float vertexX = _config.dictionaryValue("vertex").floatValue("x", 0.0f); 
            float vertexY = _config.dictionaryValue("vertex").floatValue("y", 0.0f);
            string type = unit.getValueType(_config.dictionaryValue("vertex"));
            // When the vertex's value type equals FC.Type, the offsets are scaled by the space
            // box, e.g. x 0.25 with width 20 gives 5.
            if (type.equals(FC.Type))
            {
                vertexX *= battleData_0.spaceBox.width;
                vertexY *= battleData_0.spaceBox.height;
            }
            Vector3 vertex = new Vector3(center.x + vertexX, center.y + vertexY);
            Vector3 targetVec = Vector3.zero;
            // The target lies at twice the vertex offset from the start: for an angle whose sine
            // is zero it is straight up or down, e.g. vertex y 3 gives center y + 6; otherwise it
            // is sideways at twice the x offset.
            if (Mathf.Abs(Mathf.Sin(radian)).isZero())
            {
                targetVec = new Vector3(center.x, center.y + vertexY * 2.0f);
            }
            else
            {
                targetVec = new Vector3(center.x + vertexX * 2.0f, center.y);
            }
            copy["radian"] = radian;
            copy["startVec"] = center;
            copy["vertex"] = vertex;
            copy["targetVec"] = targetVec;
            copy["speed"] = _speed;
            copy["continuousUpdate"] = true;
            unit.triggerFixNextFuncLocus(copy, LocusType.DecliningParabolaLocus, false);

            unit.triggerSuicideControl(null);
        }
    }
}
