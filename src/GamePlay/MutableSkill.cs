/*
 * Runs one step of a chained skill. Its triggers decide when it fires, its stops decide when
 * triggers are cleared, and MutableSkillData counts uses against a limit and cooldowns. When it
 * fires it hands a copy of its config to the unit's triggerGroupSkill, unless the next step
 * replaces it. Trigger and stop lists come from a shared pool and go back in stop, after which the
 * object must not be used. unit must be set before loadConfig, and skillName and previousSkill
 * after it.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

namespace GamePlay
{
    public class MutableSkill: SkillStopDelegate, SkillTriggerDelegate
	{
		/// <summary>
		/// Units post this notice to reset triggers; a step reacts only when the message's skillId
		/// matches its own.
		/// </summary>
		public static string SkillResetTriggerNotification = "SkillResetTriggerNotification";

		protected ExtendList<SkillTrigger> _triggers;
		protected ExtendList<SkillStop> _stops;
		protected float _elapsed;
		protected bool _triggered;

        private BattleUnit _unit;
        public Dictionary<string, object> config;
        public MutableSkill nextSkill;
        public int skillId;
        public int sourceId;
        public string className;
        private string _skillName;
        public bool replacePrevious;
        public bool disableTrigger;
        private MutableSkill _previousSkill;
        public MutableSkillData skillData;
		
        public MutableSkill ()
        {
            _triggers = SingletonData<DataUtils>.Instance.popSkillTrigger();
            _stops = SingletonData<DataUtils>.Instance.popSkillStop();
            // Default group skill class, replaced by a className entry in the config.
            className = "GroupSkill";
			_elapsed = 0;
            replacePrevious = false;
			_triggered = false;
        }
        
        public BattleUnit unit {
            get
			{
				return _unit;
			}
			set
			{
                
                // The notice registration on the old unit is dropped before registering on the new
                // one, so a step listens on one unit at a time; its triggers and stops follow the
                // same unit.
                if (_unit != null)
                {
                    _unit.noticeCenter.RemoveRegister(SkillResetTriggerNotification, this, null);
                    foreach (SkillTrigger trigger in _triggers.ToArray)
                    {
                        trigger.unit = null;
                    }
                    foreach (SkillStop ss in _stops.ToArray)
                    {
                        ss.unit = null;
                    }
                }
                _unit = value;
                if (_unit != null)
                {
                    _unit.noticeCenter.Register(SkillResetTriggerNotification, this, (msg) => { 
                        resetTriggerByNotice(msg);
                    });
                    foreach (SkillTrigger trigger in _triggers.ToArray)
                    {
                        trigger.unit = _unit;
                    }
                    foreach (SkillStop ss in _stops.ToArray)
                    {
                        ss.unit = _unit;
                    }
                }
			}
        }
        
        public MutableSkill previousSkill {
			get {
				return _previousSkill;
            }
            set
            {
                _previousSkill = value;
                // The previous step's skillId goes into every OnAttackTrigger; a null previous
                // leaves the triggers unchanged.
                MutableSkill prev = this.previousSkill;
                if (prev == null)
                {
                    return;
                }
                foreach (SkillTrigger trigger in _triggers.ToArray)
                {
                    if (trigger is OnAttackTrigger)
                    {
                        OnAttackTrigger oaTrigger = trigger as OnAttackTrigger;
                        oaTrigger.previousSkillId = prev.skillId;
                    }
                }
            }			
		}

        public string skillName {
			get {
				return _skillName;
			}
            set
            {
                _skillName = value;
                // Only IntervalTrigger entries present at this moment receive the name, so this
                // must follow loadConfig.
                foreach (SkillTrigger trigger in _triggers.ToArray)
                {
                    if (trigger is IntervalTrigger)
                    {
                        IntervalTrigger itrigger = trigger as IntervalTrigger;
                        itrigger.skillName = this.skillName;
                    }
                }
            }
		}
		
		public bool canTrigger {
			get {
                // A step without triggers is always ready. Every trigger gets checkTrigger before
                // any is read, so each one is evaluated even when an earlier one fails.
                if (this._triggers.Count == 0)
				{
					return true;
				}
                foreach (SkillTrigger trigger in this._triggers.ToArray)
                {
                    trigger.checkTrigger();
                }
				bool canTrigger = true;
                foreach (SkillTrigger trigger in this._triggers.ToArray)
                {
					if (!trigger.triggered)
					{
						canTrigger = false;
						break;
					}
                }
                return canTrigger;
			}
		}
		
		public void update(float dt)
		{
            foreach (SkillTrigger trigger in this._triggers.ToArray)
			{
                trigger.update(dt);
            }
            // skillData must exist here; loadConfig makes one if none was assigned.
            this.skillData.update(dt);
		}

        private void resetTriggerByNotice(NotificationMessage msg)
        {
            // Reads skillId from the message source, defaulting to 0, and resets only when it
            // equals this step's skillId.
            Dictionary<string, object> source = msg.Source.toDictionary(null);
            int skillId = source.intValue("skillId", 0);
            if (this.skillId == skillId)
            {
                resetTrigger();
            }
        }
		
        public void loadConfig (object config)
        {
            this.config = config.toDictionary(null);
            Dictionary<string, object> triggerConfig = this.config.dictionaryValue("trigger", null);
            List<object> conditions = triggerConfig.listValue("condition", null);
            if (triggerConfig != null && conditions != null)
            {
                foreach (string condition in conditions)
                {
                    // This condition marks the step as replacing its previous one and, like every
                    // condition, also adds a trigger from SkillTrigger.getSkillTrigger.
                    if (condition == SkillTrigger.ConditionReplacePrevious)
                    {
                        replacePrevious = true;
                    }
                    SkillTrigger trigger = SkillTrigger.getSkillTrigger(condition);
                    trigger.listener = this;
                    trigger.unit = unit;
                    // Every trigger receives the whole trigger section, not just its own
                    // condition.
                    trigger.loadConfig(triggerConfig);
                    _triggers.Add(trigger);
                }
            }

            Dictionary<string, object> stopConfig = this.config.dictionaryValue("stop", null);
            List<object> stopConditions = stopConfig.listValue("condition", null);
            if (stopConfig != null && stopConditions != null)
            {
                foreach (string condition in stopConditions)
                {
                    SkillStop ss = SkillStop.getSkillStop(condition);
                    ss.listener = this;
                    // The unit is set before loadConfig, as for the triggers above, since a stop
                    // registers its notice on the unit there.
                    ss.unit = unit;
                    ss.loadConfig(stopConfig);
                    _stops.Add(ss);
                }
            }

            object _className;
            if (this.config.TryGetValue("className", out _className))
            {
                className = _className.toString(null);
            }

            // Runs last so that a skillData assigned before loadConfig is kept; a new one is built
            // only when none exists.
            loadTriggerLimit();
        }

        private void loadTriggerLimit()
        {
            if (skillData != null)
            {
                return;
            }

            skillData = new MutableSkillData();
            skillData.loadData(this.config);
        }
		
		private void resetStop()
		{
            foreach (SkillStop trigger in _stops.ToArray)
			{
                trigger.resetStop();
            }
		}
		
		public void resetTrigger()
		{
            foreach (SkillTrigger trigger in _triggers.ToArray)
			{
                trigger.resetTrigger();
            }
			_triggered = false;
		}
		
		private void resetWhenFail()
		{
            foreach (SkillTrigger trigger in _triggers.ToArray)
			{
                if (trigger.resetWhenFail)
				{
                    trigger.resetTrigger();
                }
            }
			_triggered = false;
		}
		
		public bool skillTriggered()
		{
            // Once the use limit is reached the step reports false and leaves its triggers as they
            // are.
            if (skillData.checkLimit())
			{
				return false;
			}
			
			bool triggered = true;
			foreach (SkillTrigger trigger in _triggers.ToArray)
			{
				if (!trigger.triggered)
				{
					triggered = false;
					break;
				}
			}
			
			if (triggered)
			{
				// With triggering disabled, met conditions only clear the triggers, yet the method
				// still returns true.
				if (disableTrigger)
				{
					resetTrigger();
				}
				else
				{
					triggerSkill();
				}
			}
			else
            {
                // On a miss only triggers flagged resetWhenFail restart.
                resetWhenFail();
            }
            
            return triggered;
		}
		
		private void previousEffect()
		{
			foreach (SkillTrigger trigger in _triggers.ToArray)
            {
				if (trigger is ReplacePreviousTrigger)
				{
					ReplacePreviousTrigger rpTrigger = (ReplacePreviousTrigger)trigger;
					rpTrigger.previousEffect = true;
				}
			}
		}
		
		private void previousTrigger()
		{
			foreach (SkillTrigger trigger in _triggers.ToArray)
			{
				if (trigger is PreviousTriggerTrigger)
	            {
					PreviousTriggerTrigger rpTrigger = (PreviousTriggerTrigger)trigger;
					rpTrigger.previousTrigger = true;
				}
			}
		}

		public void triggerSkill()
		{
			bool hasTrigger = false;
            // When the next step replaces this one, it is marked so its ReplacePreviousTrigger can
            // pass and is then asked to fire. If it fires, this step's own group skill is skipped;
            // the next step may chain the same way to its own next.
            if (nextSkill != null && nextSkill.replacePrevious)
			{
				nextSkill.previousEffect();
				hasTrigger = nextSkill.skillTriggered();
			}

			if (!hasTrigger)
			{
                // The config is copied so adding skillId and skillData leaves this.config
                // unchanged.
                Dictionary<string, object> skillConfig = DictionaryConvert.copy(this.config);
                skillConfig["skillId"] = skillId;
                if (skillData != null)
                {
                    skillConfig["skillData"] = skillData;
                }
				unit.triggerGroupSkill(className, skillConfig);
				_triggered = true;
                // Checks the stops right after firing.
                skillStopped();
            }
			
			// Runs whether this step or the next one fired. It then tells the next step that this
			// one triggered and counts a use, which can start a cooldown or a reload.
			resetTrigger();
            if (nextSkill != null)
			{
				nextSkill.previousTrigger();
			}
            
            skillData.useSkill();
		}
		
		public void skillStopped()
		{
			bool stop = false;
            // Any single stopped stop is enough to clear triggers and stops.
            foreach (SkillStop ss in _stops.ToArray)
			{
                if (ss.stopped)
				{
					stop = true;
					break;
				}
            }
			
			if (stop)
			{
				resetTrigger();
				resetStop();
			}
		}
		
		public void stop()
		{
            foreach (SkillTrigger trigger in _triggers.ToArray)
			{
                trigger.stop();
            }
            foreach (SkillStop trigger in _stops.ToArray)
			{
				trigger._stop();
            }

            // Clearing unit also drops the notice registration; the pooled lists are returned and
            // nulled, so no other method may run afterwards.
            unit = null;
            previousSkill = null;
            nextSkill = null;
            SingletonData<DataUtils>.Instance.pushSkillTrigger(_triggers, true);
            _triggers = null;
            SingletonData<DataUtils>.Instance.pushSkillStop(_stops, true);
            _stops = null;
        }
	}
}
