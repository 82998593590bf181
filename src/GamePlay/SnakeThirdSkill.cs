/*
 * Sends the snake boss along Bezier curves a configured number of times, starting at a random
 * curve and then cycling through the list. It fires burst bullets from the round object during
 * each pass. Each entry into Stay starts the next curve locus, places the body at its first point
 * and restarts the round object with the curve index. update advances the round object every
 * frame. Once the locus is over and the boss is outside the leave box, it either re-enters Stay
 * for the next pass or ends the skill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
    public class SnakeThirdSkill : SnakeSkill {
        private float _delay;
        private float _currentDelay;
        private int _currentCount;
        /// <summary>
        /// Passes to run, read from "count" with a default of 1; it need not match the number of
        /// curves.
        /// </summary>
        private int _count;
        private int _curveIndex;
        public SnakeThirdSkill() : base() {

        }

        private SnakeThirdSkillStatus _status;
        private SnakeThirdSkillStatus status {
            get {
                return _status;
            }
            set {
                _status = value;
                if (_status == SnakeThirdSkillStatus.Stay) {
                    var curves = _config["curve"].toList();
                    // Example: with 4 curves and a random start of 2, passes use curves 2, 3, 0,
                    // 1, 2 and so on.
                    if (_currentCount == 0) {
                        _curveIndex = IntConvert.toWDRandomIndex(curves.Count);
                    } else {
                        _curveIndex = (_curveIndex + 1) % curves.Count;
                    }
                    var curve = curves[_curveIndex % curves.Count].toList();
                    var parameters = new Dictionary<string, object>();
                    var cs = unit.getBezierCurveLocations(curve);
                    parameters["curve"] = cs;
                    parameters["needUpdateLinearVel"] = true;
                    unit.triggerFixNextFuncLocus(parameters, LocusType.Bezier, false, "Locus", false, true);

                    unit.setBodyPosition(cs[0].listValue<Vector3>("vs")[0]);
                    (unit as SnakeBoss).resetPosition();
                    // The round starts with the curve index rather than the pass number, so a
                    // given curve always passes the same index.
                    _roundObject.start(_curveIndex);
                }
            }
        }

        public override void initialize(Dictionary<string, object> parameters) {
            base.initialize(parameters);
            _currentCount = 0;
            _count = parameters.intValue("count", 1);
        }

        public override void startWithUnit(Unit unit) {
            base.startWithUnit(unit);
            status = SnakeThirdSkillStatus.Stay;
        }

        public override void update(float dt) {
            base.update(dt);
            // The round object is advanced whatever the status.
            _roundObject.update(dt);
            var boss = unit as Boss;
            if (_status == SnakeThirdSkillStatus.Stay) {
                var locusOver = boss.otherData.UnitLocusOver;
                var inside = boss.checkInsideLeaveBox();
                if(locusOver && !inside) {
                    unit.removeFixNextFuncLocus();
                    _currentCount++;
                    if(_currentCount >= _count) {
                        _normalOver = true;
                    } else {
                        status = SnakeThirdSkillStatus.Stay;
                    }
                }
            }
        }
        private void createBurstBullet(Dictionary<string, object> bulletObj) {
            var boss = unit as Boss;
            var sa = boss.sa;
            var point = sa.getBonePosition(boss.baseNode, "shoot2");
            // The bullet is built from the "parent" sub-dictionary, and "child" is carried over
            // from the outer entry.
            var sourceBulletObj = bulletObj.dictionaryValue("parent").copy();
            sourceBulletObj["point"] = point;
            sourceBulletObj["sourceUnit"] = unit;
            sourceBulletObj["skillId"] = skillId;
            if (bulletObj.ContainsKey("child")) {
                sourceBulletObj["child"] = bulletObj["child"];
            }
            // Fills the number and collision box from the "burst" entries, falling back to the
            // shared number object when the config has none.
            updateBulletProperty(sourceBulletObj, "burst");
            
            var enemy = boss.getCurrentEnemys();
            var destinationVec = Vector3.zero;
            if (bulletObj.ContainsKey("destination")) {
                destinationVec = boss.getRoomLocationVec(bulletObj["destination"].toDictionary());
            } else {
                var minUnit = enemy[0];
                destinationVec = minUnit.damageCenter;
            }
            sourceBulletObj["targetVec"] = destinationVec;
            sourceBulletObj["enemy"] = enemy;
            // The sound index is fixed here.
            sourceBulletObj["soundIndex"] = 2;
            unitMgr.createUnit(UnitGroup.Bullet, "SnakeBurstPBullet", sourceBulletObj);
        }
        
        public override void roundCreateBullet(List<object> bulletObjs, RoundObject roundObject) {
            // Every key is treated as a burst bullet; the entry's "type" is not read.
            foreach (string key in bulletObjs) {
                var bulletObj = _config.dictionaryValue("bullet").dictionaryValue(key);
                createBurstBullet(bulletObj);
            }
        }
    }
}
