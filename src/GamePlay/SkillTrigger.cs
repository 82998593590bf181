/*
 * Base for skill triggers: tracks whether battle has begun and whether the trigger has fired, and
 * tells the listener through skillTriggered when it fires. update polls unit.battleNode each frame
 * until battle begins, then calls observeBattleBegin. trigger fires at most once until
 * resetTrigger clears the flag. Subclasses add timing, chance or notifications on top.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin;

namespace GamePlay
{
    public class SkillTrigger : NSObject
    {
        //触发条件
        public static string ConditionTouchButton = "touchButton"; //触摸按钮
        public static string ConditionRandom = "random"; //随机
        public static string ConditionInterval = "interval"; //间隔
        public static string ConditionDelay = "delay"; //延迟
        public static string ConditionOnAttack = "onAttack"; //进攻
        public static string ConditionUnderAttack = "underAttack"; //被攻击
        public static string ConditionReplacePrevious = "replacePrevious"; //替换上一个技能
        public static string ConditionPreviousTrigger = "previousTrigger";
        public static string ConditionTakeOff = "takeOff"; //英雄起飞
        public static string ConditionMonsterUnderAttack = "monsterUnderAttack"; //副手被攻击
        public static string ConditionBossDeath = "bossDeath"; //Boss死亡
        public static string ConditionQualityPrepare = "qualityPrepare"; //技能本体满足准备条件
        public static string ConditionQualityRelease = "qualityRelease"; //技能本体满足释放条件

        /// <summary>
        /// Set by trigger and cleared by resetTrigger; subclasses also write it directly.
        /// </summary>
        protected bool _triggered;
        
        public bool battleBegan; //战斗开始
        public BattleUnit unit;
        public SkillTriggerDelegate listener;

        public bool resetWhenFail; //检测失败时是否复位，为了兼顾boss头上的技能要判断，神秘信件蓄力当蓄力没有结束不能释放
        
        public SkillTrigger()
        {
            battleBegan = false;
        }

        public static SkillTrigger getSkillTrigger(string condition)
        {
            return SingletonData<DataUtils>.Instance.getSkillTrigger(condition);
        }

        public virtual bool triggered
        {
            get { return _triggered; }
        }

        public virtual void observeBattleBegin()
        {
            battleBegan = true;
        }

        public virtual void loadConfig(Dictionary<string, object> config)
        {
        }

        public virtual void trigger()
        {
            // A second call before resetTrigger does nothing, so the listener hears one firing per
            // reset.
            if (_triggered)
                return;
            _triggered = true;
            if (listener != null)
                listener.skillTriggered();
        }

        public virtual void resetTrigger()
        {
            _triggered = false;
        }

        public virtual void update(float dt)
        {
            // Once battleBegan is set, polling stops, so this path calls observeBattleBegin only
            // once.
            if (battleBegan)
                return;
            BattleNode battleNode = unit.battleNode;
            if (battleNode.getBattleBegin())
            {
                observeBattleBegin();
            }
        }

        public virtual void checkTrigger()//起飞E
        {
            BattleNode battleNode = unit.battleNode;
            if (battleNode.getBattleBegin())
            {
                // Unlike update, this sets battleBegan without calling observeBattleBegin, so
                // start-of-battle work in subclasses does not run on this path.
                battleBegan = true;
            }
        }

        public virtual void passParamsToEffect(Dictionary<string, object> config)
        { }

        public virtual void stop()
        {
            // update and checkTrigger read unit.battleNode, so they must not run after stop has
            // cleared unit.
            unit = null;
            listener = null;
        }
    }
}
