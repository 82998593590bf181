/*
 * Boss spawn object that can show a warning animation before a missile boss appears. begin arms
 * the warning only when bossData marks a missile. update adds up elapsed time and, once the
 * warning delay passes, places one of two skeleton animations using the unit's activation location
 * and the battle space box, doing this only once. end removes any warning still attached and drops
 * the node and boss references before the base cleanup.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay {
	public class BossCreateObject : UnitCreateObject {
		public BaseNode baseNode;
 		public List<Unit> bosses;

		public bool needManage;
		public bool eventMinion;
		
		private float _currentWarnDelay;
		private float _warnDelay;
		private bool _needWarn;	
		private Spine.Unity.SkeletonAnimation _warnSa;
		
		public BossCreateObject() : base() {
			bosses = null;
		}
		
		~BossCreateObject() {
			baseNode = null;
			bosses = null;
		}
		
		public override void update(float dt) {
			base.update(dt);
			this.updateWarnAnimation(dt);
		}
		
		public override void begin() {
			this.checkWarnAnimation();
		}
		
		private void checkWarnAnimation() {
			var bossData = parameters["bossData"] as BossData;
			if(bossData == null) return;
			if(!bossData.isMissile) return;
			_currentWarnDelay = 0;
			// Clamped at zero, so the warning fires 2.53 earlier than the spawn delay; a delay of
			// 5 gives 2.47, and any delay up to 2.53 shows it at once.
			_warnDelay = UnityEngine.Mathf.Max(this.delay - 2.53f, 0);
			_needWarn = true;
		}
		
		private void updateWarnAnimation(float dt) {
			if(!_needWarn) return;
			_currentWarnDelay += dt;
			if(_currentWarnDelay < _warnDelay) return;
			var unitData = parameters["unitData"] as BossUnitData;
			var node = baseNode as BattleNode;
			var scene = node.baseScene as BattleScene;
			var data = node.baseData as BattleData;
			var size = data.spaceBox;

			var unit = node.unitMgr.getFirstUnit(UnitGroup.Space);
			var location = unit.getActivateLocationVec(unitData.activateObj.location, false, size);
			if(unitData.extraGroupObj != null) {
				// Offsets are fractions of the space box, so x 0.1 in a box 800 wide shifts the
				// location by 80.
				var x1 = unitData.extraGroupObj.x * size.width;
				var y1 = unitData.extraGroupObj.y * size.height;
				location = new Vector3(location.x + x1, location.y + y1);
			}

			var parent = node.getChild(ShowTag.BattleForeBossAnimateNode, false);
			// One variant is placed at the location's x and the box's size.y, the other at the
			// box's size.x and the location's y.
			if(unitData.robotIndex == 3027) {
				var sa = scene.cacheMgr.getSkeletonAnimationForKey("eft_ammo_47", true);
				parent.addChild(sa, 1000);
				sa.position = new Vector3(location.x, data.spaceBox.size.y);
				sa.runRemoveActionByAnimation("ammo5");
				_warnSa = sa;
			} else {
				var sa = scene.cacheMgr.getSkeletonAnimationForKey("eft_ui_13", true);
				parent.addChild(sa, 1000);
				sa.position = new Vector3(data.spaceBox.size.x, location.y);
				sa.runRemoveActionByAnimation("ui1");
				_warnSa = sa;
			}
			// Cleared so each spawn shows the warning only once.
			_needWarn = false;
		}
		
		public override void end() {
			if(_warnSa != null) {
				if(_warnSa.parentExist) {
					_warnSa.removeFromParent();
				}
				_warnSa = null;
			}
			baseNode = null;
			bosses = null;
			base.end();
		}
	}
}
