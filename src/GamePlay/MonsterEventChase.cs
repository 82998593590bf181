/*
 * Chase variant that plays the monster's EventActivate track while the monster holds the Die
 * status and items are disabled, then switches to the combine float track and finishes through the
 * base over step; stop restores Move and re-enables items.
 */
namespace GamePlay
{
	public class MonsterEventChase : MonsterChase
	{		
		public MonsterEventChase ()
		{
		}

		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);

			Monster monster = (Monster)this.unit;
			
			// Runs after the base sets Move, so Die is the status held during the event.
			monster.status = MonsterStatus.Die;
			
			skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem);
		}

		public override void stop ()
		{
			Monster monster = (Monster)unit;
			
			monster.status = MonsterStatus.Move;
			
			skillBox.updateSkillBoxOption(SkillBoxOption.EnableItem);
			
			base.stop ();
		}

		protected override void updateAnimate (float dt)
		{
			_currentDelay += dt;

			if(_currentDelay >= _delay)
			{
				status = MonsterChaseStatus.Over;
			}
		}

		protected override void setAnimateStatus ()
		{
			Monster monster = (Monster)unit;
			
			_delay = monster.setTrack(MonsterTrack.EventActivate);

			// With a zero-length track the skill is marked done at once; otherwise updateAnimate
			// counts up to _delay before Over.
			if(global::FloatConvert.isZero(_delay))
			{
				_normalOver = true;
			}
		}

		protected override void setOverStatus ()
		{
			Monster monster = (Monster)unit;
			
			monster.setTrack(MonsterTrack.PetCombineFloat, true, false);
			
			base.setOverStatus ();
		}
	}
}
