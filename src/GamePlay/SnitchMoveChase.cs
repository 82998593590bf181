/*
 * Stage chase in which the boss walks a list of paths in turn, driven by a state machine in the
 * status setter. Enter places the boss at the start of the current path. StayPrepare starts a path
 * locus and walks until a counter triggers or the locus ends. Stay waits out the current walk
 * cycle, and StayOver plays the walk-over track, then either exits or ends as a counter. Exit
 * loops back to Enter for the next path, or ends the boss when no paths are left. The path index
 * lives in the unit's "SnitchMoveChaseIndex" other info rather than in this object.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class SnitchMoveChase : StageChase 
	{
        private float _currentDelay;
        private float _delay;
        private SnitchMoveChaseStatus _status;
        
	    public SnitchMoveChase()
	    {

	    }

	    /// <summary>
	    /// Each assignment runs the entry work of the new state and resets _currentDelay, even when
	    /// the value is unchanged.
	    /// </summary>
	    private SnitchMoveChaseStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                Boss boss = (Boss)unit;
                if(_status == SnitchMoveChaseStatus.Enter)
                {
                    _delay = boss.setTrack(BossTrack.EnterPrepare);

                    // Places the boss at the first location named by the current path entry,
                    // looked up in the config's "location" table.
                    int index = unit.getIntFromOtherInfo("SnitchMoveChaseIndex");
                    Dictionary<string, object> pathObj = _config.listValue("path").dictionaryValue(index);
                    string locationName = pathObj.listValue("location").stringValue(0);
                    Dictionary<string, object> locationDic = _config.dictionaryValue("location").dictionaryValue(locationName);
                    Vector3 locationVec = boss.getRoomLocationVec(locationDic);
                    boss.setBodyPosition(locationVec); 
                }
                else if(_status == SnitchMoveChaseStatus.StayPrepare)
                {
                    bool locusBegin = unit.otherData.UnitLocusBegin;

                    // A locus that has already begun is not restarted. A new locus takes the
                    // current path entry, and the index moves on to the next one.
                    if(locusBegin == false)
                    {
                        int index = unit.getIntFromOtherInfo("SnitchMoveChaseIndex");
                        Dictionary<string, object> parameters = _config.copy();
                        parameters["path"] = parameters.listValue("path").dictionaryValue(index);
		                parameters["speed"] = _speed;
                        parameters["continuousUpdate"] = true;
		                unit.triggerFixNextFuncLocus(parameters, LocusType.Path, false, "Locus");

                        unit.setOtherInfo("SnitchMoveChaseIndex", index+1);
                    }

                    updateWalkInfo();
                    updateMove(0);
                }
                else if(_status == SnitchMoveChaseStatus.Stay)
                {
                    _delay = 0;
                    float prepareDelay = boss.getAnimateDelay(getWalkPrepareTrack);
			        float walkDelay = boss.getAnimateDelay(getWalkTrack);
			        if(FloatConvert.isZero(walkDelay) == false)
			        {
			            // Time left to finish the walk cycle in progress: prepare 0.5, walk 1 and
			            // chase time 2.3 give 0.5 + ceil(1.8)*1 - 2.3 = 0.2.
			            _delay = prepareDelay + Mathf.Ceil((_currentChaseTime-prepareDelay)/walkDelay)*walkDelay-_currentChaseTime;
			        }
                    if(FloatConvert.isZero(_delay) == true)
                    {
                        // Nested assignment; when it returns, the outer setter zeroes
                        // _currentDelay again, which the inner setter already did.
                        status = SnitchMoveChaseStatus.StayOver;
                    }
                }
                else if(_status == SnitchMoveChaseStatus.StayOver)
                {
                    _delay = boss.setTrack(getWalkOverTrack);
                    if(FloatConvert.isZero(_delay) == true)
                    {
				        // With no walk-over track, the chase ends at once as a counter.
				        overType = BossChaseOverType.Counter;
                    }
                }
                else if(_status == SnitchMoveChaseStatus.Exit)
                {
                    _delay = boss.setTrack(BossTrack.ExitPrepare);
                }
                
                _currentDelay = 0;
            }
        }


        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            // Walk info is refreshed only when StayPrepare is entered, through updateWalkInfo.
            _needUpdateWalkInfo = false;
        }

		public override void update(float dt)
        {
            base.update(dt);

		    if(_status == SnitchMoveChaseStatus.Enter)
		    {
		        _currentDelay += dt;
		        if(_currentDelay >= _delay)
		        {
		            status = SnitchMoveChaseStatus.StayPrepare;
		        }
		    }
		    else if(_status == SnitchMoveChaseStatus.StayPrepare)
		    {
		        updateMove(dt);
		    }
		    else if(_status == SnitchMoveChaseStatus.Stay)
		    {
		        _currentDelay += dt;
		        if(_currentDelay >= _delay)
		        {
		            status = SnitchMoveChaseStatus.StayOver;
		        }

		        // The locus ending also cuts the wait short.
		        bool locusOver = unit.otherData.UnitLocusOver;
		        if(locusOver)
		        {
		            status = SnitchMoveChaseStatus.StayOver;
		        }
		    }
		    else if(_status == SnitchMoveChaseStatus.StayOver)
		    {
		        _currentDelay += dt;
		        if(_currentDelay >= _delay)
		        {
		            // Only a finished locus leads to Exit; otherwise the chase ends as a counter.
		            bool locusOver = unit.otherData.UnitLocusOver;
		            if(locusOver)
		            {
		                status = SnitchMoveChaseStatus.Exit;
		            }
		            else
		            {
				        overType = BossChaseOverType.Counter;
		            }
		        }
		    }
		    else if(_status == SnitchMoveChaseStatus.Exit)
		    {
		        _currentDelay += dt;
		        if(_currentDelay >= _delay)
		        {
		            int index = unit.getIntFromOtherInfo("SnitchMoveChaseIndex");
                    // An index past the last path means every path has been walked, so the boss
                    // calls suicideByVisible(false).
                    if(index >= _config.listValue("path").Count)
                    {
                        Boss boss = (Boss)unit;
                        boss.suicideByVisible(false);
                    }
                    else
                    {
                        status = SnitchMoveChaseStatus.Enter;
                    }
		        }
            }
        }


		/// <summary>
		/// Moves to Stay when a counter triggers for this step or the locus has ended. It is called
		/// with 0 on entering StayPrepare, so the check also runs at once.
		/// </summary>
		public void updateMove(float dt)
		{
		    if(checkTriggerCounter(dt) == true)
            {
		        status = SnitchMoveChaseStatus.Stay;
		    }

		    bool locusOver = unit.otherData.UnitLocusOver;
		    if(locusOver)
		    {
		        status = SnitchMoveChaseStatus.Stay;
		    }
		}

		protected override void updateChaseParamsEveryTime()
		{
		    base.updateChaseParamsEveryTime();

            // On each refresh, the state resumes from the locus flags: begun means still walking,
            // over means leaving, and neither starts a new Enter.
            bool locusBegin = unit.otherData.UnitLocusBegin;
            bool locusOver = unit.otherData.UnitLocusOver;
            if(locusBegin)
            {
                status = SnitchMoveChaseStatus.StayPrepare;
            }
            else if(locusOver)
            {
                status = SnitchMoveChaseStatus.Exit;
            }
            else
            {
                status = SnitchMoveChaseStatus.Enter;
            }
		    
		}

	}

}
