/*
 * Drives a boss through a cross-circle locus and mirrors the locus's phases into skill states and
 * animation tracks. startWithUnit installs the locus with a copy of the config, the count, the
 * counter flag and this skill as its delegate. The locus then reports phase changes through
 * crossCircleLocusUpdateStatus, which sets `status`. Animation follows `status` through
 * `animeStatus`, but only at start, on Prepare and when an animation completes. While chasing,
 * accumulated time can make the locus prepare its attack, and arrival at the end point makes the
 * boss suicide.
 */
using System.Collections.Generic;

using UnityEngine;

namespace GamePlay
{
    //一筆畫挿刀追
    public class CircleLeaveChase : StageChase, CrossCircleLocusProtocol, LocusProtocol
    {
        /// <summary>
        /// _turnDelay is the interval in seconds between face-to-enemy updates; _currentTurnDelay
        /// starts equal to it, so the first update call turns the boss at once.
        /// </summary>
        private float _turnDelay;
        private float _currentTurnDelay;
        
        private CrossCircleLocusStatus _status;
        private CrossCircleLocusStatus status
        {
            get { return _status; }
            set
            {
                // Repeated values are ignored, so skill-manager states are posted only on a real
                // phase change.
                if (_status == value)
                {
                    return;
                }

                _status = value;
                if (_status == CrossCircleLocusStatus.Prepare)
                {
                    // Only Prepare pushes its track at once; other phases reach `animeStatus` at
                    // the next completeAnimation, so the current animation is not cut short.
                    animeStatus = status;
                    unit.skillManager.changeState(StateDisplay.StateEnter, null);
                }
                else if (_status == CrossCircleLocusStatus.Chase)
                {
                    // Chase time restarts at every entry into the Chase phase, so the counter in
                    // crossCircleLocusUpdateChase measures only the current chase.
                    _currentChaseTime = 0;
                    unit.skillManager.changeState(StateDisplay.StateChase, null);
                }

                if (_status == CrossCircleLocusStatus.Leave)
                {
                    unit.skillManager.changeState(StateDisplay.StateLeave, null);
                    unit.triggerSuicideControl(null);
                }
            }
        }

        private CrossCircleLocusStatus _animeStatus;
        private CrossCircleLocusStatus animeStatus
        {
            get { return _animeStatus; }
            set
            {
                if (_animeStatus == value)
                {
                    return;
                }

                _animeStatus = value;

                Boss boss = (Boss)unit;
                if (_animeStatus == CrossCircleLocusStatus.Prepare)
                {
                    boss.setTrackByStatus(BossTrack.Walk);
                }
                else if (_animeStatus == CrossCircleLocusStatus.DecelerateIn)
                {
                    boss.setTrackByStatus(BossTrack.WalkOver);
                }
                else if (_animeStatus == CrossCircleLocusStatus.Chase)
                {
                    boss.setTrackByStatus(BossTrack.BasePose);
                }
                else if (_animeStatus == CrossCircleLocusStatus.AttackPrepare)
                {
                    boss.setTrackByStatus(BossTrack.BasePose);
                }
                else if (_animeStatus == CrossCircleLocusStatus.Attack)
                {
                    boss.setTrackByStatus(BossTrack.BasePose);
                    // Raising overType to Counter goes through the StageChase setter, which also
                    // resets chase time and marks the skill as normally over.
                    overType = BossChaseOverType.Counter;
                }
                else if (_animeStatus == CrossCircleLocusStatus.AttackOver)
                {
                    boss.setTrackByStatus(BossTrack.BasePose);
                }
                else if (_animeStatus == CrossCircleLocusStatus.AccelerateOut)
                {
                    // AccelerateOut plays the walk-prepare track followed by the walk track as one
                    // sequence.
                    string[] tracks = new string[] 
                    { 
                        boss.getTrackByStatus(BossTrack.WalkPrepare),
                        boss.getTrackByStatus(BossTrack.Walk)
                    };
                    boss.setTrackFromTracks(tracks, false);
                }
                else if (_animeStatus == CrossCircleLocusStatus.Leave)
                {
                    boss.setTrackByStatus(BossTrack.Walk);
                }
            }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);

            // Stops the base start from posting StateChase; here the status setter posts states as
            // the locus reports phases.
            _needPostStealthNotification = false;
            
            _turnDelay = 0.5f;
            _currentTurnDelay = _turnDelay;
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            int count = _config.intValue("count", 0);
            Dictionary<string, object> functionParameters = _config.copy();
            functionParameters["count"] = count;
            functionParameters["needCounter"] = _needCounter;
            functionParameters["delegate"] = this;
            // The locus reports back through the LocusProtocol and CrossCircleLocusProtocol
            // methods below because this skill is passed as "delegate".
            this.unit.triggerFixNextFuncLocus(functionParameters, LocusType.CrossCircle, true);

            // Applies whatever status is known so far to the animation; the setter does nothing if
            // the value is unchanged.
            animeStatus = status;
        }

        public override void completeAnimation()
        {
            // Each time an animation finishes, the animation catches up with the latest locus
            // phase.
            animeStatus = status;
        }

        void LocusProtocol.arriveTarget(Skill skill)
        {
            //到达终点了
            ((Boss)unit).suicide();
            // Marks a normal end so stop() returns the boss to its base pose.
            _normalOver = true;
        }

        void CrossCircleLocusProtocol.crossCircleLocusUpdateStatus(CrossCircleLocusStatus status)
        {
            this.status = status;
        }

        void CrossCircleLocusProtocol.crossCircleLocusUpdateChase(float dt)
        {
            // _needCounter is true only when the config gave a chase time. Once the accumulated
            // time reaches _chaseTime, the locus is told to prepare its attack.
            if (_needCounter)
            {
                _currentChaseTime += dt;

                if (_currentChaseTime >= _chaseTime)
                {
                    CrossCircleLocus ccl = unit.skillManager.getSkillByTag(CommonDefine.Locus) as CrossCircleLocus;
                    ccl.attackPrepare();
                }
            }
        }

        void CrossCircleLocusProtocol.crossCircleLocusUpdateCount()
        {
            unit.skillManager.updateMoveCount();
        }

        public override void update(float dt)
        {
            base.update(dt);

            _currentTurnDelay += dt;
            // With _turnDelay at 0.5 and frames of 0.1 s, the boss re-faces the enemy every fifth
            // frame; resetting to 0 drops any overshoot.
            if (_currentTurnDelay >= _turnDelay)
            {
                ((Boss)unit).updateFaceToEnemy();
                _currentTurnDelay = 0;
            }
        }

        public override void stop()
        {
            Boss boss = (Boss)unit;
            // The base pose is set only after arrival; other endings leave the current track.
            if (_normalOver)
            {
                boss.setTrackByStatus(BossTrack.BasePose);
            }

            base.stop();
        }

        //强制圆圈结束
        public void forceCircleOver()
        {
            // Looks up the active locus skill by its Locus tag and forwards the forced end to it.
            CrossCircleLocus ccl = unit.skillManager.getSkillByTag(CommonDefine.Locus) as CrossCircleLocus;
            ccl.forceCircleOver();
        }
    }
}
