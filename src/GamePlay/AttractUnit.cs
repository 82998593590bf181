/*
 * Gives a unit the ability to be pulled toward another unit. checkCanAttract decides whether it
 * qualifies for a given attractor, createAttract records the target, and each update steers linear
 * velocity toward the target's body center until the two centers match. A counted ignore flag
 * drops any current pull and blocks new ones while it is held. deleteBody clears the pull before
 * the base removes the body.
 */
using System;
using UnityEngine;
#pragma warning disable 0612

namespace GamePlay {
    public class AttractUnit : Unit {
        /// <summary>
        /// Changed only through ignoreAttractCount; when it turns true, the current pull is dropped
        /// at once.
        /// </summary>
        private bool _ignoreAttract;
        private int _ignoreAttractCount;
        public Unit target;
        public bool attractByForce;

        public AttractUnit() {
        }

        public override string unitType {
            get {
                return "AttractType";
            }
        }

        public AttractType attractType { get; protected set; }

        public bool ignoreAttract {
            get {
                return _ignoreAttract;
            }
            private set {
                if (_ignoreAttract == value)
                    return;
                _ignoreAttract = value;
                if (_ignoreAttract)
                    deleteAttract();
            }
        }

        public int ignoreAttractCount {
            get {
                return _ignoreAttractCount;
            }
            // Counts separate requests to suspend attraction, so ignoring holds while the count is
            // above zero: going from 2 to 1 keeps it, and going from 1 to 0 lets createAttract
            // work again. An earlier target is not restored.
            set {
                if (_ignoreAttractCount == value)
                    return;
                _ignoreAttractCount = value;
                ignoreAttract = _ignoreAttractCount > 0;
            }
        }
        protected override void createExtraParts() {
            base.createExtraParts();
            // When true, checkCanAttract accepts any matching attract type without checking
            // position.
            attractByForce = _config.boolValue("attractByForce", false);
        }

        public virtual void createAttract(Unit target) {
            // Units pending deletion or ignoring attraction keep their current state, and setting
            // the same target again does nothing.
            if (deleteLater || ignoreAttract)
                return;
            if (this.target == target)
                return;
            this.target = target;
        }

        public override void update(float dt) {
            base.update(dt);
            if (target != null) {
                Vector3 targetVec = target.bodyCenter;
                // Once the centers count as the same, the unit stops instead of steering further.
                if (targetVec.similar(bodyCenter)) {
                    removeLinearVelocity();
                    return;
                }

                float distanceDP = Vector3.Distance(targetVec, bodyCenter).toDP();
                // Speed is the toDP distance times 60, capped at 20, then tripled, so it never
                // exceeds 60: a toDP distance of 0.1 gives min(6, 20) * 3 = 18.
                float attractSpeed = Mathf.Min(distanceDP * 60, 20f) * 3;
                updateLinearVelocity(attractSpeed, targetVec);
            }
        }

        public virtual bool checkCanAttract(Unit target, AttractType type, float range, bool magnet, Rect magnetBox) {
            // The type mask must overlap first. After that, the first passing test wins, in this
            // order: force flag, screen-wide rule with the center inside the space box, magnet
            // box, and raw distance within range.
            if ((type & attractType) == 0)
                return false;
            if (attractByForce)
                return true;
            Vector3 bodyCenter = this.bodyCenter;
            if ((MultiplyRule.screenAttract) && battleData.spaceBox.Contains(bodyCenter))
                return true;
            if (magnet && magnetBox.Contains(bodyCenter))
                return true;
            if (Vector3.Distance(bodyCenter, target.bodyCenter) <= range)
                return true;
            return false;
        }

        public virtual void deleteAttract() {
            if (this.target != null) {
                this.target = null;
                removeLinearVelocity();
            }
        }

        protected override void deleteBody() {
            // The pull is cleared first, so removeLinearVelocity runs while the body still exists.
            deleteAttract();
            base.deleteBody();
        }
    }
}
