/*
 * Defines a magnet pickup with a fixed spine skin and a looping animation, which moves and removes
 * itself automatically and is attracted as a resource. On deletion after a pickup it plays a sound
 * and a pick effect. It then hands the config's magnet dictionary to the skill manager of the
 * collecting ship or hero, or of a collecting monster's hero.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
    /// <summary>
    /// Magnet pickup that passes its magnet settings to the collector's skill manager.
    /// </summary>
    public class Magnet : ResourceUnit {
        public Magnet() {
        }

        protected override string parentName {
            get {
                return ShowTag.BattleForeAnimateNode;
            }
        }

        protected override int sortingOrder {
            get {
                // This z-order key matches the spine key loaded in createNode; changing only one
                // would sort the magnet under another animation's order.
                return animeMgr.getZOrder(parentName, "eft_ui_140");
            }
        }

        protected override void prepareCreate() {
            base.prepareCreate();
            attractType = AttractType.Resource;
        }

        protected override void createNode() {
            base.createNode();
            node.cascadeOpacityEnabled = true;
            sa = cacheMgr.getSkeletonAnimationForKey("eft_ui_140", false);
            node.addChild(sa);
            sa.setAnimationForTrack(0, "ui1", true);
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
            if (!_hasPickedUp)
                return;
            // The sound plays for any pickup, even one with no collector, while the effect and the
            // magnet handoff need _contactUnit.
            soundManager.addSound(new SoundInfo("CatchGold", 0.9f));
            if (_contactUnit != null) {
                _contactUnit.triggerSkillEffectDisplay("pickShipEnergy");
                if (_contactUnit.group == UnitGroup.Ship) {
                    // If the config has no magnet key, pickupMagnet receives null.
                    _contactUnit.skillManager.pickupMagnet(_config.dictionaryValue("magnet", null));
                    // Only ships get the box item display, sent with the magnet id 2 to match
                    // BoxItem.IdMagnet.
                    _contactUnit.triggerSkillInterval("BoxItemDisplay", CommonDefine.Display, false, new Dictionary<string, object>() { { "boxItemId", 2 } });
                }
                else if (_contactUnit.group == UnitGroup.Hero) {
                    _contactUnit.skillManager.pickupMagnet(_config.dictionaryValue("magnet", null));
                }
                else if (_contactUnit.group == UnitGroup.Monster) {
                    Monster monster = (Monster)_contactUnit;
                    // A monster's pickup goes to its hero's skill manager.
                    monster.hero.skillManager.pickupMagnet(_config.dictionaryValue("magnet", null));
                }
            }
        }
    }
}
