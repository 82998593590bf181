/*
 * Drives a battle progress bar that either plays a queue of animated changes or, during an event,
 * is set directly and carries reward markers. initUI creates the progress queue and the marker
 * list, so it must run before the other methods. startByEvent shows the bar through start and
 * places one Spine marker per reward along it. It then blocks start and change until stopByEvent.
 * reward marks a marker as earned and plays a screen-centred effect once no marker is left
 * waiting. update advances the queue and each live marker, then drops finished ones.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using GamePlay;
using DG.Tweening;
using Spine.Unity;

namespace AttackUI{
    public class EventRewardNode:UI_EventRewardNode,IAttackUI{

        /// <summary>
        /// Keyed first by reward type, then by reward id. Each row gives a marker's animation
        /// names, its particle name and the offset added to its position. Types other than 1, 2 and
        /// 3 throw at the lookup in startByEvent.
        /// </summary>
        private static Dictionary<byte,object> eventAnimationParameters = new Dictionary<byte, object>(){
            {
                2,new Dictionary<byte,object>(){
                    {
                        1,new Dictionary<string,object>(){
                            {"name","ui1_"},{"particleName","Particle5"},{"disappearName","ui8_1"},{"offsetPoint",new Vector2(0f,FloatConvert.toMP(0.85f))},{"stayName","ui9_1"}
                        }
                    },
                    {
                        2,new Dictionary<string,object>(){
                            {"name","ui2_"},{"particleName","Particle4"},{"disappearName","ui8_2"},{"offsetPoint",new Vector2(0f,FloatConvert.toMP(0.85f))},{"stayName","ui9_1"}
                        }
                    },
                    {
                        3,new Dictionary<string,object>(){
                            {"name","ui3_"},{"particleName","Particle3"},{"disappearName","ui8_3"},{"offsetPoint",new Vector2(0f,FloatConvert.toMP(1f))},{"stayName","ui1_3"}
                        }
                    }
                }
            },
            {
                1,new Dictionary<byte,object>(){
                    {
                        1,new Dictionary<string,object>(){
                            {"name","ui4_"},{"particleName","Particle8"},{"disappearName","ui8_1"},{"offsetPoint",new Vector2(0f,FloatConvert.toMP(0.85f))},{"stayName","ui9_2"}
                        }
                    },
                    {
                        2,new Dictionary<string,object>(){
                            {"name","ui4_"},{"particleName","Particle7"},{"disappearName","ui8_2"},{"offsetPoint",new Vector2(0f,FloatConvert.toMP(0.85f))},{"stayName","ui9_2"}
                        }
                    },
                    {
                        3,new Dictionary<string,object>(){
                            {"name","ui5_"},{"particleName","Particle6"},{"disappearName","ui8_3"},{"offsetPoint",new Vector2(0f,FloatConvert.toMP(1f))},{"stayName","ui4_3"}
                        }
                    }
                }
            },
            {
                3,new Dictionary<byte,object>(){
                    {
                        1,new Dictionary<string,object>(){
                            {"name","ui6_"},{"particleName","Particle11"},{"disappearName","ui8_1"},{"offsetPoint",new Vector2(0f,FloatConvert.toMP(0.85f))},{"stayName","ui9_3"}
                        }
                    },
                    {
                        2,new Dictionary<string,object>(){
                            {"name","ui6_"},{"particleName","Particle10"},{"disappearName","ui8_2"},{"offsetPoint",new Vector2(0f,FloatConvert.toMP(0.85f))},{"stayName","ui9_3"}
                        }
                    },
                    {
                        3,new Dictionary<string,object>(){
                            {"name","ui7_"},{"particleName","Particle9"},{"disappearName","ui8_3"},{"offsetPoint",new Vector2(0f,FloatConvert.toMP(1f))},{"stayName","ui6_3"}
                        }
                    }
                }
            }
        };

        public BaseNode baseNode;
        /// <summary>
        /// Queue of animated steps added by change. start points its bar at this node.
        /// </summary>
        private LivesDisplayProgressNodeObject _bloodProgress;
        private float _startPercentage;
        private float _totalPercentage;
        private ExtendList<EventRewardObject> _rewardObjs;

        /// <summary>
        /// True between startByEvent and stopByEvent. While it is set, start and change return at
        /// once, but changeByEvent still writes the value.
        /// </summary>
        private bool _controlByEvent;

        public EventRewardNode(){
        }

        public void initUI(){
            _startPercentage = 0f;
            _totalPercentage = 100f;;

            _bloodProgress = new LivesDisplayProgressNodeObject();
            _bloodProgress.startPercentage = _startPercentage;
            _bloodProgress.totalPercentage = _totalPercentage;

            _rewardObjs = new ExtendList<EventRewardObject>();
        }

        /// <summary>
        /// Empties the marker list without touching the markers' Spine graphs and drops baseNode.
        /// startByEvent and reward read baseNode.baseScene, so baseNode must be set again before
        /// they are called.
        /// </summary>
        public void cleanUI(){
            _rewardObjs.Clear();
            baseNode = null;
        }

        public void battleBegin(){}

        /// <summary>
        /// Expects baseNode to be set and this node's parent to be a BattleUINode. A second call
        /// before stopByEvent does nothing.
        /// </summary>
        public void startByEvent(byte eventType,ExtendList<BattleRewardRewardObject> objs){
            if(_controlByEvent){
                return;
            }
            string name = eventType == EventScene.Boss?Common.LocalizedStringForKey("BOSS血量"):Common.LocalizedStringForKey("击杀率");
            // Boss events start the bar full: start sets value to 1 * 100 + 0 = 100. Other events
            // start it at 0.
            float startPercentage = eventType == EventScene.Boss?1:0;
            // start runs before _controlByEvent is set at the end of this method. If the flag were
            // set first, start would return without showing the bar.
            start(name,startPercentage);
            BattleScene battleScene = (BattleScene)(baseNode.baseScene);
            BattleUINode battleUINode = (BattleUINode)(parent);
            foreach(BattleRewardRewardObject battleReward in objs.ToArray){
                EventRewardObject marker = new EventRewardObject();
                marker.count = battleReward.count;
                marker.id = battleReward.id;

                Dictionary<byte,object> typeTable = eventAnimationParameters[battleReward.type] as Dictionary<byte,object>;
                // battleReward.id picks the row inside the type's table, so ids must be 1 to 3 for the
                // types shown.
                Dictionary<string,object> markerConfig = ObjectConvert.toDictionary(typeTable[battleReward.id],null);
                marker.name = ObjectConvert.toString(markerConfig["name"],null);
                marker.stayName = ObjectConvert.toString(markerConfig["stayName"],null);
                marker.particleName = ObjectConvert.toString(markerConfig["particleName"],null);
                marker.disappearName = ObjectConvert.toString(markerConfig["disappearName"],null);

                Vector2 offsetPoint = ObjectConvert.toVector2(markerConfig["offsetPoint"]);

                // Each reward type flies toward a different counter icon. The icon's position is
                // turned from its parent's space into global space and then into battleUINode's
                // space, so the marker and its target share one coordinate system.
                GObject targetGObject = null;
                if(battleReward.type == 2){
                    targetGObject = battleUINode.m_scoreNode.m_icon;
                }else if(battleReward.type == 1){
                    targetGObject = battleUINode.m_goldNode.m_icon;
                }else if(battleReward.type == 3){
                    targetGObject = battleUINode.m_fuleNode.m_icon;
                }
                marker.targetPoint = battleUINode.GlobalToLocal(targetGObject.parent.LocalToGlobal(targetGObject.position));

                SkeletonAnimation sa = battleScene.cacheMgr.getSkeletonAnimationGGraph("eft_ui_129");

                parent.AddChild(sa.graph);
                sa.graph.sortingOrder = Floor.TenthFloor;
                sa.graph.scale = CacheUtils.SpineScale;
                // rate places the marker along the bar. With width 400 and rate 0.5 it sits 200
                // units right of the bar's left edge, plus the row's offset.
                sa.graph.position = new Vector2(position.x + width * battleReward.rate + offsetPoint.x,position.y + offsetPoint.y);

                marker.sa = sa;
                // Markers start in Stay, the state of a reward that is still waiting to be earned.
                marker.status = EventRewardObjectStatus.Stay;

                _rewardObjs.Add(marker);
            }
            _controlByEvent = true;
        }

        public void start(string name,float startPercentage = 1f){
            if(_controlByEvent){
                return;
            }
            value = startPercentage * _totalPercentage + _startPercentage;
            m_label.text = name;
            _bloodProgress.clear();
            _bloodProgress.bar = this;
            visible = true;
        }

        /// <summary>
        /// Stay markers are dropped at once. Markers already in Reward stay in the list and keep
        /// updating until they reach Over. Clearing the flag lets start and change drive the bar
        /// again.
        /// </summary>
        public void stopByEvent(){
            stop();
            foreach(EventRewardObject marker in _rewardObjs.ToArray){
                if(marker.status == EventRewardObjectStatus.Stay){
                    marker.status = EventRewardObjectStatus.Over;
                }
            }
            _rewardObjs.RemoveAll(delegate(EventRewardObject x){
                return x.status == EventRewardObjectStatus.Over;
            });
            _controlByEvent = false;
        }

        public void stop(){
            visible = false;
        }

        /// <summary>
        /// Only the first Stay marker with this id changes. A second reward with the same id moves
        /// the next such marker, and an id with no Stay marker left does nothing.
        /// </summary>
        public void reward(byte id,float count){
            int index = _rewardObjs.FindIndex(delegate(EventRewardObject x){
                return x.id == id && x.status == EventRewardObjectStatus.Stay;
            });
            if(index == IC.NotFound){
                return;
            }

            EventRewardObject marker = _rewardObjs[index];
            marker.count = count;
            marker.status = EventRewardObjectStatus.Reward;
            index = _rewardObjs.FindIndex(delegate(EventRewardObject x){
                return x.status == EventRewardObjectStatus.Stay;
            });
            // When the last waiting marker is earned, a one-off effect is added at the centre of
            // the screen. It runs its ui1 animation and is then removed.
            if(index == IC.NotFound){
                BattleScene battleScene = (BattleScene)(baseNode.baseScene);
                SkeletonAnimation sa = battleScene.cacheMgr.getSkeletonAnimationGGraph("eft_ui_130");
                baseNode.baseUI.uiExtraNode.AddChild(sa.graph);
                sa.graph.position = new Vector2(GRoot.inst.width * 0.5f,GRoot.inst.height * 0.5f);
                sa.graph.scale = CacheUtils.SpineScale;
                sa.runRemoveActionByAnimationWithGraph("ui1");
            }
        }

        /// <summary>
        /// Over markers are only noted during the loop and are removed afterwards in one pass.
        /// </summary>
        public void update(float dt){
            _bloodProgress.update(dt);
            bool hasRemove = false;
            foreach(EventRewardObject marker in _rewardObjs.ToArray){
                if(marker.status == EventRewardObjectStatus.Over){
                    hasRemove = true;
                }else{
                    marker.update(dt);
                }
            }
            if(hasRemove){
                _rewardObjs.RemoveAll(delegate(EventRewardObject x){
                    return x.status == EventRewardObjectStatus.Over;
                });
            }
        }

        /// <summary>
        /// Takes a fraction from 0 to 1, so 0.35 gives value 35. Unlike change, it is not blocked
        /// by _controlByEvent.
        /// </summary>
        public void changeByEvent(float percentage){
            value = percentage * 100f;
        }

        /// <summary>
        /// change is a fraction of the bar. For example, -0.1 gives percentage -10, queued over 0.5
        /// s at -20 per second.
        /// </summary>
        public void change(float change){
            if(_controlByEvent){
                return;
            }
            if(FloatConvert.isAbsZero(change)){
                return;
            }
            float percentage = change * _totalPercentage;
            float duration = 0.5f;
            float speed = percentage / duration;
            UnitBloodProgressObject progressStep = new UnitBloodProgressObject();
            progressStep.percentage = percentage;
            progressStep.duration = duration;
            progressStep.speed = speed;
            // When FloatConvert.isZero accepts the change, the step is queued with zero duration
            // instead of 0.5 s.
            if(FloatConvert.isZero(change)){
                progressStep.duration = 0f;
            }
            progressStep.start = true;
            _bloodProgress.add(progressStep);
        }
    }
}
