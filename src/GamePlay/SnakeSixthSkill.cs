/*
 * Runs the snake boss along a sequence of configured Bezier curves, restarting the round object
 * for each one, and fires bullets whenever that round object calls back. Entering Stay, including
 * re-entering it from update, starts a new curve locus, snaps the body to the curve's first point
 * and starts the round with the current curve count. update advances the round only while in Stay.
 * Once the locus is over and the boss has left the leave box, it moves to the next curve or ends
 * the skill after the last one. roundCreateBullet sends each configured bullet key to the burst or
 * shot helper and ignores any other type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
    public class SnakeSixthSkill : SnakeSkill {
        private float _delay;
        private float _currentDelay;
        /// <summary>
        /// Number of curves finished. It serves as the curve index and is passed to
        /// _roundObject.start.
        /// </summary>
        private int _currentCount;
        private int _count;
        public SnakeSixthSkill() : base() {

        }

        private SnakeSixthSkillStatus _status;
        private SnakeSixthSkillStatus status {
            get {
                return _status;
            }
            set {
                _status = value;
                // Every curve, not only the first, moves the body to its start point and resets
                // the snake's position.
                if (_status == SnakeSixthSkillStatus.Stay) {
                    var curves = _config.listValue<string, object>("curve");
                    var cindex = _currentCount % curves.Count;
                    var curve = curves[cindex].toList();
                    var parameters = new Dictionary<string, object>();
                    var cs = unit.getBezierCurveLocations(curve);
                    parameters["curve"] = cs;
                    parameters["needUpdateLinearVel"] = true;
                    unit.triggerFixNextFuncLocus(parameters, LocusType.Bezier, false, "Locus", false, true);

                    unit.setBodyPosition(cs[0].listValue<Vector3>("vs")[0]);
                    (unit as SnakeBoss).resetPosition();
                    _roundObject.start(_currentCount);
                } 
            }
        }

        public override void initialize(Dictionary<string, object> parameters) {
            base.initialize(parameters);
            _count = parameters.listValue<string, object>("curve").Count;
            _currentCount = 0;
        }

        public override void startWithUnit(Unit unit) {
            base.startWithUnit(unit);
            status = SnakeSixthSkillStatus.Stay;
        }

        public override void update(float dt) {
            base.update(dt);
            var boss = unit as Boss;
            if (_status == SnakeSixthSkillStatus.Stay) {
                _roundObject.update(dt);
                var locusOver = boss.otherData.UnitLocusOver;
                var inside = boss.checkInsideLeaveBox();
                // Both conditions are needed: a finished locus while still inside the leave box
                // keeps the skill in Stay, checked again each frame.
                if(locusOver && !inside) {
                    unit.removeFixNextFuncLocus();
                    _currentCount++;
                    if(_currentCount >= _count) {
                        _normalOver = true;
                    } else {
                        status = SnakeSixthSkillStatus.Stay;
                    }
                }
            }
        }
        /// <summary>
        /// Builds one burst bullet from the "parent" sub-dictionary of the bullet entry. It fires
        /// from the boss's "shoot2" bone toward a configured room location or, without one, the
        /// first enemy in the current enemy list.
        /// </summary>
        private void createBurstBullet(Dictionary<string, object> bulletObj) {
            var boss = unit as Boss;
            var sa = boss.sa;
            var point = sa.getBonePosition(boss.baseNode, "shoot2");
            var sourceBulletObj = bulletObj.dictionaryValue("parent").copy();
            sourceBulletObj["point"] = point;
            sourceBulletObj["sourceUnit"] = unit;
            sourceBulletObj["skillId"] = skillId;
            // Only a "burst" entry under the config's "number" is applied here; unlike
            // updateBulletProperty, there is no fallback number object.
            var numberObj = _config.dictionaryValue("number").dictionaryValue("burst");
            if (numberObj != null) {
                sourceBulletObj["number"] = numberObj;
            }
            if (bulletObj.containsKey("child")) {
                sourceBulletObj["child"] = bulletObj["child"];
            }

            var collisionBox = boss.data.getBulletCollisionBox("burst");
            if (collisionBox != null) {
                sourceBulletObj["collisionBox"] = collisionBox;
            }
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
            // Picks sound 3 or 4 with even odds.
            sourceBulletObj["soundIndex"] = FloatConvert.toWDRandom01(1) < 0.5f ? 3 : 4;
            unitMgr.createUnit(UnitGroup.Bullet, "SnakeBurstPBullet", sourceBulletObj);
        }
        /// <summary>
        /// Fires from one randomly chosen joint of the snake, aimed at the current enemy's damage
        /// center. The first and last entries of the joints list are never chosen.
        /// </summary>
        public override void createShotBullet(Dictionary<string, object> bulletObj) {
            var joints = (unit as SnakeBoss).joints.list.copy();
            // Drops the first and last joints as candidates; with exactly two joints the list ends
            // up empty and no bullet is fired.
            joints.RemoveAt(0);
            joints.RemoveAt(joints.Count - 1);
            var boss = unit as Boss;
            var targetUnit = boss.getCurrentEnemy();
            // iMax is 1, so at most one bullet is fired per call; removing the used joint keeps
            // any later pass from reusing it.
            for (int i = 0, iMax = 1; i < iMax; i++) {
                if(joints.Count == 0) {
                    break;
                }
                var jointsIndex = IntConvert.toWDRandomIndex(joints.Count);
                var joint = joints[jointsIndex].toDictionary();
                var sa = joint["sa"] as SkeletonAnimation;
                var point = sa.getBonePosition(boss.baseNode, "shoot");
                var sourceBulletObj = bulletObj.copy();
                // SnakeSkill.updateShotBulletProperty further down writes nodeFixAngle and
                // bodyFixRadian again as 0, and that later value is what reaches createUnit.
                sourceBulletObj["nodeFixAngle"] = 90;
                sourceBulletObj["bodyFixRadian"] = -FC.PI_2;
                sourceBulletObj["point"] = point;
                sourceBulletObj["targetVec"] = targetUnit.damageCenter;
                // Adds the source unit, skill id, the "shot" number and the collision box; the
                // class name comes from updateShotBulletProperty.
                updateBulletProperty(sourceBulletObj, "shot");
                updateShotBulletProperty(sourceBulletObj);
                unitMgr.createUnit(UnitGroup.Bullet, sourceBulletObj["className"].toString(), sourceBulletObj);
                joints.RemoveAt(jointsIndex);
            }
        }
        public override void roundCreateBullet(List<object> bulletObjs, RoundObject roundObject) {
            // Each round entry must be a string key into the config's "bullet" dictionary.
            foreach (string key in bulletObjs) {
                var bulletObj = _config.dictionaryValue("bullet").dictionaryValue(key);
                var type = bulletObj.stringValue("type");
                if (type == "burst") {
                    createBurstBullet(bulletObj);
                } else if (type == "shot") {
                    createShotBullet(bulletObj);
                } 
            }
        }
    }
}
