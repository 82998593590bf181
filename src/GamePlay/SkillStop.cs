/*
 * Stop conditions for skills, chosen through DataUtils by the condition strings below. The base
 * class keeps a one-shot stopped flag, tells its listener once when the condition is met, and can
 * be re-armed with resetStop. Subclasses stop at once, after a scaled timer, after a number of
 * normal hits on their unit, or when a unit deletion is announced. Conditions that listen for
 * notices register in loadConfig, so unit must be set before loadConfig; replacing or clearing
 * unit removes those registrations.
 */
using UnityEngine;
using System.Collections.Generic;

using QuavoLin;

namespace GamePlay
{
    public class SkillStop: NSObject
    {
        public static string StopAtOnce = "atOnce";
        public static string StopOverTime = "overTime";
        public static string StopUnderAttack = "underAttack";
        public static string StopEnemyDie = "enemyDie";

        public static string StopTakeOff = "takeOff";

        protected bool _stopped;
        private BattleUnit _unit;

        public SkillStopDelegate listener;

        public SkillStop()
        {
            _stopped = false;
        }

        public static SkillStop getSkillStop(string condition)
        {
            return SingletonData<DataUtils>.Instance.getSkillStop(condition);
        }

        public BattleUnit unit {
            get 
		    {
			    return _unit;
		    }
		    set
		    {
		        // Unregisters this object from the previous unit's notice center, so notice-driven
		        // stops no longer hear it once the unit changes or _stop runs.
		        if (_unit != null) {
                    _unit.noticeCenter.RemoveRegister(this);
                }
                _unit = value;
		    }
        }

        public virtual bool stopped {
            get {
                return _stopped;
            }
        }

        public virtual void loadConfig(Dictionary<string, object> config)
        {
        }

        public virtual void update(float dt)
        {
        }

        /// <summary>
        /// Calls skillStopped at most once until resetStop clears the flag.
        /// </summary>
        protected void stop()
        {
            if (_stopped) {
                return;
            }
            _stopped = true;

            if (listener != null) {
                listener.skillStopped();
            }
        }

        public virtual void resetStop()
        {
            _stopped = false;
        }

        public virtual void _stop()
        {
            unit = null;
            listener = null;
        }
    }

    public class SkillAtOnceStop: SkillStop
    {
        public SkillAtOnceStop()
        {
        }

        /// <summary>
        /// Always reports stopped without ever calling the listener.
        /// </summary>
        public override bool stopped {
            get {
                return true;
            }
        }
    }

    public class SkillOverTimeStop: SkillStop
    {
        float _originTime;
        protected float _effectTime;
        protected float _elapsed;

        /// <summary>
        /// Scales elapsed time; it is 1 after loadConfig, 0 pauses the timer and 2 runs it twice as
        /// fast.
        /// </summary>
        public float timeScale;

        public SkillOverTimeStop()
        {
        }

        public override void loadConfig(Dictionary<string, object> config)
        {
            base.loadConfig(config);

            _originTime = DictionaryConvert.floatValue(config, "effectTime");
            _effectTime = _originTime;
            _elapsed = 0.0f;
            timeScale = 1.0f;
        }

        public override void update(float dt)
        {
            if (_stopped) {
                return;
            }

            // With effectTime 3 and timeScale 1, this stops on the frame where elapsed reaches 3
            // and puts elapsed back to 0.
            _elapsed = _elapsed + dt * timeScale;
            if (_effectTime <= _elapsed) {
                _elapsed = 0.0f;
                stop();
            }
        }

        /// <summary>
        /// Pushes the deadline out so that a full effectTime remains from now; with effectTime 3
        /// and 2 seconds elapsed, the deadline becomes 5.
        /// </summary>
        public void refresh()
        {
            _effectTime = _originTime + _elapsed;
        }
    }

    public class SkillUnderAttackStop: SkillStop
    {
        int _attackCount;
        int _currentCount;

        public SkillUnderAttackStop()
        {
        }

        public override void loadConfig(Dictionary<string, object> config)
        {
            base.loadConfig(config);

            // register under attack notice
            unit.noticeCenter.Register(GamePlayNoticeDefine.UnitUnderAttackNotification, this, eventStop);

            _attackCount = DictionaryConvert.intValue(config, "attackCount");
            _currentCount = 0;
        }

        /// <summary>
        /// Counts only Normal-type hurts whose source is this stop's unit and stops once the count
        /// reaches attackCount, so an attackCount of 0 stops on the first counted hit. The cast
        /// throws if UserInfo is not a UnitUnderAttackObject.
        /// </summary>
        void eventStop(QuavoLin.NotificationCenter.NotificationMessage msg)
        {
            if (_stopped) {
                return;
            }

            Unit targetUnit = msg.Source as Unit;
            UnitUnderAttackObject infoObj = (UnitUnderAttackObject)msg.UserInfo;
            if (infoObj.type != UnitHurtType.Normal) {
                return;
            }

            if (unit == targetUnit) {
                _currentCount++;
                if (_currentCount >= _attackCount) {
                    stop();
                }
            }
        }
    }

    public class SkillEnemyDieStop: SkillStop {
        public SkillEnemyDieStop()
        {
        }

        public override void loadConfig(Dictionary<string, object> config)
        {
            base.loadConfig(config);

            // register enemy die notice
            unit.noticeCenter.Register(GamePlayNoticeDefine.PrepareDeleteUnitNotification, this, eventStop);
        }

        /// <summary>
        /// Stops on any deletion notice posted to the unit's notice center, without looking at the
        /// message.
        /// </summary>
        void eventStop(QuavoLin.NotificationCenter.NotificationMessage msg)
        {
            if (_stopped) {
                return;
            }
            stop();
        }
    }
}
