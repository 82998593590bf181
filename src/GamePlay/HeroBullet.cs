/*
 * Base for hero-fired bullets. It maps the mask type to a physics layer, sets the source group to
 * Hero, lets non-static bodies rotate and wake at once, and puts boss contacts through the boss's
 * bullet-handling decision before the inherited check. A blocked bullet takes the resist path.
 * There it plays a shield sound and, depending on its damage type, is marked for deletion or plays
 * the invalid delete animation.
 */
using System;
using UnityEngine;

namespace GamePlay
{
    public class HeroBullet : Bullet
    {
        /// <summary>
        /// When false, contactResistByUnit returns at once, with no sound and no deletion. Awake
        /// sets it true.
        /// </summary>
        protected bool _needDeleteContactFollow;
        public bool ignoreShield;

        public HeroBullet()
        {
        }

        /// <summary>
        /// Mask types not listed fall back to the base layer. BgLessEnemy and LessEnemy share
        /// SpecialAttackBullet, and BgLessHero and Forbid share AttackBulletIgnoreSpecial.
        /// </summary>
        public override UnitLayer originLayer
        {
            get
            {
                var temp = maskType;
                var layer = UnitLayer.AttackBullet;
                switch (temp)
                {
                    case (BulletMaskType.BgLessHero):
                        layer = UnitLayer.AttackBulletIgnoreSpecial;
                        break;
                    case (BulletMaskType.BgLessEnemy):
                        layer = UnitLayer.SpecialAttackBullet;
                        break;
                    case (BulletMaskType.LessHero):
                        layer = UnitLayer.SpecialAttackBulletIgnoreSpecial;
                        break;
                    case (BulletMaskType.LessEnemy):
                        layer = UnitLayer.SpecialAttackBullet;
                        break;
                    case (BulletMaskType.DisableAllBulletMask):
                        layer = UnitLayer.SpecialAttackBulletOnlyBullet;
                        break;
                    case (BulletMaskType.Forbid):
                        layer = UnitLayer.AttackBulletIgnoreSpecial;
                        break;
                    case (BulletMaskType.None):
                        layer = UnitLayer.AttackBullet;
                        break;
                    default:
                        layer = base.originLayer;
                        break;
                }
                return layer;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            sourceGroup = UnitGroup.Hero;
            _needDeleteContactFollow = true;
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            // Static bodies are left untouched; only dynamic or kinematic bodies get rotation
            // unfrozen.
            if (body.bodyType != RigidbodyType2D.Static)
            {
                body.freezeRotation = false;
            }
            // StartAwake makes the body simulate from its first step instead of waiting to be
            // woken.
            body.sleepMode = RigidbodySleepMode2D.StartAwake;
        }

        /// <summary>
        /// Bosses decide per bullet. Block blocks the bullet and plays the blocked
        /// feedback, while Pass lets it pass through without any effect. No option is sent by
        /// default; ignoreShield adds IgnoreDefense.
        /// </summary>
        public override bool checkContactUnit(Unit unit)
        {
            var allowContact = true;
            // Units that are not bosses skip the shield decision and go straight to the inherited
            // check.
            if (unit.group == UnitGroup.Boss)
            {
                var boss = (Boss)unit;
                var option = BulletOption.None;
                if (ignoreShield)
                {
                    option = option | BulletOption.IgnoreDefense;
                }
                var handle = boss.checkBulletHandle(option);
                if (handle == BulletHandleState.Block)
                {
                    //删除子弹
                    contactResistByUnit(boss);
                    // Set after contactResistByUnit, so the invalid animation is the one used when
                    // this blocked bullet is removed.
                    _deleteAnimeType = BulletDeleteAnimeType.Invalid;
                    allowContact = false;
                }
                else if (handle == BulletHandleState.Pass)
                {
                    //不删除子弹，直接穿过
                    allowContact = false;
                }
            }
            // When a boss blocks or lets the bullet pass, the && stops evaluation and the base
            // check is never run.
            return allowContact && base.checkContactUnit(unit);
        }

        public override void contactResistByUnit(Unit unit)
        {
            if (!_needDeleteContactFollow)
            {
                return;
            }
            // A single-hit bullet is marked for deletion on its first block. A later block while
            // deletion is pending returns before the sound, so the shield sound plays only once.
            if (_damageObject.damageType == DamageType.Single)
            {
                if (deleteLater)
                {
                    return;
                }
                deleteLater = true;
            }
            soundManager.addSound("ShieldBlock1");
            // Multiple and Continue bullets are not marked for deletion here and play the invalid
            // delete animation instead. Other damage types only get the sound.
            if (_damageObject.damageType == DamageType.multiple || _damageObject.damageType == DamageType.Continue)
            {
                playInvalidDeleteAnimate();
            }
        }
    }
}
