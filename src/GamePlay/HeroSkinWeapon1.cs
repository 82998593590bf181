/*
 * Extends the skin weapon with an animated variant that drives three hero animation tracks and a
 * separate laser phase. The status setter maps each weapon phase to an animation phase; each
 * animation change calls hero.setTrack and uses the returned time as the wait before update moves
 * Prepare to Attack or AttackOver to Stay. Partway through Prepare, two laser bullet data are
 * queued on fixed bones. When a laser bullet is reported through heroCreateBullet, the laser phase
 * moves to Attack and hero attacks stay disabled until the laser phase ends, and the end checks
 * also wait for laser bullets and laser bullet data.
 */
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
    public class HeroSkinWeapon1 : HeroSkinWeapon
    {
        /// <summary>
        /// Animation track names passed to hero.setTrack for the Prepare, Attack and AttackOver
        /// animation phases.
        /// </summary>
        static string HeroTrackSkill1 = "HeroSkill1";
        static string HeroTrackSkill2 = "HeroSkill2";
        static string HeroTrackSkill3 = "HeroSkill3";

        /// <summary>
        /// Laser entries from the skill config; each queued laser uses the entry at its index.
        /// </summary>
        List<object> _laserConfigs;
        /// <summary>
        /// Laser bullet data updated by this class's update, kept apart from the round's bullet
        /// data in the base list.
        /// </summary>
        ExtendList<HeroBulletData> _laserBulletDatas;
        /// <summary>
        /// Laser bullets reported through heroCreateBullet; entries marked deleteLater are pruned
        /// in updateAttack.
        /// </summary>
        ExtendList<HeroLaserBullet> _bullets;


        float _delay;
        float _currentMixDelay;
        /// <summary>
        /// Counts time since the last animation phase change; update compares it against _mixDelay,
        /// the time setTrack returned for that phase.
        /// </summary>
        float _currentDelay;
        float _mixDelay;
        /// <summary>
        /// Time into the Prepare animation at which the lasers are queued; set to 0.4 seconds in
        /// initialize.
        /// </summary>
        float _laserDelay;

        /// <summary>
        /// The base setter runs first, so Attack still starts the round and Over still sets the end
        /// flag before the animation changes. Assigning status again inside the setter re-enters
        /// it, so without max level Prepare passes straight to Attack and AttackOver straight to
        /// Stay.
        /// </summary>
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
                base.status = value;

                if (status == HeroSkinWeaponStatus.Prepare)
                {
                    if (isMaxLevel)
                    {
                        animeStatus = HeroSkin1AnimeStatus.Prepare;
                    }
                    else
                    {
                        status = HeroSkinWeaponStatus.Attack;
                    }
                }
                else if (status == HeroSkinWeaponStatus.Attack)
                {
                    if (isMaxLevel)
                    {
                        animeStatus = HeroSkin1AnimeStatus.Attack;
                    }
                }
                else if (status == HeroSkinWeaponStatus.AttackOver)
                {
                    if (isMaxLevel)
                    {
                        animeStatus = HeroSkin1AnimeStatus.AttackOver;
                    }
                    else
                    {
                        status = HeroSkinWeaponStatus.Stay;
                    }
                }
                else if (status == HeroSkinWeaponStatus.Stay)
                {
                    if (isMaxLevel)
                    {
                        animeStatus = HeroSkin1AnimeStatus.Over;
                    }
                }
                else if (status == HeroSkinWeaponStatus.Over)
                {
                    // Stay and Over both map to the Over animation phase; when Over follows Stay
                    // this assignment does nothing, because animeStatus ignores an unchanged
                    // value.
                    if (isMaxLevel)
                    {
                        animeStatus = HeroSkin1AnimeStatus.Over;
                    }
                }

            }
        }

        HeroSkinLaserStatus _laserStatus;
        /// <summary>
        /// Laser phases run None, Prepare, Attack, Over, and the setter ignores an unchanged value,
        /// so each step's work runs once per change.
        /// </summary>
        HeroSkinLaserStatus laserStatus
        {
            get
            {
                return _laserStatus;
            }
            set
            {
                if (_laserStatus == value)
                {
                    return;
                }

                _laserStatus = value;

                if (_laserStatus == HeroSkinLaserStatus.Prepare)
                {
                    // With no laser entries in the config, Prepare queues nothing.
                    if (_laserConfigs == null)
                    {
                        return;
                    }
                    // Index 0 fires from bone strokes_shoot_5 and index 1 from strokes_shoot_6; an
                    // index past the end of the list is skipped, so a single entry gives a single
                    // laser.
                    addLaserBulletData("strokes_shoot_5", 0);
                    addLaserBulletData("strokes_shoot_6", 1);
                }
                else if (_laserStatus == HeroSkinLaserStatus.Attack)
                {
                    // Hero attacks stay disabled from the first laser bullet until the laser phase
                    // reaches Over, where enableAttack undoes it.
                    disableHeroAttack();
                }
                else if (_laserStatus == HeroSkinLaserStatus.Over)
                {
                    enableAttack();
                    // Laser bullets still active are marked deleteLater; ones already in Over
                    // status or already marked are left alone.
                    foreach (HeroLaserBullet bullet in _bullets.ToArray)
                    {
                        if (bullet.deleteLater)
                        {
                            continue;
                        }
                        if (bullet.status == HeroLaserBulletStatus.Over)
                        {
                            continue;
                        }
                        bullet.deleteLater = true;
                    }
                }
            }
        }

        HeroSkin1AnimeStatus _animeStatus;
        HeroSkin1AnimeStatus animeStatus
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
                // Each new animation phase restarts the timer that update compares against
                // _mixDelay.
                _currentDelay = 0;

                var hero = (Hero)unit;

                if (_animeStatus == HeroSkin1AnimeStatus.Prepare)
                {
                    // The time setTrack returns becomes the wait before update leaves this
                    // animation phase.
                    _mixDelay = hero.setTrack(HeroTrackSkill1);
                    _currentMixDelay = 0;
                }
                else if (_animeStatus == HeroSkin1AnimeStatus.Attack)
                {
                    _mixDelay = hero.setTrack(HeroTrackSkill2);
                    _currentMixDelay = 0;
                }
                else if (_animeStatus == HeroSkin1AnimeStatus.AttackOver)
                {
                    _mixDelay = hero.setTrack(HeroTrackSkill3);
                    _currentMixDelay = 0;
                }
                else if (_animeStatus == HeroSkin1AnimeStatus.Over)
                {

                }
            }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);

            _laserBulletDatas = new ExtendList<HeroBulletData>();
            _bullets = new ExtendList<HeroLaserBullet>();

            _laserDelay = 0.4f;
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            // Read after base.startWithUnit has already entered Prepare; the lasers are queued
            // only later from update, and by then this list is set.
            _laserConfigs = _config.listValue("laser", null);
        }

        protected override void startSkinWeapon()
        {
            base.startSkinWeapon();

            // isMaxLevel is set to true after the base worked it out from energy, so this weapon
            // takes the animated path and sets the hero to SkinSkill1 status.
            isMaxLevel = true;

            if (isMaxLevel)
            {
                var hero = (Hero)unit;
                hero.status = HeroStatus.SkinSkill1;
            }
        }



        public override void update(float dt)
        {
            base.update(dt);
            // Runs after base.update, so this frame's base transitions have already happened.
            // Example: if setTrack returned 1.2 for Prepare, the lasers are queued at 0.4 seconds
            // and Attack starts at 1.2 seconds.
            if (animeStatus == HeroSkin1AnimeStatus.Prepare)
            {
                _currentDelay += dt;
                _currentMixDelay += dt;
                if (_currentDelay >= _mixDelay)
                {
                    status = HeroSkinWeaponStatus.Attack;
                }

                if (laserStatus == HeroSkinLaserStatus.None)
                {
                    if (_currentDelay >= _laserDelay)
                    {
                        laserStatus = HeroSkinLaserStatus.Prepare;
                    }
                }
            }
            else if (animeStatus == HeroSkin1AnimeStatus.Attack)
            {
                _currentDelay += dt;
                _currentMixDelay += dt;

            }
            else if (animeStatus == HeroSkin1AnimeStatus.AttackOver)
            {
                _currentDelay += dt;
                _currentMixDelay += dt;
                // AttackOver lasts the time setTrack returned for the third track, then moves to
                // Stay, where the base waits for checkForceOver.
                if (_currentDelay >= _mixDelay)
                {
                    status = HeroSkinWeaponStatus.Stay;
                }
            }

            // Laser bullet data are updated only while the laser phase is Prepare or Attack, and
            // finished ones are removed afterwards in one pass.
            if (laserStatus == HeroSkinLaserStatus.Prepare ||
                laserStatus == HeroSkinLaserStatus.Attack)
            {
                var isRemove = false;
                foreach (HeroBulletData bulletData in _laserBulletDatas.ToArray)
                {
                    bulletData.update(dt);
                    if (bulletData.isDone())
                    {
                        isRemove = true;
                    }
                }

                if (isRemove)
                {
                    _laserBulletDatas.RemoveAll(x => { return x.isDone(); });
                }
            }

            // The laser phase ends on the same condition that moves the weapon from Attack to
            // AttackOver.
            if (laserStatus == HeroSkinLaserStatus.Attack)
            {
                if (checkAttackOver())
                {
                    laserStatus = HeroSkinLaserStatus.Over;
                }
            }
        }

        protected override void updateAttack(float dt)
        {
            base.updateAttack(dt);
            if (_bullets.Count > 0)
            {
                _bullets.RemoveAll(x => { return x.deleteLater; });
            }
        }


        public override void stop()
        {
            // Ending the laser phase first re-enables hero attacks and marks live lasers, before
            // the base sets status to Over.
            laserStatus = HeroSkinLaserStatus.Over;

            if (isMaxLevel)
            {
                var hero = (Hero)unit;
                // Restores the hero status set in startSkinWeapon.
                hero.status = HeroStatus.Normal;
            }

            base.stop();
        }
        #region Laser

        void addLaserBulletData(string shootBone, int index)
        {
            if (index >= _laserConfigs.Count)
            {
                return;
            }
            var hero = (Hero)this.unit;

            var laserConfig = _laserConfigs.dictionaryValue(index);
            var type = laserConfig.stringValue("type");
            // The entry is copied, and its shootOffset is replaced by a dictionary that names only
            // the firing bone.
            var config = laserConfig.copy();

            var shootOffset = new Dictionary<string, object>();
            shootOffset["bone"] = shootBone;

            config["shootOffset"] = shootOffset;

            HeroBulletData bulletData = HeroBulletData.getBulletData(type);
            bulletData.listener = hero.attackManager;
            bulletData.loadConfig(config);
            _laserBulletDatas.Add(bulletData);
        }
        #endregion Laser

        protected override bool checkAttackOver()
        {
            var finish = base.checkAttackOver();

            // A laser bullet that is neither marked for deletion nor in Over status keeps the
            // attack phase open, whatever the round reports.
            foreach (HeroLaserBullet bullet in _bullets.ToArray)
            {
                if (bullet.deleteLater)
                {
                    continue;
                }
                if (bullet.status != HeroLaserBulletStatus.Over)
                {
                    return false;
                }
            }

            // Queued laser bullet data must also be used up before the attack can end.
            finish &= (_laserBulletDatas.Count == 0);
            return finish;
        }

        protected override bool checkForceOver()
        {
            // Adds the same laser rules as checkAttackOver to the base rule that the round has
            // stopped and its bullet data are gone.
            var finish = base.checkForceOver();
            foreach (HeroLaserBullet bullet in _bullets.ToArray)
            {
                if (bullet.deleteLater)
                {
                    continue;
                }
                if (bullet.status != HeroLaserBulletStatus.Over)
                {
                    return false;
                }
            }

            finish &= (_laserBulletDatas.Count == 0);
            return finish;
        }

        public override void heroCreateBullet(Unit unit)
        {
            var bullet = unit as HeroAttackBullet;
            var attackInstance = bullet.attackInstance;
            var bulletData = attackInstance.bulletData;


            // Only laser-type bullets are tracked; the first one moves the laser phase to Attack,
            // and later ones leave it unchanged.
            if (bulletData.bulletType == HeroBulletData.HeroBulletTypeLaser)
            {
                _bullets.Add(bullet as HeroLaserBullet);
                laserStatus = HeroSkinLaserStatus.Attack;
            }
        }
    }
}
