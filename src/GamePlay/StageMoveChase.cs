/*
 * Chases across the whole stage in three phases. Move lasts until the counter fires. Stay then
 * finishes the current walk cycle plus any whole-cycle extra stay, and Over plays the walk-over
 * track. When Over's duration has passed, the chase ends as Counter. The first chase in a stage
 * also triggers suicide control.
 */
using UnityEngine;

namespace GamePlay
{
	//整个stage追击
	public class StageMoveChase : StageChase
    {
		protected float _extraStayTime;
		private float _currentDelay;
		private float _delay;
		
		protected StageMoveChaseStatus _status;
		protected StageMoveChaseStatus status
        {
			get
			{
				return _status;
			}
			set
			{
                _status = value;

                Boss boss = (Boss)unit;
                if (_status == StageMoveChaseStatus.Stay)
                {
                    float prepareDelay = boss.getAnimateDelay(getWalkPrepareTrack);
                    float walkDelay = boss.getAnimateDelay(getWalkTrack);
                    
                    if (!walkDelay.isZero())
                    {
                        // Waits for the current walk cycle to finish. With prepare 1, walk 2 and
                        // chase time 4.5, Ceil(3.5 / 2) = 2 gives 1 + 4 - 4.5 = 0.5 s.
                        _delay = prepareDelay + Mathf.Ceil((_currentChaseTime - prepareDelay) / walkDelay) * walkDelay - _currentChaseTime;
                    }

                    // Extra stay is rounded up to whole walk cycles; with walkDelay at zero it is
                    // added unrounded.
                    if (!_extraStayTime.isZero())
                    {
                        _delay += walkDelay.isZero() ? _extraStayTime : Mathf.Ceil(_extraStayTime / walkDelay) * walkDelay;
                    }
                }
                else if (_status == StageMoveChaseStatus.Over)
                {
                    // The duration returned by setTrack for the walk-over track becomes the Over
                    // wait.
                    _delay = boss.setTrack(getWalkOverTrack);
                }

                // Every status change restarts the phase timer.
                _currentDelay = 0;
            }
		}

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            // Extra stay starts at 0 for each start, before Move begins.
            _extraStayTime = 0;

            status = StageMoveChaseStatus.Move;
        }

		public override void update(float dt)
		{
			base.update(dt);

            if (_status == StageMoveChaseStatus.Move)
            {
				updateMove(dt);
			}
            else if (_status == StageMoveChaseStatus.Stay)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = StageMoveChaseStatus.Over;
                }
			}
            else if (_status == StageMoveChaseStatus.Over)
            {
				updateOver(dt);
			}
        }

        protected virtual void updateMove(float dt)
        {
            // Uses checkTriggerCounter directly, so a firing counter moves the chase into Stay
            // instead of ending it.
            if (checkTriggerCounter(dt))
            {
                status = StageMoveChaseStatus.Stay;
            }
        }

		private bool checkTriggerOver(float dt)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                return true;
            }

            return false;
        }

		protected virtual void updateOver(float dt)
		{
			if (checkTriggerOver(dt))
			{
                overType = BossChaseOverType.Counter;
			}
		}

		protected override void updateChaseParamsFirstTime()
		{
			base.updateChaseParamsFirstTime();

			//触发即死控制
			unit.triggerSuicideControl(null);
		}
	}
}
