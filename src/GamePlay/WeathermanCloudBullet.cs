/*
 * Runs a boss cloud attack as a state machine. The cloud first appears at the boss's "cloudy"
 * bone, then moves above the current enemy and fires rounds of lightning through a RoundObject.
 * Between rounds it glides to the enemy's new position on a line locus, and when the rounds are
 * used up or the boss is being deleted, it disappears. The status setter performs each state's
 * entry work. update() advances the timed states, while the RoundObject callbacks (roundStop) and
 * arriveTarget drive the round-based transitions. Each round's "shot" entries spawn lightning
 * bullets at the cloud.
 */
using UnityEngine;
using Spine;
using QuavoLin;
using Spine.Unity;
using System.Collections.Generic;

namespace GamePlay
{
    public enum WeathermanCloudBulletStatus {
        Showdown,
        AttackPrepare,
        Attack,
        AttackMovePrepare,
        AttackMove,
        AttackOver,
        Over
    }

    public class WeathermanCloudBullet : BossBullet,RoundObjectDelegate
    {
        protected float _currentDelay;
        protected float _delay;
        protected RoundObject _roundObject;
        /// <summary>
        /// _currentCount is the number of rounds started so far; _count is the length of the config
        /// "round" list.
        /// </summary>
        protected int _currentCount;
        protected int _count;

        protected Bone _cloudBone;
        protected SkeletonAnimation _bossSa;
        /// <summary>
        /// Pause before a spawned lightning appears. It is also added to the move-prepare wait.
        /// </summary>
        protected float _prepareAnimeTime;

        public WeathermanCloudBullet ()
        {
        }

        protected override float mass {
            get {
                return 10000;
            }
        }

        protected WeathermanCloudBulletStatus _status;
        private WeathermanCloudBulletStatus status {
            get {
                return _status;
            }
            // There is no equality check: every assignment reruns the entry actions. For example,
            // each return to Attack starts one more round. _currentDelay is reset only at the end,
            // so the AttackOver branch can still use the time spent in the previous state.
            set {
                WeathermanCloudBulletStatus old = _status;
                _status = value;

                if (_status == WeathermanCloudBulletStatus.Showdown) {
                    TrackEntry te = sa.setAnimationForTrack (0, "showdown", false);
                    _delay = te.Animation.Duration;

                    Vector3 cloudPoint = getCloudPoint ();
                    Vector3 pos = cloudPoint;
                    setBodyPosition(pos);
                } else if (_status == WeathermanCloudBulletStatus.AttackPrepare) {
                    BattleData battleData = (BattleData)baseNode.baseData;
                    Rect spaceBox = battleData.spaceBox;
                    Vector3 centerPoint = sourceUnit.bodyCenter;
                    // The height is the config "y" as a fraction of the battle area height, added
                    // to the boss's body center y. For example, y 0.3 in a 10-unit-high area with
                    // the boss center at y 2 gives 5. The x is taken from the current enemy.
                    float y = DictionaryConvert.floatValue (_config, "y") * spaceBox.height + centerPoint.y;

                    float x = getCurrentEnemy ().bodyCenter.x;
                    setBodyPosition (new Vector3 (x, y));

                    TrackEntry te = sa.setAnimationForTrack (0, "appear", false);
                    _delay = te.Animation.Duration;
                } else if (_status == WeathermanCloudBulletStatus.Attack) {
                    // "lei_hold" starts only when coming from AttackPrepare, so it keeps looping
                    // across later rounds. After a move, the finished line locus is removed
                    // instead.
                    if (old == WeathermanCloudBulletStatus.AttackPrepare) {
                        sa.setAnimationForTrack (0, "lei_hold", true);
                    } else if (old == WeathermanCloudBulletStatus.AttackMove) {
                        removeFixNextFuncLocus ();
                    }
                    // Starts the round at index _currentCount and advances the counter, which
                    // roundStop compares against _count.
                    _roundObject.start (_currentCount);
                    ++_currentCount;
                } else if (_status == WeathermanCloudBulletStatus.AttackMovePrepare) {
                    // The 0.333… s wait plus _prepareAnimeTime (0.3 s) gives about 0.633 s before
                    // the cloud moves.
                    _delay = 0.333333334f + _prepareAnimeTime;
                } else if (_status == WeathermanCloudBulletStatus.AttackMove) {
                    BattleData battleData = (BattleData)baseNode.baseData;
                    Rect spaceBox = battleData.spaceBox;
                    Vector3 centerPoint = sourceUnit.bodyCenter;
                    float y = DictionaryConvert.floatValue (_config, "y") * spaceBox.height + centerPoint.y;

                    float x = getCurrentEnemy ().bodyCenter.x;

                    // The destination is written into the shared config, where the line locus
                    // reads "targetVec".
                    _config ["targetVec"] = new Vector3 (x, y);
                
                    triggerLocus (_config, LocusType.Line);
                } else if (_status == WeathermanCloudBulletStatus.AttackOver) {
                    if (old == WeathermanCloudBulletStatus.Showdown) {
                        // Cut short during Showdown, the cloud waits only for the rest of the
                        // showdown animation.
                        _delay = _delay - _currentDelay;
                    } else if (old == WeathermanCloudBulletStatus.AttackPrepare) {
                        _delay = _delay - _currentDelay;

                        // Cut short during AttackPrepare, "disappear" is queued to start after the
                        // rest of "appear", and the wait covers both.
                        sa.runSeriesAnimation (new string[] {
                            "disappear"
                        }, _delay, false);

                        Spine.Animation animation = sa.Skeleton.Data.FindAnimation ("disappear");
                        _delay += animation.Duration;
                    } else {
                        TrackEntry te = sa.setAnimationForTrack (0, "disappear", false);
                        _delay = te.Animation.Duration;
                    }
                }
                _currentDelay = 0;
            }
        }

