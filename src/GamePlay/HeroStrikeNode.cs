/*
 * A Spine skeleton node for a hero strike effect, stepped by its owner through updateNode().
 * Setting status plays the matching animation ("ammo1" to prepare, "ammo2" looped while attacking,
 * "ammo3" to finish) and stores its length as the delay. updateNode moves Prepare on to Attack,
 * and AttackOver on to Over, once that delay has passed. Attack never ends by itself: the owner
 * must set AttackOver. updateToTargetPos stretches and rotates the node so the effect reaches a
 * target point.
 */
using Spine.Unity;
using QuavoLin;
using System;
using UnityEngine;
using Spine;

namespace GamePlay
{
    class HeroStrikeNode : SkeletonAnimation
    {
        private Vector3 _targetVec;
        /// <summary>
        /// The target is held weakly so this node does not keep a unit alive; after collection
        /// target reads as null.
        /// </summary>
        private WeakReference _wrTarget;
        public Unit target {
            get { 
                return _wrTarget == null ? null : (Unit)_wrTarget.Target;
            }
            set {
                _wrTarget = value == null ? null : new WeakReference (value);
            }
        }
        /// <summary>
        /// Returns the target's animated body center and caches it, so after the target is cleared
        /// or gone, the last known point is returned.
        /// </summary>
        public Vector3 targetVec {
            get { 
                Vector3 result = _targetVec;
                if (target != null) {
                    result = target.getAnimateBodyCenter ();
                }
                _targetVec = result;
                return _targetVec;
            }
        }

        private float _currentDelay;
        private float _delay;

        private HeroStrikeNodeStatus _status;
        public HeroStrikeNodeStatus status {
            get {
                return _status;
            }
            set {
                // Assigning the current status does nothing, so a state's animation cannot be
                // restarted without passing through another state.
                if (_status == value) {
                    return;
                }
                _status = value;
                _currentDelay = 0f;
                if (_status == HeroStrikeNodeStatus.Prepare) {
                    visible = true;
                    _delay = playAttackPrepareAction ();
                } else if (_status == HeroStrikeNodeStatus.Attack) {
                    _delay = playAttackAction ();
                } else if (_status == HeroStrikeNodeStatus.AttackOver) {
                    _delay = playAttackOverAction ();
                    target = null;
                } else if (_status == HeroStrikeNodeStatus.Over) {
                    visible = false;
                    target = null;
                }
            }
        }

        /// <summary>
        /// Lets the owner override the wait for the current state after it has been entered.
        /// </summary>
        public float delay
        {
            get { return _delay; }
            set { _delay = value; }
        }

        private float playAttackPrepareAction ()
        {
            return setAnimation ("ammo1", false);
        }

        private float playAttackAction ()
        {
            return setAnimation ("ammo2", true);
        }

        private float playAttackOverAction ()
        {
            return setAnimation ("ammo3", false);
        }

        public void updateNode (float dt)
        {
            if (_status == HeroStrikeNodeStatus.Prepare) {
                _currentDelay += dt;

                if (_currentDelay >= _delay) {
                    status = HeroStrikeNodeStatus.Attack;
                }
            } else if (_status == HeroStrikeNodeStatus.AttackOver) {
                _currentDelay += dt;

                if (_currentDelay >= _delay) {
                    status = HeroStrikeNodeStatus.Over;
                }
            }
        }

        public void updateToTargetPos (Vector3 targetPosition)
        {
            // Stretches the node along x so the distance between the "root" and "light1" bones,
            // read through the parent, matches the distance from this node to the target. For
            // example, bones 2 units apart and a target 6 units away give scaleX 3. The node is
            // then rotated to face the target.
            ScaleX = 1;
            Vector3 rootVec = getBonePosition (parent, "root");
            Vector3 lightVec = getBonePosition (parent, "light1");
            float beforeDistance = Vector3.Distance (rootVec, lightVec);
            float afterDistance = Vector3.Distance (position, targetPosition);
            scaleX = afterDistance / beforeDistance;
            rotation = Vector3Convert.angle (position, targetPosition);
        }
    }
}
