/*
 * A leave chase whose entry walks in two legs, first to the target point and then to a random
 * point around a configured center. In Chase, Prepare leaves on BossNeedLeave, or moves to Stay
 * when BossGroupControlNeedCounter is set. Stay clears that flag and ends the chase as a counter
 * on the next loop boundary. stop withdraws the counter permission.
 */
using Spine;
using UnityEngine;

namespace GamePlay {
	public class RandomCircleLeaveChase : LeaveChase {
		private float _currentExchangeDelay = 0f;
		private float _exchangeDelay = 0f;
		private float _currentPrepareDelay = 0f;
		private bool _needUpdateLinearVel = false;
		private RandomCircleLeaveChaseStatus _extraStatus;

		protected override LeaveChaseStatus status {
			get {
				return base.status;
			}
			set {
				base.status = value;
				if (_status == LeaveChaseStatus.EnterPrepare) {
					_needUpdateLinearVel = true;
				} else if (_status == LeaveChaseStatus.Chase) {
					unit.otherData.BossGroupControlStopStay = true;
					unit.otherData.BossGroupControlCanCounter = true;

					this.extraStatus = RandomCircleLeaveChaseStatus.Prepare;
				}
			}
		}

		private RandomCircleLeaveChaseStatus extraStatus {
			get {
				return _extraStatus;
			}
			set {
				_extraStatus = value;
				_currentExchangeDelay = 0f;
				Boss aiBoss = (Boss)unit;
				if (_extraStatus == RandomCircleLeaveChaseStatus.Stay) {
					aiBoss.otherData.BossGroupControlNeedCounter = false;
					float duration = aiBoss.getTrackAnimateDelay(aiBoss.track);
					// Time to the next loop boundary counted from Prepare: with a 1.0s loop, 2.3s
					// in Prepare gives 0.7s, and an exact multiple gives 0, ending Stay at once.
					_exchangeDelay = Mathf.Ceil(_currentPrepareDelay / duration) * duration - _currentPrepareDelay;
				} else if (_extraStatus == RandomCircleLeaveChaseStatus.Prepare) {
					_currentPrepareDelay = 0f;
				}
			}
		}

		public override void update(float dt) {
			base.update(dt);
			if (_status == LeaveChaseStatus.Chase) {
				_currentPrepareDelay += dt;
				if (_extraStatus == RandomCircleLeaveChaseStatus.Prepare) {
					if (unit.otherData.BossNeedLeave) {
						this.status = LeaveChaseStatus.ExitPrepare;
					}
					bool needCounter = unit.otherData.BossGroupControlNeedCounter;
					if (needCounter) {
						this.extraStatus = RandomCircleLeaveChaseStatus.Stay;
					}
				} else if (_extraStatus == RandomCircleLeaveChaseStatus.Stay) {
					_currentExchangeDelay += dt;
					if (_currentExchangeDelay >= _exchangeDelay) {
						this.overType = BossChaseOverType.Counter;
					}
				}
			}
		}

		protected override void updateEnterPrepare(float dt) {
			_currentDelay += dt;
			if (_currentDelay >= _delay) {
				// _currentDelay is not reset, so the second leg's travel time is added to _delay.
				// A 2s first leg and a 1.5s second leg reach Enter after 3.5s, and playEnterAction
				// receives that total.
				if (_needUpdateLinearVel) {
					_needUpdateLinearVel = false;
					var center = unit.getRoomLocationVec(DictionaryConvert.dictionaryValue(_config, "center"));
					float radius = FloatConvert.toWDRandom01(DictionaryConvert.floatValue(_config, "radius"));
					float angle = FloatConvert.toWDRandomMINUS11(FC.PI);
					// A point in polar form around the room-converted center, built from the
					// radius and angle computed above.
					Vector3 destination = center + new Vector3(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle));
					float segDelay = Vector3.Distance(destination, unit.bodyCenter).toDP() / _speed;
					_delay += segDelay;
					unit.updateLinearVelocity(_speed, destination);
					unit.updateScaleXByLinearVelocity();
				} else {
					this.status = LeaveChaseStatus.Enter;
				}
			}
		}

		// ===========================================================
		// 	其他函数
		// ===========================================================
		public override void stop() {
			unit.otherData.BossGroupControlCanCounter = false;
			base.stop();
		}
	}
}
