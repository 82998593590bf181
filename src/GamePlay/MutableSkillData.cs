/*
 * Keeps a skill step's use limit and counters together with optional cooldown, reload and
 * secondary timers built from the config's trigger section. useSkill and useSecondary count uses
 * and start the timers, checkLimit says whether the limit is used up, and update advances every
 * timer present.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class MutableSkillData : NSObject
    {
        public int skillId;
        public string skillName;
        public int limit;
        public int current;
        public int currentSecondary;
        public Dictionary<string, object> config;
        /// <summary>
        /// With a reload timer the data is always active; otherwise a missing limit, or counters
        /// below it, keep it active.
        /// </summary>
        public bool isActive
        {
            get
            {
                if (reloadingData != null)
                {
                    return true;
                }
                if (secondaryData != null)
                {
                    return limit.isNotFound() || current < limit || currentSecondary < limit;
                }
                return limit.isNotFound() || current < limit;
            }
        }
        public CooldownData reloadingData { get; private set; }
        public CooldownData cooldownData { get; private set; }
        public CooldownData secondaryData { get; private set; }
        public MutableSkillData()
            : base()
        {
        }

        public override object copy()
        {
            MutableSkillData data = base.copy() as MutableSkillData;
            data.skillId = this.skillId;
            data.skillName = this.skillName;
            data.current = this.current;
            data.currentSecondary = this.currentSecondary;
            // loadData resets limit to NotFound and builds fresh timers, so limit is set after it;
            // timer progress is not carried into the copy.
            data.loadData(this.config);
            data.limit = this.limit;
            return data;
        }

        public virtual void loadData(Dictionary<string, object> config)
        {
            this.config = config;
            this.reloadingData = null;
            this.cooldownData = null;
            this.secondaryData = null;

            Dictionary<string, object> trigger = config.dictionaryValue("trigger");
            // limit starts as NotFound, and loadData does not set it to anything else.
            this.limit = IC.NotFound;
            if (trigger == null)
            {
                return;
            }
            if (trigger.ContainsKey("cooldown"))
            {
                CooldownData cooldownData = new CooldownData();
                cooldownData.loadData(trigger);
                this.cooldownData = cooldownData;
            }
            object reload;
            if (trigger.TryGetValue("reload", out reload))
            {
                CooldownData reloadData = new CooldownData();
                // The bare reload and secondary values are wrapped under the cooldown key so
                // CooldownData.loadData can read them.
                reloadData.loadData(new Dictionary<string, object>() { { "cooldown", reload } });
                this.reloadingData = reloadData;
            }
            object secondary;
            if (trigger.TryGetValue("secondary", out secondary))
            {
                CooldownData reloadData = new CooldownData();
                reloadData.loadData(new Dictionary<string, object>() { { "cooldown", secondary } });
                this.secondaryData = reloadData;
            }
        }
        
        public void update(float dt)
        {
            if (reloadingData != null)
            {
                reloadingData.update(dt);
            }
            if (secondaryData != null)
            {
                secondaryData.update(dt);
            }
            if (cooldownData != null)
            {
                cooldownData.update(dt);
            }
        }
        
        public bool checkLimit()
        {
            // True only when a limit exists and current has reached it; example: limit 3 gives
            // false at current 2 and true at 3.
            return !limit.isNotFound() && !(limit > current);
        }
        
        public void useSkill()
        {
            // Example with limit 2, a reload timer and no secondary timer: current 1 becomes 2,
            // the limit is hit, the reload starts and current drops back to 0.
            current += 1;
            if (cooldownData != null)
            {
                cooldownData.cooldowning = true;
            }
            if (secondaryData != null)
            {
                secondaryData.cooldowning = true;
            }
            else if (this.checkLimit() && reloadingData != null)	//效果技能使用后重填弹药
            {
                reloadingData.cooldowning = true;
                current = 0;
            }
        }
        
        public void useSecondary()
        {
            if (secondaryData == null)
            {
                return;
            }
            // Stops the secondary timer and counts one secondary use; the reload check matches
            // useSkill but also clears currentSecondary.
            secondaryData.cooldowning = false;
            currentSecondary += 1;
            if (this.checkLimit() && reloadingData != null)	//效果技能使用后重填弹药
            {
                reloadingData.cooldowning = true;
                current = 0;
                currentSecondary = 0;
            }
        }
    }
}
