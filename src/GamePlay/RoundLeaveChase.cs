/*
 * A leave chase that starts a Round locus around the configured center at speed 0 on the first
 * Chase. It then waits in Prepare for BossExchangeGroupControlNeedExchange before ending as a
 * counter on the next loop boundary. BossNeedLeave in Prepare makes it leave instead, ExitPrepare
 * removes the locus, and stop clears the exchange request and the round permission.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;

namespace GamePlay {
	public class RoundLeaveChase : LeaveChase {
		private float _currentExchangeDelay = 0f;
		private float _exchangeDelay = 0f;
		private float _currentPrepareDelay = 0f;
		private RoundLeaveChaseStatus _roundStatus;

		protected override LeaveChaseStatus status {
			get {
				return base.status;
			}
			set {
				base.status = value;
				if (_status == LeaveChaseStatus.Chase) {
					if (this.firstTimeChase) {
						// The center is converted to room coordinates once and stored as plain x/y
						// in the config copy given to the locus.
						var vec = unit.getRoomLocationVec(DictionaryConvert.dictionaryValue(_config, "center"));
						var data = DictionaryConvert.copy(_config);
						data["center"] = new Dictionary<string, object>{
							{"x", vec.x},
							{"y", vec.y},
						};
						data["speed"] = 0;
						unit.triggerFixNextFuncLocus(data, LocusType.Round);
					}

					unit.otherData.BossGroupControlStopStay = true;
					unit.otherData.BossRoundGroupControlCanRound = true;

					this.roundStatus = RoundLeaveChaseStatus.Prepare;
				} else if (_status == LeaveChaseStatus.ExitPrepare) {
					unit.removeFixNextFuncLocus();
				}
			}
		}

		private RoundLeaveChaseStatus roundStatus {
			get {
				return _roundStatus;
			}
			set {
				_roundStatus = value;
				_currentExchangeDelay = 0f;
				Boss aiBoss = (Boss)unit;
				if (_roundStatus == RoundLeaveChaseStatus.Stay) {
					float duration = aiBoss.getTrackAnimateDelay(aiBoss.track);
					// Unlike ExchangeLeaveChase, there is no 0.5s margin: with a 1.0s loop, 2.3s
					// in Prepare gives 0.7s and 3.0s gives 0.
					_exchangeDelay = Mathf.Ceil(_currentPrepareDelay / duration) * duration - _currentPrepareDelay;
				} else if (_roundStatus == RoundLeaveChaseStatus.Prepare) {
					_currentPrepareDelay = 0f;
				}
			}
		}

		public override void update(float dt) {
			base.update(dt);
			if (_status == LeaveChaseStatus.Chase) {
				// Prepare time keeps running through Stay and is reset only when Prepare is
				// entered.
				_currentPrepareDelay += dt;
				if (_roundStatus == RoundLeaveChaseStatus.Prepare) {
					if (unit.otherData.BossNeedLeave) {
						this.status = LeaveChaseStatus.ExitPrepare;
					}
					bool needExchange = unit.otherData.BossExchangeGroupControlNeedExchange;
					if (needExchange) {
						this.roundStatus = RoundLeaveChaseStatus.Stay;
					}
				} else if (_roundStatus == RoundLeaveChaseStatus.Stay) {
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
			unit.otherData.BossExchangeGroupControlNeedExchange = false;
			unit.otherData.BossRoundGroupControlCanRound = false;
			base.stop();
		}
	}
}
