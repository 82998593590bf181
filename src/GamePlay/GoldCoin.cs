/*
 * Defines a gold coin pickup that builds its spine node from the config, moves and removes itself
 * automatically, and is attracted as a resource. On deletion after a pickup it plays a sound and
 * credits gold to statMgr, scaled by the gold rate when a ship collects it. When there is a
 * collector, it keeps its node to play coin_get beside it.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
    /// <summary>
    /// Coin pickup; gold is credited only when the coin is collected.
    /// </summary>
    public class GoldCoin : ResourceUnit {
        public GoldCoin() {
        }

        protected override string parentName {
            get {
                return ShowTag.BattleForeAnimateNode;
            }
        }

        protected override int sortingOrder {
            get {
                string spineKey = _config["spineKey"].toString();
                return animeMgr.getZOrder(parentName, spineKey);
            }
        }

        protected override void prepareCreate() {
            base.prepareCreate();
            // PigKingGoldCoin and ScatterGoldCoin derive from this class and inherit this creation
            // path and the gold credit on pickup.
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
            // Without a point key, the body is positioned from the room location in the config.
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
            soundManager.addSound(new SoundInfo("CatchGold", 0.9f));
            float multiple = 1f;
            // A pickup with a null _contactUnit still credits gold at multiple 1, but skips the
            // collect animation below.
            if (_contactUnit != null && _contactUnit.group == UnitGroup.Ship) {
                Ship ship = (Ship)_contactUnit;
                ShipData data = (ShipData)ship.unitData;
                // Only ships apply a gold rate; other collectors get the base amount.
                multiple = data.goldRate;
            }
            // Gold 10 with goldRate 1.5 gives 15 after conversion to int.
            int gold = (_config.floatValue("gold", 0f) * multiple).toInt(0);
            statMgr.StatGetGold(gold);

            if (_contactUnit != null) {
                // With _needDeleteNode false, the unit's deletion leaves the node in place;
                // runRemoveAction removes it once coin_get's duration has passed.
                _needDeleteNode = false;
                TrackEntry te = sa.setAnimationForTrack(0, "coin_get", false);

                node.runRemoveAction(te.Animation.Duration);
                node.removeFromParentAndCleanup(false);
                // The node is moved just below the collector so the coin_get animation plays
                // behind it.
                _contactUnit.node.parent.addChild(node, _contactUnit.node.zOrder - 1);
            }
        }
    }
}
