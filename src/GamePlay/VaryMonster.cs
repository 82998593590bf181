/*
 * A monster whose color steps down every 3 s while varying is true, showing a shine particle each
 * time. It starts Yellow, and entering the danger zone stops the cycling.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
    public class VaryMonster : Monster {
        /// <summary>
        /// Seconds between color steps; updateVarying compares the accumulated time against this
        /// value.
        /// </summary>
        private float _varyDelay = 3;

        private float _currentDelay;

        private VaryColorIndex _colorIndex;

        public bool varying;
        public VaryMonster() {
        }

        public override UnitLayer originLayer {
            get {
                return UnitLayer.Monster;
            }
        }

        public VaryColorIndex colorIndex {
            get {
                return _colorIndex;
            }
            set {
                // A changed color is pushed to the skin only when the data has a "varyColor"
                // splice key.
                if (_colorIndex == value)
                    return;
                _colorIndex = value;
                string bodyKey = data.getSpliceKey("varyColor");
                if (bodyKey != null)
                    setOtherInfo(bodyKey, colorIndex);
            }
        }

        public override MonsterActivateStatus activateStatus {
            get {
                return base.activateStatus;
            }
            set {
                base.activateStatus = value;
                if (activateStatus == MonsterActivateStatus.WillInDangerRange) {
                }
                else if (activateStatus == MonsterActivateStatus.InDangerZone)
                    varying = false;
            }
        }

        protected override void prepareCreate() {
            base.prepareCreate();
            colorIndex = VaryColorIndex.Yellow;
        }

        public override void update(float dt) {
            base.update(dt);
            updateVarying(dt);
        }

        private void updateVarying(float dt) {
            if (deleteLater)
                return;
            if (!varying)
                return;
            _currentDelay += dt;
            if (_currentDelay >= _varyDelay)
                varyColor();
        }

        private void varyColor() {
            _currentDelay = 0;
            // The color steps to the next lower enum value, and a value of zero or less is
            // replaced by Red, so the cycle starts again from Red.
            colorIndex = (VaryColorIndex)((int)colorIndex - 1);
            if (colorIndex <= 0)
                colorIndex = VaryColorIndex.Red;
            // The shine uses the monster's own spineKey, sits at bone "shadow_ctrl", plays "shine"
            // plus the color's integer value, and removes itself when done.
            SkeletonAnimation particle = cacheMgr.getSkeletonAnimationForKey(spineKey, false);
            node.addChild(particle, 10);
            particle.position = sa.getBonePosition(node, "shadow_ctrl");
            string particleName = "shine" + colorIndex.toInt(0);
            particle.runRemoveActionByAnimation(particleName);
            TrackEntry te = particle.state.GetCurrent(0);
            string spineTrack = track;
            // For PetMove and PetFollow tracks, the current track is set again with the shine
            // clip's track time.
            if (spineTrack.equals(MonsterTrack.PetMove) || spineTrack.equals(MonsterTrack.PetFollow)) {
                setTrack(track, true, te.TrackTime);
            }
        }
    }
}
