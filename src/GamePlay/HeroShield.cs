/*
 * Gives the hero a shield taken from its skin shield skill data. The shield amount is added to the
 * hero's extra health, and health is filled to the maximum. Each damage report lowers the
 * remaining shield and writes it back into the skill data. stop and resetElapsed take the added
 * health off again and refresh the lives display.
 */
using System;
using System.Collections.Generic;

namespace GamePlay
{
	/// <summary>
	/// 英雄护盾
	/// </summary>
	public class HeroShield : SkillInterval
	{
		private int _shield;
		
		private int _currentShield;

		private bool _normalOver;

		private HeroSkillData skillData;
		
		#region implemented abstract members of SkillInterval
		
		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);
			updateParams();
		}
		
		public override void stop ()
		{
			stopParams();
			skillData = null;
			base.stop ();
		}
		
		public override void resetElapsed (Dictionary<string, object> parameters)
		{
			stopParams();
			updateParams();
		}

		private void updateParams()
		{
			Hero hero = (Hero)this.unit;
			HeroSkillData data = hero.data.getSkillData(HeroSkillData.HeroSkillTypeSkinShield);
			// Without data the skill reports done. On a new instance skillData stays null and the
			// shield stays 0, so stopParams skips cleanup and triggerDamage returns early.
			if(data == null)
			{
				updateLivesDisplay();
				_normalOver = true;
				return;
			}
			skillData = data;
			_shield = data.skillStatus.intValue("shield", 0);
			_currentShield = _shield;
			hero.data.additionHealth += _shield;
			hero.data.health = hero.data.maxHealth;
			updateLivesDisplay();
		}

		private void stopParams()
		{
			if(skillData != null)
			{
				Hero hero = (Hero)unit;
				// Health is clamped to the lowered maximum, so removing the bonus cannot leave it
				// above the cap.
				hero.data.additionHealth -= _shield;
				if(hero.data.health > hero.data.maxHealth)
					hero.data.health = hero.data.maxHealth;
				UnitLivesDisplayObject livesDisplay = new UnitLivesDisplayObject();
				livesDisplay.maxLives = hero.data.maxHealth;
				unit.skillManager.refreshLives(livesDisplay);
			}
		}
		
		public override void triggerDamage (HurtObj obj)
		{
			if(_currentShield <= 0)
			{
				return;
			}
			// Example: shield 50 and damage 70 give -20, which is clamped to 0, and later damage
			// is then ignored.
			this._currentShield -= obj.actualChange.toInt();
			_currentShield = Math.Max(0, _currentShield);
			skillData.skillStatus["shield"] = _currentShield;
		}
		
		public override bool isDone ()
		{
			return _normalOver;
		}

		private void updateLivesDisplay()
		{
			Hero hero = (Hero)this.unit;
			UnitLivesDisplayObject livesDisplay = new UnitLivesDisplayObject();
			livesDisplay.maxLives = hero.data.maxHealth;
			livesDisplay.lives = hero.data.health;
			unit.skillManager.refreshLives(livesDisplay);
		}
		
		#endregion
	}
}
