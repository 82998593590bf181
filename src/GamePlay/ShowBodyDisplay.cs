/*
 * Keeps an effect skeleton attached to a unit, following a bone of the unit's skeleton, and shows
 * it only while no reason to hide it is active. Hiding reasons are counted in invisibleCount: the
 * unit being invisible, show-body notifications and, unless body display is always on, a touch on
 * the operation node at start. The skill never reports done, so it runs until stop removes the
 * effect and unregisters its notifications.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using QuavoLin.NotificationCenter;

namespace GamePlay
{
	public class ShowBodyDisplay : SkillInterval
	{
		public ShowBodyDisplay ()
		{
			
		}
		
		private int invisibleCount 
		{
			get
			{
				return _invisibleCount;
			}
			set
			{
				if(_invisibleCount == value) return;
				
				_invisibleCount = value;
				
				// Example: count 0 shows the effect; one hide from the unit and one from a
				// notification make 2, and it reappears only after both are undone.
				saVisible = _invisibleCount <= 0;
			}
		}
		
		private bool saVisible 
		{
			get
			{
				return _saVisible;
			}
			set
			{
				if(_saVisible == value) return;
				
				_saVisible = value;
				
				_sa.visible = _saVisible;
			}
		}
		
		private bool visible 
		{
			get
			{
				return _visible;
			}
			set
			{
				if(_visible == value) return;
				
				_visible = value;
				
				// Because the setter ignores repeated values, the unit's visibility adds at most
				// one to the counter.
				if(_visible) invisibleCount--;
				else invisibleCount++;
			}
		}
		
		private int _invisibleCount;
		
		private bool _saVisible;
		
		private bool _visible;
		
		private Spine.Unity.SkeletonAnimation _node;
		
		private Spine.Unity.SkeletonAnimation _sa;
		
		private Spine.Bone _bone;
		
		public override void initialize (Dictionary<string, object> parameters)
		{
			base.initialize (parameters);

			_invisibleCount = 0;

			_saVisible = true;
			
			_visible = true;
		}
		
		private void effectShowBody(NotificationMessage msg)
		{
			// A true source removes one hide reason and a false source adds one.
			if(msg.Source.toBool(false))
				invisibleCount--;
			else
				invisibleCount++;
		}		
		
		private void createUnitNode(NotificationMessage msg)
		{
			// Only this unit's new node matters; the skeleton and bone are fetched again since the
			// old ones belong to the replaced node.
			if(unit != (msg.Source as Unit)) return;
			
			resetElapsed( null );
		}
		
		public override void resetElapsed (Dictionary<string, object> parameters)
		{
			_node = unit.sa;;
			
			// If the skeleton has no bone named buff1, _bone is null and update follows the unit's
			// position instead.
			_bone = _node.skeleton.FindBone("buff1");
		}
		
		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);
			
			INode parent = this.unit.baseNode.getChild(ShowTag.BattleForeSkeletonNode, false);
			
			int zOrder = Floor.ThirteenthFloor;

			_sa = cacheMgr.getSkeletonAnimationForKey("eft_resource_6", false);
			
			// Set directly because the saVisible setter skips unchanged values and initialize
			// already set the backing field to true.
			_sa.visible = saVisible;
			
			parent.addChild(_sa, zOrder);

			_sa.setAnimationForTrack(0, "resource1", true);
		
			visible = this.unit.visible;
			
			resetElapsed(null);
			
			if(!DataHandler<OtherDataHandler, Dictionary<string, object>>.Instance.alwaysShowBody)
			{
				BattleUI battleUI = this.battleUI;
				
				if(battleUI.skillBox.operationNode.touching) invisibleCount++;
			}
			
			noticeCenter.Register(GamePlayNoticeDefine.HeroShowBodyNotification, this, (NotificationMessage msg) => {
				effectShowBody(msg);
			});

			noticeCenter.Register(Unit.CompleteCreateUnitNodeNotification, this, (NotificationMessage msg) => {
				createUnitNode(msg);
			});
		}
		
		public override void update (float dt)
		{
			base.update (dt);
			
			if(_bone != null)
			{			
				// Bone coordinates are local to the unit's skeleton, so they go through world
				// space into the base node's space where _sa lives.
				Vector3 position = new Vector3(_bone.WorldX, _bone.WorldY);
				
				position = _node.convertToWorldSpace(position);
				
				position = unit.baseNode.convertToNodeSpace(position);
				
				_sa.position = position;				
			}
			else
			{
				_sa.position = unit.position;
			}
		}
		
		public override void stop ()
		{
			_node = null;
			
			INodeChild.removeFromParent(ref _sa);
			
			_bone = null;
			
			noticeCenter.RemoveRegister(GamePlayNoticeDefine.HeroShowBodyNotification, this);
			
			noticeCenter.RemoveRegister(Unit.CompleteCreateUnitNodeNotification, this);
			
			base.stop ();
		}
		
		public override bool isDone ()
		{
			return false;
		}
		
		public override void updateVisible (bool visible)
		{
			this.visible = visible;
		}
		
		public override void updateOpacity (float opacity)
		{			
			_sa.opacity = opacity;
		}		
	}
}
