/*
 * Timed chase with Move, Stay and Over phases. Move is entered through updateChaseParamsEveryTime
 * on every start. Stay waits out the current walk cycle, and Over waits out the walk-over track
 * before ending as Counter. A zero-length Stay or Over moves on within the same status assignment.
 * The boss suicides on start once its trigger-counter count reaches the configured "count".
 * StageCombineChase adds a combine locus on the first chase in a stage.
 */
using UnityEngine;

namespace GamePlay
{
    //计时追击
    public class StageTimeChase : StageChase
    {
        private int _counterCount;

        private float _currentDelay;
        private float _delay;

        protected StageTimeChaseStatus _status;
        public StageTimeChaseStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;

                Boss boss = (Boss)unit;
                if (_status == StageTimeChaseStatus.Move)
                {
                    // Entering Move checks the counter at once, so a chase time of 0 with a
                    // configured key moves straight into Stay.
                    updateMove(0);
                }
                else if (_status == StageTimeChaseStatus.Stay)
                {
                    _delay = 0;
                    float prepareDelay = boss.getAnimateDelay(getWalkPrepareTrack);
                    float walkDelay = boss.getAnimateDelay(getWalkTrack);
                    if (!walkDelay.isZero())
                    {
                        // With prepare 0.5, walk 1 and chase time 3, Ceil(2.5) = 3 gives 0.5 + 3 -
                        // 3 = 0.5 s to the end of the cycle.
                        _delay = prepareDelay + Mathf.Ceil((_currentChaseTime - prepareDelay) / walkDelay) * walkDelay - _currentChaseTime;
                    }

                    if (_delay.isZero())
                    {
                        // A nested status assignment; this setter's own reset of _currentDelay
                        // runs after it returns.
                        status = StageTimeChaseStatus.Over;
                    }
                }
                else if (_status == StageTimeChaseStatus.Over)
                {
                    _delay = boss.setTrack(getWalkOverTrack);

                    if (_delay.isZero())
                    {
                        // With no walk-over duration the chase ends at once as Counter.
                        overType = BossChaseOverType.Counter;
                    }
                }

                _currentDelay = 0;
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            // A count of 0, the default, disables the suicide check.
            _counterCount = _config.intValue("count", 0);

            int counter = this.unit.otherData.BossTriggerCounterCount;
            // Runs after base start, so the status is already Move when the suicide happens.
            if (_counterCount > 0 && counter >= _counterCount)
            {
                ((Boss)(this.unit)).suicide();
            }
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (_status == StageTimeChaseStatus.Move)
            {
                updateMove(dt);
            }
            else if (_status == StageTimeChaseStatus.Stay)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = StageTimeChaseStatus.Over;
                }
            }
            else if (_status == StageTimeChaseStatus.Over)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    overType = BossChaseOverType.Counter;
                }
            }
        }

        protected virtual void updateMove(float dt)
        {
            if (checkTriggerCounter(dt))
            {
                status = StageTimeChaseStatus.Stay;
            }
        }
        
        protected override void updateChaseParamsEveryTime()
        {
            base.updateChaseParamsEveryTime();
            
            // Called from updateChaseParams inside base.startWithUnit, so every start begins in
            // Move.
            status = StageTimeChaseStatus.Move;
        }
    }

    //融合的时间追击
    public class StageCombineChase : StageTimeChase
    {
        protected override void updateChaseParamsFirstTime()
        {
            base.updateChaseParamsFirstTime();

            //根据融合点
            unit.triggerFixNextFuncLocus(_config, LocusType.Combine, true, CommonDefine.CombineLocus);
        }
    }
}
