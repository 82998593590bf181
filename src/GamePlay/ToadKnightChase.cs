/*
 * Stage time chase that, on its first parameter update, sends the boss along a multi-path locus
 * built from the config. It calls suicide on the boss as soon as the locus reports it is over, a
 * check made both on every update and on each chase parameter refresh.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class ToadKnightChase : StageTimeChase 
    {
		public ToadKnightChase()
        {

        }

		protected override void updateChaseParamsFirstTime()
        {
            base.updateChaseParamsFirstTime();
            // Copied so that the keys set below are not written into _config.
            Dictionary<string, object> parameters = _config.copy();
		    parameters["speed"] = _speed;
            parameters["continuousUpdate"] = true;
            parameters["resetBeginLocation"] = true;
		    unit.triggerFixNextFuncLocus(parameters, LocusType.MultiPath, false, "Locus");
            return;
        }

		public override void update(float dt)
		{
		    base.update(dt);
		    updateLocusOver();
		}

		protected override void updateChaseParamsEveryTime()
		{
		    base.updateChaseParamsEveryTime();
		    updateLocusOver();
		}
		
		private void updateLocusOver()
        {
		    bool ret = unit.otherData.UnitLocusOver;
            if(ret == true)
            {
                Boss boss = (Boss)unit;
                boss.suicide();
            }
		}
	}
}
