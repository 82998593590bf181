/*
 * Damage over time on a unit. Every damageDelay seconds it hurts the unit with a SkillStateHurt
 * BattleHurtObj from the source unit, without animation and carrying the "number" config. This
 * continues until less than one interval of effectTime is left. Parameters come from initialize
 * and again from resetElapsed. Whenever they arrive with a unit attached, the "dotBuffEffect"
 * display under the DotDisplay tag is replaced.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
    public class Dot : SkillInterval {
	    private float _damageDelay;
	    private float _effectTime;
	    private bool _normalOver;
	    private Unit _sourceUnit;
	    private Dictionary<string, object> _numberConfig;

	    public Dot() {
		    
	    }
	    
	    public override void initialize(Dictionary<string, object> parameters) {
		    base.initialize(parameters);
		    
		    updateParams(parameters);
		    
		    _normalOver = false;
	    }
	    
	    public override void startWithUnit(Unit unit) {
		    base.startWithUnit(unit);
		    if (this.unit.group == UnitGroup.Boss) {
			    Boss boss = (Boss)this.unit;
			    BossType type = boss.getBasicType();
			    var result = true;
			    // Minion and EliteMinion bosses get no dot icon. Other units get it from updateParams
			    // only when parameters are reset.
			    if (type == BossType.Minion || type == BossType.EliteMinion) {
				    result = false;
			    }

			    if (result) {
			    
					var skillValue = new Dictionary<string, object>();
					skillValue["tag"] = CommonDefine.DotDisplay;
					var effect = new Dictionary<string, object>() {
						{ "key", "dotBuffEffect" }
					};
                    var effects = new List<object>() { effect };
					var effectConfig = new Dictionary<string, object>() {
						{ "effects", effects }
					};
					skillValue["effectConfig"] = new List<object>() { effectConfig };
					// The display's duration is the whole remaining effect time.
					skillValue["duration"] = _effectTime;
					this.unit.triggerSkillEffectDisplay(skillValue);
			    }

		    }
	    }

	    public override void update(float dt) {
		    base.update (dt);
		    // _elapsed is reset after each hit, so hits fall every damageDelay seconds.
		    if (_elapsed < _damageDelay) return;

		    _elapsed = 0f;
		    // Each hit uses up one interval of the remaining effect time.
		    _effectTime -= _damageDelay;
		    
		    var hurtObj = new BattleHurtObj(_sourceUnit, unit, 0f);
		    hurtObj.type = UnitHurtType.SkillStateHurt;
		    hurtObj.ignoreCheck = true;
		    hurtObj.numberConfig = _numberConfig;
		    hurtObj.hasAnimate = false;
		    unit.hurtWithObj(hurtObj);
		    // With effectTime 3 and damageDelay 1, the hits leave 2, 1 and 0. The ratio drops
		    // below 1 only after the third, so three hits land.
		    float tmp = _effectTime / _damageDelay;
		    if (tmp < 1f) {
			    _normalOver = true;
		    }
	    }
	    
	    public override void stop() {
		    base.stop();
	    }

	    public override void resetElapsed(Dictionary<string, object> parameters) {
		    base.resetElapsed(parameters);
		    updateParams(parameters);
	    }
	    
	    private void updateParams(Dictionary<string, object> parameters) {
		    _damageDelay = DictionaryConvert.floatValue(parameters, "damageDelay", 1f);
		    _effectTime = DictionaryConvert.floatValue(parameters, "effectTime", 0f);
		    _sourceUnit = parameters["sourceUnit"] as Unit;
		    _numberConfig = DictionaryConvert.dictionaryValue(parameters, "number");
		    // Starting _elapsed at damageDelay makes the first hit due without waiting a full
		    // interval.
		    _elapsed = _damageDelay;
		    if (unit == null) return;
		    
		    // Removing the tagged display first keeps refreshed dots from stacking icons.
		    unit.removeSkillByTag(CommonDefine.DotDisplay);

		    var skillValue = new Dictionary<string, object>();
		    skillValue["tag"] = CommonDefine.DotDisplay;
		    var effect = new Dictionary<string, object>() {
			    { "key", "dotBuffEffect" }
		    };

            var effects = new List<object>() { effect };
		    var effectConfig = new Dictionary<string, object>() {
			    { "effects", effects }
		    };
		    skillValue["effectConfig"] = new List<object>() { effectConfig };
		    skillValue["duration"] = _effectTime;
		    unit.triggerSkillEffectDisplay(skillValue);
	    }
	    
	    public override bool isDone() {
		    return _normalOver;
	    }
    }
}
