/*
 * Combines timed multiplier requests into the single score, speed and background-speed factors the
 * battle uses. Each request carries its duration and three factors. MultiplyRule collects requests
 * through triggerMultiply, counts their durations down each frame and drops expired ones. It then
 * picks one active request and publishes that request's factors through static fields that start
 * resets. A change in the speed factor is pushed to every current boss, and a change in the
 * background factor goes to the scene's time scale. The score panel state is recomputed every
 * frame from the chosen source and the speed factor.
 */
namespace GamePlay
{
    using System;
    using System.Collections.Generic;
    using DG.Tweening;
    using UnityEngine;
    using QuavoLin;

    /// <summary>
    /// 伤害倍率对象
    /// </summary>
    public class MultiplyRuleObject : NSObject
    {
        /// <summary>
        /// 持续时间
        /// </summary>
        public float delay;

        /// <summary>
        /// 得分倍率
        /// </summary>
        public float scoreMultiply;

        /// <summary>
        /// 速率倍率
        /// </summary>
        public float speedMultiply;
        
        /// <summary>
        /// 背景速率倍率
        /// </summary>
        public float bgSpeedMultiply;

        /// <summary>
        /// 待删除
        /// </summary>
        public bool deleteLater;

        /// <summary>
        /// 设置
        /// </summary>
        public MultiplyRuleSource source;
        
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="parameters">parameters</param>
        public MultiplyRuleObject(Dictionary<string, object> parameters)
        {
            this.delay = DictionaryConvert.floatValue(parameters, "delay");
            // Missing multiplier keys default to 1, which leaves that factor unchanged.
            this.scoreMultiply = DictionaryConvert.floatValue(parameters, "scoreMultiply", 1f);
            this.speedMultiply = DictionaryConvert.floatValue(parameters, "speedMultiply", 1f);
            this.bgSpeedMultiply = DictionaryConvert.floatValue(parameters, "bgSpeedMultiply", 1f);
            this.deleteLater = false;
            // Every request starts with the Ring source; a Skill source has to be set after
            // construction.
            this.source = MultiplyRuleSource.Ring;
        }
    }

    /// <summary>
    /// 伤害倍率规则
    /// </summary>
    public class MultiplyRule : Rule
    {
        /// <summary>
        /// 得分倍率
        /// </summary>
        public static float scoreMultiply = 1f;

        /// <summary>
        /// 速率倍率
        /// </summary>
        public static float speedMultiply = 1f;

        /// <summary>
        /// 背景速率倍率
        /// </summary>
        public static float bgSpeedMultiply = 1f;

        /// <summary>
        /// 屏幕收拢
        /// </summary>
        public static bool screenAttract;

        /// <summary>
        /// 伤害倍率请求对象
        /// </summary>
        private ExtendList<MultiplyRuleObject> _objs;
        
        /// <summary>
        /// 伤害倍率状态
        /// </summary>
        public MultiplyRuleSource source;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="parameters">parameters</param>
        public MultiplyRule(Dictionary<string, object> parameters) : base(parameters)
        {
            this._objs = new ExtendList<MultiplyRuleObject>();
        }


        /// <summary>
        /// 初始化
        /// </summary>
        public override void start()
        {
            base.start();
            // The statics are read through the class, not an instance, so each start resets them
            // to neutral values.
            this.source = MultiplyRuleSource.None;
            scoreMultiply = 1f;
            speedMultiply = 1f;
            bgSpeedMultiply = 1f;
            screenAttract = false;
        }
        
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="dt">time</param>
        public override void progressUpdate(float dt)
        {
            base.progressUpdate(dt);
            // Expired requests are removed before the factors are picked, so a request does not
            // apply in the frame its time runs out.
            this.updateMultiplyObject(dt);
            this.updateMultiply(dt);
        }

        /// <summary>
        /// 更新倍率对象
        /// </summary>
        /// <param name="dt">dt</param>
        private void updateMultiplyObject(float dt)
        {
            if (this._objs.Count == 0)
            {
                return;
            }
            bool removeAny = false;
            foreach (MultiplyRuleObject x in this._objs.ToArray)
            {
                float before = x.delay;
                // The delay counts down by frame time; for example, 0.02 minus dt 0.016 leaves
                // 0.004, and the next frame's step below zero removes it at the latest.
                x.delay -= dt;
                // A value that isZero treats as zero, or a delay that jumps past zero into the
                // negatives, removes the object.
                if (FloatConvert.isZero(x.delay) || (before > 0f && x.delay < 0f))
                {
                    x.deleteLater = true;
                    removeAny = true;
                }
            }
            if (removeAny)
            {
                this._objs.RemoveAll(delegate(MultiplyRuleObject x)
                {
                    return x.deleteLater;
                });
            }
        }

