/*
 * When the stay phase begins, recharges the hero skill box by the configured reduceCooldown amount
 * and, if a hero with a live node exists, plays a pair of effect animations around it.
 * updateSkillStay keeps both effects on the hero's body center each frame and marks the skill Over
 * once the one-second delay has passed or the hero's node is gone. stop removes both effects
 * before the base cleanup.
 */
using UnityEngine;

using Spine.Unity;

namespace GamePlay
{
	public class BuffSkill8 : BuffSkill
	{
		private float _currentDelay;
		
		private float _delay;
		
		private INode _sa1;
		
		private INode _sa2;
		
		private Unit _targetUnit;
		
		#region BuffSkill implementation
		
		protected override void playSkillStayAction ()
		{
			base.playSkillStayAction ();
			BattleUI battleUI = this.battleUI;
			AttackUI.HeroSkillBoxSprite skillBoxSprite = battleUI.skillBox.heroSkillBox;
			skillBoxSprite.chargeCooldown (_config.floatValue ("reduceCooldown", 0));
			_currentDelay = 0;
			// With no hero, _delay stays 0 here, so the first updateSkillStay marks the skill
			// Over.
			_delay = 0;
			if(unitMgr.heroExist)
			{
				_targetUnit = unitMgr.hero;
			}
			if(_targetUnit != null && _targetUnit.nodeExist)
			{
				_delay = 1;
				Vector3 pos = _targetUnit.getAnimateBodyCenter();
				
				SkeletonAnimation t1 = cacheMgr.getSkeletonAnimationForKey("eft_buffcard_4");
				// One zOrder below the hero and one above, so the down effect draws behind it and
				// the up effect in front.
				_targetUnit.node.parent.addChild(t1,_targetUnit.node.zOrder-1);
				t1.position = pos;
				t1.setAnimationForTrack(0, "down", false);
				_sa1 = t1;
				
				SkeletonAnimation t2 = cacheMgr.getSkeletonAnimationForKey("eft_buffcard_4");
				_targetUnit.node.parent.addChild(t2,_targetUnit.node.zOrder+1);
				t2.position = pos;
				t2.setAnimationForTrack(0, "up", false);
				_sa2 = t2;
			}
		}
		
		protected override void updateSkillStay (float dt)
		{
			base.updateSkillStay (dt);
			_currentDelay += dt;
			if(_currentDelay >= _delay)
			{
				skillStatus = BuffSkillStatus.Over;
			}
			// A missing node ends the skill early, even before the delay has run out.
			if(_targetUnit != null)
			{
				if(_targetUnit.nodeExist)
				{
					Vector3 pos = _targetUnit.getAnimateBodyCenter();
					if(_sa1 != null)
					{
						_sa1.position = pos;
					}
					if(_sa2 != null)
					{
						_sa2.position = pos;
					}
				}else
				{
					skillStatus = BuffSkillStatus.Over;
				}
			}
		}
		
		public override void stop ()
		{
			INodeChild.removeFromParent(ref _sa1);
			INodeChild.removeFromParent(ref _sa2);
			base.stop ();
		}
		
		#endregion
	}
}
