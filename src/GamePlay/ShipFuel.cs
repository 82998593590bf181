/*
 * Drains the ship's fuel over time and on hits, and reports the level to the battle UI.
 * startWithUnit can add a fuel text label, sets up the UI fuel bar, picks a drain multiplier from
 * debug option flags and loads the background-change schedule. It then enters Prepare. update
 * waits in Prepare until the ship's status rises above None. In Stay it drains fuel, scores flight
 * time, refreshes the bar and label, and posts background-change notices on schedule. Zero fuel
 * sets Over, which posts the sprint-stop notice, and the skill never reports done.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;

namespace GamePlay {
    public class ShipFuel : SkillInterval {

        private ShipFuelStatus _status;

        private GTextField _label;
        private bool _labelExist;
        private BattleFuelData _fuelData;
        private float _fuelRate;

        private List<object> _bgChangeTimes;
        private float _currentChangeTime;
        private float _changeTime;

        private ShipFuelStatus status {
            get {
                return _status;
            }
            set {
                // There is no equality check here. Over is only assigned from the Stay branch,
                // after which Stay no longer runs, so the notice posts once.
                _status = value;
                if (_status == ShipFuelStatus.Over) {
                    noticeCenter.Post(EnemyRule.SprintStopNotification);
                }
            }
        }

        public override void startWithUnit(Unit unit) {
            base.startWithUnit(unit);
            var option = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option;
            // option is a bit-flag set of BattleOption values.
            _labelExist = ((int)option & (int)BattleOption.FuelDisplay) > 0;
            if (_labelExist) {
                var label = new GTextField();
                label.singleLine = true;
                label.textFormat.size = 60;
                label.color = Color.white;
                this.ui.AddChild(label);
                _label = label;
            }
            var owner = (Ship)this.unit;
            battleUI.initFuel(AttackUI.FuelNodeType.Ship, owner.data.fuel);
            _fuelData = owner.data.fuelData;
            _fuelRate = 1f;
            // The flags are checked in order of precedence: DebugShipFuelMax (no drain at all), then 2x,
            // then 10x.
            if (((int)option & (int)BattleOption.DebugShipFuelMax) > 0) {
                _fuelRate = 0f;
            } else if (((int)option & (int)BattleOption.DebugShipFuelTwice) > 0) {
                _fuelRate = 2f;
            } else if (((int)option & (int)BattleOption.DebugShipFuelTenfold) > 0) {
                _fuelRate = 10f;
            }
            startBgChange();
            status = ShipFuelStatus.Prepare;
        }
        public override void update(float dt) {
            base.update(dt);
            if (_status == ShipFuelStatus.Prepare) {
                var owner = (Ship)unit;
                if (owner.status > ShipStatus.None) {
                    status = ShipFuelStatus.Stay;
                }
            } else if (_status == ShipFuelStatus.Stay) {
                var owner = (Ship)unit;
                // Drain per frame is fuelSpeed × dt × rate. For example, fuelSpeed 5, dt 0.02 and
                // rate 2 take 0.2 fuel.
                owner.data.changeFuel(_fuelData.fuelSpeed * dt * -1 * _fuelRate);
                if (owner.data.currentFuel.isZero()) {
                    status = ShipFuelStatus.Over;
                }
                if (_labelExist) {
                    _label.text = ObjectConvert.toString(ObjectConvert.toInt(owner.data.currentFuel, 0), null);
                }
                // Score accrues only while the ship is actually flying, meaning not None, Landing
                // or Die.
                if (owner.status != ShipStatus.None && owner.status != ShipStatus.Landing && owner.status != ShipStatus.Die) {
                    _fuelData.updateScore(dt);
                }
                battleUI.updatePercent(AttackUI.FuelNodeType.Ship, owner.data.fuelPercent);
                updateBgChange(dt);
            }
        }
        public override void stop() {
            _fuelData = null;
            if (_labelExist) {
                _label.removeFromParent();
            }
            base.stop();
        }
        public override bool isDone() {
            return false;
        }
        public override void unitUnderAttack(UnitUnderAttackObject obj) {
            // A hit costs reduceFuel × rate, but only during Stay.
            if (_status == ShipFuelStatus.Stay) {
                var owner = (Ship)unit;
                owner.data.changeFuel(_fuelData.reduceFuel * -1 * _fuelRate);
            }
        }
        /// <summary>
        /// The label is stacked above the given point. p moves up half the label's height, the
        /// label is centered there, and p moves up another half. The returned point therefore sits
        /// just above the label.
        /// </summary>
        public override Vector3 updatePosition(Vector3 point) {
            Vector3 p = point;
            if (_labelExist) {
                float height = _label.size.y;
                p += new Vector3(0, height / 2);
                _label.position = this.ui.convertToNodeSpace(unit.baseNode.convertToWorldSpace(p));
                p += new Vector3(0, height / 2);
            }
            return p;
        }
        private void startBgChange() {
            // The schedule is copied so that consuming entries leaves the stage config intact.
            _bgChangeTimes = battleData.stageData.config.listValue("shipBgChangeTime").copy();
            _currentChangeTime = 0;
            updateBgChangeTime();
        }
        private void updateBgChange(float dt) {
            _currentChangeTime += dt;
            // _currentChangeTime is never reset, so the schedule entries are cumulative Stay
            // times. With [10, 25], notices post at 10 s and at 25 s.
            if (_currentChangeTime < _changeTime) {
                return;
            }
            noticeCenter.Post(Ship.ShipBgNextNotification);
            updateBgChangeTime();
        }
        private void updateBgChangeTime() {
            if (_bgChangeTimes == null || _bgChangeTimes.Count == 0) {
                // Once the schedule runs out, the limit becomes float.MaxValue and no further
                // notices post.
                _changeTime = float.MaxValue;
            } else {
                _changeTime = _bgChangeTimes[0].toFloat();
                _bgChangeTimes.RemoveAt(0);
            }
        }
    }
}
