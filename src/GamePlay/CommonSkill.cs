/*
 * Groups the chained MutableSkill steps built from one skill config and passes unit,
 * trigger-disable, update and stop calls on to every step. loadConfig builds the steps in config
 * order and links each to its neighbours through previousSkill and nextSkill. triggerInitSkills
 * fires the ready steps only once. stop must come last, since it hands the pooled step list back
 * and nulls it.
 */
using System.Collections.Generic;

namespace GamePlay
{
	public class CommonSkill
	{
		public int sourceId;
		public string skillName;
		
		private bool _firstTrigger;
		protected ExtendList<MutableSkill> _mutableSkills;
		private bool _disableTrigger;
		private BattleUnit _unit;
		
		public CommonSkill ()
		{
			// The step list comes from a shared pool and goes back to it in stop, so it must not
			// be used after stop.
			_mutableSkills = SingletonData<DataUtils>.Instance.popMutableSkill();
		}
		
		public BattleUnit unit {
			get {
				return _unit;
			}
			// Setting null first makes every step drop its hold on the old unit before it is bound
			// to the new one.
			set {
                foreach (MutableSkill skill in this._mutableSkills.ToArray)
                {
                    skill.unit = null;
                }
				_unit = value;
                foreach (MutableSkill skill in this._mutableSkills.ToArray)
                {
                    skill.unit = value;
                }
			}
		}
		
		public bool disableTrigger {
			get {
				return _disableTrigger;
			}
			set {
				if (_disableTrigger == value)
				{
					return;
				}
				
				_disableTrigger = value;
				
				foreach (MutableSkill skill in _mutableSkills.ToArray)
				{
					skill.disableTrigger = _disableTrigger;
				}
			}
		}
		
		public void loadConfig (UnitSkillConfigObject config)
		{
			List<object> additions = config.parameters;
			MutableSkill previous = null;
			for (int i = 0; i < additions.Count; i++)
			{
				Dictionary<string, object> additionConfig = ObjectConvert.toDictionary(additions[i], null);
				
				MutableSkill ms = new MutableSkill();
				ms.unit = unit;
				ms.disableTrigger = disableTrigger;
				// Every step gets the battle's current sequence id; loadConfig needs unit set
				// beforehand, or this line throws.
				ms.skillId = unit.battleData.currentSeqId;
				if (config.data != null && config.data.Count > i)
				{
					ms.skillData = config.data[i];
				}
				ms.loadConfig(additionConfig);
				_mutableSkills.Add(ms);
				// These come after ms.loadConfig because the skillName and previousSkill setters
				// copy values into triggers that loadConfig creates. previousSkill also needs the
				// earlier step's skillId already set.
				ms.sourceId = sourceId;
				ms.skillName = skillName;
				ms.previousSkill = previous;
				if (previous != null)
				{
					previous.nextSkill = ms;
				}
				previous = ms;
			}
		}

        public void triggerInitSkills()
        {
            // Only the first call fires; later calls return at once.
            if (_firstTrigger)
            {
                return;
            }
            triggerCanTriggerSkills();
            _firstTrigger = true;
        }
		
		public void triggerCanTriggerSkills()
		{
			foreach (MutableSkill ms in _mutableSkills.ToArray)
			{
				if (ms.canTrigger)
				{
					ms.triggerSkill();
				}
				else
				{
					ms.resetTrigger();
				}
			}
		}
		
		public void update(float dt)
		{
			foreach (MutableSkill ms in _mutableSkills.ToArray)
			{
				ms.update(dt);
			}
		}
		
		public void stop()
		{
            foreach (MutableSkill ms in _mutableSkills.ToArray)
            {
                ms.stop();
            }

            unit = null;

            SingletonData<DataUtils>.Instance.pushMutableSkill(_mutableSkills, true);
            _mutableSkills = null;
		}
	}
}
