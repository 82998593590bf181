/*
 * A bullet that flies in straight lines through a configured list of locations, dropping a bomb
 * bullet at its position each time it arrives or after a contact. Each leg after the first aims at
 * the next location plus the config's point offset. When the list is absent or used up, it marks
 * itself for deletion.
 */
using UnityEngine;
using Spine;

namespace GamePlay {
	public class MonsterSnailBullet : MonsterBullet {
		private bool _prepareCreate;

		private int locationIndex;

		public MonsterSnailBullet() {}

		override protected void Awake() {
			base.Awake();

			_needUpdateFixture = true;
			// Starts at 1; the first leg is set from the unmodified config when extra parts are
			// created.
			locationIndex = 1;
		}

		override protected void createExtraParts() {
			base.createExtraParts();

			_damageObject.damageType = DamageType.None;
			triggerLocus(_config, LocusType.Line);

			if (_config.ContainsKey("track")) {
				sa.setAnimationForTrack(0, ObjectConvert.toString(_config["track"]), DictionaryConvert.boolValue(_config, "loop"), 0);
			}
		}

		override public void update(float dt) {
			base.update(dt);

			if (_prepareCreate) {
				updateLocations();
				_prepareCreate = false;
			}
		}

		override public void arriveTarget(Skill skill) {
			updateLocations();
		}

		override public void presolveContact(Contact contact) {
			base.presolveContact(contact);

			// The next leg is set on the next update instead of during contact handling.
			_prepareCreate = true;
		}

		private void updateLocations() {
			triggerBomb();

			var locations = DictionaryConvert.listValue(_config, "locations");
			if (locations == null || locationIndex >= locations.Count) {
				deleteLater = true;
				return;
			}

			var point = DictionaryConvert.vector3Value(_config, "point");
			var location = ObjectConvert.toDictionary(locations[locationIndex]);
			var location1 = getRoomLocationVec(location, false);
			// Example: a location that resolves to (2, 3) with point (1, 1) sends the next leg
			// toward (3, 4).
			var point1 = location1 + point;
			var config = DictionaryConvert.copy(_config);
			config["targetVec"] = point1;
			triggerLocus(config, LocusType.Line);
			locationIndex++;
		}

		private void triggerBomb() {
			var config = DictionaryConvert.copy(_config);
			config["point"] = position;
			if (sourceUnit != null) {
				config["sourceUnit"] = sourceUnit;
			}
			config["parent"] = ShowTag.BattleForeSkeletonNode;
			config["skillId"] = skillId;
			config["spineKey"] = "eft_petskills_2";
			unitMgr.createUnit(UnitGroup.Bullet, "MonsterSnailBombBullet", config);
		}
	}
}
