/*
 * Spawns eight hidden community skeletons at (Space.OriginSize.x, 0) during the prepare phase,
 * each running its numbered animation with its own d value. Each skeleton is paired with a
 * Boss2035 figure that holds a looping animation and follows a named bone of its source. update
 * keeps every figure on its bone and drops pairs whose source has lost its parent, while stop
 * removes all pairs at once. A separate eft_boss_3002 showdown effect starts alongside them, and
 * the prepare phase lasts about 2.83 seconds before Animate.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
    public class PigKingActivate : AnimationActivate {

        /// <summary>
        /// Each entry pairs a source skeleton, the bone on it and the figure that follows that
        /// bone.
        /// </summary>
        private List<PigKingActivateObject> _sas;
        private float _currentPrepareTime;
        private float _prepareTime;

        public PigKingActivate() {}

        override public void initialize(Dictionary<string, object> parameters) {
            base.initialize(parameters);
            _sas = new List<PigKingActivateObject>();
        }
        override public void update(float dt) {
            base.update(dt);
            bool removeObjects = false;
            foreach (var activateObject in _sas) {
                var sourceSa = activateObject.sa;
                var wordSa = activateObject.wordSa;
                // A source without a parent has been removed, so its figure is removed too and the
                // entry is flagged for pruning.
                if (!sourceSa.parentExist) {
                    wordSa.removeFromParent();
                    removeObjects = true;
                    continue;
                }
                var bone = activateObject.bone;
                // Bone coordinates are local to sourceSa, so Vector3Convert.toTargetV3 carries
                // them into baseNode space, as in the first placement.
                wordSa.position = Vector3Convert.toTargetV3(new Vector3(bone.WorldX, bone.WorldY), sourceSa, unit.baseNode);
            }
            if (removeObjects) {
                // Pruning happens after the loop because the list cannot change during foreach.
                _sas.RemoveAll((x) => {
                    return !x.sa.parentExist;
                });
            }
        }

        override protected void updatePrepare(float dt) {
            _currentPrepareTime += dt;
            if (_currentPrepareTime >= _prepareTime) {
                this.status = ActivateStatus.Animate;
            }
        }

        override public void stop() {
            // Both nodes of every pair are detached before the list is cleared, so no figure
            // outlives stop.
            foreach (var activateObject in _sas) {
                activateObject.sa.removeFromParent();
                activateObject.wordSa.removeFromParent();
            }
            _sas.Clear();
            base.stop();
        }

        override protected void setPrepareStatus() {
            base.setPrepareStatus();
            _currentPrepareTime = 0;
            // Fixed prepare length: at 60 fps, Animate starts after about 170 frames, since 2.8333
            // × 60 ≈ 170.
            _prepareTime = 2.8333333f;
            // d is passed to both the source animation and the figure's show action. community
            // names the source animation and bone names the bone the figure follows. scale is
            // optional and defaults to 1.
            var figures = new List<Dictionary<string, object>>();
            figures.Add(new Dictionary<string, object>()
            {
                {"d", 0f},
                {"community", "1"},
                {"bone", "bone1"}
            });
            figures.Add(new Dictionary<string, object>()
            {
                {"d", 0.06666667f},
                {"community", "2"},
                {"bone", "bone2"},
                {"scale", 2.0f},
            });
            figures.Add(new Dictionary<string, object>()
            {
                {"d", 0.13333334f},
                {"community", "3"},
                {"bone", "bone3"}
            });
            figures.Add(new Dictionary<string, object>()
            {
                {"d", 0.16666667f},
                {"community", "4"},
                {"bone", "bone4"}
            });
            figures.Add(new Dictionary<string, object>()
            {
                {"d", 0.2f},
                {"community", "5"},
                {"bone", "bone5"}
            });
            figures.Add(new Dictionary<string, object>()
            {
                {"d", 0.6666667f},
                {"community", "6"},
                {"bone", "bone6"},
                {"scale", 1.5f},
            });
            figures.Add(new Dictionary<string, object>()
            {
                {"d", 0.76666665f},
                {"community", "7"},
                {"bone", "bone7"}
            });
            figures.Add(new Dictionary<string, object>()
            {
                {"d", 1f},
                {"community", "8"},
                {"bone", "bone8"}
            });
            foreach (var figure in figures) {
                createSkeletonAnimation(figure);
            }
            var battleData = this.battleData;
            var showdownSa = cacheMgr.getSkeletonAnimationForKey("eft_boss_3002");
            this.unit.parent.addChild(showdownSa, unit.zOrder + 1);
            var devicePoint = battleData.adaptDevicePoint;
            // Sits at the same x as the sources, at the height of the adapted device point.
            showdownSa.position = new Vector3(Space.OriginSize.x, devicePoint.y);
            showdownSa.scaleX = -1;
            showdownSa.visible = false;
            showdownSa.runRemoveActionByAnimation("showdown", 0.5f);
        }

        void createSkeletonAnimation(Dictionary<string, object> figure) {
            var d = ObjectConvert.toFloat(figure["d"]);
            var community = ObjectConvert.toString(figure["community"]);
            var boneName = ObjectConvert.toString(figure["bone"]);
            var boss = (Boss)unit;
            var sourceSa = cacheMgr.getSkeletonAnimationForKey("community");
            boss.parent.addChild(sourceSa, boss.zOrder + 1);
            sourceSa.position = new Vector3(Space.OriginSize.x, 0);
            sourceSa.visible = false;
            sourceSa.scaleX = -1;
            sourceSa.runRemoveActionByAnimation(community, d, true);
            // Only source 1 forwards its Spine events to runAnimationEvent, and the other sources'
            // events are not handled here.
            if (community == "1") {
                sourceSa.state.Event += (TrackEntry trackEntry, Spine.Event e) => {
                    runAnimationEvent(e);
                };
            }
            var bone = sourceSa.Skeleton.FindBone(boneName);
            var wordSa = cacheMgr.getSkeletonAnimationForKey("Boss2035");
            boss.parent.addChild(wordSa, boss.zOrder + 1);
            // Placed on its bone right away so the figure starts in position before the first
            // update.
            wordSa.position = Vector3Convert.toTargetV3(new Vector3(bone.WorldX, bone.WorldY), sourceSa, unit.baseNode);
            wordSa.setAnimationForTrack(0, "hold", true);
            wordSa.visible = false;
            // Given the same d as its source.
            INodeAction.runShowActionByDuration(wordSa, d, true);
            var scale = DictionaryConvert.floatValue(figure, "scale", 1);
            // Negative scaleX mirrors the figure like its source. For example, figure 2 gets
            // scaleX −2 and scaleY 2, and figures without scale get −1 and 1.
            wordSa.scaleX = -1 * scale;
            wordSa.scaleY = scale;
            var activateObject = new PigKingActivateObject();
            activateObject.sa = sourceSa;
            activateObject.bone = bone;
            activateObject.wordSa = wordSa;
            _sas.Add(activateObject);
        }
    }
}
