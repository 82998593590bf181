using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
    /// <summary>
    /// Entrance for the pig king boss. Eight community animations enter from the right edge at
    /// staggered times, each carrying a Boss2035 figure on a bone, and prepare lasts about 2.83
    /// seconds.
    /// </summary>
    public class PigKingActivate : AnimationActivate {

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
            // Each figure follows its bone from local space into the space of baseNode. When the
            // community animation has removed itself, its figure is removed as well.
            foreach (var object1 in _sas) {
                var sa1 = object1.sa;
                var sa2 = object1.wordSa;
                if (!sa1.parentExist) {
                    sa2.removeFromParent();
                    removeObjects = true;
                    continue;
                }
                var bone = object1.bone;
                sa2.position = Vector3Convert.toTargetV3(new Vector3(bone.WorldX, bone.WorldY), sa1, unit.baseNode);
            }
            if (removeObjects) {
                // The same parentExist test that flagged an entry removes it here, so entries are
                // dropped only after the loop has finished.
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

        /// <summary>
        /// Both parts of every pair are detached right away, so stopping early leaves no entrance
        /// effects behind.
        /// </summary>
        override public void stop() {
            foreach (var object1 in _sas) {
                object1.sa.removeFromParent();
                object1.wordSa.removeFromParent();
            }
            _sas.Clear();
            base.stop();
        }

        override protected void setPrepareStatus() {
            base.setPrepareStatus();
            _currentPrepareTime = 0;
            _prepareTime = 2.8333333f;
            var list = new List<Dictionary<string, object>>();
            // d is the start delay in seconds. scale, when present, makes the carried figure
            // larger and defaults to 1.
            list.Add(new Dictionary<string, object>()
            {
                {"d", 0f},
                {"community", "1"},
                {"bone", "bone1"}
            });
            list.Add(new Dictionary<string, object>()
            {
                {"d", 0.06666667f},
                {"community", "2"},
                {"bone", "bone2"},
                {"scale", 2.0f},
            });
            list.Add(new Dictionary<string, object>()
            {
                {"d", 0.13333334f},
                {"community", "3"},
                {"bone", "bone3"}
            });
            list.Add(new Dictionary<string, object>()
            {
                {"d", 0.16666667f},
                {"community", "4"},
                {"bone", "bone4"}
            });
            list.Add(new Dictionary<string, object>()
            {
                {"d", 0.2f},
                {"community", "5"},
                {"bone", "bone5"}
            });
            list.Add(new Dictionary<string, object>()
            {
                {"d", 0.6666667f},
                {"community", "6"},
                {"bone", "bone6"},
                {"scale", 1.5f},
            });
            list.Add(new Dictionary<string, object>()
            {
                {"d", 0.76666665f},
                {"community", "7"},
                {"bone", "bone7"}
            });
            list.Add(new Dictionary<string, object>()
            {
                {"d", 1f},
                {"community", "8"},
                {"bone", "bone8"}
            });
            foreach (var obj in list) {
                createSkeletonAnimation(obj);
            }
            var battleData = this.battleData;
            var t2 = cacheMgr.getSkeletonAnimationForKey("eft_boss_3002");
            this.unit.parent.addChild(t2, unit.zOrder + 1);
            var vec3 = battleData.adaptDevicePoint;
            // The showdown effect starts off-screen at the right edge with 0.5 s of delay, at the
            // adapted device height, and is mirrored.
            t2.position = new Vector3(Space.OriginSize.x, vec3.y);
            t2.scaleX = -1;
            t2.visible = false;
            t2.runRemoveActionByAnimation("showdown", 0.5f);
        }

        void createSkeletonAnimation(Dictionary<string, object> obj) {
            var d = ObjectConvert.toFloat(obj["d"]);
            var community = ObjectConvert.toString(obj["community"]);
            var boneName = ObjectConvert.toString(obj["bone"]);
            var boss = (Boss)unit;
            // The skeleton key "community" is a fixed string, while the community value selects
            // the animation inside that skeleton.
            var t2 = cacheMgr.getSkeletonAnimationForKey("community");
            boss.parent.addChild(t2, boss.zOrder + 1);
            t2.position = new Vector3(Space.OriginSize.x, 0);
            t2.visible = false;
            t2.scaleX = -1;
            t2.runRemoveActionByAnimation(community, d, true);
            // Only the first community forwards animation events, so each event fires once and not
            // eight times.
            if (community == "1") {
                t2.state.Event += (TrackEntry trackEntry, Spine.Event e) => {
                    runAnimationEvent(e);
                };
            }
            var bone = t2.Skeleton.FindBone(boneName);
            var t3 = cacheMgr.getSkeletonAnimationForKey("Boss2035");
            boss.parent.addChild(t3, boss.zOrder + 1);
            // The figure starts at the bone's position in baseNode space and is revealed after the
            // same delay d as its community.
            t3.position = Vector3Convert.toTargetV3(new Vector3(bone.WorldX, bone.WorldY), t2, unit.baseNode);
            t3.setAnimationForTrack(0, "hold", true);
            t3.visible = false;
            INodeAction.runShowActionByDuration(t3, d, true);
            var scale = DictionaryConvert.floatValue(obj, "scale", 1);
            // The figure is mirrored like its community while keeping the configured scale.
            t3.scaleX = -1 * scale;
            t3.scaleY = scale;
            var object1 = new PigKingActivateObject();
            object1.sa = t2;
            object1.bone = bone;
            object1.wordSa = t3;
            _sas.Add(object1);
        }
    }
}
