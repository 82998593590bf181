/*
 * Applies a timed damage-ignore buff to the hero. Prepare also waits until a hero exists. Stay
 * turns on the hero's ignore-hurt flag and shows an effect that follows the hero. Stay ends when
 * stayTime passes or the hero's ignoreHurtCount reaches count. On Over the flag is cleared and an
 * invincible effect runs for as long as the disappear animation.
 */
using UnityEngine;

namespace GamePlay
{
	public class BuffSkill6 : BuffSkill
	{
		private float _currentDelay;
		private float _delay;
		private Hero _currentHero;
		private int _count;
		private Spine.Unity.SkeletonAnimation _effectSa;
		private bool _needWarning;
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			// Read after the base start has already entered Prepare; the value is first used in
			// Stay.
			_count = DictionaryConvert.intValue(_config, "count");
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			if (_currentHero != null)
			{
				if (_currentHero.nodeExist)
				{
					if (_effectSa)
					{
						_effectSa.position = _currentHero.position;
					}
				}
			}
		}
		
		protected override bool checkSkillPrepare()
		{
			return base.checkSkillPrepare() && unit.unitMgr.heroExist;
		}
		
		protected override void updateSkillStay(float dt)
		{
			base.updateSkillStay(dt);
			_currentDelay += dt;
			// _currentHero is assigned on entering Stay, so it is set whenever this runs.
			if (_currentDelay >= _delay || _currentHero.otherData.ignoreHurtCount >= _count)
			{
				skillStatus = BuffSkillStatus.Over;
			}
			if (!_needWarning)
			{
				return;
			}
			// The warning starts once, when one second or less remains: with stayTime 8 it
			// switches at 7 seconds.
			if (_delay - _currentDelay > 1)
			{
				return;
			}
			_needWarning = false;
			_effectSa.setAnimationForTrack(0, "warning", true, 0f);
		}
		
		protected override void playSkillStayAction()
		{
			base.playSkillStayAction();
			
			_currentDelay = 0;
			_delay = DictionaryConvert.floatValue(_config, "stayTime");
			
			_currentHero = unit.unitMgr.hero;
			_currentHero.ignoreHurtObject.result = true;
			_currentHero.otherData.ignoreHurtCount = 0;
			_effectSa = cacheMgr.getSkeletonAnimationForKey("eft_buffcard_1", false);
			_currentHero.parent.addChild(_effectSa, _currentHero.zOrder);
			_effectSa.position = _currentHero.position;
			_effectSa.runSeriesAnimation("appear", "hold");
			_needWarning = true;
		}
		
		protected override void playSkillOverAction()
		{
			Spine.TrackEntry entry = _effectSa.setAnimationForTrack(0, "disappear", false, 0f);
			if (!_currentHero.waitingDelete)
			{
				_currentHero.ignoreHurtObject.result = false;
				_currentHero.triggerInvincibleEffect(entry.Animation.Duration);
			}
			base.playSkillOverAction();
		}
		
		public override void stop()
		{
			_currentHero = null;
			if (_effectSa)
			{
				_effectSa.removeFromParent();
			}
			
			base.stop();
		}
	}
}
