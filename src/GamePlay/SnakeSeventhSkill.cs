/*
 * Moves the snake boss through each configured Bezier curve in turn, pausing between curves, and
 * ends the skill after the last one. The status setter does the work of each change: entering Stay
 * starts the next curve locus and loads that curve's pause from "stayTime", and entering Wait
 * drops the locus and advances the counter. update moves Stay to Wait once the locus is over, and
 * moves Wait back to Stay once the pause has passed. So _currentCount names either the curve being
 * run or the one just finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GamePlay {
    public class SnakeSeventhSkill : SnakeSkill {
        /// <summary>
        /// Index of the curve being run. It also picks the "stayTime" entry, and reaching _count
        /// while waiting ends the skill.
        /// </summary>
        private int _currentCount;
        private int _count;

        private float _currentDelay;
        private float _delay;
        public SnakeSeventhSkill() : base() {
           
        }

        private SnakeSeventhSkillStatus _status;
        private SnakeSeventhSkillStatus status {
            get {
                return _status;
            }
            set {
                _status = value;
                _currentDelay = 0;
                if (_status == SnakeSeventhSkillStatus.Stay) {
                    var curves = _config.listValue<string, object>("curve");
                    // With 3 curves, counts 0, 1 and 2 pick curves 0, 1 and 2; the modulo only
                    // matters if the count outgrows the list.
                    var cindex = _currentCount % curves.Count;
                    var curve = curves[cindex].toList();
                    var parameters = new Dictionary<string, object>();
                    var cs = unit.getBezierCurveLocations(curve);
                    parameters["curve"] = cs;

                    // Only the final curve carries this flag.
                    if (_currentCount == _count - 1) {
                        parameters["needUpdateLinearVel"] = true;
                    } 
                    unit.triggerFixNextFuncLocus(parameters, LocusType.Bezier, false, "Locus", false, true);
                    // The body is placed at the curve's first point only before the first curve;
                    // later curves start from wherever the boss already is.
                    if (_currentCount == 0) {
                        unit.setBodyPosition(cs[0].listValue<Vector3>("vs")[0]);
                        (unit as SnakeBoss).resetPosition();
                    }
                    var times = _config.listValue<string, object>("stayTime");
                    // A missing "stayTime" entry means no pause: with two times and three curves,
                    // the pause after the third curve is 0.
                    _delay = 0;
                    if (_currentCount < times.Count) {
                        _delay = times[_currentCount].toFloat();
                    }
                } else if (_status == SnakeSeventhSkillStatus.Wait) {
                    unit.removeFixNextFuncLocus();
                    _currentCount++;
                }
            }
        }

        public override void initialize(Dictionary<string, object> parameters) {
            base.initialize(parameters);
            _currentCount = 0;
            _count = parameters.listValue<string, object>("curve").Count;
        }

        public override void startWithUnit(Unit unit) {
            base.startWithUnit(unit);
            status = SnakeSeventhSkillStatus.Stay;
        }

        public override void update(float dt) {
            base.update(dt);
            var boss = unit as Boss;
            if (_status == SnakeSeventhSkillStatus.Stay) {
                var locusOver = boss.otherData.UnitLocusOver;
                if(locusOver) {
                    // On the final curve the boss must also be outside the leave box before the
                    // wait starts.
                    if (_currentCount == _count - 1) {
                        var inside = boss.checkInsideLeaveBox();
                        if(!inside) {
                            status = SnakeSeventhSkillStatus.Wait;
                        }
                    } else {
                        status = SnakeSeventhSkillStatus.Wait;
                    }
                }
            } else if (_status == SnakeSeventhSkillStatus.Wait) {
                _currentDelay += dt;
                if(_currentDelay >= _delay) {
                    if(_currentCount >= _count) {
                        _normalOver = true;
                    } else {
                        status = SnakeSeventhSkillStatus.Stay;
                    }
                }
            }
        }
    }
}
