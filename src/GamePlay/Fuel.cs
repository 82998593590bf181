/*
 * Defines a fuel pickup. It builds its spine node from the config's spineKey and animation, moves
 * and removes itself automatically, and is attracted as a resource. When it is deleted after a
 * pickup, it plays a sound and a pick effect and adds the configured fuel to the collecting ship,
 * the collecting hero, or a collecting monster's hero. For one spine key it also keeps its node
 * alive to play a collect animation at the collector.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
    /// <summary>
    /// Fuel pickup that refills fuel up to the collector's maximum.
    /// </summary>
    public class Fuel : ResourceUnit {
        public Fuel() {
        }

        protected override string parentName {
            get {
                return ShowTag.BattleForeAnimateNode;
            }
        }

        protected override int sortingOrder {
            get {
                // The z-order is looked up per spine key under the shared fore animate parent, so
                // each skin sorts by its own animation.
                string spineKey = _config["spineKey"].toString();
                return animeMgr.getZOrder(parentName, spineKey);
            }
        }

        protected override void prepareCreate() {
            base.prepareCreate();
            // Resource lets an attractor whose type mask includes the Resource bit pull this unit,
            // as checked in AttractUnit.checkCanAttract.
            attractType = AttractType.Resource;
        }

        protected override void createNode() {
            base.createNode();
            node.cascadeOpacityEnabled = true;
            string spineKey = _config["spineKey"].toString();
            sa = cacheMgr.getSkeletonAnimationForKey(spineKey, false);
            node.addChild(sa);
            string animation = _config["animation"].toString();
            sa.setAnimationForTrack(0, animation, true);

            // Without a point key, the body is placed at the room location taken from the config.
            if (!_config.ContainsKey("point"))
                setBodyPosition(getRoomLocationVec(_config));
        }

        protected override void createExtraParts() {
            base.createExtraParts();
            autoRemove = true;
            autoMove = true;
        }

        protected override void presolveDelete() {
            base.presolveDelete();
            // If the unit is removed without being picked up, no sound, effect or fuel is given.
            if (!_hasPickedUp)
                return;
            soundManager.addSound(new SoundInfo("CatchGold", 0.9f));
            if (_contactUnit != null) {
                string animation = _config["animation"].toString();
                // The ui2 animation gets the first pick effect; every other animation gets the
                // second.
                _contactUnit.triggerSkillEffectDisplay(animation == "ui2" ? "pickEnergy1" : "pickEnergy2");
                if (_contactUnit.group == UnitGroup.Ship) {
                    Ship ship = (Ship)_contactUnit;
                    // Mathf.Min clamps the refill at capacity: 80 current plus 30 with a max of
                    // 100 gives 100.
                    ship.data.currentFuel = Mathf.Min(ship.data.currentFuel + _config.floatValue("fuel", 0), ship.data.fuel);
                }
                else if (_contactUnit.group == UnitGroup.Hero) {
                    Hero hero = (Hero)_contactUnit;
                    hero.data.currentFuel = Mathf.Min(hero.data.currentFuel + _config.floatValue("fuel", 0), hero.data.fuel);
                }
                else if (_contactUnit.group == UnitGroup.Monster) {
                    // Fuel picked up by a monster goes to its hero.
                    Monster monster = (Monster)_contactUnit;
                    Hero hero = monster.hero;
                    hero.data.currentFuel = Mathf.Min(hero.data.currentFuel + _config.floatValue("fuel", 0), hero.data.fuel);
                }

                string spineKey = _config["spineKey"].toString();
                // Only this spine key plays a collect animation at the collector, drawn above it.
                if (spineKey == "eft_ui_172") {
                    // Clearing _needDeleteNode keeps the node from being removed with the unit;
                    // runRemoveAction removes it once the coin_get animation's duration has
                    // passed.
                    _needDeleteNode = false;
                    TrackEntry te = sa.setAnimationForTrack(0, "coin_get", false);

                    node.runRemoveAction(te.Animation.Duration);
                    node.removeFromParentAndCleanup(false);
                    _contactUnit.node.parent.addChild(node, _contactUnit.node.zOrder + 1);
                    // Unlike BoxItem and GoldCoin, this also moves the node onto the collector's
                    // position after reparenting.
                    node.position = _contactUnit.node.position;
                }
            }
        }
    }
}
