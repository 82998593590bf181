/*
 * Base for movement patterns driven by a config dictionary. initialize stores the dictionary,
 * reads speed settings and an optional listener. startWithUnit binds the unit and falls back to it
 * as listener. Each update may step the speed every changeDuration seconds, flagging _speedDirty
 * so subclasses reapply velocity. arriveTarget forwards arrival to the listener.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class Locus : SkillInterval,SkillTargetDataSource
	{
		protected float _speed;
		/// <summary>
		/// Set when the stepped speed changes; subclasses clear it after reapplying velocity.
		/// </summary>
		protected bool _speedDirty;
		/// <summary>
		/// Multiplier applied through the speed property. A zero rate also pauses speed stepping,
		/// so no delay accumulates.
		/// </summary>
		protected float _speedRate;

		protected Dictionary<string, object> _config;

		protected bool _continuousUpdate;

		protected bool _normalOver;

		protected bool _needChangeSpeed;
		protected float _maxSpeed;
		protected float _minSpeed;
		protected float _changeSpeed;
		protected float _changeSpeedDelay;
		protected float _currentChangeSpeedDelay;
		protected bool _needLoopSpeed;

		public LocusProtocol listener;

		public Locus ()
		{
		}

		override public void initialize (Dictionary<string, object> parameters)
		{
			base.initialize (parameters);
			_config = parameters;
			
			_normalOver = false;
			updateSpeed(parameters);

			_continuousUpdate = parameters.boolValue("continuousUpdate");

			_speedRate = 1;

			object delegateObject;
			if(_config.TryGetValue("delegate", out delegateObject))
			{
				listener = delegateObject as LocusProtocol;
			}
		}

		override public void startWithUnit (Unit unit)
		{
			base.startWithUnit(unit);
			this.unit.otherData.UnitLocusOver = false;

			if(listener == null)
			{
				listener = this.unit;
			}
		}

		override public void update (float dt)
		{
			base.update (dt);

			updateChangeSpeed(dt);
		}

		private void updateChangeSpeed(float dt)
		{
			if (!this._needChangeSpeed)
            {
                return;
            }
			if(FloatConvert.isZero(this._speedRate))
			{
				return;
			}
            _currentChangeSpeedDelay += dt;
            if (_currentChangeSpeedDelay<_changeSpeedDelay) return;

            // The loop check runs before the step, so the direction flips when the speed already
            // sits on a bound: speed 8 at max 8 with step +2 becomes step -2 and speed 6. The
            // result is clamped into [_minSpeed, _maxSpeed].
            updateLoopSpeed();
            _currentChangeSpeedDelay = 0;
            _speed = Mathf.Min(_maxSpeed,Mathf.Max(_minSpeed, _speed + _changeSpeed));
			this._speedDirty = true;
		}

		virtual public bool updateLoopSpeed()
		{
			if(!_needLoopSpeed)
			{
				return false;
			}
			// Flips the step only at a bound; if neither bound is hit, it returns false.
			if(!checkMinSpeed() && !checkMaxSpeed())
			{
				return false;
			}
			_changeSpeed=_changeSpeed*-1;
			return true;
		}

		override public void stop ()
		{
			listener = null;
			base.stop ();
		}

		override public bool isDone ()
		{
			return _normalOver;
		}

		override public void resetElapsed(Dictionary<string, object> parameters)
		{
			base.resetElapsed(parameters);
			updateSpeed(parameters);
			_continuousUpdate = parameters.boolValue("continuousUpdate");
		}

		virtual protected void updateSpeed(Dictionary<string, object> parameters)
		{
			_speed = parameters.floatValue("speed");
			_needChangeSpeed = parameters.boolValue("needChangeSpeed");
			if(_needChangeSpeed)
			{
                _maxSpeed = parameters.floatValue("maxSpeed");
                _minSpeed = parameters.floatValue("minSpeed");
                _changeSpeed = parameters.floatValue("changeSpeed");
				_changeSpeedDelay = parameters.floatValue("changeDuration");
				_needLoopSpeed = parameters.boolValue("needLoopSpeed");

                _currentChangeSpeedDelay = 0f;
				_speedDirty = false;
                // A zero maxSpeed means no upper bound. The exception is looping with a negative
                // step, where the starting speed becomes the cap, so the speed can fall and climb
                // back to it.
                if (FloatConvert.isZero(_maxSpeed))
                {
                    _maxSpeed = float.MaxValue;
                    if (_needLoopSpeed && _changeSpeed <0)
                    {
                        _maxSpeed = _speed;
                    }
                }
			}

		}

		protected float speed
		{
			get
			{
				return _speed*_speedRate;
			}
   		}

		virtual protected bool checkMinSpeed()
        {
            // Exact bound tests work because updateChangeSpeed clamps the speed onto the bounds.
            return FloatConvert.isAbsZero(_speed - _minSpeed);
        }

        virtual protected bool checkMaxSpeed()
        {
            return FloatConvert.isAbsZero(_speed - _maxSpeed);
        }

		public override void updateSpeedRate(float speedRate)
		{
			_speedRate = speedRate;
		}

		virtual protected void arriveTarget()
		{
			if(listener != null)
			{
				listener.arriveTarget(this);
			}
		}

        virtual public Unit skillTargetGetUnit()
        {
            return unit;
        }
        override public void getSkillInfo(Unit unit)
        {
            // Only bosses get skill info, the shared boss normal skill info; others get null.
            skillInfo = null;
            if (unit.group == UnitGroup.Boss)
            {
                skillInfo = SingletonData<DataUtils>.Instance.bossNormalSkillInfo;
            }
        }
	}
}