        protected override void prepareCreate ()
        {
            base.prepareCreate ();

            _roundObject = new RoundObject (_config);
            _roundObject.listener = this;

            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = "eft_ammo_104";
            _prepareAnimeTime = 0.3f;
            maskType = BulletMaskType.BgLessHero;
        }

        protected override void createExtraParts ()
        {
            base.createExtraParts ();

            // With the delete animation set to None, the disappear animation in AttackOver is the
            // only exit effect.
            _deleteAnimeType = BulletDeleteAnimeType.None;

            _fixAngleType = FixAngleType.None;
            _damageObject.damageType = DamageType.multiple;
            _damageObject.ignorePresolveContact = false;

            _checkContactSpaceStrings = null;

            Boss boss = (Boss)sourceUnit;
            _bossSa = boss.sa;
            _cloudBone = boss.sa.Skeleton.FindBone ("cloudy");

            _currentCount = 0;
            // Every entry of "round" counts as one round. For example, 3 entries give rounds 0, 1
            // and 2 before AttackOver.
            _count = DictionaryConvert.listValue (_config, "round").Count;
            status = WeathermanCloudBulletStatus.Showdown;
        }
        
        public override void update (float dt)
        {
            base.update (dt);
            if (_status == WeathermanCloudBulletStatus.Showdown) {
                _currentDelay += dt;

                if (_currentDelay >= _delay) {
                    status = WeathermanCloudBulletStatus.AttackPrepare;
                }
            } else if (_status == WeathermanCloudBulletStatus.AttackPrepare) {
                _currentDelay += dt;

                if (_currentDelay >= _delay) {
                    status = WeathermanCloudBulletStatus.Attack;
                }
            } else if (_status == WeathermanCloudBulletStatus.Attack) {
                // Attack has no timer; the RoundObject's own update drives the round until it
                // calls roundStop.
                _roundObject.update (dt);
            } else if (_status == WeathermanCloudBulletStatus.AttackMovePrepare) {
                _currentDelay += dt;
                
                if (_currentDelay >= _delay) {
                    status = WeathermanCloudBulletStatus.AttackMove;
                }
            } else if (_status == WeathermanCloudBulletStatus.AttackOver) {
                _currentDelay += dt;
                
                if (_currentDelay >= _delay) {
                    deleteLater = true;
                }
            }

            // If the boss is being deleted, cut short to AttackOver. This fires only once, since
            // AttackOver itself is excluded.
            if (_status < WeathermanCloudBulletStatus.AttackOver && sourceUnit.waitingDelete) {
                status = WeathermanCloudBulletStatus.AttackOver;
            }
        }

        protected override void updateNodePosition ()
        {
            // During Showdown the cloud tracks the boss's "cloudy" bone every frame instead of
            // using the normal position update.
            if (_status == WeathermanCloudBulletStatus.Showdown) {
                Vector3 cloudPoint = getCloudPoint ();
                Vector3 pos = cloudPoint;
                setBodyPosition (pos);
            } else {
                base.updateNodePosition ();
            }
        }

