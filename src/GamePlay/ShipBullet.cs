/*
 * The base for ship-side bullets: it maps each mask type to a physics layer and screens contacts
 * with bosses. A boss decides whether to block, pass or accept the bullet, and ignoreShield adds
 * the ignore-defence option to that request. A block runs the resist handling and denies the
 * contact, a pass only denies it, and any other state goes on to the base check.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace GamePlay {
    public class ShipBullet : Bullet {
		protected bool _needDeleteContactFollow;
		public bool ignoreShield;

        public ShipBullet() {}

		override public UnitLayer originLayer {
			get {
				switch (maskType) {
				case BulletMaskType.BgLessHero:
					return UnitLayer.AttackBulletIgnoreSpecial;
				case BulletMaskType.BgLessEnemy:
					return UnitLayer.SpecialAttackBullet;
				case BulletMaskType.LessHero:
					return UnitLayer.SpecialAttackBulletIgnoreSpecial;
				case BulletMaskType.LessEnemy:
					return UnitLayer.SpecialAttackBullet;
				case BulletMaskType.DisableAllBulletMask:
					return UnitLayer.SpecialAttackBulletOnlyBullet;
				case BulletMaskType.Forbid:
					return UnitLayer.AttackBulletIgnoreSpecial;
				case BulletMaskType.None:
					return UnitLayer.AttackBullet;
				default:
					return base.originLayer;
				}
			}
		}

		override protected void Awake() {
			base.Awake();

            sourceGroup = UnitGroup.Ship;
			_needDeleteContactFollow = true;
		}

		override protected void createExtraParts() {
			base.createExtraParts();

			// Rotation is unfrozen only for non-static bodies, and the body starts awake so it
			// takes part in physics at once.
			if (body.bodyType != RigidbodyType2D.Static) {
				body.freezeRotation = false;
			}
            body.sleepMode = RigidbodySleepMode2D.StartAwake;
		}

		override public bool checkContactUnit(Unit unit) {
			bool res = true;
			if (unit.group == UnitGroup.Boss) {
				// Every Boss-group unit is treated as a Boss; anything else in that group makes
				// this cast throw.
				var boss = (Boss)unit;
				var options = BulletOption.None;
				if (ignoreShield) {
					options |= BulletOption.IgnoreDefense;
				}
				var state = boss.checkBulletHandle(options);
				if (state == BulletHandleState.Block) {
					contactResistByUnit(boss);
					this._deleteAnimeType = BulletDeleteAnimeType.Invalid;
					res = false;
				} else if (state == BulletHandleState.Pass) {
					res = false;
				}
			}
			return res && base.checkContactUnit(unit);
		}

		override public void contactResistByUnit(Unit unit) {
			if (! _needDeleteContactFollow) {
				return;
			}

			// A single-damage bullet is spent by its first resist; a later resist returns early,
			// so the block sound plays only once.
			if (_damageObject.damageType == DamageType.Single) {
				if (deleteLater) {
					return;
				}
				deleteLater = true;
			}

            soundManager.addSound("ShieldBlock1");

			if (_damageObject.damageType == DamageType.multiple || _damageObject.damageType == DamageType.Continue) {
				playInvalidDeleteAnimate();
			}
		}
    }
}
