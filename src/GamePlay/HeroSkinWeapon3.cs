/*
 * Runs the skin weapon without an animation phase, stepping Prepare straight to Attack and
 * AttackOver straight to Stay. Satellite-strike bullets reported through heroCreateBullet are
 * tracked, and the weapon stays in Stay until they have been pruned and the round and its bullet
 * data have also finished.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
    public class HeroSkinWeapon3 : HeroSkinWeapon
    {
        ExtendList<Bullet> _bullets;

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
                    status = HeroSkinWeaponStatus.Attack;
                }
                else if (status == HeroSkinWeaponStatus.AttackOver)
                {
                    status = HeroSkinWeaponStatus.Stay;
                }
                else if (status == HeroSkinWeaponStatus.Over)
                {
                    // Entering Over marks every tracked bullet deleteLater.
                    foreach (Bullet bullet in _bullets.ToArray)
                    {
                        bullet.deleteLater = true;
                    }
                }
            }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _bullets = new ExtendList<Bullet>();
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
        }

        public override void stop()
        {
            base.stop();
        }


        protected override void updateAttack(float dt)
        {
            base.updateAttack(dt);
            if (_bullets.Count > 0)
            {
                // Pruning here empties the list that checkForceOver waits on; a bullet counts as
                // gone once it is marked deleteLater.
                _bullets.RemoveAll(x => { return x.deleteLater; });
            }
        }


        protected override bool checkForceOver()
        {
            var finish = base.checkForceOver();
            // Stay also waits until every tracked satellite-strike bullet has been removed.
            finish &= (_bullets.Count == 0);
            return finish;
        }


        public override void heroCreateBullet(Unit unit)
        {
            var bullet = unit as HeroAttackBullet;
            var attackInstance = bullet.attackInstance;
            var bulletData = attackInstance.bulletData;
            // Bullets of other types are not tracked.
            if (bulletData.bulletType == HeroBulletData.HeroBulletTypeSatelliteStrike)
            {
                _bullets.Add(bullet);
            }
        }
    }
}
