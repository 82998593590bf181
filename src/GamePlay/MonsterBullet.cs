/*
 * Base class for monster bullets. It picks a collision layer from the mask type and takes its
 * group from the source unit, falling back to Hero. It turns the "ignoreStealth" config flag into
 * an option bit, which a Boss reads to block, pass or accept the bullet. When a bullet is
 * resisted, it plays a block sound and the invalid delete animation as the damage type allows.
 */
namespace GamePlay {
    using UnityEngine;

    using Spine;

    public class MonsterBullet : Bullet {
        /// <summary>
        /// When false, contactResistByUnit returns at once, so there is no sound and no delete
        /// animation on resist.
        /// </summary>
        protected bool _needDeleteContactFollow;
        /// <summary>
        /// Flag set passed to Boss.checkBulletHandle; prepareCreate ORs in IgnoreStealth when the
        /// config asks for it.
        /// </summary>
        public BulletOption option;
        /// <summary>
        /// None maps to the same layer as the default AttackBullet. Any mask type not listed falls
        /// back to the base class layer.
        /// </summary>
        public override UnitLayer originLayer {
            get {
                var maskLayer = UnitLayer.AttackBullet;
                // BgLessEnemy and LessEnemy share SpecialAttackBullet, and BgLessHero and Forbid
                // share AttackBulletIgnoreSpecial.
                switch (this.maskType) {
                    case BulletMaskType.BgLessHero: {
                        maskLayer = UnitLayer.AttackBulletIgnoreSpecial;
                        break;
                    }
                    case BulletMaskType.BgLessEnemy: {
                        maskLayer = UnitLayer.SpecialAttackBullet;
                        break;
                    }
                    case BulletMaskType.LessHero: {
                        maskLayer = UnitLayer.SpecialAttackBulletIgnoreSpecial;
                        break;
                    }
                    case BulletMaskType.LessEnemy: {
                        maskLayer = UnitLayer.SpecialAttackBullet;
                        break;
                    }
                    case BulletMaskType.DisableAllBulletMask: {
                        maskLayer = UnitLayer.SpecialAttackBulletOnlyBullet;
                        break;
                    }
                    case BulletMaskType.Forbid: {
                        maskLayer = UnitLayer.AttackBulletIgnoreSpecial;
                        break;
                    }
                    case BulletMaskType.None: {
                        maskLayer = UnitLayer.AttackBullet;
                        break;
                    }
                    default:{
                        maskLayer = base.originLayer;
                        break;
                    }
                }

                return maskLayer;
            }
        }

        protected override void Awake() {
            base.Awake();

            // Default group, replaced in prepareCreate when a sourceUnit exists.
            this.sourceGroup = UnitGroup.Hero;
            this._needDeleteContactFollow = true;
	       this._animeType = UnitAnimeType.Skeleton;
        }

        protected override void prepareCreate() {
            base.prepareCreate();

            if (this.sourceUnit != null) {
                this.sourceGroup = this.sourceUnit.sourceGroup;
            }

            // A missing key reads as false, so the option is left unchanged.
            if (this._config.boolValue<string, object>("ignoreStealth", false)) {
                this.option |= BulletOption.IgnoreStealth;
            }
        }

        public override bool checkContactUnit(Unit unit) {
            bool canContact = true;

            if (unit.group == UnitGroup.Boss) {
                var boss = (Boss)unit;

                var bulletHanlde = boss.checkBulletHandle(this.option);

                // A blocked bullet is treated as resisted and switches to the invalid delete
                // animation type; it makes no contact.
                if (bulletHanlde == BulletHandleState.Block) {
                    this.contactResistByUnit(boss);

                    this._deleteAnimeType = BulletDeleteAnimeType.Invalid;

                    canContact = false;
                }
                else if (bulletHanlde == BulletHandleState.Pass) {
                    canContact = false;
                }
            }

            // The && short-circuits, so the base check runs only when the boss handling allowed
            // contact or the unit is not a Boss.
            return canContact && base.checkContactUnit(unit);
        }

        public override void contactResistByUnit(Unit unit) {
            if (!this._needDeleteContactFollow) {
                return;
            }

            // Single-damage bullets use deleteLater as a once-only guard, so a second resist on
            // the same bullet plays no second sound.
            if (this._damageObject.damageType == DamageType.Single) {
                if (this.deleteLater) {
                    return;
                }
                this.deleteLater = true;
            }

            this.soundManager.addSound("ShieldBlock1");

            // Continue and multiple bullets are not marked for deletion above, so they play the
            // invalid delete animation here; other damage types get only the sound.
            if (this._damageObject.damageType == DamageType.Continue || this._damageObject.damageType == DamageType.multiple) {
                this.playInvalidDeleteAnimate();
            }
        }
    }
}
