/*
 * Runs the ninja transform as three timed states, Prepare, Stay and Over, with timings chosen by
 * stage parity. _normalOver is held false until the Over delay ends.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
	public class NinjaTransformChase : TransformChase {
		private int _actualStage = 0;
		private float _currentDelay = 0f;
		private float _delay = 0f;
		private NinjaTranformChaseStatus _status;

		private NinjaTranformChaseStatus status {
            get {
                return _status;
            }
            set {
                _status = value;
				_currentDelay = 0f;
                Boss aiBoss = (Boss)unit;
                // Stage 1 splits one transform animation: Stay takes what remains after Prepare,
                // and Over waits out the rest of CloakDelay. With a 2.0s track, Prepare takes
                // 0.73s, Stay 1.27s and Over max(CloakDelay-1.27, 0).
                if (_actualStage == 1) {
                	//一阶段
	                if (_status == NinjaTranformChaseStatus.Prepare) {
	                	aiBoss.track = BossTrackTransformChase;
	                	_delay = 0.73333335f;
					} else if (_status == NinjaTranformChaseStatus.Stay) {
						noticeCenter.Post("NinjaCloakPrepareNotification", unit);
						// Reads _delay before overwriting it, so the Prepare delay is subtracted.
						_delay = aiBoss.getTrackAnimateDelay(aiBoss.track) - _delay;
					} else if (_status == NinjaTranformChaseStatus.Over) {
						aiBoss.updateOption(BossOption.StDi);

						aiBoss.visible = false;
						_delay = Mathf.Max(aiBoss.getFloatFromOtherInfo("CloakDelay") - _delay, 0f);
					}
                } else if (_actualStage == 2) {
					if (_status == NinjaTranformChaseStatus.Prepare) {
						//二阶段，直接播隐身出现
						noticeCenter.Post("NinjaCloakOverNotification", unit);
						_delay = aiBoss.setTrack(TransformChase.BossTrackTransformChase);

					} else if (_status == NinjaTranformChaseStatus.Stay) {
						// Zero delays end Stay and Over on the following updates.
						_delay = 0f;
						createEffectAnimation();
					} else if (_status == NinjaTranformChaseStatus.Over) {
						_delay = 0f;
					}
                } 
            }
        }

		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
			// With a target stage set, it returns before _normalOver is cleared or any state is
			// entered.
			if (this.unit.otherData.BossTargetStage != 0) {
                return;
            }

            _normalOver = false;
			Boss aiBoss = (Boss)this.unit;
			// Stage 3 gives 1; stage 4 gives 0, which becomes 2.
			_actualStage = aiBoss.stage % 2;
			if (_actualStage == 0) {
				_actualStage = 2;
			}
			
			this.status = NinjaTranformChaseStatus.Prepare;
		}

		public override void update(float dt) {
			base.update(dt);
			if (_status == NinjaTranformChaseStatus.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					this.status = NinjaTranformChaseStatus.Stay;
				}
			} else if (_status == NinjaTranformChaseStatus.Stay) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					this.status = NinjaTranformChaseStatus.Over;
				}
			} else if (_status == NinjaTranformChaseStatus.Over) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					_normalOver = true;
				}
			}
		}

		// 播放特效动画
		private void createEffectAnimation() {
			SkeletonAnimation sp = cacheMgr.getSkeletonAnimationForKey("eft_boss_8");
			// The effect is added beside the unit at its zOrder and placed at the unit's position.
			unit.parent.addChild(sp, unit.zOrder);
			sp.runRemoveActionByAnimation("boss2");
			sp.position = unit.position;
		}
	}
}
