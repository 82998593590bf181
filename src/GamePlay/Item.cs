/*
 * A collectible that cycles through a configured list of monster entries, showing each one's skin
 * icon in turn. On pickup it makes the hero trigger the skill command for whichever entry is shown
 * at that moment. Update advances the index every interval seconds and wraps it to zero at the end
 * of the list. While auto-remove is off, time is counted up to the locus duration and then
 * auto-remove is switched on; while it is on, the item is marked for deletion once its position
 * leaves the leave box.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay {
    public class Item : ResourceUnit {
		private float _currentDelay1;
		private float _delay;

		private int _currentIndex;
		private float _elpased;
		private float _interval;

		private List<MonsterUnitData> _itemList;

        public Item() {}

		override public string unitType {
			get {
				return "Item";
			}
		}

		override protected string parentName {
			get {
				return ShowTag.BattleForeAnimateNode;
			}
		}

		override protected int sortingOrder {
			get {
				return Floor.TenthFloor;
			}
		}

		override protected void prepareCreate() {
			base.prepareCreate();

			attractType = AttractType.Monster;
			_animeType = UnitAnimeType.Sprite;

			_interval = DictionaryConvert.floatValue(_config, "interval");

            _itemList = DictionaryConvert.listValue<string, object, MonsterUnitData>(_config, "list");
		}

		override protected void createNode() {
			base.createNode();

			node.cascadeOpacityEnabled = true;
			if (! DictionaryConvert.containsKey(_config, "point")) {
				node.position = getRoomLocationVec(_config);
			}
		}

		override protected void createSpriteNode() {
            BattleData baseMyData = (BattleData)baseNode.baseData;

			// Starts at 1, not 0; with a single-entry list getItemConfig clamps it back to 0.
			_currentIndex = 1;

            ItemNode itemNode = ItemNode.itemNode(baseNode);
            node.addChild(itemNode, 1, "1");

			updateItemDisplay();
			itemNode.status = ItemNodeStatus.Appear;
		}

		override protected void createExtraParts() {
			base.createExtraParts();

			autoMove = true;

			var locus = DictionaryConvert.dictionaryValue(_config, "locus");
			_delay = DictionaryConvert.floatValue(locus, "duration");
		}

		override public void createAttract(Unit target) {
			base.createAttract(target);

			triggerLocus(null, null);
		}

		override protected void triggerLocusByConfig() {
			if (deleteLater) {
				return;
			}

			if (DictionaryConvert.containsKey(_config, "locus")) {
				// The locus dictionary is copied before continuousUpdate is added, so the stored
				// config keeps its original locus.
				var locus = DictionaryConvert.copy(ObjectConvert.toDictionary(_config["locus"]));
				var type = DictionaryConvert.stringValue(locus, "type", LocusType.Reflect);
				locus["continuousUpdate"] = true;
				triggerLocus(locus, type);
			} else {
				updateLinearVelocity(2.5f, FC.PI);
			}
		}

		override protected void presolveDelete() {
			base.presolveDelete();

			// Only a picked-up item makes the hero trigger a skill; an item removed any other way
			// stops here.
			if (! _hasPickedUp) {
				return;
			}

			MonsterUnitData config = getItemConfig();
			if (config == null) {
				return;
			}

            BattleNode myBaseNode = (BattleNode)baseNode;
            Hero hero = myBaseNode.unitMgr.hero;
            hero.triggerSkillCommand(config);
		}

		public override void update(float dt) {
			base.update(dt);

			if (waitingDelete) {
			 	return;
			}

			_elpased += dt;
			// Example: with interval 0.5 and three entries, the index goes 1, 2, 0, 1 every half
			// second; elapsed resets to zero and drops any overshoot.
			if (_elpased >= _interval) {
				_currentIndex++;
				if (_currentIndex == _itemList.Count) {
					_currentIndex = 0;
				}
				_elpased = 0;
				updateItemDisplay();
			}
		}

		private void updateItemDisplay() {
			MonsterUnitData config = getItemConfig();
			var item = (ItemNode)node.getChild("1", false);
			var frameName = "MonsterBoxIcon" + config.skinId + ".png";
            item.frameName = frameName;
		}

		override protected void updateRemove(float dt) {
			if (autoRemove) {
                Vector3 pos = position;
                if (! leaveBox.Contains(pos)) {
                    deleteLater = true;
                }
			} else {
				_currentDelay1 += dt;
				if (_currentDelay1 >= _delay) {
					autoRemove = true;
				}
			}
		}

		override public bool checkCanAttract(Unit target, AttractType type, float range, bool magnet, Rect magnetBox) {
			// Hero-group targets that cannot pick up are refused before the base range and magnet
			// checks run.
			if (target.group == UnitGroup.Hero) {
				var hero = (Hero)target;
				if (! hero.checkCanPickUp()) {
					return false;
				}
			}

			return base.checkCanAttract(target, type, range, magnet, magnetBox);
		}

		override protected void beginContactWithHero(Contact contact) {
            if (deleteLater) {
 				return;
 			}

			var target = contact.otherUnit;
			bool can = true;
			// Contact counts only if the hero, the hero that owns a touching monster, or a
			// touching ship can pick up; targets in other groups go straight to the base handling.
			if (target.group == UnitGroup.Hero) {
				var hero = (Hero)target;
				can = hero.checkCanPickUp();
			} else if (target.group == UnitGroup.Monster) {
                var monster = (Monster)target;
                var hero = monster.hero;
				can = hero.checkCanPickUp();
			} else if (target.group == UnitGroup.Ship) {
				var ship = (Ship)target;
				can = ship.checkCanPickUp();
			}

			if (! can) {
				return;
			}

			base.beginContactWithHero(contact);
		}

		private MonsterUnitData getItemConfig() {
			// Clamps to the last entry, so an index past the end, such as 1 for a one-entry list,
			// reads entry 0.
			int index = Mathf.Min(_currentIndex, _itemList.Count - 1);
			return _itemList[index];
		}
	}
}
