/*
 * Runs the locus (movement) configs in the "locus" parameter on the unit, one after another.
 * startWithUnit and resetElapsed reload the list, go back to the first entry and trigger it. Each
 * triggered locus gets this object as its "delegate", and its arrival callback, arriveTarget,
 * triggers the next entry. isDone reports _normalOver, which becomes true only when no "locus"
 * list is present.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class CombineLocus : SkillInterval, LocusProtocol 
	{
		/// <summary>
		/// Index of the next entry to trigger; it advances after each trigger.
		/// </summary>
		private int _currentIndex;
		private List<object> _locusConfig;
		private bool _normalOver;

		public CombineLocus()
		{

		}

		public override void initialize(Dictionary<string, object> parameters)
		{
            base.initialize(parameters);
		    _locusConfig = parameters.listValue("locus");
		    _currentIndex = 0;
		    _normalOver = false;
		}

		public override void startWithUnit(Unit unit)
		{
		    base.startWithUnit(unit);
		    if(_locusConfig == null)
		    {
		        _normalOver = true;
		    }
            else
            {
                triggerCurrentLocus();
            }
        }

		public override void resetElapsed(Dictionary<string, object> parameters)
        {
		    base.resetElapsed(parameters);
		    _locusConfig = parameters.listValue("locus");
		    _currentIndex = 0;

		    if(_locusConfig == null)
		    {
		        _normalOver = true;
		    }
            else
            {
                triggerCurrentLocus();
            }
        }

		#region locus
		void LocusProtocol.arriveTarget(Skill skill)
        {
            triggerCurrentLocus();
	    }
		#endregion locus

		/// <summary>
		/// Triggers the entry at _currentIndex and advances the index. Once the index reaches the
		/// end of the list it does nothing, so any further arrivals are ignored.
		/// </summary>
		private void triggerCurrentLocus()
        {
		    if(_locusConfig == null || _currentIndex >= _locusConfig.Count)
		    {
		        return;
		    }

		    Dictionary<string, object> originConfig = _locusConfig.dictionaryValue(_currentIndex);
		    // Copied so the keys added below do not change the shared config list.
		    Dictionary<string, object> config = originConfig.copy();
		    string locusType = config.stringValue("type");
		    if(locusType == LocusType.Z)
		    {
		        config["continuousUpdate"] = true;
            }
		    else if(locusType == LocusType.Line)
		    {
		        // A Line locus gets its end point by resolving the entry's "location" dictionary
		        // into a room position.
		        config["targetVec"] = unit.getRoomLocationVec(config.dictionaryValue("location"));
		    }
		    else if(locusType == LocusType.Stay)
		    {
            }

            config["delegate"] = this;
		    unit.triggerFixNextFuncLocus(config, locusType, true, CommonDefine.Locus, true);
		    _currentIndex++;
		}

		public override bool isDone()
		{
		    return _normalOver;
		}
	}

}
