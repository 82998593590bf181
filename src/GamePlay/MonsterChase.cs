/*
 * Base chase skill with two states, Animate and Over, entered through the status setter and ticked
 * by update through overridable hooks. By default, entering Animate goes straight to Over, which
 * calls triggerLifeTime on the monster and sets _normalOver; subclasses override the hooks to time
 * the Animate phase.
 */
namespace GamePlay
{
	public class MonsterChase : MonsterGroupSkill
	{
		public MonsterChase()
		{
			
		}
		
		protected MonsterChaseStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				if(_status == value) return;
				
				// The timer resets on every transition so a subclass can count from zero in
				// updateAnimate.
				_currentDelay = 0;

				_status = value;
				
				if(_status == MonsterChaseStatus.Animate)
				{
					setAnimateStatus();
				}
				else if(_status == MonsterChaseStatus.Over)
				{
					setOverStatus();
				}
			}
		}

		protected float _currentDelay;

		protected float _delay;

		private MonsterChaseStatus _status;
		
		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);
			
			Monster monster = (Monster)this.unit;

			monster.status = MonsterStatus.Move;

			status = MonsterChaseStatus.Animate;
		}

		public override void update (float dt)
		{
			base.update (dt);
			
			if(_status == MonsterChaseStatus.Animate)
			{
				updateAnimate(dt);
			}
			else if(_status == MonsterChaseStatus.Over)
			{
				updateOver(dt);
			}
		}

		protected virtual void updateAnimate(float dt)
		{
			
		}

		protected virtual void updateOver(float dt)
		{
			
		}

		protected virtual void setAnimateStatus()
		{
			status = MonsterChaseStatus.Over;
		}
		
		protected virtual void setOverStatus()
		{
			Monster monster = (Monster)unit;
			
			monster.triggerLifeTime();
			
			_normalOver = true;
		}

		public override void stop ()
		{
			base.stop ();
		}
	}
}
