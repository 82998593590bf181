/*
 * A line-moving spear that plays a one-shot wind-up animation, then clears it, resets the skeleton
 * pose and loops a travel animation. The first bullet of a prepared shot, index 0, deals single
 * damage and has its own travel loop; every other spear deals continuous damage. Hits play three
 * random impact animations in a row at the contact point, and hitting a toad mom protect bullet
 * marks the spear for deletion.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

namespace GamePlay {
	public class MonsterSpearBullet : MonsterBullet {
		private float _currentDelay;
		private float _delay;
		private int _damageIndex;

		private MonsterSpearBulletStatus _status;

		private MonsterSpearBulletStatus status {
			get {
                return _status;
			}
			set {
                if (_status == value) {
                    return;
                }
                _status = value;
                _currentDelay = 0;
				if (_status == MonsterSpearBulletStatus.Prepare) {
					var entry = sa.setAnimationForTrack(0, "ammo1", false, 0);
					_delay = entry.Animation.Duration;
				}
				else if (_status == MonsterSpearBulletStatus.Move) {
					sa.clearTrack(0);
					// Resetting to the setup pose drops the bone transforms left by the wind-up,
					// so the travel loop starts from the default pose.
					sa.Skeleton.SetToSetupPose();
					if (_prepareShoot && _bulletIndex == 0) {
						sa.setAnimationForTrack(0, "ammo3", true, 0);
					} else {
						sa.setAnimationForTrack(0, "ammo2", true, 0);
					}
				}
			}
		}

		private bool _prepareShoot;
		private int _bulletIndex;

        public MonsterSpearBullet() {}

		override protected void prepareCreate() {
			base.prepareCreate();

			_needUpdateFixture = true;
			_animeType = UnitAnimeType.Skeleton;
			_animeSkeletonName = "eft_ammo_88";
			_fixAngleType = FixAngleType.None;

            _prepareShoot = DictionaryConvert.boolValue(_config, "prepareShoot");
			_bulletIndex = DictionaryConvert.intValue(_config, "bulletIndex");
		}

		override protected void createExtraParts() {
			base.createExtraParts();

			if (_prepareShoot && _bulletIndex == 0) {
				_damageObject.damageType = DamageType.Single;
			} else {
				_damageObject.damageType = DamageType.Continue;
			}
			
			triggerLocus(_config, LocusType.Line);

			status = MonsterSpearBulletStatus.Prepare;
		}

		public override void update(float dt) {
			base.update(dt);

			if (_status == MonsterSpearBulletStatus.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSpearBulletStatus.Move;
				}
			}
		}

		override protected Spine.Unity.SkeletonAnimation playTriggerTargetDamageAnimate(Contact contact) {
			Spine.Unity.SkeletonAnimation effect = cacheMgr.getSkeletonAnimationForKey("eft_impact_39", false);
            // The effect goes on the fore animate layer at the tenth floor instead of on the
            // bullet, so it stays where the hit happened.
            baseNode.getChild(ShowTag.BattleForeAnimateNode, false).addChild(effect, Floor.TenthFloor);
			effect.position = contact.contactPoint;
			List<string> aniStrs = new List<string>();
			for (int i = 0; i < 3; i++) {
				// Each of the three picks is independent, so an impact can repeat, for example
				// impact2, impact2, impact1.
				aniStrs.Add(("impact" + (IntConvert.toCCRandomIndex(3) + 1)));
			}
			effect.runRemoveActionBySeriesAnimation(aniStrs.ToArray());
			return effect;
		}

		override public void triggerTargetDamageByContact(Unit unit, Contact contact) {
			base.triggerTargetDamageByContact(unit, contact);

			if (unit is ToadMomProtectBullet) {
				deleteLater = true;
			}
		}
	}
}
