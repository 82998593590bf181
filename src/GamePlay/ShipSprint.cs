/*
 * Drives a ship's sprint. startWithUnit makes every boss suicide, deletes bullets and resources,
 * and listens for the sprint stop notification. It then steps the status setter through the catch
 * states in one call. CatchOver cascades through DashBegin, which posts the sprint notification
 * and lowers the fuel speed rate and score, into DashPrepare, which starts the dash music. update
 * then times DashPrepare, Dash, DashOver and PrepareEnd until End. stop clears the field and
 * releases the listener.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
	public class ShipSprint : ShipGroupSkill {
		private static string ShipSprintCatchPrepareAnimate = "FlyFloat";
		private static string ShipSprintCatchAnimate = "FlyFloat";
		private static string ShipSprintCatchOverAnimate = "FlyFloat";
		private static string ShipSprintDashPrepare = "FlyFloat";
		private static string ShipSprintDash = "FlyFloat";
		private static string ShipSprintDashOver = "FlyFloat";
		
		private float _currentDelay;
		private float _delay;
		private float _dashDelay;
		private float _dashTime;
		private bool _needDashOver;
		private ShipSprintStatus _status;
		private ShipSprintStatus status {
			get {
				return _status;
			}
			set {
				// Same-value assignments are ignored; each real change resets _currentDelay but
				// not _dashDelay.
				if (_status == value) return;
				_status = value;

				_currentDelay = 0f;
				
				Ship ship = (Ship)unit;
				if (_status == ShipSprintStatus.Follow) {
					ship.setTrack(ShipTrack.FlyFloat, false, false);
				} else if (_status == ShipSprintStatus.CatchPrepare) {
					ship.track = ShipSprintCatchPrepareAnimate;
				} else if (_status == ShipSprintStatus.CatchChangeBg) {
					
				} else if (_status == ShipSprintStatus.Catch) {
					ship.track = ShipSprintCatchAnimate;
				} else if (_status == ShipSprintStatus.CatchOver) {
					_delay = ship.setTrack(ShipSprintCatchOverAnimate);
					// The chained assignments run inside this setter, so startWithUnit returns
					// with the status already at DashPrepare.
					status = ShipSprintStatus.DashBegin;
				} else if (_status == ShipSprintStatus.DashBegin) {
					noticeCenter.Post(EnemyRule.SprintNotification, null, null, false);
					
					ShipData shipData = ship.data;
					BattleFuelData _fuelData = shipData.fuelData;
					_fuelData.decreaseSpeedRate();
					_fuelData.decreaseScore();
					
					status = ShipSprintStatus.DashPrepare;
				} else if (_status == ShipSprintStatus.DashPrepare) {
					BattleScene battleScene = (BattleScene)unit.baseNode.baseScene;
					battleScene.playHeroDashBGM();
					_delay = ship.setTrack(ShipSprintDashPrepare);
				} else if (_status == ShipSprintStatus.Dash) {
					ship.track = ShipSprintDash;
					// The dash length is fixed at _dashTime, which initialize sets to 1 second.
					_delay = _dashTime;
				} else if (_status == ShipSprintStatus.DashOver) {
					_delay = ship.setTrack(ShipSprintDashOver);
				} else if (_status == ShipSprintStatus.PrepareEnd) {
					_delay = 0f;
				} else if (_status == ShipSprintStatus.End) {
					_normalOver = true;
				}
			}
		}

		public override void initialize(Dictionary<string, object> parameters) {
			base.initialize(parameters);
			_dashTime = 1f;
		}

		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
			noticeCenter.Register(EnemyRule.SprintStopNotification, this, (msg) => {
				// This only sets a flag; the Dash branch of update acts on it.
				_needDashOver = true;
			});
			
			Ship ship = (Ship)(this.unit);
			ship.status = ShipStatus.Dash;
			BattleData battleData = this.battleData;
			var bosses = this.unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
			foreach (Boss boss in bosses) {
				boss.suicide();
			}
			this.unit.baseNode.unitMgr.deleteUnits(UnitGroup.Bullet);
			this.unit.baseNode.unitMgr.deleteUnits(UnitGroup.Resource);

			status = ShipSprintStatus.Follow;
			status = ShipSprintStatus.CatchPrepare;
			status = ShipSprintStatus.CatchChangeBg;
			status = ShipSprintStatus.Catch;
			
			status = ShipSprintStatus.CatchOver;
		}

		public override void update(float dt) {
			base.update(dt);

			var ship = (Ship)unit;
			Vector3 vec = ship.position;
			if (_status == ShipSprintStatus.DashPrepare) {
				_dashDelay += dt;
				// _dashDelay is never reset, so the time spent in DashPrepare also counts toward
				// the Dash length below.
				if (_dashDelay >= _delay) {
					status = ShipSprintStatus.Dash;
				}
			} else if (_status == ShipSprintStatus.Dash) {
				_dashDelay += dt;
                // Dash lasts until its time has passed and SprintStopNotification has arrived;
                // without the notification, update never leaves Dash.
                if (_dashDelay >= _delay && _needDashOver) {
					status = ShipSprintStatus.DashOver;
				}
			} else if (_status == ShipSprintStatus.DashOver) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = ShipSprintStatus.PrepareEnd;
				}
			} else if (_status == ShipSprintStatus.PrepareEnd) {
				_currentDelay += dt;
				// PrepareEnd's delay is 0, so End follows on the next update.
				if (_currentDelay >= _delay) {
					status = ShipSprintStatus.End;
				}
			}
		}

		public override void stop() {
			// Setting End marks the skill finished if update had not already got there.
			status = ShipSprintStatus.End;

			Ship ship = (Ship)unit;
			ship.status = ShipStatus.Ready;
			ship.addFixNextFunc("death", null, false, 0);
			float needDis = FloatConvert.toMP(4f);
			Vector3 shipCenter = ship.bodyCenter;
			var bosses = unit.baseNode.unitMgr.getUnits(UnitGroup.Boss);
			foreach (Boss boss in bosses) {
				float dis = Vector3.Distance(shipCenter, boss.bodyCenter);
				// Bosses within toMP(4) of the ship's body center are flagged to drop gold and be
				// pulled in before every boss suicides.
				if (dis <= needDis) {
					boss.otherData.UnitDropGold = true;
					boss.otherData.attractByForce = true;
				}
				boss.suicide();
			}
			unit.baseNode.unitMgr.deleteUnits(UnitGroup.Bullet);
			var resources = unit.baseNode.unitMgr.getUnits(UnitGroup.Resource);
			foreach (Unit res in resources) {
				if (res is ResourceUnit resUnit) {
					resUnit.attractByForce = true;
				}
			}
			// This pairs with the Register in startWithUnit.
			noticeCenter.RemoveRegister(EnemyRule.SprintStopNotification, this);
			base.stop();
		}
	}
}
