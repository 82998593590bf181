/*
 * Drives a battle's enemy phases as a state machine: sprint, then normal waves, then a timed
 * reward event. Each phase unpauses its own pair of boss-wave and prop sub-rules while the rest
 * stay paused. start looks up the six sub-rules by name, pauses them all, and registers
 * notification handlers that change the private status property; the status setter does the work
 * on each change. progressUpdate watches the event progress bar to end the normal phase and, with
 * a fuel delay, the reward phase. It also grants reward thresholds as the reward boss rule's
 * completion rate moves. The reward level group fetched at NormalStart is read by the later reward
 * states.
 */
namespace GamePlay
{
    using System.Collections.Generic;
    using UnityEngine;
    using QuavoLin;

    /// <summary>
    /// 敌人整体出现规则
    /// </summary>
    public class EnemyRule : Rule
    {
        /// <summary>
        /// boss出现规则节点
        /// </summary>
        private ChangeBossRule _changeBossRule;

        /// <summary>
        /// boss出现规则节点
        /// </summary>
        private ChangeBossRule _rewardChangeBossRule;

        /// <summary>
        /// boss出现规则节点
        /// </summary>
        private ChangeBossRule _sprintChangeBossRule;

        /// <summary>
        /// 道具出现规则
        /// </summary>
        private PropRule _propRule;

        /// <summary>
        /// 道具出现规则
        /// </summary>
        private PropRule _rewardPropRule;

        /// <summary>
        /// 道具出现规则
        /// </summary>
        private PropRule _sprintPropRule;

        /// <summary>
        /// 加速开始通知
        /// </summary>
        public static string SprintNotification = "SprintNotification";

        /// <summary>
        /// 加速结束通知
        /// </summary>
        public static string SprintStopNotification = "SprintStopNotification";
        
        /// <summary>
        /// 正常开始通知
        /// </summary>
        public static string NormalStartNotification = "NormalStartNotification";

        /// <summary>
        /// 奖励开始通知
        /// </summary>
        public static string RewardStartNotification = "RewardStartNotification";

        /// <summary>
        /// 奖励通知
        /// </summary>
        public static string RewardNotification = "RewardNotification";

        /// <summary>
        /// 奖励结束通知
        /// </summary>
        public static string RewardStopNotification = "RewardStopNotification";

        /// <summary>
        /// 定时
        /// </summary>
        private BattleRewardLevelGroup _currentRewardLevelObject;

        /// <summary>
        /// 需要消耗燃料延时
        /// </summary>
        private bool _needFuelDelay;

        /// <summary>
        /// 事件引用
        /// </summary>
        private AttackUI.EventNode _eventNode;
        
        /// <summary>
        /// 状态
        /// </summary>
        private EnemyRuleStatus _status;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="parameters">parameters</param>
        public EnemyRule(Dictionary<string, object> parameters) : base(parameters)
        {
        }

