/*
 * When the stay phase begins, recharges the item box by the configured reduceCooldown amount and
 * targets the hero's first monster. If that monster has a live node, a pair of effect animations
 * plays around it. updateSkillStay follows the monster's body center each frame and marks the
 * skill Over after the one-second delay or once the monster's node is gone. stop removes both
 * effects.
 */
using UnityEngine;

using Spine.Unity;

namespace GamePlay
{
	public class BuffSkill9 : BuffSkill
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
			AttackUI.ItemBoxSprite skillBoxSprite = battleUI.skillBox.itemBox;
			skillBoxSprite.chargeCooldown (_config.floatValue ("reduceCooldown", 0));
			if(unitMgr.heroExist)
			{
				Hero hero = unitMgr.hero;
				// With no hero or no monsters, _targetUnit and _delay are not set here, so on a
				// new instance the first updateSkillStay marks the skill Over.
				if(hero.monsters.Count>0)
				{
					_targetUnit = hero.monsters[0];
				}
			}
			if(_targetUnit != null && _targetUnit.nodeExist)
			{
				_delay = 1;
				Vector3 pos = _targetUnit.getAnimateBodyCenter();
				
				SkeletonAnimation t1 = cacheMgr.getSkeletonAnimationForKey("eft_buffcard_5");
				// One zOrder below the monster and one above, so the down effect draws behind it
				// and the up effect in front.
				_targetUnit.node.parent.addChild(t1,_targetUnit.node.zOrder-1);
				t1.position = pos;
				t1.setAnimationForTrack(0, "down", false);
				_sa1 = t1;
				
				SkeletonAnimation t2 = cacheMgr.getSkeletonAnimationForKey("eft_buffcard_5");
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
