using UnityEngine;
using Random = UnityEngine.Random;

namespace GamePlay {
    public class ShipBullet : Bullet {
		protected bool _needDeleteContactFollow;
		public bool ignoreShield;

        public ShipBullet() {}

		/// <summary>
		/// Maps the mask type to a physics layer; unlisted types keep the base layer.
		/// </summary>
		override public UnitLayer originLayer {
			get {
				switch (maskType) {
				case BulletMaskType.Enemy:
					return UnitLayer.EnemyBullet;
				case BulletMaskType.Magic:
					return UnitLayer.MagicBullet;
				case BulletMaskType.Monster:
					return UnitLayer.MonsterBullet;
				case BulletMaskType.HeroTrack:
					return UnitLayer.ShipTrackBullet;
				case BulletMaskType.Prop:
					return UnitLayer.PropBullet;
				case BulletMaskType.Energy:
					return UnitLayer.EnergyBullet;
				case BulletMaskType.Hero:
					return UnitLayer.HeroBullet;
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

			if (body.bodyType != RigidbodyType2D.Static) {
				body.freezeRotation = false;
			}
            body.sleepMode = RigidbodySleepMode2D.StartAwake;
		}

		override public bool checkContactUnit(Unit unit) {
			bool res = true;
			if (unit.group == UnitGroup.Enemy) {
				// Every Enemy-group unit is treated as a Boss; anything else in that group makes
				// this cast throw.
				var boss = (Boss)unit;
				var options = BulletOption.PenetrateShipDefenseValue;
				if (ignoreShield) {
					options |= BulletOption.IgnoreShield;
				}
				var state = boss.checkBulletHandle(options);
				if (state == BulletHandleState.BlockResist) {
					contactResistByUnit(boss);
					// A resisted bullet plays the block animation when deleted.
					this._deleteAnimeType = BulletDeleteAnimeType.BlockAnime;
					res = false;
				} else if (state == BulletHandleState.BlockInvalid) {
					res = false;
				}
			}
			return res && base.checkContactUnit(unit);
		}

		override public void contactResistByUnit(Unit unit) {
			if (! _needDeleteContactFollow) {
				return;
			}

			// An AOE bullet handles a resist only once: later calls return after deleteLater is
			// set and play no sound.
			if (_damageObject.damageType == DamageType.AOE) {
				if (deleteLater) {
					return;
				}
				deleteLater = true;
			}

            soundManager.addSound("ShieldBlock1");

			// Bullets that pass through or ignore damage are not deleted by the hit, so an invalid
			// effect is shown instead.
			if (_damageObject.damageType == DamageType.TrueThrough || _damageObject.damageType == DamageType.Ignore) {
				playInvalidDeleteAnimate();
			}
		}
    }
}