        /// <summary>
        /// 更新倍率
        /// </summary>
        /// <param name="dt">dt</param>
        private void updateMultiply(float dt)
        {
            // With no active requests every factor is 1 and the source is None.
            MultiplyRuleSource source = MultiplyRuleSource.None;
            float scoreMultiply = 1f;
            float speedMultiply = 1f;
            float bgSpeedMultiply = 1f;
            if (this._objs.Count > 0)
            {
                //1、取出最后激活的倍率对象
                MultiplyRuleObject currentObj = this._objs[this._objs.Count - 1];
                //2、取出速率最大的倍率对象
                if (currentObj.speedMultiply > 1f)
                {
                    // When the newest request speeds things up, the fastest active request wins
                    // instead; a newest request at or below 1 is used as it is. For example, [A
                    // 2.0, B 1.5] gives 2.0, while [A 2.0, C 0.5] gives 0.5.
                    List<MultiplyRuleObject> sortedObjs = ListConvert.copy(this._objs.list);
                    sortedObjs.Sort(delegate(MultiplyRuleObject x, MultiplyRuleObject y)
                    {
                        // The negated comparison sorts by speedMultiply from highest to lowest;
                        // List.Sort is unstable, so equal speeds leave either request first.
                        return x.speedMultiply.CompareTo(y.speedMultiply) * -1;
                    });
                    currentObj = sortedObjs[0];
                }
                //3、来源
                source = currentObj.source;
                //4、加倍
                scoreMultiply = currentObj.scoreMultiply;
                speedMultiply = currentObj.speedMultiply;
                bgSpeedMultiply = currentObj.bgSpeedMultiply;
                //5、如果来源中有技能
                bool hasSkill = !IntConvert.isNotFound(this._objs.FindIndex(delegate(MultiplyRuleObject x)
                {
                    return x.source == MultiplyRuleSource.Skill;
                }));
                // Any active Skill request marks the source Skill, even when a Ring request
                // supplied the factors.
                if (hasSkill)
                {
                    source = MultiplyRuleSource.Skill;
                }
            }
            //6、刷新
            this.updateScoreMultiply(scoreMultiply);
            this.updateSpeedMultiply(speedMultiply);
            this.updateBgSpeedMultiply(bgSpeedMultiply);
            // Runs after updateSpeedMultiply because it reads the static speed factor just
            // published.
            this.updateScoreNodeRuleState(source);
        }

        /// <summary>
        /// 离场
        /// </summary>
        public override void stop()
        {
            this._objs.Clear();
            base.stop();
        }

        /// <summary>
        /// 激活得分倍率
        /// </summary>
        /// <param name="multiplyObj">倍率对象</param>
        public override void triggerMultiply(MultiplyRuleObject multiplyObj)
        {
            // Requests are appended, so list order is activation order and the last entry is the
            // newest.
            this._objs.Add(multiplyObj);
        }

        /// <summary>
        /// 更新得分倍率
        /// </summary>
        /// <param name="multiply">multiply</param>
        private void updateScoreMultiply(float multiply)
        {
            // Only a change is written; other code reads the static value.
            if (MultiplyRule.scoreMultiply == multiply)
            {
                return;
            }
            MultiplyRule.scoreMultiply = multiply;
        }

        /// <summary>
        /// 更新速率倍率
        /// </summary>
        /// <param name="multiply">multiply</param>
        private void updateSpeedMultiply(float multiply)
        {
            if (MultiplyRule.speedMultiply == multiply)
            {
                return;
            }
            MultiplyRule.speedMultiply = multiply;
            // Bosses are touched only when the factor changes; a boss created afterwards is not
            // updated by this method.
            ExtendList<Unit> bossUnits = this.unitMgr.getUs(UnitGroup.Boss);
            foreach (Boss x in bossUnits.ToArray)
            {
                x.speedMutiple = MultiplyRule.speedMultiply;
            }
        }

        /// <summary>
        /// 更新背景速率倍率
        /// </summary>
        /// <param name="multiply">multiply</param>
        private void updateBgSpeedMultiply(float multiply)
        {
            if (MultiplyRule.bgSpeedMultiply == multiply)
            {
                return;
            }
            MultiplyRule.bgSpeedMultiply = multiply;
            BattleScene battleScene = (BattleScene)this.baseNode.baseScene;
            // The background factor becomes the scene node's time scale.
            battleScene.nodeObj.timeScale = MultiplyRule.bgSpeedMultiply;
        }

        /// <summary>
        /// 更新积分面板状态以反映倍率变化
        /// </summary>
        /// <param name="source">source</param>
        private void updateScoreNodeRuleState(MultiplyRuleSource source)
        {
            this.source = source;
            AttackUI.ScoreNode node = (AttackUI.ScoreNode)this.battleUI.uiNode.m_scoreNode;
            // Skill takes priority. Otherwise the published speed factor decides: above 1 is a
            // Ring speed-up, below 1 a slowdown, and exactly 1 is normal.
            if (this.source == MultiplyRuleSource.Skill)
            {
                node.ruleState = MultiplyRuleState.SpeedUpBySkill;
            }
            else
            {
                if (MultiplyRule.speedMultiply > 1f)
                {
                    node.ruleState = MultiplyRuleState.SpeedUpByRing;
                }
                else if (MultiplyRule.speedMultiply < 1f)
                {
                    node.ruleState = MultiplyRuleState.SpeedCut;
                }
                else
                {
                    node.ruleState = MultiplyRuleState.Normal;
                }
            }
        }
    }
}
