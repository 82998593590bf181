/*
 * A box item shield. After the shared prepare phase it makes a Ship or Hero unit ignore hurt and
 * shows an "eft_buffcard_1" effect that follows the unit. It ends when the configured stay time
 * runs out or the unit has ignored "count" hits. In the last second it switches the effect to a
 * looping warning animation once. On ending it plays "disappear" and restores normal damage.
 */
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
    public class BoxItemShieldSkill : BoxItemSkill {
	    private float _currentDelay;
	    private float _delay;
	    private int _count;
	    private SkeletonAnimation _effectSa;
	    private bool _needWarning;
	
	    public BoxItemShieldSkill() {
		    
	    }
	    
	    public override void startWithUnit(Unit unit) {
		    base.startWithUnit(unit);
		    _count = DictionaryConvert.intValue(_config, "count", 0);
	    }

	    public override void update(float dt) {
		    base.update(dt);
		    if (_effectSa) {
			    _effectSa.position = unit.position;
		    }
	    }

	    protected override void updateSkillStay(float dt) {
		    base.updateSkillStay(dt);
		    _currentDelay += dt;
		    // ignoreHurtCount is zeroed on entering Stay, so with count 3 the shield ends after
		    // the third ignored hit. A count of 0 ends it on the first stay update.
		    if (_currentDelay >= _delay || unit.otherData.ignoreHurtCount >= _count) {
			    skillStatus = BoxItemSkillStatus.Over;
		    }
		    
		    if (!_needWarning) return;
		    // With stayTime 5, the warning starts once 4 seconds have passed; clearing
		    // _needWarning makes it play only once.
		    if (_delay - _currentDelay > 1f) return;
		    
		    _needWarning = false;
		    _effectSa.setAnimationForTrack(0, "warning", true, 0f);
	    }
	    
	    protected override void playSkillStayAction() {
		    base.playSkillStayAction();
		    _currentDelay = 0;
		    _delay = DictionaryConvert.floatValue(_config, "stayTime", 0);
		    
		    if (unit.group == UnitGroup.Ship) {
			    Ship ship = (Ship)unit;
			    ship.ignoreHurtObject.result = true;
		    } else if (unit.group == UnitGroup.Hero) {
			    Hero ship = (Hero)unit;
			    ship.ignoreHurtObject.result = true;
		    }

		    unit.otherData.ignoreHurtCount = 0;
		    
		    _effectSa = cacheMgr.getSkeletonAnimationForKey("eft_buffcard_1", false);
		    unit.parent.addChild(_effectSa, unit.zOrder);
		    _effectSa.position = unit.position;
		    _effectSa.runSeriesAnimation("appear", "hold");
		    
		    _needWarning = true;
	    }

	    protected override void playSkillOverAction() {
		    var track = _effectSa.setAnimationForTrack(0, "disappear", false, 0f);
		    
		    // A unit already waiting for deletion is left ignoring hurt.
		    if (!unit.waitingDelete) {
			    if (unit.group == UnitGroup.Ship) {
				    Ship ship = (Ship)unit;
				    ship.ignoreHurtObject.result = false;
			    } else if (unit.group == UnitGroup.Hero) {
				    Hero ship = (Hero)unit;
				    ship.ignoreHurtObject.result = false;
			    }
		    }
		    
		    
		    base.playSkillOverAction();
	    }
	    
	    public override void stop() {
			_effectSa.removeFromParent();
			base.stop();
	    }
    }
}
