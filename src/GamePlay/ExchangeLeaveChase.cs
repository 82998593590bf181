/*
 * Runs the shared leave-chase flow and, in the chase phase, joins a group exchange. The status
 * setter starts an Exchange locus on the first chase and raises group-control flags. update then
 * waits in Prepare until the group asks for an exchange, and in Stay until a loop-aligned delay
 * ends and the chase finishes as a counter. stop withdraws the exchange permission.
 */
using Spine;
using UnityEngine;

namespace GamePlay {
	public class ExchangeLeaveChase : LeaveChase {
		private float _currentExchangeDelay = 0f;
		private float _exchangeDelay = 0f;
		private float _currentPrepareDelay = 0f;
		private ExchangeLeaveChaseStatus _exchangeStatus;

		protected override LeaveChaseStatus status {
			get {
				return base.status;
			}
			set {
				base.status = value;
				// The base setter has already run the chase action at this point. The locus starts
				// only on the first chase, and its config copy carries the chase speed.
				if (_status == LeaveChaseStatus.Chase) {
					if (this.firstTimeChase) {
						var data = DictionaryConvert.copy(_config);
						data["speed"] = _speed;
						data["continuousUpdate"] = true;
						unit.triggerFixNextFuncLocus(data, LocusType.Exchange);
					}

					unit.otherData.BossGroupControlStopStay = true;
					unit.otherData.BossExchangeGroupControlCanExchange = true;

					this.exchangeStatus = ExchangeLeaveChaseStatus.Prepare;
				} else if (_status == LeaveChaseStatus.ExitPrepare) {
					unit.removeFixNextFuncLocus();
				}
			}
		}

		private ExchangeLeaveChaseStatus exchangeStatus {
			get {
				return _exchangeStatus;
			}
			set {
				_exchangeStatus = value;
				_currentExchangeDelay = 0f;
				Boss aiBoss = (Boss)unit;
				if (_exchangeStatus == ExchangeLeaveChaseStatus.Stay) {
					float duration = aiBoss.getTrackAnimateDelay(aiBoss.track);
					// Waits at least 0.5s and ends on a loop boundary counted from Prepare: with a
					// 1.0s loop and 2.3s spent in Prepare, ceil(2.8)*1.0-2.3 gives 0.7s.
					_exchangeDelay = Mathf.Ceil((_currentPrepareDelay + 0.5f) / duration) * duration - _currentPrepareDelay;
				} else if (_exchangeStatus == ExchangeLeaveChaseStatus.Prepare) {
					_currentPrepareDelay = 0f;
				}
			}
		}

		protected override Vector3 getTargetLocation {
			get {
				Boss aiBoss = (Boss)unit;
				Vector3 vec = aiBoss.getRoomLocationVec(DictionaryConvert.dictionaryValue(_config, "targetLocation"));
				Vector3 activateVec = aiBoss.otherData.activateVec;
				// The configured room point, shifted by the unit's activateVec offset.
				return vec + activateVec;
			}
		}

		public override void update(float dt) {
			base.update(dt);
			if (_status == LeaveChaseStatus.Chase) {
				_currentPrepareDelay += dt;
				if (_exchangeStatus == ExchangeLeaveChaseStatus.Prepare) {
					if (unit.otherData.BossNeedLeave) {
						this.status = LeaveChaseStatus.ExitPrepare;
					}
					bool needExchange = unit.otherData.BossExchangeGroupControlNeedExchange;
					if (needExchange) {
						this.exchangeStatus = ExchangeLeaveChaseStatus.Stay;
					}
				} else if (_exchangeStatus == ExchangeLeaveChaseStatus.Stay) {
					_currentExchangeDelay += dt;
					if (_currentExchangeDelay >= _exchangeDelay) {
						this.overType = BossChaseOverType.Counter;
					}
				}
			}
		}

		// ===========================================================
		// 	其他函数
		// ===========================================================
		public override void stop() {
			unit.otherData.BossExchangeGroupControlCanExchange = false;
			base.stop();
		}
	}
}
