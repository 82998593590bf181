/*
 * An energy pickup with a multiplier. A status setter swaps Spine clips through Powerup, Change
 * and Normal, and update moves between them on timers. A multiple of exactly 1 starts in Normal,
 * and any other value starts in Powerup. When a hero or monster picks it up, the hero skill box
 * collects energy times multiple at the pickup's world position. It enters with a partly random
 * speed, and its leave box is the battle space box widened.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
    public class Energy : ResourceUnit {

        private float _multiple;
        private float _currentDelay1;
        private float _delay;
        private float _stayTime;
        /// <summary>
        /// Assigning a new status resets the timer and sets _delay for that state, while assigning
        /// the current status does nothing.
        /// </summary>
        private EnergyStatus _status;
        private int _animateIndex;

        public Energy() {
        }

        private EnergyStatus status {
            get {
                return _status;
            }
            set {
                if (_status == value)
                    return;
                _status = value;
                _currentDelay1 = 0;
                if (_status == EnergyStatus.Powerup) {
                    sa.setAnimationForTrack(0, animateName, true);
                    // Powerup waits _stayTime, which prepareCreate sets to float.MaxValue, so with
                    // that value the timer never moves it on to Change.
                    _delay = _stayTime;
                }
                else if (_status == EnergyStatus.Change) {
                    TrackEntry te = sa.setAnimationForTrack(0, "resource7", false);
                    // Change lasts exactly the length of the non-looping "resource7" clip.
                    _delay = te.Animation.Duration;
                }
                else if (_status == EnergyStatus.Normal) {
                    // Normal forces the multiple to 1, so animateName switches to the base clip
                    // and collection credits the plain energy value.
                    _multiple = 1;
                    sa.setAnimationForTrack(0, animateName, true);
                }
            }
        }

        private string animateName {
            get {
                // Base clips start at "resource1" for index 0. Any multiple other than 1 adds 3,
                // so index 0 becomes "resource4".
                if (_multiple == 1)
                    return GLib.Format("resource{0}", _animateIndex + 1);
                return GLib.Format("resource{0}", _animateIndex + 4);
            }
        }

        protected override string parentName {
            get {
                return ShowTag.BattleForeAnimateNode;
            }
        }

        protected override int sortingOrder {
            get {
                return animeMgr.getZOrder(parentName, "eft_resource_7");
            }
        }

        public override UnitLayer originLayer {
            get {
                return UnitLayer.Item;
            }
        }

        protected override void prepareCreate() {
            base.prepareCreate();
            _size = new Vector2(0.4f, 0.4f);
            attractType = AttractType.Energy;
            _multiple = _config.floatValue("multiple", 0f);
            _animateIndex = _config.intValue("animateIndex", 0);
            _stayTime = float.MaxValue;
        }

        protected override void createNode() {
            base.createNode();
            node.cascadeOpacityEnabled = true;
            sa = cacheMgr.getSkeletonAnimationForKey("eft_resource_7", false);
            node.addChild(sa);

            if (!_config.ContainsKey("point"))
                setBodyPosition(getRoomLocationVec(_config));
        }

        protected override void createExtraParts() {
            base.createExtraParts();
            autoRemove = true;
            autoMove = true;
            // Only a multiple of exactly 1 starts in Normal; any other value, including the
            // default 0, starts in Powerup.
            if (_multiple == 1)
                status = EnergyStatus.Normal;
            else
                status = EnergyStatus.Powerup;
        }

        public override void update(float dt) {
            base.update(dt);
            // Only the two timed states advance, and Normal stays until something else changes it.
            if (status == EnergyStatus.Powerup) {
                _currentDelay1 += dt;
                if (_currentDelay1 >= _delay) {
                    status = EnergyStatus.Change;
                }
            }
            else if (status == EnergyStatus.Change) {
                _currentDelay1 += dt;
                if (_currentDelay1 >= _delay) {
                    status = EnergyStatus.Normal;
                }
            }
        }

        protected override void presolveDelete() {
            base.presolveDelete();
            if (!_hasPickedUp)
                return;
            // Only hero or monster collectors credit energy, and other pickups end here.
            if (_contactUnit.group != UnitGroup.Hero && _contactUnit.group != UnitGroup.Monster)
                return;
            float bEnergy = _config.floatValue("energy", 0);
            BattleUI battleUI = (BattleUI)baseNode.baseUI;
            // The world point comes from the animation's parent, so the collect effect starts
            // where the pickup was drawn.
            Vector3 worldPoint = sa.parent.convertToWorldSpace(sa.position);

            // 充能
            battleUI.skillBox.heroSkillBox.collect(bEnergy * _multiple, animateName, worldPoint);
        }

        protected override void deleteNode() {
            sa = null;
            base.deleteNode();
        }

        protected override void triggerLocusByConfig() {
            // Speed is 1.5 plus a random part derived from 0.5, in direction FC.PI.
            updateLinearVelocity(1.5f + 0.5f.toCCRandom01(), FC.PI);
        }

        public override Rect getLeaveBox() {
            Vector2 size = getBodyCollisionSize();
            BattleData battleData = (BattleData)baseNode.baseData;
            // Rect is a value type, so the widening below changes only this copy and not the
            // battle space box.
            Rect rect = new Rect(battleData.spaceBox.x, battleData.spaceBox.y, battleData.spaceBox.width, battleData.spaceBox.height);
            // Both sides are widened by the collision width, y is lowered by the toMP value of 3,
            // and the height grows by 6.
            rect.x -= size.x;
            rect.y -= 3f.toMP();
            rect.width += size.x * 2;
            rect.height += 6;
            return rect;
        }
    }
}
