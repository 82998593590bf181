/*
 * A lingering area bullet that loops an animation for the stop effect time in its config and
 * spawns a trail effect from a bone every 0.3 seconds. When that time is up it plays a one-shot
 * closing animation and deletes itself when the animation ends. The status setter starts each
 * phase and sets the delay that update counts against. It deals multiple damage and cannot be
 * attacked, and a bullet it touches that ends up marked for deletion leaves a gift box at its
 * position.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

namespace GamePlay {
	public class MonsterReindeerAreaBullet : MonsterBullet {
		private float _currentDelay;
		private float _delay;

		private int _effectIndex;
		private float _currentEffectDelay;
		private float _effectDelay;

		private MonsterReindeerAreaBulletStatus _status;

		private MonsterReindeerAreaBulletStatus status {
			get {
                return _status;
			}
			set {
                if (_status == value) {
                    return;
                }
                _status = value;
                _currentDelay = 0;
				if (_status == MonsterReindeerAreaBulletStatus.Animate) {
					sa.setAnimationForTrack(0, "ammo2", true, 0);
					_delay = DictionaryConvert.floatValue(DictionaryConvert.dictionaryValue(_config, "stop"), "effectTime");
					_effectDelay = 0.3f;
					// Starting the effect timer at its full delay makes the first trail effect
					// appear on the first Animate update instead of 0.3 seconds later.
					_currentEffectDelay = _effectDelay;
				}
				else if (_status == MonsterReindeerAreaBulletStatus.Disappear) {
					var entry = sa.setAnimationForTrack(0, "ammo3", false, 0);
					_delay = entry.Animation.Duration;
				}
				else if (_status == MonsterReindeerAreaBulletStatus.Over) {
					deleteLater = true;
				}
			}
		}

        public MonsterReindeerAreaBullet() {}

		override protected void prepareCreate() {
			base.prepareCreate();

			_needUpdateFixture = true;
			_damageObject.damageType = DamageType.multiple;
			_checkContactSpaceStrings = null;

			_animeType = UnitAnimeType.Skeleton;
			_animeSkeletonName = "eft_ammo_152";
			_deleteAnimeType = BulletDeleteAnimeType.None;

			maskType = BulletMaskType.LessEnemy;
			canResistEnemyBullet = true;
		}

		override protected void createExtraParts() {
			base.createExtraParts();

			status = MonsterReindeerAreaBulletStatus.Animate;
		}

		public override void update(float dt) {
			base.update(dt);

			if (_status == MonsterReindeerAreaBulletStatus.Animate) {
				_currentEffectDelay += dt;
				if (_currentEffectDelay >= _effectDelay) {
					createMotionEffect(_effectIndex++);
					_currentEffectDelay = 0;
				}

				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterReindeerAreaBulletStatus.Disappear;
				}
			}
			else if (_status == MonsterReindeerAreaBulletStatus.Disappear) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterReindeerAreaBulletStatus.Over;
				}
			}
		}

		override public void triggerTargetDamageByContact(Unit unit, Contact contact) {
			base.triggerTargetDamageByContact(unit, contact);

			// Runs after the base damage handling; any bullet unit marked for deletion at this
			// point yields a gift box holding one gold at that unit's position.
			if (unit.group == UnitGroup.Bullet && unit.deleteLater) {
				Dictionary<string, object> config = new Dictionary<string, object>();
				config["gold"] = 1;
				config["point"] = unit.position;
				baseNode.unitMgr.prepareCreateUnit(UnitGroup.Resource, "GiftBox", config, 0, -1);
			}
		}

		override protected Spine.Unity.SkeletonAnimation playTriggerTargetDamageAnimate(Contact contact) {
			// A random value between minus one and one picks one of the two impact animations, so
			// each is chosen about half the time.
			_triggerDamageAnimeString = FloatConvert.toCCRandomMINUS11(1) > 0 ? "eft_impact_76.impact1" : "eft_impact_76.impact2";
			return base.playTriggerTargetDamageAnimate(contact);
		}

		override public bool assailable {
			get {
				return false;
			}
		}
		
        private void createMotionEffect(int index) {
			// Cycles five trail animations: indexes 0 to 6 give ammo10, 11, 12, 13, 14, 10, 11.
			int aniIndex = index % 5 + 10;
			Bone bone = sa.Skeleton.FindBone("star1");
			string aniStr = "ammo" + aniIndex;

			Spine.Unity.SkeletonAnimation effect = cacheMgr.getSkeletonAnimationForKey("eft_ammo_152", false);
			// Effects are added to the bullet's parent one z-order below it, so they draw behind
			// it and stay where they were placed as the bullet moves; without the bone they keep
			// their default position.
			node.parent.addChild(effect, node.zOrder - 1);
			if (bone != null) {
				Vector3 pos = new Vector3(bone.WorldX, bone.WorldY);
				pos = sa.convertToWorldSpace(pos);
				pos = node.parent.convertToNodeSpace(pos);
				effect.position = pos;
				effect.rotation = bone.WorldRotationX;
			}
			effect.runRemoveActionByAnimation(aniStr);
		}
	}
}
