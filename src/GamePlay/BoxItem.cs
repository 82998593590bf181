/*
 * A pickup box drawn with a Spine animation that is attracted as a Resource. If it is deleted
 * after being picked up, it plays a sound and moves its node next to the collecting unit to play a
 * collect clip. For ship or hero collectors it also triggers a skill chosen by the box item id,
 * plus a display skill.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
    public class BoxItem : ResourceUnit {
        /// <summary>
        /// These ids are compared against config "boxItemId" in presolveDelete, where only the
        /// missile and shield ids map to skills.
        /// </summary>
        public const int IdShipEnergy = 1;
        public const int IdMagnet = 2;
        public const int IdMissile = 3;
        public const int IdShield = 4;

        public BoxItem() {
        }

        protected override string parentName {
            get {
                return ShowTag.BattleForeAnimateNode;
            }
        }

        protected override int sortingOrder {
            get {
                // Uses the same config spine key that createNode loads, so the z order matches the
                // animation shown.
                string spineKey = _config["spineKey"].toString();
                return animeMgr.getZOrder(parentName, spineKey);
            }
        }

        protected override void prepareCreate() {
            base.prepareCreate();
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

            // The body is placed from the room location only when the config has no "point" key.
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
            // Boxes removed without being picked up get no sound, animation or skill.
            if (!_hasPickedUp)
                return;
            soundManager.addSound(new SoundInfo("CatchGold", 0.9f));
            if (_contactUnit != null) {
                // The node is kept so the non-looping "coin_get" clip can finish, and
                // runRemoveAction removes it after that clip's duration.
                _needDeleteNode = false;
                TrackEntry te = sa.setAnimationForTrack(0, "coin_get", false);

                node.runRemoveAction(te.Animation.Duration);
                // The node is detached without cleanup and added under the collector's parent, one
                // z order below the collector, so the clip draws just behind it.
                node.removeFromParentAndCleanup(false);
                _contactUnit.node.parent.addChild(node, _contactUnit.node.zOrder - 1);
                if (_contactUnit.group == UnitGroup.Ship || _contactUnit.group == UnitGroup.Hero) {
                    int boxItemId = _config["boxItemId"].toInt(0);
                    string skillKey = null;
                    // Missile and shield ids trigger their skill with the config "boxItem"
                    // dictionary, while every other id gets only the display skill below.
                    if (boxItemId == IdMissile)
                        skillKey = "BoxItemMissileSkill";
                    else if (boxItemId == IdShield)
                        skillKey = "BoxItemShieldSkill";

                    if (skillKey != null) {
                        _contactUnit.triggerSkillInterval(skillKey, CommonDefine.Display, false, _config["boxItem"].toDictionary(null));
                    }
                    _contactUnit.triggerSkillInterval("BoxItemDisplay", CommonDefine.Display, false, _config);
                }
            }
        }
    }
}
