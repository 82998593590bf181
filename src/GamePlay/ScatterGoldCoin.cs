/*
 * A gold coin that first holds still for config "prepareTime" and then launches at config "speed"
 * along config "targetRadian". After launch no state changes here, so later motion comes from the
 * base coin.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
    /// <summary>
    /// 爆炸金币
    /// </summary>
    public class ScatterGoldCoin : GoldCoin {
        private float _currentDelay1;
        private float _delay;
        private ScatterGoldCoinStatus _status;

        public ScatterGoldCoin() {
        }

        private ScatterGoldCoinStatus status {
            get {
                return _status;
            }
            set {
                // There is no equality check, so every assignment resets the timer and reapplies
                // the state's velocity.
                _status = value;
                _currentDelay1 = 0;
                if (_status == ScatterGoldCoinStatus.Stay) {
                    removeLinearVelocity();
                    _delay = _config.floatValue("prepareTime", 0);
                }
                else if (_status == ScatterGoldCoinStatus.Move) {
                    float speed = _config.floatValue("speed", 0);
                    float targetRadian = _config.floatValue("targetRadian", 0);
                    updateLinearVelocity(speed, targetRadian);
                }
            }
        }

        protected override void createExtraParts() {
            base.createExtraParts();
            status = ScatterGoldCoinStatus.Stay;
        }

        public override void update(float dt) {
            base.update(dt);
            if (_status == ScatterGoldCoinStatus.Stay) {
                _currentDelay1 += dt;
                // A missing "prepareTime" reads as 0, so the coin launches on its first update.
                if (_currentDelay1 >= _delay) {
                    status = ScatterGoldCoinStatus.Move;
                }
            }
        }
    }
}
