/*
 * Runs a hero skin weapon whose rounds fire ordinary bullets while a separate critical shot
 * sequence, found in startSkinWeapon, plays on the hero's skeleton. Three setters chain the work.
 * The weapon status comes from the base class. An animation status walks Prepare, AttackPrepare,
 * Charge, Attack and AttackOver. An effect status shows charge, line and burst effects at the
 * shoot bone. update advances the animation and effect timers each frame after the base update,
 * and when a critical bullet exists it is the critical sequence, not the rounds alone, that moves
 * the weapon from Attack to AttackOver. startSkinWeapon must fill the critical queue before status
 * is first set to Prepare, which the base startWithUnit ensures by its call order.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
    /// <summary>
    /// Critical shot variant: if an early round holds critical bullets, it waits the summed round
    /// delays, then for each critical bullet plays charge and shoot animations with effects.
    /// Critical bullets come from _criticalBulletDatas, not from the round.
    /// </summary>
    public class HeroSkinWeapon2 : HeroSkinWeapon
    {
        /// <summary>
        /// Seconds to wait in the animation Prepare stage before AttackPrepare, copied from
        /// _criticalDelay when that stage starts.
        /// </summary>
        float _delay;
        float _currentMixDelay;
        float _currentDelay;
        /// <summary>
        /// Length in seconds of the current one-shot hero animation (strokes1, strokes3 or
        /// strokes4). It is also set from strokes2 in Charge, but Charge waits on _chargeDelay
        /// instead.
        /// </summary>
        float _mixDelay;
        /// <summary>
        /// Seconds the looping charge animation runs before each shot, read from the chargeTime of
        /// the next queued critical bullet, or 0 when that key is absent.
        /// </summary>
        float _chargeDelay;



        /// <summary>
        /// Hero skeleton cached at AttackPrepare and cleared at animation Over. The shoot bone
        /// position is converted through it whenever effects are placed.
        /// </summary>
        Spine.Unity.SkeletonAnimation _sa;
        Bone _shootBone;

        float _currentEffectDelay;
        /// <summary>
        /// Length of the ammo1 intro effect. When it runs out, the effect moves from Prepare to
        /// Charge.
        /// </summary>
        float _effectDelay;
        SkeletonAnimation _effectSa;
        SkeletonAnimation _lineSa;

        /// <summary>
        /// Sum of round delays up to the first round holding a critical bullet, computed in
        /// startSkinWeapon.
        /// </summary>
        float _criticalDelay;
        /// <summary>
        /// Critical bullets from that round, fired front first, one per Charge and Attack cycle.
        /// </summary>
        List<HeroBulletData> _criticalBulletDatas;
        /// <summary>
        /// Set in startSkinWeapon. When false, no animation or effect stage ever starts and the
        /// weapon runs only on its rounds and bullets.
        /// </summary>
        bool hasCritical;

        protected override HeroSkinWeaponStatus status
        {
            get
            {
                return base.status;
            }
            set
            {
                if (status == value)
                {
                    return;
                }
                // The base setter runs first, so starting the round on Attack and marking done on
                // Over happen before this class's branches.
                base.status = value;

                // Resets the shared timer on every status change. animeStatus also resets it.
                _currentDelay = 0;
                if (status == HeroSkinWeaponStatus.Prepare)
                {
                    if (hasCritical)
                    {
                        animeStatus = HeroSkin2AnimeStatus.Prepare;
                    }
                    // Prepare always moves on to Attack. The critical sequence runs alongside
                    // through animeStatus.
                    status = HeroSkinWeaponStatus.Attack;
                }
                else if (status == HeroSkinWeaponStatus.Attack)
                {

                }
                else if (status == HeroSkinWeaponStatus.AttackOver)
                {
                    // With a critical shot, AttackOver plays the strokes4 follow-through and
                    // update moves to Stay when it ends. Without one, it passes straight to Stay.
                    if (hasCritical)
                    {
                        animeStatus = HeroSkin2AnimeStatus.AttackOver;
                    }
                    else
                    {
                        status = HeroSkinWeaponStatus.Stay;
                    }
                }
                else if (status == HeroSkinWeaponStatus.Stay)
                {
                    // Stay and Over both end the animation, which clears track 2 and restores
                    // normal attack. The animation setter ignores the second of these assignments.
                    if (hasCritical)
                    {
                        animeStatus = HeroSkin2AnimeStatus.Over;
                    }
                }
                else if (status == HeroSkinWeaponStatus.Over)
                {
                    if (hasCritical)
                    {
                        animeStatus = HeroSkin2AnimeStatus.Over;
                    }
                }
            }
        }

        HeroSkin2AnimeStatus _animeStatus;
        HeroSkin2AnimeStatus animeStatus
        {
            get
            {
                return _animeStatus;
            }
            set
            {
                if (_animeStatus == value)
                {
                    return;
                }
                _animeStatus = value;
                _currentDelay = 0;

                var hero = (Hero)unit;

                if (_animeStatus == HeroSkin2AnimeStatus.Prepare)
                {
                    // _delay is the sum of round delays up to and including the round where a
                    // critical bullet was found, for example delays 0.5 and 0.3 give 0.8 s. With
                    // zero delay it chains straight into AttackPrepare.
                    _delay = _criticalDelay;
                    if (_delay.isZero())
                    {
                        animeStatus = HeroSkin2AnimeStatus.AttackPrepare;
                    }
                }
                else if (_animeStatus == HeroSkin2AnimeStatus.AttackPrepare)
                {
                    // Normal attack stays blocked from the wind-up until animation Over, across
                    // every shot in the queue.
                    disableHeroAttack();
                    // The hero skeleton is cached here, and track 2 is used so that base
                    // animations on lower tracks keep playing.
                    _sa = hero.sa;

                    var attack = _sa.setAnimationForTrack(2, "strokes1", false, 0);
                    attack.Alpha = 1;
                    _mixDelay = attack.Animation.Duration;
                    _currentMixDelay = 0;
                    // The shoot bone is looked up once per sequence. If the skeleton has no bone
                    // named "shoot", effects are not moved to it.
                    _shootBone = _sa.Skeleton.FindBone("shoot");
                }
                else if (_animeStatus == HeroSkin2AnimeStatus.Charge)
                {
                    // Track 2 is cleared before each new stroke animation is set on it.
                    _sa.clearTrack(2);
                    var attack = _sa.setAnimationForTrack(2, "strokes2", true, 0);
                    attack.Alpha = 1;

                    _mixDelay = attack.Animation.Duration;
                    _currentMixDelay = 0;
                    var bulletData = _criticalBulletDatas[0];
                    // Charge time comes from the first queued critical bullet and is read again
                    // for each shot.
                    _chargeDelay = bulletData.config.floatValue("chargeTime", 0);

                    soundManager.addSound("HeroSkillHunterCharge");

                    // The effect restarts at Prepare on every charge, so each shot replays the
                    // ammo1 intro.
                    effectStatus = HeroSkin2EffectStatus.Prepare;
                }
                else if (_animeStatus == HeroSkin2AnimeStatus.Attack)
                {
                    _sa.clearTrack(2);
                    var attack = _sa.setAnimationForTrack(2, "strokes3", false, 0);
                    attack.Alpha = 1;

                    _mixDelay = attack.Animation.Duration;
                    _currentMixDelay = 0;

                    if (_criticalBulletDatas.Count > 0)
                    {
                        var bulletData = _criticalBulletDatas[0];
                        // The first critical bullet is fired and then dequeued. When the queue is
                        // empty, Attack moves to AttackOver (see update).
                        bulletData.createAttackInstance(0);
                        _criticalBulletDatas.RemoveAt(0);
                    }

                    soundManager.addSound("HeroSkillHunterShoot");

                    // Moving the effect to Attack ends the charge and line effects for this shot
                    // even if the effect never reached Charge, which happens when chargeTime is
                    // shorter than the ammo1 intro.
                    effectStatus = HeroSkin2EffectStatus.Attack;
                }
                else if(_animeStatus == HeroSkin2AnimeStatus.AttackOver)
                {
                    _sa.clearTrack(2);
                    var attack = _sa.setAnimationForTrack(2, "strokes4", false, 0);
                    attack.Alpha = 1;

                    _mixDelay = attack.Animation.Duration;
                    _currentMixDelay = 0;
                }
                else if (_animeStatus == HeroSkin2AnimeStatus.Over)
                {
                    // _sa is still null when the sequence ends before AttackPrepare, for example
                    // when stop comes during the initial wait.
                    if (_sa != null)
                    {
                        _sa.clearTrack(2);
                    }
                    _sa = null;
                    _shootBone = null;

                    // Over is where normal attack is restored, after the track and bone references
                    // are cleared.
                    enableAttack();
                }
            }
        }

        HeroSkin2EffectStatus _effectStatus;
        HeroSkin2EffectStatus effectStatus
        {
            get
            {
                return _effectStatus;
            }set
            {
                if (_effectStatus == value)
                {
                    return;
                }
                _effectStatus = value;
                _currentEffectDelay = 0;

                var hero = (Hero)unit;

                if (_effectStatus == HeroSkin2EffectStatus.Prepare)
                {
                    // The charge effect is created only when none is held, and otherwise the held
                    // instance is reused.
                    if(_effectSa == null)
                    {
                        _effectSa = cacheMgr.getSkeletonAnimationForKey("eft_ammo_87", false);
                        // Effects are added to the hero's parent, not to the hero, with a z-order
                        // around the hero's.
                        hero.node.parent.addChild(_effectSa, hero.node.zOrder + 1);
                    }
                    var track = _effectSa.setAnimationForTrack(0, "ammo1", false, 0);
                    _effectDelay = track.Animation.Duration;
                }
                else if (_effectStatus == HeroSkin2EffectStatus.Charge)
                {
                    _effectSa.setAnimationForTrack(0, "ammo2", true, 0);

                    if (_lineSa == null)
                    {
                        _lineSa = cacheMgr.getSkeletonAnimationForKey("eft_resource_8", false);
                        hero.node.parent.addChild(_lineSa, hero.node.zOrder);
                    }
                    _lineSa.setAnimationForTrack(0, "resource1", false, 0);
                    _lineSa.opacity = 0.2f;
                    // The line fades from 0.2 to 0.7 over the charge time left after the intro
                    // effect. For example, 1.5 s charge with a 0.4 s intro gives a 1.1 s fade, and
                    // it never goes below 0.
                    _lineSa.fadeTo(0.7f, Mathf.Max(0, _chargeDelay - _effectDelay));
                }
                else if (_effectStatus == HeroSkin2EffectStatus.Attack)
                {
                    INodeChild.removeFromParent(ref _lineSa);
                    INodeChild.removeFromParent(ref _effectSa);

                    createLeafEffect("ammo3", hero.node.zOrder + 1);
                    createLeafEffect("ammo5", hero.node.zOrder - 1);
                    createLeafEffect("ammo6", hero.node.zOrder - 1);
                }
                else if (_effectStatus == HeroSkin2EffectStatus.Over)
                {
                    INodeChild.removeFromParent(ref _lineSa);
                    INodeChild.removeFromParent(ref _effectSa);
                }
            }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            // The queue is created once here and refilled on each start by startSkinWeapon.
            _criticalBulletDatas = new List<HeroBulletData>();
        }

        protected override void startSkinWeapon()
        {
            base.startSkinWeapon();
            // State is reset before the scan, so a new start does not inherit an earlier critical
            // queue or delay.
            hasCritical = false;
            _criticalDelay = 0;
            _criticalBulletDatas.Clear();
            var hero = (Hero)this.unit;
            // Scans rounds in order up to the first one with a critical bullet, adding up delays
            // as it goes. Later rounds are ignored.
            var roundConfigs = _roundObject.config.listValue("round", null);
            for (int i = 0; i < roundConfigs.Count; i++)
            {
                var roundConfig = roundConfigs[i].toDictionary();
                var bulletKeys = roundConfig.listValue("bullet", null);
                // The delay is added before the bullets are scanned, so the round holding the
                // critical bullet counts its own delay too.
                _criticalDelay += roundConfig.floatValue("delay", 0);
                foreach (string bulletKey in bulletKeys)
                {
                    var bulletConfig = getBulletConfig(bulletKey);
                    if (bulletConfig == null)
                    {
                        continue;
                    }
                    var type = bulletConfig.stringValue("type");
                    // Every critical bullet in the first such round is queued, giving one Charge
                    // and Attack cycle each. Critical bullets in later rounds are never queued
                    // here and are also dropped by roundCreateBullet.
                    if (type == HeroBulletData.HeroBulletTypeCritical)
                    {
                        HeroBulletData bulletData = HeroBulletData.getBulletData(type);
                        bulletData.listener = hero.attackManager;
                        bulletData.loadConfig(bulletConfig);
                        _criticalBulletDatas.Add(bulletData);
                        hasCritical = true;
                    }
                }

                if (hasCritical)
                {
                    break;
                }
            }
        }

        public override void roundCreateBullet(List<object> bulletObjs, RoundObject roundObject)
        {
            var hero = (Hero)this.unit;
            foreach (string bulletKey in bulletObjs)
            {
                var bulletConfig = getBulletConfig(bulletKey);
                if (bulletConfig == null)
                {
                    continue;
                }
                var type = bulletConfig.stringValue("type");
                HeroBulletData bulletData = HeroBulletData.getBulletData(type);
                bulletData.listener = hero.attackManager;
                bulletData.loadConfig(bulletConfig);
                // Critical bullets are loaded but never queued from rounds, because the critical
                // sequence fires them itself.
                if (type != HeroBulletData.HeroBulletTypeCritical)
                {
                    _bulletDatas.Add(bulletData);
                }
            }
        }

        public override void update(float dt)
        {
            base.update(dt);

            // This check is not part of the else chain below, so the frame that enters
            // AttackPrepare also adds dt to its fresh timer.
            if (hasCritical && animeStatus == HeroSkin2AnimeStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    animeStatus = HeroSkin2AnimeStatus.AttackPrepare;
                }
            }

            if (animeStatus == HeroSkin2AnimeStatus.AttackPrepare)
            {
                _currentDelay += dt;
                _currentMixDelay += dt;
                if (_currentDelay >= _mixDelay)
                {
                    animeStatus = HeroSkin2AnimeStatus.Charge;
                }
            }
            else if (animeStatus == HeroSkin2AnimeStatus.Charge)
            {
                _currentDelay += dt;
                _currentMixDelay += dt;
                // With chargeTime 0, the shot follows on the next update after Charge begins.
                if (_currentDelay >= _chargeDelay)
                {
                    animeStatus = HeroSkin2AnimeStatus.Attack;
                }
                
            }
            else if (animeStatus == HeroSkin2AnimeStatus.Attack)
            {
                _currentDelay += dt;
                _currentMixDelay += dt;
                if (_currentDelay >= _mixDelay)
                {
                    // For example, with two critical bullets the cycle runs Charge, Attack,
                    // Charge, Attack, and only the end of the second Attack sets AttackOver.
                    if (_criticalBulletDatas.Count == 0)
                    {
                        status = HeroSkinWeaponStatus.AttackOver;
                    }
                    else
                    {
                        animeStatus = HeroSkin2AnimeStatus.Charge;
                    }

                }
            }
            else if (animeStatus == HeroSkin2AnimeStatus.AttackOver)
            {
                _currentDelay += dt;
                _currentMixDelay += dt;

                // Entering Stay through the status setter ends the animation. The base update then
                // finishes the skill once rounds, bullets and the critical queue are all done.
                if (_currentDelay >= _mixDelay)
                {
                    status = HeroSkinWeaponStatus.Stay;
                }
            }



            // While effects run, they follow the shoot bone, converted from skeleton space through
            // world space into the parent's space.
            if (effectStatus != HeroSkin2EffectStatus.None && _shootBone != null )
            {
                var shootPosition = new Vector3(_shootBone.WorldX, _shootBone.WorldY);
                shootPosition = _sa.convertToWorldSpace(shootPosition);
                if (_effectSa != null)
                {
                    _effectSa.position = _effectSa.parent.convertToNodeSpace(shootPosition);
                }

                if (_lineSa != null)
                {
                    _lineSa.position = _lineSa.parent.convertToNodeSpace(shootPosition);
                }
            }
            // The effect timer is separate from the animation timer, so the intro effect and the
            // charge wait run side by side.
            if (_effectStatus == HeroSkin2EffectStatus.Prepare)
            {
                _currentEffectDelay += dt;
                if (_currentEffectDelay >= _effectDelay)
                {
                    effectStatus = HeroSkin2EffectStatus.Charge;
                }
            }
        }

        public override void stop()
        {
            // Over removes the charge and line effects before the base stop ends the animation and
            // re-enables attack.
            effectStatus = HeroSkin2EffectStatus.Over;
            base.stop();
        }

        /// <summary>
        /// Spawns a one-off burst from the same skeleton key, at the shoot bone when one is set. No
        /// reference is kept, so later effect stages and stop do not touch it. ammo3 sits one
        /// z-order above the hero and ammo5 and ammo6 one below.
        /// </summary>
        void createLeafEffect(string track, int zOrder)
        {
            var hero = (Hero)this.unit;

            Spine.Unity.SkeletonAnimation anime = cacheMgr.getSkeletonAnimationForKey("eft_ammo_87", false);
            hero.node.parent.addChild(anime, zOrder);
            if (_shootBone != null)
            {
                var shootPosition = new Vector3(_shootBone.WorldX, _shootBone.WorldY);
                shootPosition = _sa.convertToWorldSpace(shootPosition);
                anime.position = anime.parent.convertToNodeSpace(shootPosition);
            }
            anime.runRemoveActionByAnimation(track);
        }


        protected override bool checkAttackOver()
        {
            if (hasCritical)
            {
                // While hasCritical is set, Attack never ends by this check alone. The critical
                // sequence sets AttackOver itself once all shots are fired.
                var ok = status != HeroSkinWeaponStatus.Attack;
                ok &= base.checkAttackOver();
                ok &= (_criticalBulletDatas.Count == 0);
                return ok;
            }
            else
            {
                return base.checkAttackOver();
            }
        }

        protected override bool checkForceOver()
        {
            // Stay also waits for the critical queue to be empty.
            if (hasCritical)
            {
                return base.checkForceOver() && (_criticalBulletDatas.Count == 0);
            }
            else
            {
                return base.checkForceOver();
            }
        }
    }
}
