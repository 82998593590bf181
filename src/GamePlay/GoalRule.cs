/*
 * Keeps three lists of goal objects (triggers, shows and rewards) and updates them each frame in
 * that order. stop stops and clears them in the same order before the base rule stops. show and
 * reward build a new object from a class name in a notification's parameters, give it this rule's
 * node, start it and append it to its list. Shows and rewards end themselves by setting
 * deleteLater; the update passes then stop and drop them.
 */
namespace GamePlay
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using QuavoLin;

    /// <summary>
    /// 据点信息规则
    /// </summary>
    public class GoalRule : Rule
    {
        /// <summary>
        /// 据点显示
        /// </summary>
        public static string GoalRuleShowNotification = "GoalRuleShowNotification";

        /// <summary>
        /// 据点领取
        /// </summary>
        public static string GoalRuleRewardNotification = "GoalRuleRewardNotification";
        
        /// <summary>
        /// 触发器
        /// </summary>
        private ExtendList<GoalTrigger> _triggers;

        /// <summary>
        /// 显示
        /// </summary>
        private ExtendList<GoalShow> _shows;

        /// <summary>
        /// 奖励
        /// </summary>
        private ExtendList<GoalReward> _rewards;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="parameters">parameters</param>
        public GoalRule(Dictionary<string, object> parameters) : base(parameters)
        {
            this._triggers = new ExtendList<GoalTrigger>();
            this._shows = new ExtendList<GoalShow>();
            this._rewards = new ExtendList<GoalReward>();
        }


        /// <summary>
        /// 初始化
        /// </summary>
        public override void start()
        {
            base.start();
            BattleData data = (BattleData)this.baseNode.baseData;
        }
        
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="dt">time</param>
        public override void progressUpdate(float dt)
        {
            base.progressUpdate(dt);
            // Triggers run first, then shows, then rewards, each frame.
            this.updateTiggers(dt);
            this.updateShows(dt);
            this.updateRewards(dt);
        }
        
        /// <summary>
        /// 离场
        /// </summary>
        public override void stop()
        {
            // Goal objects are stopped before base.stop, in the same order they are updated.
            this.stopTriggers();
            this.stopShows();
            this.stopRewards();
            base.stop();
        }

        /// <summary>
        /// 展示信息
        /// </summary>
        /// <param name="msg">msg</param>
        private void show(QuavoLin.NotificationCenter.NotificationMessage msg)
        {
            //已有的显示接口中有未准备删除的，直接返回
            foreach (GoalShow x in this._shows.ToArray)
            {
                // A new show is only created when the list is empty or every existing show has
                // prepareDelete set; otherwise the request is dropped.
                if (!x.prepareDelete)
                {
                    return;
                }
            }
            bool removeAny = false;
            foreach (GoalShow x in this._shows.ToArray)
            {
                if (!x.prepareDelete)
                {
                    x.stop();
                    removeAny = true;
                }
            }
            if (removeAny)
            {
                this._shows.RemoveAll(delegate(GoalShow x)
                {
                    return x.prepareDelete;
                });
            }
            //根据不同的类fork不同的显示
            Dictionary<string, object> parameters = ObjectConvert.toDictionary(msg.UserInfo);
            // A missing showClass key throws from the Dictionary indexer. The name is resolved to
            // a type through GamePlayCommon.getClassName and DataUtils.getType, and the object is
            // built with the same parameters.
            string showClass = ObjectConvert.toString(parameters["showClass"]);
            Type t = DataUtils.getType(GamePlayCommon.getClassName(showClass));
            GoalShow skillShow = DataUtils.Instance.getSkillActivator<GoalShow>(t, parameters);
            skillShow.baseNode = this.baseNode;
            skillShow.start();
            // Only started shows are added, so updateShows never sees one that has not run start.
            this._shows.Add(skillShow);
        }

        /// <summary>
        /// 显示奖励
        /// </summary>
        /// <param name="msg">msg</param>
        private void reward(QuavoLin.NotificationCenter.NotificationMessage msg)
        {
            Dictionary<string, object> parameters = ObjectConvert.toDictionary(msg.UserInfo);
            //根据不同的类fork不同的奖励
            string showClass = ObjectConvert.toString(parameters["rewardClass"]);
            Type t = DataUtils.getType(GamePlayCommon.getClassName(showClass));
            GoalReward skillReward = DataUtils.Instance.getSkillActivator<GoalReward>(t, parameters);
            skillReward.baseNode = this.baseNode;
            skillReward.start();
            this._rewards.Add(skillReward);
        }

        /// <summary>
        /// 更新触发器
        /// </summary>
        /// <param name="dt">dt</param>
        private void updateTiggers(float dt)
        {
            // Triggers are only updated here; nothing in this rule removes one before stop clears
            // the list.
            if(this._triggers.Count == 0) return;
            foreach (GoalTrigger x in this._triggers.ToArray)
            {
                x.update(dt);
            }
        }

        /// <summary>
        /// 停止触发器
        /// </summary>
        private void stopTriggers()
        {
            if(this._triggers.Count == 0) return;
            foreach (GoalTrigger x in this._triggers.ToArray)
            {
                x.stop();
            }
            this._triggers.Clear();
        }

        /// <summary>
        /// 更新显示
        /// </summary>
        /// <param name="dt">dt</param>
        private void updateShows(float dt)
        {
            if (this._shows.Count == 0) return;
            bool removeAny = false;
            foreach (GoalShow x in this._shows.ToArray)
            {
                // A show marked deleteLater is stopped instead of updated in that frame. All
                // marked shows are removed after the loop, so the list does not change while it is
                // walked.
                if (x.deleteLater)
                {
                    x.stop();
                    removeAny = true;
                }
                else
                {
                    x.update(dt);
                }
            }
            if (removeAny)
            {
                this._shows.RemoveAll(delegate(GoalShow x)
                {
                    return x.deleteLater;
                });
            }
        }

        /// <summary>
        /// 停止显示
        /// </summary>
        private void stopShows()
        {
            if (this._shows.Count == 0) return;
            foreach (GoalShow x in this._shows.ToArray)
            {
                // Every show is stopped regardless of its flags before the list is cleared.
                x.stop();
            }
            this._shows.Clear();
        }


        /// <summary>
        /// 更新奖励
        /// </summary>
        /// <param name="dt">dt</param>
        private void updateRewards(float dt)
        {
            if (this._rewards.Count == 0) return;
            bool removeAny = false;
            foreach (GoalReward x in this._rewards.ToArray)
            {
                // Same stop-then-remove pass as updateShows: marked rewards get stop once and are
                // dropped after the loop.
                if (x.deleteLater)
                {
                    x.stop();
                    removeAny = true;
                }
                else
                {
                    x.update(dt);
                }
            }
            if (removeAny)
            {
                this._rewards.RemoveAll(delegate(GoalReward x)
                {
                    return x.deleteLater;
                });
            }
        }

        /// <summary>
        /// 停止领取奖励
        /// </summary>
        private void stopRewards()
        {
            if (this._rewards.Count == 0) return;
            foreach (GoalReward x in this._rewards.ToArray)
            {
                // Every reward is stopped regardless of deleteLater before the list is cleared.
                x.stop();
            }
            this._rewards.Clear();
        }
    }
}
