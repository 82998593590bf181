
/*
 * A three-phase state machine for box item skills: Prepare, then Stay, then Over. Assigning
 * skillStatus runs that phase's entry action, and update calls the matching per-frame handler, so
 * subclasses override those hooks and call base. Prepare lasts the config's prepareTime (default
 * 0, so Stay begins on the first update). Over marks the skill finished.
 */
namespace GamePlay {
	public class BoxItemSkill : ShipGroupSkill {
		float _currentPrepareTime;
		float _prepareTime;
		protected BoxItemSkillStatus _skillStatus;

		public BoxItemSkill() {
			
		}

		protected virtual BoxItemSkillStatus skillStatus {
			get {
				return _skillStatus;
			}
			// There is no early return for an unchanged value, so reassigning the same status
			// reruns its entry action.
			set {
				_skillStatus = value;
				if (_skillStatus == BoxItemSkillStatus.Prepare) {
					playSkillPrepareAction();
				} else if (_skillStatus == BoxItemSkillStatus.Stay) {
					playSkillStayAction();
				} else if (_skillStatus == BoxItemSkillStatus.Over) {
					playSkillOverAction();
				}
			}
		}	
		
		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
			skillStatus = BoxItemSkillStatus.Prepare;
		}

		public override void update(float dt) {
			base.update(dt);
			if (_skillStatus == BoxItemSkillStatus.Prepare) {
				updateSkillPrepare(dt);
			} else if (_skillStatus == BoxItemSkillStatus.Stay) {
				updateSkillStay(dt);
			} else if (_skillStatus == BoxItemSkillStatus.Over) {
				updateSkillOver(dt);
			}
		}
		
		protected virtual bool checkSkillPrepare() {
			return _currentPrepareTime >= _prepareTime;
		}
		
		protected virtual void updateSkillPrepare(float dt) {
			_currentPrepareTime += dt;
			if (checkSkillPrepare()) {
				skillStatus = BoxItemSkillStatus.Stay;
			}
		}

		protected virtual void updateSkillStay(float dt) {
			
		}

		protected virtual void updateSkillOver(float dt) {
			
		}
		
		protected virtual void playSkillPrepareAction() {
			_currentPrepareTime = 0f;
			_prepareTime = DictionaryConvert.floatValue(_config, "prepareTime", 0f);
		}

		protected virtual void playSkillStayAction() {
			
		}

		protected virtual void playSkillOverAction() {
			_normalOver = true;
		}
	}
}
