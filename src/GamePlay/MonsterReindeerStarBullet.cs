/*
 * A straight-line bullet that drops a trail effect from a bone every four frames at sixty per
 * second, cycling through five animations. Touching a boss sets a flag, and on deletion that flag
 * makes it create an area bullet from a copy of its config at its current position. Bullet units
 * left marked for deletion after its damage drop a one-gold gift box, and damaging a boss also
 * marks this bullet for deletion.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

namespace GamePlay {
	public class MonsterReindeerStarBullet : MonsterBullet {
		private int _effectIndex;
		private float _currentEffectDelay;
		private float _effectDelay;
		private bool contactEnemy;

		public MonsterReindeerStarBullet() {}

		override protected void prepareCreate() {
			base.prepareCreate();

			_needUpdateFixture = true;
			_animeType = UnitAnimeType.Skeleton;
			_animeSkeletonName = "eft_ammo_152";
            _deleteAnimeString = "eft_ammo_152.ammo4";

			_damageObject.damageType = DamageType.Continue;
			
			maskType = BulletMaskType.LessEnemy;
			canResistEnemyBullet = true;
		}

		override protected void createExtraParts() {
			base.createExtraParts();

			triggerLocus(_config, LocusType.Line);

			sa.setAnimationForTrack(0, "ammo1", true, 0);

			_effectDelay = 4f / 60;
			// Starting the timer at its full delay emits the first trail effect on the first
			// update.
			_currentEffectDelay = _effectDelay;
		}

		private void createMotionEffect(int index) {
			int aniIndex = index % 5 + 1;
			Bone bone = sa.Skeleton.FindBone("shine");
			// Example: index 0 gives ammo5 and index 7 gives ammo7, so the trail cycles from ammo5
			// to ammo9.
			string aniStr = "ammo" + (aniIndex + 4);

			Spine.Unity.SkeletonAnimation effect = cacheMgr.getSkeletonAnimationForKey("eft_ammo_152", false);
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

        public override void update(float dt) {
            base.update(dt);

			_currentEffectDelay += dt;
			if (_currentEffectDelay >= _effectDelay) {
				createMotionEffect(_effectIndex++);
				_currentEffectDelay = 0;
			}
        }

		override public bool checkContactUnit(Unit unit) {
			bool result = base.checkContactUnit(unit);
			if (result && unit.group == UnitGroup.Boss) {
				contactEnemy = true;
			}

			return result;
		}

		override public void contactResistByUnit(Unit unit) {
			base.contactResistByUnit(unit);

			// When follow-up deletion is off, a resisted contact neither sets the boss flag nor
			// deletes the bullet.
			if (! _needDeleteContactFollow) {
				return;
			}

			if (unit.group == UnitGroup.Boss) {
                contactEnemy = true;
				deleteLater = true;
			}
		}

		override protected void presolveDelete() {
			if (contactEnemy) {
				// The copy leaves this bullet's own config unchanged while the point is
				// overwritten with the current position.
				Dictionary<string, object> config = DictionaryConvert.copy(_config);
				config["point"] = position;
				unitMgr.createUnit(UnitGroup.Bullet, "MonsterReindeerAreaBullet", config);
			}

			base.presolveDelete();
		}

		override public void triggerTargetDamageByContact(Unit unit, Contact contact) {
			base.triggerTargetDamageByContact(unit, contact);

			if (unit.group == UnitGroup.Bullet && unit.deleteLater) {
				Dictionary<string, object> config = new Dictionary<string, object>();
				config["gold"] = 1;
				config["point"] = unit.position;
				baseNode.unitMgr.prepareCreateUnit(UnitGroup.Resource, "GiftBox", config, 0, -1);
			}

			if (unit.group == UnitGroup.Boss) {
				deleteLater = true;
			}
		}
	}
}
