/*
 * Runs a ship's entry sequence before battle. startWithUnit locks the ship (banned status, raised
 * static, contact and invincible counters, a disabled skill box and game stopping turned off) and
 * moves it just outside the space box. stop undoes each of those and begins the battle, so every
 * increment there needs its matching decrement. In between, a status machine goes Prepare,
 * Animate, Over. Prepare plays "showdown1" on a temporary copy of the ship's skeleton. Animate
 * puts the ship at the start point and plays ShowDown2 with an effect on its "eft" bone. Over
 * snaps the ship there again and marks the action done.
 */
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
	public class ShipActivate : SkillInterval {
		public static string ShipShowDown1Animate = "ShowDown1";
		public static string ShipShowDown2Animate = "ShowDown2";
		
		private float _prepareTime;
		private float _animateTime;
		private float _currentDelay;
		private Vector3 _targetVec;
		private bool _normalOver;

		private Spine.Bone _effectBone;
		private SkeletonAnimation _effectSa;

		private ShipActivateStatus _status;
		private ShipActivateStatus status {
			get {
				return _status;
			}
			set {
				// Same-value assignments are ignored, and every real change restarts the shared
				// _currentDelay timer.
				if (_status == value) return;
				_status = value;

				_currentDelay = 0f;

				Ship ship = (Ship)unit;
				if (_status == ShipActivateStatus.Prepare) {
					_prepareTime = 0f;

					BattleData data = (BattleData)(ship.baseNode.baseData);
					var parent = unit.baseNode.getChild(ShowTag.BattleSpaceForegroundNode, false);

					var shipEntry = SkeletonAnimation_Init.getSkeletonAnimation(ship.sa.SkeletonDataAsset, ship.spineKey);
					parent.addChild(shipEntry, Floor.TenthFloor);
					TrackEntry entry = shipEntry.setAnimationForTrack(0, "showdown1", false, 0f);
					// Without the animation, the copy is removed at once and _prepareTime stays 0,
					// so the next update moves to Animate.
					if (entry != null) {
						_prepareTime = entry.Animation.Duration;
						INodeAction.runRemoveAction(shipEntry, _prepareTime);
					} else {
						shipEntry.removeFromParent();
					}
				} else if (_status == ShipActivateStatus.Animate) {
					ship.removeLinearVelocity();
					ship.setBodyPosition(_targetVec);
					_animateTime = ship.setTrack(ShipShowDown2Animate);
					// A zero-length ShowDown2 goes straight to Over from inside this setter.
					if (FloatConvert.isZero(_animateTime)) {
						status = ShipActivateStatus.Over;
					}

					ShipActivate wself = this;
					INodeAction.runCallbackByDuration(ship.node, 1.6666666f, () => {
						wself.runUIAnimation();
					});
					
					this._effectBone = ship.sa.Skeleton.FindBone("eft");
					this._effectSa = cacheMgr.getSkeletonAnimationForKey("eft_resource_16", false);
					ship.sa.addChild(this._effectSa);
					this._effectSa.position = new Vector3(this._effectBone.WorldX, this._effectBone.WorldY);
					
					// The effect removes itself when "resource1" ends; update then sees it has no
					// parent and drops the reference.
					this._effectSa.runRemoveActionByAnimation("resource1");
				} else if (_status == ShipActivateStatus.Over) {
					ship.removeLinearVelocity();
					ship.setBodyPosition(_targetVec);
					_normalOver = true;
				}
			}
		}

		public override void initialize(Dictionary<string, object> parameters) {
			base.initialize(parameters);
			
			_normalOver = false;
		}

		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);

			// Only Prepare's own work runs here. Animate, which uses _targetVec, comes from a
			// later update, after the code below has set it.
			status = ShipActivateStatus.Prepare;
			
			Ship ship = (Ship)this.unit;
			ship.status = ShipStatus.Ban;
			ship.staticCount++;
			ship.presolveContactCSLCount++;
			ship.presolveContactCSRCount++;
			BattleUI battleUI = this.battleUI;
			battleUI.skillBox.listener = ship;
			battleUI.skillBox.updateSkillBoxOption(SkillBoxOption.DisableShip);
			battleUI.canStopGame.result = false;
			ship.invincibleCount++;
			
			BattleData data = (BattleData)(this.unit.baseNode.baseData);
			Rect box = data.spaceBox;
			var targetVec = data.startPoint;
			_targetVec = targetVec;
			Vector3 endVec = Vector3.zero;
			Vector2 collisionSize = ship.collisionSize;
			// The waiting side follows the start point. With a box at x 0 and width 20, a start x
			// of 15 is in the right half, so the ship is placed past the right edge with scale x
			// -1.
			if (targetVec.x > box.x + box.width / 2f) {
				endVec = new Vector3(box.x + box.width + collisionSize.x / 2f + FloatConvert.toMP(1.5f), targetVec.y);
				ship.updateScaleX(-1f);
			} else {
				endVec = new Vector3(box.x - collisionSize.x / 2f - FloatConvert.toMP(1.5f), targetVec.y);
				ship.updateScaleX(1f);
			}
			ship.setBodyPosition(endVec);
		}

		public override void stop() {
			Ship ship = (Ship)this.unit;
			ship.status = ShipStatus.Ready;
			ship.addFixNextFunc("triggerFlyFloat", null, false, 0);
			ship.staticCount--;
			ship.presolveContactCSLCount--;
			ship.presolveContactCSRCount--;
			BattleUI battleUI = this.battleUI;
			battleUI.skillBox.listener = ship;
			battleUI.canStopGame.result = true;
			battleUI.skillBox.updateSkillBoxOption(SkillBoxOption.EnableShip);
			ship.invincibleCount--;
			
			BattleNode battleNode = this.battleNode;
			battleNode.battleBegin();
			
			noticeCenter.Post(GamePlayNoticeDefine.ShipBattleBeginNotification, null, null, true);
			
			ship.triggerShowBodyDisplay();
			
			base.stop();
		}

		public override void update(float dt) {
			base.update(dt);

			if (status == ShipActivateStatus.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _prepareTime) {
					status = ShipActivateStatus.Animate;
				}
			} else if (status == ShipActivateStatus.Animate) {
				_currentDelay += dt;
				if (_currentDelay >= _animateTime) {
					status = ShipActivateStatus.Over;
				}
			}

			if (_effectSa != null) {
				if (_effectSa.parentExist) {
					_effectSa.position = new Vector3(this._effectBone.WorldX, this._effectBone.WorldY);
				} else {
					_effectSa = null;
				}
			}
		}

		public override bool isDone() {
			return _normalOver;
		}

		void runUIAnimation() {
			var battleUI = this.battleUI;
			battleUI.shipStartAnimation();
		}
	}
}
