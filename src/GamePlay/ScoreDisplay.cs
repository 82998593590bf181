/*
 * Drops score from a boss once per five-second window, based on the damage taken in that window.
 * It also drops the current total when the TimeRule over notification arrives. startWithUnit
 * clears the boss's Score resource flag and ends at once if the base score is zero. triggerDamage
 * accumulates non-suicide damage. When option flag 32 is set, it also shows a yellow floating
 * number for the score that hit earns.
 */
using QuavoLin.NotificationCenter;

namespace GamePlay
{
	public class ScoreDisplay : SkillInterval
	{

		bool _normalOver;

		float _currentDelay;

		float _delay;

		float _damage;

		float _scoreRate;

		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);
			noticeCenter.Register(TimeRule.TimeRuleOverNotification, this, delegate(NotificationMessage msg) {
				timeOver(msg);
			});

			var boss = this.unit as Boss;
			var bossData = boss.unitData as BossUnitData;

			// Clears the Score resource flag so this display handles the score drops.
			if ((bossData.resourceType & BossResourceType.Score) > 0) 
			{
				bossData.resourceType &= ~BossResourceType.Score;
			}

			float scoreValue = bossData.scoreObj.baseValue;
			if (scoreValue.isZero()) 
			{
				_normalOver = true;
			}

			// Five-second window; requireAttack is scaled by the same value in dropOutScore.
			_delay = 5;
			_scoreRate = 1.0f;
			_damage = 0;
		}

		public override void update (float dt)
		{
			base.update (dt);

			_currentDelay += dt;
			if (_currentDelay < _delay) 
			{
				return;
			}
			// The window restarts before dropping, and leftover time past five seconds is
			// discarded.
			_currentDelay = 0;
			dropOutScore ();
		}

		public override void stop ()
		{
			noticeCenter.RemoveRegister (TimeRule.TimeRuleOverNotification, this);

			base.stop ();
		}

		public override bool isDone ()
		{
			return _normalOver;
		}

		public override void triggerDamage (HurtObj obj)
		{
			bool isSuicide = unit.otherData.UnitSuicide;
			if (isSuicide) 
			{
				return;
			}

			_damage += obj.actualChange;

			var boss = unit as Boss;
			var bossData = boss.unitData as BossUnitData;
			if (((int)BattleDataHandler.Instance.option & 32) > 0) 
			{
				var score = boss.getScore (bossData.scoreObj);

				var displayObj = new TextDisplayObject ();
				// The shown amount is the hit's damage times the boss score times the rate, which
				// is the same product dropOutScore uses.
				displayObj.change = obj.actualChange * _scoreRate * score;
				displayObj.mode = ComputeMode.Add;
				displayObj.color = "Yellow";
				unit.skillManager.addTextDisplay (displayObj);
			}
		}

		void dropOutScore()
		{
			// Snaps a total that isZero counts as zero to exactly zero before it is used.
			if (_damage.isZero ()) 
			{
				_damage = 0;
			}

			var boss = unit as Boss;
			var bossData = boss.unitData as BossUnitData;

			// The level comes from damage relative to the expected damage for the window: with
			// requireAttack 100 over 5 s the reference is 500, so 450 gives level 2 (over 400) and
			// 800 gives level 3 (over 750).
			var level = 1;
			var requireAttack = battleData.requireAttack * _delay;
			if (_damage > requireAttack * 0.8f) 
			{
				level = 2;
			}
			if (_damage > requireAttack * 1.5f) 
			{
				level = 3;
			}
			var score = boss.getScore (bossData.scoreObj);

			boss.dropOutScore (_damage * score * _scoreRate, true, 0, false, level);
			// The total resets after every drop, so each window and the final notification count
			// separate damage.
			_damage = 0;
		}

		void timeOver(NotificationMessage msg)
		{
			dropOutScore ();
		}
	}
}
