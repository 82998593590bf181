/*
 * Starting the animate phase spawns eight hidden Boss2106 source skeletons at the boss's position.
 * Each source runs its numbered animation with its own d value. Each source also gets a figure
 * from the same skeleton key that loops fly2 and tracks bone g1 to g8 of that source. stop removes
 * both nodes of every pair and empties the list. An eft_boss_22 effect is also added as a child of
 * the unit.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
    public class ShadowDragonActivate : AnimationActivate {

        /// <summary>
        /// Each entry pairs a source skeleton, the bone on it and the figure that follows that
        /// bone.
        /// </summary>
        private List<ShadowDragonActivateObject> _sas;

        public ShadowDragonActivate() {}

        override public void initialize(Dictionary<string, object> parameters) {
            base.initialize(parameters);
            // setAnimateStatus, update and stop all use this list, so initialize must run first.
            _sas = new List<ShadowDragonActivateObject>();
        }

        /// <summary>
        /// Each figure follows its bone from the local space of sourceSa through world space into
        /// baseNode. When the source has been removed, its figure is removed as well.
        /// </summary>
        override public void update(float dt) {
            base.update(dt);
            bool removeObjects = false;
            // A figure whose source is gone is detached at once, and its entry is only flagged
            // here because the list cannot change during foreach.
            foreach (var activateObject in _sas) {
                var sourceSa = activateObject.sa;
                var wordSa = activateObject.wordSa;
                if (!sourceSa.parentExist) {
                    wordSa.removeFromParent();
                    removeObjects = true;
                    continue;
                }
                var bone = activateObject.bone;
                wordSa.position = unit.baseNode.convertToNodeSpace(sourceSa.convertToWorldSpace(new Vector3(bone.WorldX, bone.WorldY)));
            }
            if (removeObjects) {
                _sas.RemoveAll((x) => {
                    return !x.sa.parentExist;
                });
            }
        }

        override public void stop() {
            // Both nodes of every pair are detached before clearing, whether or not their
            // animations have finished.
            foreach (var activateObject in _sas) {
                activateObject.sa.removeFromParent();
                activateObject.wordSa.removeFromParent();
            }
            _sas.Clear();
            base.stop();
        }

        override protected void setAnimateStatus() {
            base.setAnimateStatus();
            // No figure here sets scale, so every figure uses the default of 1.
            var figures = new List<Dictionary<string, object>>();
            figures.Add(new Dictionary<string, object>()
            {
                {"d", 0f},
                {"community", "1"},
                {"bone", "g1"}
            });
            figures.Add(new Dictionary<string, object>()
            {
                {"d", 0.16666667f},
                {"community", "2"},
                {"bone", "g2"}
            });
            figures.Add(new Dictionary<string, object>()
            {
                {"d", 0.33333334f},
                {"community", "3"},
                {"bone", "g3"}
            });
            figures.Add(new Dictionary<string, object>()
            {
                {"d", 0.6333333f},
                {"community", "4"},
                {"bone", "g4"}
            });
            figures.Add(new Dictionary<string, object>()
            {
                {"d", 0.8f},
                {"community", "5"},
                {"bone", "g5"}
            });
            figures.Add(new Dictionary<string, object>()
            {
                {"d", 0.9f},
                {"community", "6"},
                {"bone", "g6"}
            });
            figures.Add(new Dictionary<string, object>()
            {
                {"d", 1f},
                {"community", "7"},
                {"bone", "g7"}
            });
            figures.Add(new Dictionary<string, object>()
            {
                {"d", 1.1f},
                {"community", "8"},
                {"bone", "g8"}
            });
            foreach (var figure in figures) {
                createSkeletonAnimation(figure);
            }
            var bossEffect = cacheMgr.getSkeletonAnimationForKey("eft_boss_22");
            // Added to the unit itself at TenthFloor, so it follows the unit's transform.
            unit.addChild(bossEffect, Floor.TenthFloor);
            bossEffect.runRemoveActionByAnimation("boss3");
        }

        void createSkeletonAnimation(Dictionary<string, object> figure) {
            var d = ObjectConvert.toFloat(figure["d"]);
            var community = ObjectConvert.toString(figure["community"]);
            var boneName = ObjectConvert.toString(figure["bone"]);
            var boss = (Boss)unit;
            var sourceSa = cacheMgr.getSkeletonAnimationForKey("Boss2106");
            boss.parent.addChild(sourceSa, boss.zOrder + 1);
            sourceSa.position = boss.position;
            sourceSa.visible = false;
            sourceSa.scaleX = -1;
            // community is the name of the numbered animation played on this source, and d is
            // passed with it.
            sourceSa.runRemoveActionByAnimation(community, d, true);
            // The bone is read from the source skeleton, and the figure is placed and kept on it
            // in baseNode space.
            var bone = sourceSa.Skeleton.FindBone(boneName);
            var wordSa = cacheMgr.getSkeletonAnimationForKey("Boss2106");
            boss.parent.addChild(wordSa, boss.zOrder + 1);
            // Uses the same conversion as update, so the figure starts on its bone before the
            // first update.
            wordSa.position = unit.baseNode.convertToNodeSpace(sourceSa.convertToWorldSpace(new Vector3(bone.WorldX, bone.WorldY)));
            wordSa.setAnimationForTrack(0, "fly2", true, 0);
            wordSa.visible = false;
            // Given the same d as its source.
            INodeAction.runShowActionByDuration(wordSa, d, true);
            var scale = DictionaryConvert.floatValue(figure, "scale", 1f);
            // With the default scale of 1, this gives scaleX −1 and scaleY 1, mirrored like
            // sourceSa.
            wordSa.scaleX = -1 * scale;
            wordSa.scaleY = scale;
            var activateObject = new ShadowDragonActivateObject();
            activateObject.sa = sourceSa;
            activateObject.bone = bone;
            activateObject.wordSa = wordSa;
            _sas.Add(activateObject);
        }
    }
}
