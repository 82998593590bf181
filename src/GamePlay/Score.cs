/*
 * Two pickups, a score coin and a ship energy point, built on ResourceUnit and sharing one setup
 * path. Both attract as Resource, draw a looping "ui1" skeleton animation under the fore-animate
 * node, take a room location from config when no "point" key is given, and switch on auto removal
 * and auto movement once the base has read the lifetime. On deletion each plays the "CatchGold"
 * sound only if a contact picked it up. Score then drops its configured score; ShipEnergy adds the
 * configured energy and runs the charge animation when the collector is in the hero group.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace GamePlay
{
    /// <summary>
    /// 分数（用于得分的道具）
    /// </summary>
    [Hotfix]
    public class Score : ResourceUnit
    {
        protected override string parentName
        {
            get { return ShowTag.BattleForeAnimateNode; }
        }

        protected override int sortingOrder
        {
            get { return animeMgr.getZOrder(parentName, "eft_resource_motionstreak"); }
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();
            
            // Set after base.prepareCreate, which assigns the Resource group and clears the pickup
            // state.
            this.attractType = AttractType.Resource;
        }

        protected override void createNode()
        {
            base.createNode();

            // Lets a fade on the node pass to the skeleton animation added below it.
            node.cascadeOpacityEnabled = true;

            sa = cacheMgr.getSkeletonAnimationForKey("eft_ui_4", true);
            node.addChild(sa);
            sa.setAnimationForTrack(0, "ui1", true, 0);

            // Without a "point" key the body is placed from the room location in config; with one,
            // positioning is left to other code.
            if (!_config.ContainsKey("point"))
            {
                this.setBodyPosition(getRoomLocationVec(_config, false));
            }
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();

            this.autoRemove = true;
            // Setting autoMove after base.createExtraParts starts the configured velocity once the
            // lifetime has been read.
            this.autoMove = true;
        }

        protected override void presolveDelete()
        {
            base.presolveDelete();

            // Deletion by lifetime or leaving the box leaves _hasPickedUp false and gives no
            // reward or sound.
            if (!_hasPickedUp) return;

            soundManager.addSound(new SoundInfo("CatchGold", 0.9f));
            // The amount comes from the config key "score".
            dropOutScore(_config.floatValue("score"), false, 0f, true, 1);

            if (_contactUnit != null)
            {
                _contactUnit.triggerSkillEffectDisplay("pickCoin");
            }
        }
    }

    /// <summary>
    /// 飞船能量点
    /// </summary>
    [Hotfix]
    public class ShipEnergy : ResourceUnit
    {
        protected override string parentName
        {
            get { return ShowTag.BattleForeAnimateNode; }
        }

        protected override int sortingOrder
        {
            get { return animeMgr.getZOrder(parentName, "eft_ui_133"); }
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();

            this.attractType = AttractType.Resource;
        }

        protected override void createNode()
        {
            base.createNode();

            node.cascadeOpacityEnabled = true;

            sa = cacheMgr.getSkeletonAnimationForKey("eft_ui_133",false);
            node.addChild(sa);
            sa.setAnimationForTrack(0, "ui1", true, 0);

            if (!_config.ContainsKey("point"))
            {
                this.setBodyPosition(getRoomLocationVec(_config, false));
            }
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();

            this.autoRemove = true;
            this.autoMove = true;
        }

        protected override void presolveDelete()
        {
            base.presolveDelete();

            if (!_hasPickedUp) return;

            soundManager.addSound(new SoundInfo("CatchGold", 0.9f));

            if (_contactUnit != null)
            {
                _contactUnit.triggerSkillEffectDisplay("pickShipEnergy");

                // Energy goes only to a hero-group collector, and the cast assumes such a unit is
                // a Ship.
                if (_contactUnit.group == UnitGroup.Hero)
                {
                    Ship ship = (Ship) _contactUnit;
                    // The energy change comes from the config key "shipEnergy", and the ship skill
                    // box then plays its charge animation.
                    ship.data.multiplyData.changeEnergy(_config.floatValue("shipEnergy"));
                    this.battleUI.skillBox.shipSkillBox.runChargeAnimation();
                    // Fires the "BoxItemDisplay" skill interval with boxItemId 1.
                    _contactUnit.triggerSkillInterval("BoxItemDisplay", CommonDefine.Display, false,
                        new Dictionary<string, object> {{"boxItemId", 1}});
                }
            }
        }
    }
}
