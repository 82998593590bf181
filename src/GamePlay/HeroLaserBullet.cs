/*
 * Drives a hero laser beam through three phases. In Prepare a charge animation plays, with a slot
 * effect drawn behind the beam. In Attack the beam deals repeated damage while it sweeps through
 * the angles listed in "angle", each over its matching "time". In Over the beam plays an end
 * animation and is then deleted. In Prepare and Attack, update() keeps the beam pinned each frame
 * to the hero's shoot bone. The setter of status runs each phase's entry actions, and update()
 * advances the phases once their delay has passed. If the owning hero dies, the beam jumps
 * straight to Over.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using QuavoLin;
using QuavoLin.NotificationCenter;

namespace GamePlay
{
    public class HeroLaserBullet : HeroAttackBullet
    {
        protected float _currentDelay;
        protected float _delay;

        protected Bone _bone;

        /// <summary>
        /// "time" and "angle" are parallel lists: segment i rotates by angles[i] degrees over
        /// times[i] seconds.
        /// </summary>
        protected List<object> _times;
        protected List<object> _angles;

        protected SkeletonAnimation _effectSa;
        /// <summary>
        /// Time since the last hit that carried a sound effect; compared against _soundInterval to
        /// throttle hit sounds.
        /// </summary>
        protected float _soundDelay;
        protected float _soundInterval;
        /// <summary>
        /// Index of the current sweep segment in _times/_angles; reaching _times.Count ends the
        /// attack.
        /// </summary>
        protected int _currentIndex;

        public HeroLaserBullet ()
        {
        }

        protected HeroLaserBulletStatus _status = HeroLaserBulletStatus.Prepare;

        public HeroLaserBulletStatus status {
            get {
                return _status;
            }
            set {
                // Assigning the current value is ignored, so entry actions run only on a real
                // change.
                if (_status == value) {
                    return;
                }
                _status = value;

                _currentDelay = 0f;

                if (_status == HeroLaserBulletStatus.Prepare) {
                    _damageObject.damageType = DamageType.None;

                    List<object> animations = DictionaryConvert.listValue (_config, "track");
                    // The non-looping charge animation's length becomes the Prepare wait.
                    _delay = sa.setAnimation (ObjectConvert.toString (animations [0]), false);

                    //获取子弹起始点 遍历骨骼
                    Hero hero = (Hero)sourceUnit;
                    SkeletonAnimation heroSa = hero.sa;
                    // The beam origin is this bone on the hero's skeleton, which update() follows
                    // every frame.
                    _bone = heroSa.Skeleton.FindBone (attackInstance.bulletData.shootBone);

                    //特效
                    if (_effectSa == null) {
                        _effectSa = cacheMgr.getSkeletonAnimationForKey (CommonDefine.SkeletonAnimationName_LaserSlot);
                        node.parent.addChild (_effectSa, node.zOrder - 1);
                        _effectSa.position = position;
                    }
                    _effectSa.setAnimationForTrack (0, CommonDefine.SkeletonAnimationAction_LaserSlot, true);
                } else if (_status == HeroLaserBulletStatus.Attack) {
                    // The charge effect is removed and the damage fixtures are built only now,
                    // because the createFixture override is empty; before Attack the beam has no
                    // collision fixtures.
                    INodeChild.removeFromParent (ref _effectSa);
                    _damageObject.damageType = DamageType.multiple;
                    _damageObject.damageFrequency = CommonDefine.HeroLaserFrequency;
                    createFixtureByCollisionBox ();

                    List<object> animations = DictionaryConvert.listValue (_config, "track");
                    sa.setAnimation (ObjectConvert.toString(animations [1]), true);

                    updateAnglularState ();
                } else if (_status == HeroLaserBulletStatus.Over) {
                    forceDestroyAllFixtures();
                    // When every segment has run, this only sets the angular velocity to zero. The
                    // non-looping end animation then sets the delay before deletion.
                    updateAnglularState ();

                    _damageObject.damageType = DamageType.None;

                    List<object> animations = DictionaryConvert.listValue (_config, "track");
                    _delay = sa.setAnimation (ObjectConvert.toString (animations [2]), false);
                }
            }
        }

        protected override void prepareCreate ()
        {
            base.prepareCreate ();
            canResistEnemyBullet = true;

            maskType = BulletMaskType.BgLessEnemy;
            _soundInterval = 0.1f;
            // Starting the counter at the interval lets the first hit play its sound at once.
            _soundDelay = _soundInterval;
        }

        protected override void createFixture ()
        {
        }

        protected override void createExtraParts ()
        {
            base.createExtraParts ();

            _checkContactSpaceStrings = null;

            _times = DictionaryConvert.listValue (_config, "time");
            _angles = DictionaryConvert.listValue (_config, "angle");

            noticeCenter.Register (HeroDie.HeroDieBeginNotification, this, delegate(NotificationMessage msg) {
                heroDie(msg);
            });

            // _status is forced to a different value first, because it already starts as Prepare
            // and the setter's equality check would otherwise skip Prepare's entry actions.
            _status = HeroLaserBulletStatus.Over;
            status = HeroLaserBulletStatus.Prepare;
        }

        public override void update (float dt)
        {
            base.update (dt);

            if (deleteLater) {
                return;
            }

            _soundDelay += dt;

            if (_bone != null && _status != HeroLaserBulletStatus.Over) {
                // The bone's world coordinates are in the hero skeleton's space. They are
                // converted to world space and then into this node's parent space before the body
                // is moved.
                Vector3 pos = new Vector3 (_bone.WorldX, _bone.WorldY);
                Hero hero = (Hero)sourceUnit;
                SkeletonAnimation heroSa = hero.sa;
                pos = heroSa.convertToWorldSpace (pos);
                pos = node.parent.convertToNodeSpace (pos);
                setBodyPosition (pos);

                if (_effectSa != null) {
                    _effectSa.position = position;
                }
            }

            if (_status == HeroLaserBulletStatus.Prepare) {
                _currentDelay += dt;

                if (_currentDelay >= _delay) {
                    status = HeroLaserBulletStatus.Attack;
                }
            } else if (_status == HeroLaserBulletStatus.Attack) {
                _currentDelay += dt;

                // When a segment's time runs out, the next segment starts with a fresh delay and
                // angular velocity; after the last one the beam switches to Over.
                if (_currentDelay >= _delay) {
                    ++_currentIndex;
                    if (_currentIndex >= _times.Count) {
                        status = HeroLaserBulletStatus.Over;
                    } else {
                        _currentDelay = 0;
                        updateAnglularState ();
                    }
                }

                fixAngleByBody ();
            } else if (_status == HeroLaserBulletStatus.Over) {
                _currentDelay += dt;

                if (_currentDelay >= _delay) {
                    deleteLater = true;
                }
            }
        }

        protected override void deleteNode ()
        {
            INodeChild.removeFromParent<SkeletonAnimation> (ref _effectSa);
            base.deleteNode ();
        }

        protected override void deleteExtraParts ()
        {
            noticeCenter.RemoveRegister (HeroDie.HeroDieBeginNotification, this);
            base.deleteExtraParts ();
        }

        /// <summary>
        /// Resets the spin, then, while segments remain, sets the angular velocity to the segment's
        /// angle in radians divided by its time. For example, 90° over 2 s gives about 1.571 / 2 ≈
        /// 0.785 rad/s.
        /// </summary>
        private void updateAnglularState ()
        {
            updateAngularVelocity (0);
            if (_currentIndex < _times.Count) {
                _delay = ObjectConvert.toFloat (_times [_currentIndex]);
                float angle = ObjectConvert.toFloat (_angles [_currentIndex]);
                angle = FloatConvert.toRadian (angle);
                updateAngularVelocity (angle / _delay);
            }
        }

        private void heroDie (NotificationMessage msg)
        {
            // The notification is broadcast for any hero, so beams of other heroes ignore it.
            if (msg.Source as Unit != sourceUnit) {
                return;
            }
            status = HeroLaserBulletStatus.Over;
        }

        protected override void updateHurtObj (HurtObj obj)
        {
            base.updateHurtObj (obj);
            // Hit sounds play at most once per _soundInterval (0.1 s); hits in between are muted.
            if (_soundDelay >= _soundInterval) {
                obj.hasSoundEffect = true;
                _soundDelay = 0;
            } else {
                obj.hasSoundEffect = false;
            }
        }
    }
}
