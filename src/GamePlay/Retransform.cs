/*
 * Plays the boss's Retransform track with option IgAf and finishes once the track length has
 * passed. stop then sets option IgDi, takes the next action from getRetransformNextAction and
 * resets the stage to 1.
 */
namespace GamePlay
{
	using System.Collections.Generic;
	
	public class Retransform : SkillInterval
	{
		public Retransform() : base()
		{
		}

		public RetransformStatus status {
			get { return _status; }
			set {
				// Reassigning the same status is ignored, so the track starts only once.
				if ((_status == value)) {
					return;
				}
				_status = value;
				Boss boss = this.unit as Boss;
				if ((_status == RetransformStatus.Retransform)) {
					_delay = boss.setTrack(BossTrack.Retransform);
				}
			}
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_normalOver = false;
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			Boss boss = this.unit as Boss;
			boss.updateOption(BossOption.IgAf);
			status = RetransformStatus.Retransform;
		}

		public override void update(float dt)
		{
			base.update(dt);
			if ((status == RetransformStatus.Retransform)) {
				_currentDelay += dt;
				if ((_currentDelay >= _delay)) {
					_normalOver = true;
				}
			}
		}

		public override void stop()
		{
			Boss boss = this.unit as Boss;
			// These are set whether or not the track ran to its end.
			boss.nextAction = boss.getRetransformNextAction();
			boss.updateOption(BossOption.IgDi);
			boss.stage = 0x1;
			base.stop();
		}

		public override bool isDone()
		{
			return _normalOver;
		}

		/// <summary>
		/// Uses the shared boss normal skill info instead of per-unit info.
		/// </summary>
		public override void getSkillInfo(Unit unit)
		{
			skillInfo = SingletonData<DataUtils>.Instance.bossNormalSkillInfo;
		}

		protected bool _normalOver;

		protected float _currentDelay;

		protected float _delay;

		private RetransformStatus _status;
	}
}
