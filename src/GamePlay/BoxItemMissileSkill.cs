/*
 * Fires a series of bullets down from the top edge of the battle area at a fixed interval during
 * the skill's stay phase, then marks the skill Over. initialize works out the interval and the
 * shot count from config. startWithUnit hooks createBullet to the delay object's tick and stop
 * unhooks it. updateSkillStay advances the delay object, and that is what drives each shot.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay {
    public class BoxItemMissileSkill : BoxItemSkill {

        private DelayObject _stayTimeObj;
        private int _count;
        private int _currentCount;

        public override void initialize(Dictionary<string, object> parameters) {
            base.initialize(parameters);
            _stayTimeObj = new DelayObject();
            _stayTimeObj.delay = _config.floatValue("cooldown");
            // The shot count is the stay time divided by the cooldown, rounded up. For example,
            // stayTime 5 and cooldown 2 give ceil(2.5) = 3 shots.
            _count = Mathf.CeilToInt(_config.floatValue("stayTime") / _stayTimeObj.delay);
        }
        public override void startWithUnit(Unit unit) {
            base.startWithUnit(unit);
            _stayTimeObj.onUpdateCall += createBullet;
        }
        public override void stop() {
            _stayTimeObj.onUpdateCall -= createBullet;
            base.stop();
        }
        protected override void updateSkillStay(float dt) {
            base.updateSkillStay(dt);
            _stayTimeObj.update(dt);
        }
        private void createBullet() {
            var x = _config.listValue("x");
            // Horizontal offsets cycle through the "x" list as fractions of the box width. With a
            // three-entry list, the fourth shot reuses the first offset.
            var offsetX = x.floatValue(_currentCount % x.Count);
            var battleRect = battleData.spaceBox;
            var point = new Vector3(battleRect.x + battleRect.width * offsetX, battleRect.y + battleRect.height);
            // config names the same dictionary as _config, so the keys below are written into the
            // skill's own config and overwritten on every shot.
            var config = _config;
            config["point"] = point;
            config["sourceUnit"] = unit;
            config["skillId"] = skillId;
            config["targetRadian"] = DictionaryConvert.floatValue(_config, "angle").toRadian();
            unitMgr.createUnit(UnitGroup.Bullet, "HeroBuffSkill7Bullet", config);
            _currentCount++;
            // The status is re-evaluated after each shot: Over once _count bullets exist,
            // otherwise back to Stay.
            if (_currentCount >= _count) {
                skillStatus = BoxItemSkillStatus.Over;
            } else {
                skillStatus = BoxItemSkillStatus.Stay;
            }
        }
    }
}
