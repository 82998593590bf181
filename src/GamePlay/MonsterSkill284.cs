/*
 * Fires a marmot bullet volley at the current enemy and waits until every bullet is gone before
 * the next volley can start. The status setter starts a volley by resetting the count, playing the
 * track and choosing a sound, and returns the monster to following at Over. updateEffect spaces
 * bullets by _interval, ends the volley after the track's length, prunes bullets marked
 * deleteLater, and restarts Attack once the list has been empty for _cooldown. The live bullet
 * list also drives, through enableMonsterBoxCount and disableMonsterBox, whether the monster skill
 * box item is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
    public class MonsterSkill284 :  MonsterToHeroSkill {

        public MonsterSkill284() : base() {
        }
        public static string MonsterSkill284MarmotBullet = "MonsterSkill284MarmotBullet";

        private float _currentDelay;
        private float _delay;

        private float _attackDelay;
        private float _cooldown;

        private float _currentInterval;
        private float _interval;

        private int _currentCount;
        private int _count;

        /// <summary>
        /// Live bullets of this skill; startWithUnit hands this list to the unit under the
        /// MonsterSkill284MarmotBullet key.
        /// </summary>
        private ExtendList<Bullet> _bullets;

        private MonsterSkill284Status _status;
	    private MonsterSkill284Status status {
	        get {
	            return _status;
	        }
	        set {
	            if(_status == value) {
	                return;
	            }
	            _status = value;
	            _currentDelay = 0;

	            Monster monster = (Monster)unit;
	            if(_status == MonsterSkill284Status.Attack) {
	                _currentCount = 0;
	                // Starting the interval at its full value lets the first bullet fire on the
	                // first Attack update.
	                _currentInterval = _interval;
        	        // The volley lasts as long as the value setTrack returns for PetSkill1.
        	        _delay = monster.setTrack(MonsterTrack.PetSkill1);
	                if (_count > 1) {
	                    soundManager.addSound("MonsterCounterMarmotShoot");
	                } else {
	                    soundManager.addSound("MonsterCounterMarmotOneShoot");
	                }
	            }else if(_status == MonsterSkill284Status.Over) {
	                monster.track = MonsterTrack.PetFollow;
	            }
	        }
	    }

        private bool _disableMonsterBox;
	    private bool disableMonsterBox {
	        get {
	            return _disableMonsterBox;
	        }
	        set {
	            // Only real changes reach the skill box, so repeated writes send no update.
	            if(_disableMonsterBox == value) {
	                return;
	            }
	            _disableMonsterBox = value;
	            if(_disableMonsterBox) {
	                skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem);
	            }else{
	                skillBox.updateSkillBoxOption(SkillBoxOption.EnableItem);
	            }
	        }
	    }

        private int _enableMonsterBoxCount;
	    /// <summary>
	    /// Counts live bullets. A positive count enables the monster skill box, and zero disables
	    /// it.
	    /// </summary>
	    private int enableMonsterBoxCount {
	        get {
	            return _enableMonsterBoxCount;
	        }
	        set {
	            if(_enableMonsterBoxCount == value) {
	                return;
	            }
	            _enableMonsterBoxCount = value;
	            // Any count of zero or below takes the disabling branch.
	            if(_enableMonsterBoxCount > 0) {
	                disableMonsterBox = false;
	            }else{
	                disableMonsterBox = true;
	            }
	        }
	    }

	    public override void initialize(Dictionary<string, object> parameters) {
	        base.initialize(parameters);
	        _interval = DictionaryConvert.floatValue(parameters, "interval");
		    _cooldown = DictionaryConvert.floatValue(parameters, "cooldown");
            // count defaults to 1 when the parameter is missing.
            _count = DictionaryConvert.intValue(parameters, "count", 1);
		    _bullets = new ExtendList<Bullet>();
	    }

        public override void startWithUnit(Unit unit) {
            base.startWithUnit(unit);
            this.unit.setOtherInfo(MonsterSkill284MarmotBullet, _bullets);
            // No bullets exist yet, so the box starts disabled.
            disableMonsterBox = true;
        }

        public override void stop() {
            _bullets.Clear();
            // Writing the field instead of the property skips the setter that would disable the
            // box, so stop leaves it enabled.
            _enableMonsterBoxCount = 0;
            disableMonsterBox = false;
            base.stop();
        }

	    protected override void updateEffect(float dt) {
            base.updateEffect(dt);
            if(_status == MonsterSkill284Status.Attack) {
                // A volley fires at most _count bullets, one each time _currentInterval reaches
                // _interval, and createBullet resets the interval. Example: interval 0.2 and count
                // 3 fire on the first update, then about 0.2 s and 0.4 s later.
                if(_currentCount < _count) {
	                _currentInterval += dt;
		            if(_currentInterval >= _interval) {
	                    createBullet();
	                }
                }
	            _currentDelay += dt;
	            if(_currentDelay >= _delay) {
	                status = MonsterSkill284Status.Over;
	            }
	        }

	        // Bullets marked deleteLater are dropped through removeBombBullet, which also lowers
	        // the live count.
	        bool hasChange = false;
	        foreach(Bullet bullet in _bullets.ToArray) {
	            if(bullet.deleteLater) {
	                removeBombBullet(bullet);
	                hasChange = true;
	            }
	        }
	        if(hasChange) {
	            _bullets.RemoveAll(x => x.deleteLater);
	        }

	        // The cooldown counts only while no bullet is alive, and createBullet resets it. With
	        // cooldown 2, the next volley starts 2 s after the last bullet is gone. Setting Attack
	        // while already in Attack is ignored by the setter.
	        if(_bullets.Count == 0) {
	            _attackDelay += dt;
	            if(_attackDelay >= _cooldown) {
	                status = MonsterSkill284Status.Attack;
	            }
	        }
	    }

	    protected override void playAnimateAction() {
	        // There is no cast animation; the base flow moves straight to Effect.
	        _effectDelay = 0;
	        skillStatus = MonsterToHeroSkillStatus.Effect;
	    }

        protected override void playEffectAction() {
            // _skillDelay is the effectTime under the config's "stop" entry.
            _skillDelay = DictionaryConvert.floatValue(DictionaryConvert.dictionaryValue(_config, "stop"), "effectTime");
            status = MonsterSkill284Status.Attack;
        }

        private void addBombBullet(Bullet bullet) {
            _bullets.Add(bullet);
            enableMonsterBoxCount++;
        }
	    private void removeBombBullet(Bullet bullet) {
	        int index = _bullets.IndexOf(bullet);
	        // A bullet that is not in the list changes nothing, so the count drops once per
	        // bullet.
	        if(index.isNotFound()) {
	            return;
	        }
	        _bullets.RemoveAt(index);
	        enableMonsterBoxCount--;
	    }

	    private void createBullet() {
	        _attackDelay = 0;
	        _currentInterval = 0;
	        Monster monster = (Monster) unit;
	        Vector3 point = monster.sa.getBonePosition(monster.baseNode, "shoot");
	        createGunFire(point);
		    Dictionary<string, object> bulletObj = DictionaryConvert.copy(_config);
            bulletObj["point"] = point;
            bulletObj["sourceUnit"] = unit;
            bulletObj["skillId"] = skillId;
            // targetUnit is set only when the monster has a current enemy.
            Unit currentEnemy = monster.getCurrentEnemy();
            if(currentEnemy != null) {
                bulletObj["targetUnit"] = currentEnemy;
            }
            bulletObj["spineKey"] = "eft_ammo_114";
            bulletObj["track"] = "ammo1";
            bulletObj["loop"] = true;
            bulletObj["deleteAnimate"] = "eft_impact_50.impact1";
            Bullet bullet = unitMgr.createUnit(UnitGroup.Bullet, "MonsterMarmotBullet", bulletObj) as Bullet;
            addBombBullet(bullet);
            _currentCount++;
        }
	    private void createGunFire(Vector3 point) {
		    Spine.Unity.SkeletonAnimation node = cacheMgr.getSkeletonAnimationForKey("eft_smoke_24");
	        // The smoke sits one z step above the unit and removes itself after its "smoke1"
	        // animation.
	        unit.node.parent.addChild(node, unit.node.zOrder + 1);
		    node.position = point;
	        node.runRemoveActionByAnimation("smoke1");
	    }
    }
}
