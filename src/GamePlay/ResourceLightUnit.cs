/*
 * A glow effect that has no collision fixture but uses a dynamic body. Its clip and its speed in
 * direction FC.PI depend on the config "type". It lasts while every unit in the config "units"
 * list stays alive. As soon as any of them is waiting for deletion, it flags itself and fades out
 * over 0.3 s instead of vanishing.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
    public class ResourceLightUnit : Unit {

        private List<Unit> _units;
        private string _type;

        public ResourceLightUnit() {
        }

        protected override string parentName {
            get {
                return ShowTag.BattleBackAnimateNode;
            }
        }

        protected override int sortingOrder {
            get {
                return animeMgr.getZOrder(parentName, "eft_buff_13");
            }
        }

        public override RigidbodyType2D bodyType {
            get {
                return RigidbodyType2D.Dynamic;
            }
        }

        protected override void prepareCreate() {
            base.prepareCreate();
            group = UnitGroup.Resource;
            _type = _config.stringValue("type");
        }

        /// <summary>
        /// Left empty, so the glow gets no collision fixture and touches nothing.
        /// </summary>
        protected override void createFixture() {
        }

        protected override void createNode() {
            base.createNode();
            node.cascadeOpacityEnabled = true;
            SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_buff_13", true);
            node.addChild(sa);
            // Only "energy" and "gold" get a clip here and a velocity in createExtraParts; any
            // other type gets neither.
            if (_type == "energy")
                sa.setAnimationForTrack(0, "buff3", true);
            else if (_type == "gold")
                sa.setAnimationForTrack(0, "buff2", true);
        }

        protected override void createExtraParts() {
            base.createExtraParts();
            _units = _config.objectValue("units", null).toList<Unit>(null);
            _needDeleteNode = true;
            if (_type == "energy")
                updateLinearVelocity(1.75f, FC.PI);
            else if (_type == "gold")
                updateLinearVelocity(2f, FC.PI);
        }

        public override void update(float dt) {
            base.update(dt);
            // One pending unit is enough to end the glow, so the loop stops at the first one.
            foreach (Unit unit in _units) {
                if (unit.waitingDelete) {
                    deleteLater = true;
                    break;
                }
            }
        }

        protected override void presolveDelete() {
            base.presolveDelete();
            // The fade-out action takes over removing the node, so the normal node deletion is
            // turned off here.
            _needDeleteNode = false;
            node.runRemoveActionByFadeOut(0.3f);
        }

        protected override void deleteExtraParts() {
            _units = null;
            base.deleteExtraParts();
        }
    }
}
