/*
 * Runs a monster's quality-skill build-up as a state machine of Prepare, Animate, Waiting and
 * Over. The status setter does each state's entry work and may chain straight into the next state.
 * update advances the timers, keeps the effect on the monster's body and forces Over on death.
 * Prepare halts the monster and blocks its follow attack, Animate plays the charge effect for
 * prepareTime, and Waiting loops the effect and a screen overlay until the player touches the
 * skill box, which calls triggerQualitySkill. Over removes the effects, restores the monster if
 * nothing fired and lifts the block set in Prepare.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using QuavoLin.NotificationCenter;

namespace GamePlay
{
    public class MonsterQualityPrepare :MonsterGroupSkill
    {
        #region  变量

        public static string MonsterTrackQualityPrepare = "QualityPrepare";
        public static string MonsterTrackQualityWait = "QualityWait";

        public static string MonsterQualityReleaseNotification = "MonsterQualityReleaseNotification";
        public static string MonsterQualityPrepareNotification = "MonsterQualityPrepareNotification";

        /// <summary>
        /// Seconds spent in the current state; the setter resets it on every change, and update
        /// compares it against _delay.
        /// </summary>
        private float _currentDelay;
        private float _delay;
        private float _releaseTime;
        private float _prepareTime;
        private SkeletonAnimation _effectNode;
        private SkeletonAnimation _screenNode;
        private MonsterQualityPrepareStatus  _status;
        /// <summary>
        /// Result of checkCanTriggerQuality; Over restores the monster's status only when this is
        /// false.
        /// </summary>
        private bool triggered = false;

        #endregion
        #region 构造析构

        public MonsterQualityPrepare()
        {
        }
        #endregion
        #region 属性

        MonsterQualityPrepareStatus status
        {
            get
            {
                return this._status;
            }
            set
            {
                // Setting the current state again does nothing, so Over's entry work, including
                // lifting the follow-attack block, runs once even if death, stop and a touch all
                // request it.
                if(this._status == value)
                {
                    return;
                }

                this._currentDelay = 0;
                this._status = value;
                var proxiedMonster = (Monster)this.unit;

                if(this._status == MonsterQualityPrepareStatus.Prepare)
                {
                    proxiedMonster.status = MonsterStatus.StopAction;

                    var followAttackSkillData = proxiedMonster.monsterData.getSkillDataByName(UnitSkill.FollowAttack);
                    if(followAttackSkillData != null)
                    {
                        // Combiner follow attacks are blocked through the skill box, other
                        // non-prop ones through disableCounterCount; Over reverses the same
                        // branch.
                        if(followAttackSkillData.combinerSkill)
                        {
                            this.skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem);
                        }
                        else if (!followAttackSkillData.propSkill)
                        {
                            proxiedMonster.disableCounterCount += 1;
                        }
                    }

                    Dictionary<string,object> triggerConfig = DictionaryConvert.dictionaryValue<string,object>(this.skillData.config,"trigger");

                    List<object> conditionList = DictionaryConvert.listValue<string,object>(triggerConfig,"condition");
                    // Only the first trigger condition is checked.
                    string triggerConditionKey = ListConvert.stringValue(conditionList,0);

                    // The release condition skips the charge-up: it tests the trigger at once,
                    // fires if allowed, and reaches Over within this same setter call.
                    if(triggerConditionKey == SkillTrigger.ConditionQualityRelease)
                    {
                        this.triggered = proxiedMonster.checkCanTriggerQuality();
                        if(this.triggered)
                        {
                            this.playOverAnimation();
                            this.noticeCenter.Post(MonsterQualityReleaseNotification,this.unit);
                        }

                        this.status  = MonsterQualityPrepareStatus.Over;
                    }
                    else
                    {
                        // _releaseTime is only ever set to 0, in initialize, so this path enters
                        // Animate at once, nested inside this setter.
                        this._delay = this._releaseTime;
                        if(this._delay.isZero())
                        {
                            this.status = MonsterQualityPrepareStatus.Animate;
                        }
                    }
                }
                else if(this._status == MonsterQualityPrepareStatus.Animate)
                {
                    this.playAnimateAction();

                    // _delay now holds prepareTime from playAnimateAction; a zero prepareTime
                    // jumps straight to Waiting.
                    if(this._delay.isZero())
                    {
                        this.status = MonsterQualityPrepareStatus.Waiting;
                    }
                }
                else if(this._status == MonsterQualityPrepareStatus.Waiting)
                {
                    // Plays "_2" once, then queues "_3" to loop, starting after the first
                    // animation's duration.
                    TrackEntry onceEntry = this._effectNode.setAnimationForTrack(0,proxiedMonster.monsterData.qualityType + "_2",false);
                    this._effectNode.state.AddAnimation(0,proxiedMonster.monsterData.qualityType + "_3",true,onceEntry.Animation.Duration);

                    // Any earlier overlay is detached before a fresh one is taken from the cache.
                    INodeChild.removeFromParent<SkeletonAnimation>(ref this._screenNode);
                    this._screenNode = cacheMgr.getSkeletonAnimationForKey("eft_petskills_34");
                    var firstFloorNode = this.unit.baseNode.getChild(ShowTag.BattleSpaceForegroundNode);
                    firstFloorNode.addChild(this._screenNode,Floor.TwelfthFloor);
                    this._screenNode.position = Vector3.zero;

                    Vector2 viewSize = (Vector2)Director.Instance.viewSize;
                    // Screen height in game units when the width is Space.OriginSize.x; for
                    // example a width of 20 on a 1920 by 1080 view gives 11.25.
                    var gameScreenHeight = Space.OriginSize.x * viewSize.y/viewSize.x;

                    // The overlay's vertical scale grows in proportion to that height, so taller
                    // views stretch it further.
                    this._screenNode.scaleY = gameScreenHeight / 12.369f;

                    onceEntry = this._screenNode.setAnimationForTrack(0,"petskills1",false);
                    this._screenNode.state.AddAnimation(0,"petskills2",true,onceEntry.Animation.Duration);
                }
                else if(this._status == MonsterQualityPrepareStatus.Over)
                {

                    INodeChild.removeFromParent<SkeletonAnimation>(ref this._effectNode);
                    INodeChild.removeFromParent<SkeletonAnimation>(ref this._screenNode);

                    // If the skill fired, or the monster is no longer StopAction (for example
                    // Dead), its status is left alone.
                    if(!this.triggered && proxiedMonster.status == MonsterStatus.StopAction)
                    {
                        //是否有优先级最高的组合技触发
                        var followAttackSkillData = proxiedMonster.monsterData.getSkillDataByName(UnitSkill.FollowAttack);
                        if(followAttackSkillData != null && followAttackSkillData.combinerSkill)
                        {
                            proxiedMonster.status = MonsterStatus.Counter;
                            proxiedMonster.setTrack(MonsterTrack.PetCombineFloat);
                        }
                        else
                        {
                            proxiedMonster.status = MonsterStatus.Normal;
                            proxiedMonster.track = MonsterTrack.PetFollow;
                        }
                    }

                    // Undoes Prepare's block with the same branches, so disableCounterCount
                    // returns to its value from before Prepare.
                    var prepareSkillData = proxiedMonster.monsterData.getSkillDataByName(UnitSkill.FollowAttack);
                    if(prepareSkillData != null)
                    {
                        if (prepareSkillData.combinerSkill)
                        {
                            this.skillBox.updateSkillBoxOption(SkillBoxOption.EnableItem);
                        }
                        else if (!prepareSkillData.propSkill)
                        {
                            proxiedMonster.disableCounterCount -= 1;
                        }
                    }
                    this._normalOver = true;
                }
            }
        }

        #endregion
        #region 方法

        public override  void initialize(Dictionary<string,object> parameters)
        {
            base.initialize(parameters);

            //初始化棌作材料
            this.skillData = this._config["skillData"] as MutableSkillData;
            // This is the only assignment to _releaseTime, and it makes the non-release path skip
            // its Prepare delay.
            this._releaseTime = 0;

            var triggerConfig = DictionaryConvert.dictionaryValue<string,object>(this._config,"trigger");
            // prepareTime comes from the component's own config, while Prepare reads its trigger
            // condition from skillData.config.
            this._prepareTime = DictionaryConvert.floatValue<string,object>(triggerConfig,"prepareTime",0);
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            // Entering Prepare may already finish the skill; a later touch then only requests Over
            // again, which the setter ignores.
            this.status = MonsterQualityPrepareStatus.Prepare;
            this.noticeCenter.Register(PlayerInput.SkillBoxOperationNodeTouchBeginNotification,this,(NotificationMessage msg)=>
            {
                this.triggerQualitySkill();
            });
        }

        public override void update(float dt)
        {
            var proxiedMonster = (Monster)this.unit;
            if(this._status == MonsterQualityPrepareStatus.Prepare)
            {
                this._currentDelay += dt;
                if(this._currentDelay >= this._delay)
                {
                    this.status = MonsterQualityPrepareStatus.Animate;
                }
            }
            else if(this._status == MonsterQualityPrepareStatus.Animate)
            {
                this._currentDelay += dt;
                // The effect follows the monster's animated body center each frame.
                this._effectNode.position = proxiedMonster.getAnimateBodyCenter();
                if(this._currentDelay >= this._delay)
                {
                    this.status = MonsterQualityPrepareStatus.Waiting;
                }
            }
            else if(this._status == MonsterQualityPrepareStatus.Waiting)
            {
                // Waiting has no timeout; it ends only on a touch, death or stop.
                this._currentDelay += dt;
                this._effectNode.position = proxiedMonster.getAnimateBodyCenter();
            }

            // Death ends the skill from any running state.
            if(this.status != MonsterQualityPrepareStatus.Over && proxiedMonster.status == MonsterStatus.Dead)
            {
                this.status = MonsterQualityPrepareStatus.Over;
            }
        }

        public override void stop()
        {
            // Over runs before the listener is removed, so its cleanup happens even if no touch
            // arrived.
            this.status = MonsterQualityPrepareStatus.Over;
            this.noticeCenter.RemoveRegister(PlayerInput.SkillBoxOperationNodeTouchBeginNotification,this,null);

            base.stop();
        }

        private void playAnimateAction()
        {
            INodeChild.removeFromParent<SkeletonAnimation>(ref this._effectNode);

            var proxiedMonster = (Monster)this.unit;
            proxiedMonster.track = MonsterTrackQualityPrepare;
           

            proxiedMonster.node.rotation = 0;

            this._effectNode = cacheMgr.getSkeletonAnimationForKey("eft_petskills_25");
            // The effect is placed in the monster's parent at the monster's z order.
            proxiedMonster.node.parent.addChild(this._effectNode,proxiedMonster.node.zOrder);

            this._effectNode.skeleton.SetSkin("default");
            this._effectNode.setAnimationForTrack(0,proxiedMonster.monsterData.qualityType + "_1",false);
            this._effectNode.position =  proxiedMonster.getAnimateBodyCenter();

            // Set here so that both the setter's zero check and update's Animate timer use
            // prepareTime.
            this._delay = this._prepareTime;
        }

        private void playOverAnimation()
        {
            var proxiedMonster = (Monster)this.unit;

            // A separate node from _effectNode, handed to runRemoveActionByAnimation with "_4"
            // instead of being stored, so Over does not remove it.
            var effectNodeOver = cacheMgr.getSkeletonAnimationForKey("eft_petskills_25");
            proxiedMonster.node.parent.addChild(effectNodeOver,proxiedMonster.node.zOrder);
            effectNodeOver.position =  proxiedMonster.getAnimateBodyCenter();
            effectNodeOver.runRemoveActionByAnimation(proxiedMonster.monsterData.qualityType + "_4");

            // Only Waiting creates _screenNode, so it may be absent here. The node
            // is handed to its own remove action and dropped here so that Over does not remove it
            // a second time.
            if(this._screenNode != null)
            {
                this._screenNode.runRemoveActionByAnimation("petskills3");
                this._screenNode = null;
            }
        }

        private void triggerQualitySkill()
        {
            // Only a touch during Waiting can fire the skill; a touch in Prepare or Animate still
            // ends it in Over without triggering.
            if(status == MonsterQualityPrepareStatus.Waiting)
            {
                var proxiedMonster = (Monster)this.unit;
                this.triggered = proxiedMonster.checkCanTriggerQuality();

                if(this.triggered)
                {
                    this.playOverAnimation();
                    // A touch-triggered release posts the Prepare notification, unlike the
                    // release-condition path in Prepare.
                    this.noticeCenter.Post(MonsterQualityPrepareNotification,this.unit);
                }
            }

            this.status = MonsterQualityPrepareStatus.Over;
        }

        #endregion
    }
}
