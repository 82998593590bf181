/*
 * Hero summon driven by two state machines in update. The main status moves through Prepare, Move,
 * Stop, Bomb, BombEffect and Over, while scanStatus grows and then fades a scan ring. Prepare
 * starts the scan ring and its small circle fixture. Any contact during Move records the unit and
 * stops the bullet, which fades the scan; then a self-destruct clip plays and follows the recorded
 * unit, and an explosion swaps in a boom-radius fixture. Contacts reach base handling only during
 * Bomb and BombEffect, and the bullet is deleted once both machines reach Over.
 */
using System.Collections.Generic;
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
    public class HeroDogBullet : HeroAttackBullet
    {
        float _currentScanDelay;
        float _scanDelay;
        float _currentDelay;
        float _delay;

        SkeletonAnimation _scanSa;
        SkeletonAnimation _boomSa;

        Unit _contactUnit;
        HeroDogBulletStatus _status;
        HeroDogBulletScanStatus _scanStatus;

        /// <summary>
        /// Each change resets _currentDelay, and the timed states reload _delay from the clip just
        /// started, so update only has to compare the two values.
        /// </summary>
        HeroDogBulletStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status == value)
                {
                    return;
                }

                _status = value;
                _currentDelay = 0f;

                if (_status == HeroDogBulletStatus.Prepare)
                {
                    // Starting Prepare also starts the scan machine, which creates the first
                    // fixture because createFixture makes none.
                    scanStatus = HeroDogBulletScanStatus.Prepare;
                    TrackEntry te = sa.setAnimationForTrack(0, "hold_to_walk", false);
                    _delay = te.Animation.Duration;
                    soundManager.addSound("HeroSkillDogRelease");
                }
                else if (_status == HeroDogBulletStatus.Move)
                {
                    triggerLocus(attackInstance.locusConfig, LocusType.Line);
                    sa.setAnimationForTrack(0, "walk", true);
                }
                else if (_status == HeroDogBulletStatus.Stop)
                {
                    TrackEntry te = sa.setAnimationForTrack(0, "walk_to_hold", false);
                    _delay = te.Animation.Duration;
                    // Removing the locus skill halts the line movement, and the scan ring starts
                    // fading at the same time.
                    removeSkillByTag(CommonDefine.Locus);
                    scanStatus = HeroDogBulletScanStatus.Disappear;
                }
                else if (_status == HeroDogBulletStatus.Bomb)
                {
                    soundManager.addSound("HeroSkillDogAttack");
                    TrackEntry te = sa.setAnimationForTrack(0, "zibao", false);
                    _delay = te.Animation.Duration;

                    // When a unit caused the stop, the bomb follows it at the followSpeed from the
                    // attack's bullet config. The reference is then cleared so it is used only
                    // once.
                    if (_contactUnit != null)
                    {
                        var bulletConfig = attackInstance.bulletData.config;
                        var followSpeed = bulletConfig["followSpeed"];
                        Dictionary<string, object> config = new Dictionary<string, object>();
                        config["speed"] = followSpeed;
                        config["targetUnit"] = _contactUnit;
                        triggerLocus(config, LocusType.DirectFollow);
                        _contactUnit = null;
                    }
                }
                else if (_status == HeroDogBulletStatus.BombEffect)
                {
                    sa.visible = false;
                    _boomSa = cacheMgr.getSkeletonAnimationForKey("eft_boom_15", false);
                    node.addChild(_boomSa);
                    // The explosion is placed at the eft_1 bone of the main skeleton, converted
                    // into the space of the child's parent.
                    _boomSa.position = sa.getBonePosition(_boomSa.parent, "eft_1");
                    float boomRadius = DictionaryConvert.floatValue(_config, "boomRadius");
                    // Example: a boomRadius of 5.6 gives a scale of 2. The art is scaled by radius
                    // divided by 2.8, the same rule the scan ring uses.
                    _boomSa.scale = boomRadius / 2.8f;
                    // A random value above 0.5 picks boom1, otherwise boom2, and BombEffect lasts
                    // the length of the chosen clip.
                    bool random1 = FloatConvert.toWDRandom01(1f) > 0.5f;
                    TrackEntry te = _boomSa.setAnimationForTrack(0, random1 ? "boom1" : "boom2", false);
                    _delay = te.Animation.Duration;
                    // createBoomFixture destroys all fixtures first, so the scan circle is
                    // replaced by the explosion circle.
                    createBoomFixture();
                    removeSkillByTag(CommonDefine.Locus);
                    soundManager.addSound("EnemyDie");
                }
                else if (_status == HeroDogBulletStatus.Over)
                {
                    // Over removes only the explosion art. Deletion also waits for the scan
                    // machine, which is checked at the end of update.
                    INodeChild.removeFromParent(ref _boomSa);
                }
            }
        }

        /// <summary>
        /// Scan has no timer and lasts until entering Stop moves it to Disappear.
        /// </summary>
        HeroDogBulletScanStatus scanStatus
        {
            get
            {
                return _scanStatus;
            }
            set
            {
                if (_scanStatus == value)
                {
                    return;
                }

                _scanStatus = value;
                _currentScanDelay = 0f;

                if (_scanStatus == HeroDogBulletScanStatus.Prepare)
                {
                    createScanFixture();
                    // Any earlier ring is removed before a new one is taken from the cache.
                    INodeChild.removeFromParent(ref _scanSa);
                    _scanSa = cacheMgr.getSkeletonAnimationForKey("eft_ammo_86", false);
                    node.addChild(_scanSa);
                    _scanSa.position = sa.getBonePosition(_scanSa.parent, "eft_1");
                    float scanRadius = DictionaryConvert.floatValue(_config, "scanRadius");
                    _scanSa.scale = scanRadius / 2.8f;
                    TrackEntry te = _scanSa.setAnimationForTrack(0, "ammo1", false);
                    _scanDelay = te.Animation.Duration;
                }
                else if (_scanStatus == HeroDogBulletScanStatus.Scan)
                {
                    _scanSa.setAnimationForTrack(0, "ammo2", true);
                    // Scan loops indefinitely, so no duration is kept for it.
                    _scanDelay = 0f;
                }
                else if (_scanStatus == HeroDogBulletScanStatus.Disappear)
                {
                    TrackEntry te = _scanSa.setAnimationForTrack(0, "ammo3", false);
                    _scanDelay = te.Animation.Duration;
                }
                else if (_scanStatus == HeroDogBulletScanStatus.Over)
                {
                    INodeChild.removeFromParent(ref _scanSa);
                }
            }
        }

        /// <summary>
        /// Left empty so no fixture exists until scanning starts.
        /// </summary>
        protected override void createFixture()
        {

        }

        void createScanFixture()
        {
            // The circle starts at radius 0.1, and update widens it while the scan is in Prepare.
            CircleCollider2DShape shape = new CircleCollider2DShape(0.1f);
            createFixture(shape);
        }

        void createBoomFixture()
        {
            forceDestroyAllFixtures();
            float boomRadius = FloatConvert.toMP(DictionaryConvert.floatValue(_config, "boomRadius"));
            CircleCollider2DShape shape = new CircleCollider2DShape(boomRadius);
            createFixture(shape);
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            _fixAngleType = FixAngleType.Sprite;
            _deleteAnimeType = BulletDeleteAnimeType.Valid;
            _damageObject.damageType = DamageType.Single;
            _checkContactSpaceStrings = DataUtils.bulletCheckContactSpaceLRStrings;
            status = HeroDogBulletStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);

            // Once deletion is pending, neither machine advances.
            if (deleteLater)
            {
                return;
            }

            if (_status == HeroDogBulletStatus.Prepare)
            {
                _currentDelay += dt;

                if (_currentDelay >= _delay)
                {
                    status = HeroDogBulletStatus.Move;
                }
            }
            else if (_status == HeroDogBulletStatus.Stop)
            {
                _currentDelay += dt;

                if (_currentDelay >= _delay)
                {
                    status = HeroDogBulletStatus.Bomb;
                }
            }
            else if (_status == HeroDogBulletStatus.Bomb)
            {
                _currentDelay += dt;

                if (_currentDelay >= _delay)
                {
                    status = HeroDogBulletStatus.BombEffect;
                }
            }
            else if (_status == HeroDogBulletStatus.BombEffect)
            {
                _currentDelay += dt;

                if (_currentDelay >= _delay)
                {
                    status = HeroDogBulletStatus.Over;
                }
            }

            // Scan timing runs alongside status in the same update, not as part of the status
            // else-if chain.
            if (_scanStatus == HeroDogBulletScanStatus.Prepare)
            {
                _currentScanDelay += dt;

                if (colliderTable.Count > 0)
                {
                    float scanRadius = DictionaryConvert.floatValue(_config, "scanRadius");
                    // The ring grows linearly over 0.8 seconds. Example: a scanRadius of 3 at 0.4
                    // s gives per 0.5 and a radius of 0.1 + 2.9 × 0.5 = 1.55 before toMP; from 0.8
                    // s on it is the full 3.
                    float per = Mathf.Clamp01(_currentScanDelay / 0.8f);
                    // This relies on the first collider in the table being the scan circle made in
                    // createScanFixture.
                    CircleCollider2D collider = colliderTable.Keys.First() as CircleCollider2D;
                    collider.radius = FloatConvert.toMP((scanRadius - 0.1f) * per + 0.1f);
                }

                // Growth only runs during Prepare, so the radius reaches scanRadius only if ammo1
                // lasts at least 0.8 seconds.
                if (_currentScanDelay >= _scanDelay)
                {
                    scanStatus = HeroDogBulletScanStatus.Scan;
                }
            }
            else if (_scanStatus == HeroDogBulletScanStatus.Disappear)
            {
                _currentScanDelay += dt;

                if (_currentScanDelay >= _scanDelay)
                {
                    scanStatus = HeroDogBulletScanStatus.Over;
                }
            }

            // Both machines must finish, and the explosion and the scan fade can end in either
            // order.
            if (status == HeroDogBulletStatus.Over && scanStatus == HeroDogBulletScanStatus.Over)
            {
                deleteLater = true;
            }
        }

        protected override void deleteNode()
        {
            // The child animations are detached before the base removes the node.
            INodeChild.removeFromParent(ref _boomSa);
            INodeChild.removeFromParent(ref _scanSa);
            base.deleteNode();
        }

        public override void beginContact(Contact contact)
        {
            // During Move, any contact stops the dog without dealing damage, including contacts on
            // the growing scan ring.
            if (status == HeroDogBulletStatus.Move)
            {
                _contactUnit = contact.otherUnit;
                status = HeroDogBulletStatus.Stop;
            }
            else if (status == HeroDogBulletStatus.Bomb || status == HeroDogBulletStatus.BombEffect)
            {
                // Only the bomb phases forward contacts, so damage is limited to the explosion.
                base.beginContact(contact);
            }
        }

        public override void presolveContact(Contact contact)
        {
            if (status == HeroDogBulletStatus.Bomb || status == HeroDogBulletStatus.BombEffect)
            {
                base.presolveContact(contact);
            }
        }

        public override void endContact(Contact contact)
        {
            if (status == HeroDogBulletStatus.Bomb || status == HeroDogBulletStatus.BombEffect)
            {
                base.endContact(contact);
            }
        }

        protected override bool sensor
        {
            get { return true; }
        }
    }
}
