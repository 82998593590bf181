/*
 * A gift box effect. On creation it opens with one of three randomly chosen clips. After a fixed
 * delay it spawns a "GoldCoin" resource unit that reuses its own config, and it flags itself for
 * deletion once the elapsed time reaches the open clip's length. The timer is never reset between
 * states, so both checks measure from the moment the box opened.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
    public class GiftBox : Unit {
        private float _currentDelay1;
        private float _delay;
        private float _dropDelay;
        private GiftBoxStatus _status;

        public GiftBox() {
        }

        private GiftBoxStatus status {
            get {
                return _status;
            }
            set {
                if (_status == value)
                    return;
                _status = value;
                if (_status == GiftBoxStatus.Open) {
                    // Adding one to the random index picks one of the "petskills" clips by number.
                    int index = IntConvert.toCCRandomIndex(3) + 1;
                    string aniName = GLib.Format("petskills{0}", index);
                    TrackEntry te = sa.setAnimationForTrack(0, aniName, false);
                    _delay = te.Animation.Duration;
                    // The drop happens at this fixed time after opening, whichever clip was
                    // chosen.
                    _dropDelay = 1.33333337f;
                }
                else if (_status == GiftBoxStatus.Drop) {
                    unitMgr.createUnit(UnitGroup.Resource, "GoldCoin", _config);
                }
                else if (_status == GiftBoxStatus.Over) {
                    deleteLater = true;
                }
            }
        }

        protected override string parentName {
            get {
                return ShowTag.BattleForeAnimateNode;
            }
        }

        protected override int sortingOrder {
            get {
                return animeMgr.getZOrder(parentName, "eft_petskills_24");
            }
        }

        protected override void createNode() {
            base.createNode();
            node.cascadeOpacityEnabled = true;
            sa = cacheMgr.getSkeletonAnimationForKey("eft_petskills_24", false);
            node.addChild(sa);
            // Spine events from the box animation are passed to runAnimationEvent.
            sa.state.Event += (TrackEntry trackEntry, Spine.Event e) => {
                runAnimationEvent(e);
            };
        }

        protected override void createExtraParts() {
            base.createExtraParts();
            status = GiftBoxStatus.Open;
        }

        public override void update(float dt) {
            base.update(dt);
            if (_status == GiftBoxStatus.Open) {
                _currentDelay1 += dt;
                if (_currentDelay1 >= _dropDelay) {
                    status = GiftBoxStatus.Drop;
                }
            }
            else if (_status == GiftBoxStatus.Drop) {
                // Nothing resets _currentDelay1, so this keeps counting from the opening. With a
                // 2.0 s clip, Over comes 2.0 s after opening. If the clip is shorter than the drop
                // delay, Over comes on the update right after the drop.
                _currentDelay1 += dt;
                if (_currentDelay1 >= _delay) {
                    status = GiftBoxStatus.Over;
                }
            }
        }
    }
}