        /// <summary>
        /// 状态
        /// </summary>
        private EnemyRuleStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                // Assigning the current state again is a no-op, so a repeated notification does
                // not rerun a phase's setup.
                if (_status == value)
                {
                    return;
                }
                // The field is written before the branches run, so the nested assignments below
                // (NormalStart to Normal, NormalStop to NormalStart or RewardStart) see the new
                // state, pass the equality check and run their own branch.
                _status = value;
                //一关开始
                if (_status == EnemyRuleStatus.SprintStart)
                {
                    // The sprint wave is set up here, but its boss and prop rules stay paused
                    // until SprintNotification moves SprintStart to Sprint.
                    _sprintChangeBossRule.initialize();
                    _sprintChangeBossRule.startChangeWave();
                    // Assumes the first Ship-group unit is a Ship; the cast throws if another unit type
                    // is first.
                    Ship currentShip = (Ship)this.baseNode.unitMgr.getFirstUnit(UnitGroup.Ship);
                    currentShip.triggerSprint();
                }
                //一關加速
                else if (_status == EnemyRuleStatus.Sprint)
                {
                    _sprintChangeBossRule.paused = false;
                    _sprintPropRule.paused = false;
                }
                //加速结束
                else if (_status == EnemyRuleStatus.SprintStop)
                {
                    // Ends the sprint waves and pauses both sprint rules; the state stays
                    // SprintStop until HeroBattleBeginNotification or NormalStartNotification sets
                    // NormalStart.
                    _sprintChangeBossRule.over();
                    _sprintChangeBossRule.paused = true;
                    _sprintPropRule.paused = true;
                }
                //二关开始
                else if (_status == EnemyRuleStatus.NormalStart)
                {
                    //取出定时
                    BattleData battleData = (BattleData)this.baseNode.baseData;
                    // Reward group for the coming event. Null means no timed reward this round,
                    // which also makes progressUpdate return early, so Normal is then never moved
                    // to NormalStop by the bar.
                    _currentRewardLevelObject = (BattleRewardLevelGroup)battleData.bossTeamData.getLevelGroup(EnemySceneType.Reward);
                    //判断是否有定时，初始化定时奖励
                    if (_currentRewardLevelObject != null)
                    {
                        //初始化临时奖励进度条数据
                        this.battleUI.initEvent(_currentRewardLevelObject.type, _currentRewardLevelObject.time);
                        //初始化怪物规则
                        this._rewardChangeBossRule.initEvent(_currentRewardLevelObject.type);
                    }
                    else
                    {
                        //初始化临时奖励进度条数据
                        this.battleUI.resetEvent();
                    }
                    //刷新
                    this._changeBossRule.refreshRoomData();
                    // Normal waves resume on every NormalStart, including the return from
                    // NormalStop when the hero cannot take the event.
                    this._changeBossRule.paused = false;
                    this._propRule.paused = false;
                    // Moves straight on to Normal so progressUpdate starts checking the event bar;
                    // the Normal branch itself does nothing.
                    this.status = EnemyRuleStatus.Normal;
                }
                //普通怪开始
                else if (_status == EnemyRuleStatus.Normal)
                {
                   
                }
                //普通怪结束
                else if (_status == EnemyRuleStatus.NormalStop)
                {
                    // Normal waves and props stop before the next phase is chosen.
                    this._changeBossRule.paused = true;
                    this._propRule.paused = true;
                    //检查主角是否死亡
                    Hero hero = this.baseNode.unitMgr.hero;
                    // No hero, or one whose checkCanTriggerEvent is false, skips the reward and
                    // starts a fresh normal round; otherwise the reward event begins.
                    if (hero == null || !hero.checkCanTriggerEvent())
                    {
                        this.status = EnemyRuleStatus.NormalStart;
                    }
                    else
                    {
                        this.status = EnemyRuleStatus.RewardStart;
                    }
                }
                //奖励开始
                else if (_status == EnemyRuleStatus.RewardStart)
                {
                    // RewardStart is entered only from NormalStop, and NormalStop is set only by
                    // progressUpdate after its null check, so the reward group is non-null for
                    // these reads.
                    this.battleUI.eventStartAnimation(_currentRewardLevelObject.type);
                    this._rewardChangeBossRule.initialize();
                    this._rewardChangeBossRule.paused = false;
                    this._rewardPropRule.paused = false;
                    this.noticeCenter.Post(ThroughRule.StartThroughNotification);
                    this._needFuelDelay = false;
                    //是否需要燃料延时
                    if (!FloatConvert.isZero(_currentRewardLevelObject.duration))
                    {
                        this._needFuelDelay = true;
                    }
                    this.battleUI.eventRewardStartByEvent(_currentRewardLevelObject.type, _currentRewardLevelObject.rewardObjs);
                }
                //奖励开始结束
                else if (_status == EnemyRuleStatus.Reward)
                {
                    // Reward waves start only once RewardNotification has moved RewardStart to
                    // Reward.
                    this._rewardChangeBossRule.startChangeWave();
                    //有燃料延时，设置进度条表现形式
                    if (this._needFuelDelay)
                    {
                        // Re-initialises the bar with the fuel duration, so its completion is what
                        // progressUpdate waits for to end the reward phase.
                        this.battleUI.initEvent(this._currentRewardLevelObject.type, this._currentRewardLevelObject.duration, 1);
                    }
                }
                //奖励结束
                else if (_status == EnemyRuleStatus.RewardStop)
                {
                    this.updateRewardComplete();//这里主要是为了没有奖励会有一个固定event分值的结算
                    this.battleUI.eventRewardStopByEvent();
                    // Steps run in this order so the final payout above still reads the current
                    // group's reward objects.
                    this.ruleMgr.eventStop();
                    this._rewardChangeBossRule.paused = true;
                    this._rewardPropRule.paused = true;
                    //这个时候再把数据刷新为下一场的数据
                    BattleData battleData = (BattleData)this.baseNode.baseData;
                    // The group is advanced only now, after the last payout; the next NormalStart
                    // fetches the group this prepares.
                    battleData.bossTeamData.updateRewardLevelGroup();
                    if (this._needFuelDelay)
                    {
                        this.battleUI.resetEvent();
                    }
                }
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void start()
        {
            base.start();
            BattleNode battleNode = (BattleNode)this.baseNode;
            this._changeBossRule = battleNode.ruleMgr.getRuleByName("ChangeBossRule") as ChangeBossRule;
            this._rewardChangeBossRule = battleNode.ruleMgr.getRuleByName("RewardChangeBossRule") as ChangeBossRule;
            this._sprintChangeBossRule = battleNode.ruleMgr.getRuleByName("SprintChangeBossRule") as ChangeBossRule;
            this._propRule = battleNode.ruleMgr.getRuleByName("PropRule") as PropRule;
            this._rewardPropRule = battleNode.ruleMgr.getRuleByName("RewardPropRule") as PropRule;
            this._sprintPropRule = battleNode.ruleMgr.getRuleByName("SprintPropRule") as PropRule;
            // Every sub-rule starts paused; each branch of the status setter unpauses only its own
            // pair.
            this._changeBossRule.paused = true;
            this._propRule.paused = true;
            this._rewardChangeBossRule.paused = true;
            this._rewardPropRule.paused = true;
            this._sprintChangeBossRule.paused = true;
            this._sprintPropRule.paused = true;
            // ShipBattleBegin opens the sprint phase, and HeroBattleBegin opens the normal phase.
            this.noticeCenter.Register(GamePlayNoticeDefine.ShipBattleBeginNotification, this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                this.status = EnemyRuleStatus.SprintStart;
            });
            this.noticeCenter.Register(GamePlayNoticeDefine.HeroBattleBeginNotification, this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                // The normal boss rule's wave is started only here, not on each NormalStart, so
                // later normal rounds only refresh room data and unpause it.
                this._changeBossRule.startChangeWave();//第一步直接开始
                this.status = EnemyRuleStatus.NormalStart;
            });
            this.noticeCenter.Register(EnemyRule.SprintNotification, this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                // Sprint, SprintStop, Reward and RewardStop only follow their expected previous
                // state, so out-of-order notifications are ignored; NormalStart has no such guard.
                if (this.status == EnemyRuleStatus.SprintStart)
                {
                    this.status = EnemyRuleStatus.Sprint;
                }
            });
            this.noticeCenter.Register(EnemyRule.SprintStopNotification, this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                if (this.status == EnemyRuleStatus.Sprint)
                {
                    this.status = EnemyRuleStatus.SprintStop;
                }
            });

            this.noticeCenter.Register(EnemyRule.NormalStartNotification, this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                this.status = EnemyRuleStatus.NormalStart;
            });
            this.noticeCenter.Register(EnemyRule.RewardNotification, this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                if (this.status == EnemyRuleStatus.RewardStart)
                {
                    this.status = EnemyRuleStatus.Reward;
                }
            });
            this.noticeCenter.Register(EnemyRule.RewardStopNotification, this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                if (this.status == EnemyRuleStatus.Reward)
                {
                    this.status = EnemyRuleStatus.RewardStop;
                }
            });
            BattleUI battleUI = (BattleUI)this.baseNode.baseUI;
            // Cached event bar whose isDone flag progressUpdate polls in Normal and Reward.
            _eventNode = (AttackUI.EventNode)battleUI.uiNode.m_eventNode;
            // No branch handles None, so the rule stays idle with all sub-rules paused until a
            // notification changes the state.
            this.status = EnemyRuleStatus.None;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="dt">time</param>
        public override void progressUpdate(float dt)
        {
            base.progressUpdate(dt);
            //无定时就直接不刷新了
            if (this._currentRewardLevelObject == null)
            {
                return;
            }
            // In Normal, a finished bar ends the normal phase.
            if (this._status == EnemyRuleStatus.Normal)
            {
                //积分到达
                if (this._eventNode.isDone)
                {
                    this.status = EnemyRuleStatus.NormalStop;
                }
            }
            else if (this._status == EnemyRuleStatus.Reward)
            {
                //如果需要在这里结束掉怪物整体出现规则
                if (this._needFuelDelay)
                {
                    // Without a fuel delay the reward phase is not ended here.
                    if (this._eventNode.isDone)
                    {
                        this.noticeCenter.Post(EnemyRule.RewardStopNotification);
                    }
                }
                // Runs on every Reward frame, so a threshold is granted in the frame the
                // completion rate reaches it.
                this.updateRewardComplete();
            }
        }
        
        /// <summary>
        /// 更新完成度
        /// </summary>
        private void updateRewardComplete()
        {
            // The reward boss rule's completion rate drives both the bar and the threshold checks
            // below.
            float complete = this._rewardChangeBossRule.completeRate;
            this.battleUI.eventRewardChangeByEvent(complete);
            byte eventType = this._currentRewardLevelObject.type;
            bool isNormal = (eventType == EventScene.Normal);
            foreach (BattleRewardRewardObject x in this._currentRewardLevelObject.rewardObjs.ToArray)
            {
                // Objects already granted are skipped, and the flag is set before the payout, so
                // each object pays out at most once while reward stays true.
                if (x.reward)
                {
                    continue;
                }
                //是否达到
                if (isNormal && complete < x.rate)
                {
                    continue;
                }
                if (!isNormal && complete > x.rate)
                {
                    continue;
                }
                //下发奖励值
                float count = x.count;
                //设置已经领取
                x.reward = true;
                if (x.type == 1)
                {
                    // Gold and score show the amount returned by statMgr; a fuel grant keeps
                    // x.count as its displayed amount.
                    count = this.statMgr.StatGetGold(x.gold);
                }
                else if (x.type == 3)//补充燃料
                {
                    if (this.unitMgr.heroExist)
                    {
                        Hero h = this.unitMgr.hero;
                        // Fuel is capped at the hero's maximum; for example, current 80 plus 30
                        // with maximum 100 gives 100.
                        h.data.currentFuel = Mathf.Min(h.data.currentFuel + x.fuel, h.data.fuel);
                    }
                }
                else if (x.type == 2)
                {
                    count = this.statMgr.StatGetScore(x.score);
                }
                //刷新进度条
                this.battleUI.eventRewardReward(x.id, count);
            }
        }

        /// <summary>
        /// 离场
        /// </summary>
        public override void stop()
        {
            base.stop();
        }
    }
}