        protected override void deleteExtraParts ()
        {
            // The listener is cleared so the round object makes no further callbacks to a deleted
            // cloud.
            _roundObject.listener = null;
            base.deleteExtraParts ();
        }

        public override void arriveTarget (Skill skill)
        {
            // Only a move started in AttackMove returns the cloud to Attack; other arrivals are
            // ignored.
            if (_status == WeathermanCloudBulletStatus.AttackMove) {
                status = WeathermanCloudBulletStatus.Attack;
            }
        }

        public override bool canUpdateDamage ()
        {
            // The cloud deals damage only while it is attacking or moving between rounds, not
            // while showing, appearing or disappearing.
            return _status == WeathermanCloudBulletStatus.Attack || _status == WeathermanCloudBulletStatus.AttackMovePrepare || _status == WeathermanCloudBulletStatus.AttackMove;
        }

        //---***RoundObjectDelegate***---
        public void roundCreateBullet (List<object> bulletObjs, RoundObject roundObject)
        {
            // Each entry is a string key into the config's "bullet" dictionary. Only entries of
            // type "shot" spawn anything; other types are skipped.
            foreach (string bulletObjKey in bulletObjs) {
                Dictionary<string,object> lightningBulletObj = DictionaryConvert.dictionaryValue (DictionaryConvert.dictionaryValue (_config, "bullet"), bulletObjKey);
                string type = DictionaryConvert.stringValue (lightningBulletObj, "type");
                if (type == "shot") {
                    createShotBullet (lightningBulletObj);
                }
            }
        }

        public void roundStop (RoundObject roundObject)
        {
            // Once AttackOver has begun, late round stops are ignored, so the exit is not
            // overridden.
            if (_status == WeathermanCloudBulletStatus.AttackOver) {
                return;
            }

            // When all rounds have started, the cloud leaves; otherwise it prepares to move over
            // the enemy for the next round.
            if (_currentCount >= _count) {
                status = WeathermanCloudBulletStatus.AttackOver;
            } else {
                status = WeathermanCloudBulletStatus.AttackMovePrepare;
            }
        }

        public void roundNext (Dictionary<string,object> roundObj)
        {
        }

        private Vector3 getCloudPoint ()
        {
            // Converts the bone from the boss skeleton's space to world space and then into this
            // bullet's parent space.
            Vector3 cloudPoint = new Vector3(_cloudBone.WorldX, _cloudBone.WorldY);
            cloudPoint = _bossSa.convertToWorldSpace (cloudPoint);
            cloudPoint = parent.convertToNodeSpace (cloudPoint);

            return cloudPoint;
        }

        private void createShotBullet (Dictionary<string,object> bulletObj)
        {
            // Two one-shot effects, one above and one below the cloud skeleton, are removed when
            // their animations end.
            SkeletonAnimation topSa = cacheMgr.getSkeletonAnimationForKey ("eft_ammo_104");
            addChild (topSa, sa.zOrder + 1);
            topSa.runRemoveActionByAnimation ("lei_atk1");

            SkeletonAnimation buttonSa = cacheMgr.getSkeletonAnimationForKey ("eft_ammo_104");
            addChild (buttonSa, sa.zOrder - 1);
            buttonSa.runRemoveActionByAnimation ("lei_atk2");

            List<object> angles = ObjectConvert.toList (bulletObj ["angle"]);

            Vector3 shootPoint = position;

            // One lightning bullet is spawned at the cloud's current position for each listed
            // angle. Angles are in degrees and are converted to radians; for example, 90 becomes
            // about 1.571. Each lightning stays hidden for _prepareAnimeTime before it appears.
            for (int i = 0; i < angles.Count; ++i) {
                Dictionary<string,object> lBulletObj = DictionaryConvert.copy (bulletObj);
                lBulletObj ["point"] = shootPoint;
                lBulletObj ["sourceUnit"] = sourceUnit;
                lBulletObj ["skillId"] = skillId;
                lBulletObj ["number"] = _numberObject.getNumberConfig ();
                lBulletObj ["zOrder"] = zOrder - 1;
                lBulletObj ["prepareTime"] = _prepareAnimeTime;

                int index = i % angles.Count;
                float angle = ListConvert.floatValue (angles, index);
                float radian = FloatConvert.toRadian (angle);
                lBulletObj ["targetRadian"] = radian;

                unitMgr.createUnit (UnitGroup.Bullet, "WeathermanLightningBullet", lBulletObj);
            }
        }
    }
}
