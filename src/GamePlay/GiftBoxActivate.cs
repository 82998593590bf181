/*
 * Hides the unit during the prepare phase and plays a bird animation from the side of the space
 * box that lies nearest the unit's activate point. After a per-direction delay it shows the unit
 * again and moves to the animate phase. The prepareStatus setter does the work on each change:
 * BirdIn picks a direction and starts the bird, while Drop restores visibility and sets status to
 * Animate. updatePrepare only counts time while in BirdIn.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
    public class GiftBoxActivate : AnimationActivate {
        /// <summary>
        /// Seconds spent in BirdIn, compared with _delay.
        /// </summary>
        private float _currentDelay;
        private float _delay;
        /// <summary>
        /// Indexed by (int)BirdLocation, so the entries must line up with the integer values of
        /// Top, Bottom and Right.
        /// </summary>
        private List<string> _birdAnimations;
        private List<float> _birdDelays;
        private GiftBoxActivatePrepareStatus _prepareStatus;

        public GiftBoxActivate() {}
        
        private GiftBoxActivatePrepareStatus prepareStatus {
            get {
                return this._prepareStatus;
            }
            set {
                // Assigning the value already held does nothing, so the side effects run once per
                // change.
                if (_prepareStatus == value) {
                    return;
                }
                this._prepareStatus = value;
                if (_prepareStatus == GiftBoxActivatePrepareStatus.BirdIn) {
                    this.unit.visible = false;
                    var activateVec = this.unit.otherData.activateVec;
                    var battleData = (BattleData)unit.baseNode.baseData;
                    var spaceBox = battleData.spaceBox;
                    var spaceCenter = battleData.spaceCenter;
                    // Compares the distance to the nearer horizontal edge with the distance to the
                    // nearer vertical edge. For example, take a box with x 0..100 and y 0..50 and
                    // a point at (20, 40): minY = min(40, 10) = 10 and minX = min(20, 80) = 20, so
                    // the bird uses Top or Bottom.
                    var minY = Mathf.Min(Mathf.Abs(activateVec.y - spaceBox.y), Mathf.Abs((spaceBox.y + spaceBox.height) - activateVec.y));
                    var minX = Mathf.Min(Mathf.Abs(activateVec.x - spaceBox.x), Mathf.Abs((spaceBox.x + spaceBox.width) - activateVec.x));
                    var loc = BirdLocation.Top;
                    if (minY <= minX) {
                        loc = (spaceCenter.y > activateVec.y) ? BirdLocation.Top : BirdLocation.Bottom;
                    } else {
                        // Every case nearer a vertical edge, left or right, uses Right.
                        loc = BirdLocation.Right;
                    }
                    var animation = _birdAnimations[(int)loc];
                    _delay = _birdDelays[(int)loc];
                    var bird = this.cacheMgr.getSkeletonAnimationForKey("bird");
                    this.unit.parent.addChild(bird, this.unit.zOrder);
                    bird.position = this.unit.position;
                    if (loc == BirdLocation.Right) {
                        // Mirrors the shared bird skeleton for the Right direction.
                        bird.scaleX = -1;
                    }
                    bird.runRemoveActionByAnimation(animation);
                } else if (_prepareStatus == GiftBoxActivatePrepareStatus.Drop) {
                    this.unit.visible = true;
                    // Changing status here ends the prepare phase.
                    this.status = ActivateStatus.Animate;
                }
            }
        }

        override public void initialize(Dictionary<string, object> parameters) {
            base.initialize(parameters);
            _birdAnimations = new List<string>{ "fly1", "fly2", "fly3" };
            // Delay in seconds for each direction, in the same order as _birdAnimations.
            _birdDelays = new List<float>{ 0.3f, 0.33333334f , 0.3f};
        }

        override protected void updatePrepare(float dt) {
            if (_prepareStatus == GiftBoxActivatePrepareStatus.BirdIn) {
                _currentDelay += dt;
                if (_currentDelay >= this._delay) {
                    this.prepareStatus = GiftBoxActivatePrepareStatus.Drop;
                }
            }
        }

        override protected void setPrepareStatus() {
            base.setPrepareStatus();
            this.prepareStatus = GiftBoxActivatePrepareStatus.BirdIn;
        }
    }
}
