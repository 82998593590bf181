/*
 * Fires repeated waves of straight bullets, one bullet per configured angle, in cycles that each
 * last _delay. playEffectAction sets the cycle length and rounds the skill length up to whole
 * cycles. updateEffect then waits _attackDelay in Prepare and fires up to _wave waves in Attack.
 * At Over the setter resets the counters and returns to Prepare at once, so cycles repeat until
 * the skill ends.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
    public class MonsterSkill286 :  MonsterToHeroSkill {

        public MonsterSkill286() : base() {
        }

        private float _currentDelay;
        private float _delay;

        private float _attackDelay;

        private float _currentInterval;
        private float _interval;

        private int _currentWave;
        private int _wave;

        private MonsterSkill286Status _status;
	    private MonsterSkill286Status status {
	        get {
	            return _status;
	        }
	        set {
	            if(_status == value) {
	                return;
	            }
	            _status = value;
	            if(_status == MonsterSkill286Status.Over) {
	                // _currentDelay is reset only here, not on the step from Prepare to Attack, so
	                // the wait and the attack share one timer and a whole cycle lasts _delay.
	                _currentDelay = 0;
	                _currentWave = 0;
	                status = MonsterSkill286Status.Prepare;
	            }
	        }
	    }

	    public override void initialize(Dictionary<string, object> parameters) {
	        base.initialize(parameters);
	        _interval = DictionaryConvert.floatValue(parameters, "interval");
	        // Starting at the full interval makes the first wave fire on the first Attack update.
	        // createBullets then leaves it at 0, so later cycles wait one interval before their
	        // first wave.
	        _currentInterval = _interval;
            _wave = DictionaryConvert.intValue(parameters, "wave");
	    }

	    protected override void playAnimateAction() {
	        _effectDelay = 0;
	        skillStatus = MonsterToHeroSkillStatus.Effect;
	    }

        protected override void playEffectAction() {
            Monster monster = (Monster) unit;
	        _delay = monster.setTrack(MonsterTrack.PetSkill1);
	        // A cycle lasts at least the value setTrack returns for PetSkill1 and at least the
	        // config's cooldown.
	        _delay = Mathf.Max(_delay, DictionaryConvert.floatValue(_config, "cooldown"));
	        _attackDelay = 0.5f;
		    _skillDelay = DictionaryConvert.floatValue(DictionaryConvert.dictionaryValue(_config, "stop"), "effectTime");
		    // Rounds the skill length up to whole cycles: effectTime 5 with _delay 2 gives
		    // ceil(2.5) × 2 = 6, which is three full cycles.
		    _skillDelay = Mathf.Ceil(_skillDelay / _delay) * _delay;
            status = MonsterSkill286Status.Prepare;
        }

	    protected override void updateEffect(float dt) {
            base.updateEffect(dt);
            if(_status == MonsterSkill286Status.Prepare) {
	            _currentDelay += dt;
	            if(_currentDelay >= _attackDelay) {
	                status = MonsterSkill286Status.Attack;
	            }
	        }else if(_status == MonsterSkill286Status.Attack) {
	            _currentDelay += dt;
	            updateAttack(dt);
	            if(_currentDelay >= _delay) {
	                status = MonsterSkill286Status.Over;
	            }
	        }
	    }

	    private void updateAttack(float dt) {
	        if(_currentWave < _wave) {
	            _currentInterval += dt;
		        if(_currentInterval >= _interval) {
	                createBullets();
	            }
	        }
	    }

	    private void createBullets() {
		    List<object> angleList = DictionaryConvert.listValue(_config, "angle");
		    // Creates one bullet per entry in the config's angle list, each angle converted to
		    // radians, and plays one sound per wave.
		    for(int i = 0; i < angleList.Count; i++) {
		        createBullet(FloatConvert.toRadian(angleList[i].toFloat()));
		    }
		    soundManager.addSound("MonsterCounterSonicShoot");
		    _currentInterval = 0;
		    _currentWave++;
	    }

	    private void createBullet(float angle) {
	        Monster monster = (Monster) unit;
	        Vector3 point = monster.sa.getBonePosition(monster.baseNode, "shoot1");
		    Dictionary<string, object> bulletObj = DictionaryConvert.copy(_config);
            bulletObj["point"] = point;
            bulletObj["sourceUnit"] = unit;
            bulletObj["skillId"] = skillId;
            bulletObj["spineKey"] = "eft_ammo_120";
            bulletObj["track"] = "ammo1";
            bulletObj["loop"] = true;
            bulletObj["targetRadian"] = angle;
            bulletObj["deleteAnimate"] = "eft_impact_52.impact1";
            bulletObj["needUpdateFixture"] = true;
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", bulletObj);
        }
    }
}
