/*
 * A gold coin with three timed phases. In Locus it rides a bone of a separate "eft_coin" carrier
 * animation, which follows the source unit while that unit is not waiting for deletion. In Stay it
 * waits; the wait ends early if an attract target appears, or ends after stayTime and turns
 * attraction off. In Move, with no target, it flies to _targetVec or, if that is zero, to the
 * battle UI gold point, and it marks itself picked up and deleted on arrival. deleteExtraParts
 * removes the carrier.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
#pragma warning disable 0612

namespace GamePlay {
    /// <summary>
    /// 爆炸金币
    /// </summary>
    public class PigKingGoldCoin : GoldCoin {
        private SkeletonAnimation _locusSa;
        private Bone _locusBone;
        private Unit _sourceUnit;
        private float _currentDelay1;
        private float _delay;
        private Vector3 _targetVec;
        private PigKingGoldCoinStatus _status;
        public PigKingGoldCoin() {
        }

        /// <summary>
        /// There is no equality check, so every assignment resets the timer, and reassigning the
        /// same status restarts it.
        /// </summary>
        private PigKingGoldCoinStatus status {
            get {
                return _status;
            }
            set {
                _status = value;
                if (_status == PigKingGoldCoinStatus.Locus) {
                    currentLayer = UnitLayer.ControlBody;

                    SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_coin", false);
                    // The carrier animation lives under the back skeleton node, starts at the
                    // coin's position, and sends its events to this coin's runAnimationEvent.
                    baseNode.getChild(ShowTag.BattleBackSkeletonNode).addChild(sa);
                    sa.position = node.position;
                    sa.state.Event += (TrackEntry trackEntry, Spine.Event e) => {
                        runAnimationEvent(e);
                    };

                    _locusSa = sa;
                    // Config "locus" names both the bone and the clip: locus 3 gives bone "coin3"
                    // and clip "coin3".
                    int locus = _config.intValue("locus", 0);
                    string locusBoneName = "coin" + locus;
                    _locusBone = _locusSa.Skeleton.FindBone(locusBoneName);
                    string aniName = "coin" + locus;
                    TrackEntry te = sa.setAnimationForTrack(0, aniName, false);
                    // Locus lasts exactly the length of the carrier clip.
                    _delay = te.Animation.Duration;
                }
                else if (_status == PigKingGoldCoinStatus.Stay) {
                    _delay = _config.floatValue("stayTime", 0f);
                    currentLayer = UnitLayer.ControlBody;
                }
                else if (_status == PigKingGoldCoinStatus.Move) {
                    // On entering Move, the coin's own animation switches to the looping "coin2"
                    // clip.
                    sa.setAnimationForTrack(0, "coin2", true);
                }
                _currentDelay1 = 0;
            }
        }

        protected override void createExtraParts() {
            base.createExtraParts();

            _sourceUnit = _config["sourceUnit"] as Unit;
            _targetVec = _config.vector3Value("targetVec", new Vector3());
            _targetVec = baseNode.convertToNodeSpace(new Vector3(0f, SingletonData<Director>.Instance.viewSize.y));
            // Automatic removal and movement are off, so the three phases below drive position and
            // deletion.
            autoRemove = false;
            autoMove = false;
            status = PigKingGoldCoinStatus.Locus;
        }

        public override void update(float dt) {
            base.update(dt);
            // Once the source is pending deletion, the carrier stops following it and stays where
            // it last was.
            if (_sourceUnit != null && _sourceUnit.waitingDelete) {
                _sourceUnit = null;
            }
            if (_status == PigKingGoldCoinStatus.Locus) {
                if (_sourceUnit != null) {
                    _locusSa.position = _sourceUnit.position;
                }
                // The bone's coordinates are in skeleton space, so they go through
                // carrier-to-world and then world-to-parent conversion before the body is placed.
                Vector3 slotWorldPos = new Vector3(_locusBone.WorldX, _locusBone.WorldY);
                slotWorldPos = _locusSa.convertToWorldSpace(slotWorldPos);
                slotWorldPos = node.parent.convertToNodeSpace(slotWorldPos);
                setBodyPosition(slotWorldPos);

                _currentDelay1 += dt;
                if (_currentDelay1 >= _delay) {
                    status = PigKingGoldCoinStatus.Stay;
                }
            }
            else if (_status == PigKingGoldCoinStatus.Stay) {
                // A target set by attraction ends Stay at once, and the Move branch below then
                // leaves steering to the base.
                if (target != null) {
                    status = PigKingGoldCoinStatus.Move;
                }
                _currentDelay1 += dt;
                if (_currentDelay1 >= _delay) {
                    // Clearing the attract type stops attractors from claiming the coin, so it
                    // heads for the fixed point instead.
                    attractType = AttractType.None;
                    status = PigKingGoldCoinStatus.Move;
                }
            }
            else if (_status == PigKingGoldCoinStatus.Move) {
                // With a target set, this branch does nothing and the base update moves the coin.
                if (target == null) {
                    Vector3 targetVec = Vector3.zero;
                    if (_targetVec == Vector3.zero) {
                        BattleUI battleUI = (BattleUI)baseNode.baseUI;
                        AttackUI.BattleUINode battleUINode = battleUI.uiNode;
                        Vector3 calcPoint = battleUINode.getGoldWorldPoint();
                        calcPoint = baseNode.convertToNodeSpace(calcPoint);
                        targetVec = calcPoint;
                    }
                    else {
                        targetVec = _targetVec;
                    }
                    

                    if ((targetVec).similar(bodyCenter)) {
                        // Reaching the point counts as a pickup, so _hasPickedUp is set before
                        // deletion is requested.
                        _hasPickedUp = true;
                        deleteLater = true;
                        return;
                    }

                    float distanceDP = Vector3.Distance(targetVec, bodyCenter).toDP();
                    // Unlike the capped pull in AttractUnit, speed here is at least 20 and grows
                    // with distance: a toDP distance of 1 gives max(60, 20) = 60.
                    float attractSpeed = Mathf.Max(distanceDP * 60, 20f);
                    updateLinearVelocity(attractSpeed, targetVec);
                }
            }
        }

        protected override void deleteExtraParts() {
            // The carrier sits in a different node from the coin, so it has to be removed here
            // explicitly.
            _locusSa.removeFromParentAndCleanupHaveCheck();
            _locusSa = null;
            _locusBone = null;
            base.deleteExtraParts();
        }
    }
}
