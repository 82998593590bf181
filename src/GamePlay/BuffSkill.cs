/*
 * Drives a three-phase buff skill. Starting the skill puts it in Prepare, each update calls the
 * handler for the current phase, and assigning skillStatus runs that phase's entry action. Prepare
 * counts up to the configured prepareTime and then switches to Stay. Stay and Over do nothing
 * here, so subclasses decide when to leave Stay. Entering Over marks the skill finished through
 * _normalOver.
 */
using UnityEngine;

namespace GamePlay
{
	public class BuffSkill : HeroGroupSkill
	{
		private float _currentPrepareTime;
		private float _prepareTime;
		protected BuffSkillStatus _skillStatus;
		
		/// <summary>
		/// There is no same-value guard, so assigning the current phase again reruns its entry
		/// action.
		/// </summary>
		protected virtual BuffSkillStatus skillStatus
		{
			get
			{
				return _skillStatus;
			}
			set
			{
				_skillStatus = value;
				if (_skillStatus == BuffSkillStatus.Prepare)
				{
					playSkillPrepareAction();
				}
				else if (_skillStatus == BuffSkillStatus.Stay)
				{
					playSkillStayAction();
				}
				else if (_skillStatus == BuffSkillStatus.Over)
				{
					playSkillOverAction();
				}
			}
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			
			skillStatus = BuffSkillStatus.Prepare;
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			if (_skillStatus == BuffSkillStatus.Prepare)
			{
				updateSkillPrepare(dt);
			}
			else if (_skillStatus == BuffSkillStatus.Stay)
			{
				updateSkillStay(dt);
			}
			else if (_skillStatus == BuffSkillStatus.Over)
			{
				updateSkillOver(dt);
			}
		}
		
		/// <summary>
		/// Overridable so subclasses can add conditions; update only calls it while in Prepare.
		/// </summary>
		protected virtual bool checkSkillPrepare()
		{
			return _currentPrepareTime >= _prepareTime;
		}
		
		protected virtual void updateSkillPrepare(float dt)
		{
			_currentPrepareTime += dt;
			if (checkSkillPrepare())
			{
				skillStatus = BuffSkillStatus.Stay;
			}
		}
		
		protected virtual void updateSkillStay(float dt)
		{
		}
		
		protected virtual void updateSkillOver(float dt)
		{
		}
		
		protected virtual void playSkillPrepareAction()
		{
			_currentPrepareTime = 0;
			_prepareTime = DictionaryConvert.floatValue(_config, "prepareTime");
		}
		
		protected virtual void playSkillStayAction()
		{
		}
		
		protected virtual void playSkillOverAction()
		{
			_normalOver = true;
		}
	}
}
