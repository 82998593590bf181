/*
 * Plays the ship's death sequence as a timed state machine: Wait, Prepare, Animate, Animate1,
 * Animate2, Over. startWithUnit freezes the ship by raising its static, invincible and
 * enemy-contact counters, clearing commands and disabling the ship skill box, then enters Wait.
 * stop lowers those same counters, re-enables the box, posts the hero-change notice and marks the
 * ship for deletion. Each status change resets the timer and sets the new state's _delay, and
 * update moves on once the timer reaches it. Wait lasts until no Boss-group units remain, and it
 * slows them to half speed meanwhile.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

namespace GamePlay {
    public class ShipDie : SkillInterval {
        public static string ShipDieAnimate = "Die";

        private float _currentDelay;
        private float _delay;
        private bool _normalOver;
        private SkeletonAnimation _eftSa1;
        private SkeletonAnimation _eftSa2;
        private ShipDieStatus _status;

        private ShipDieStatus status {
            get {
                return _status;
            }
            set {
                // Repeated assignments of the same status are ignored, so each state's setup runs
                // once.
                if (_status == value) {
                    return;
                }
                _status = value;
                _currentDelay = 0;
                var owner = (Ship)unit;
                if (_status == ShipDieStatus.Prepare) {
                    owner.removeSkillByTag(CommonDefine.Display);
                    _delay = owner.setTrack(ShipDieAnimate) + 1;
                    // Prepare waits a fixed 1 second while the die track starts and the first
                    // effect plays.
                    _delay = 1f;
                    createDieAnime1();
                    battleUI.startFuelLightAnimate();
                } else if (_status == ShipDieStatus.Animate) {
                    // Animate lasts one full play of the die animation while the second effect
                    // shows.
                    _delay = owner.getTrackAnimateDelay(ShipDieAnimate);
                    createDieAnime2();
                } else if (_status == ShipDieStatus.Animate1) {
                    owner.track = ShipDieAnimate;
                    // Here the ship is hidden and a UI effect plays. This state lasts about a
                    // third of a second.
                    owner.visible = false;
                    battleUI.stopFuelLightAnimate();
                    var _battleUi = battleUI;
                    var sa = _battleUi.getSkeletonAnmation("eft_ui_14", Vector3.zero);
                    sa.runRemoveActionByAnimationWithGraph("ui1");
                    _delay = 0.33333334f;
                } else if (_status == ShipDieStatus.Animate2) {
                    _delay = 0;
                    // The dash-out effect plays only when the battle input type is not
                    // "spaceShipDash". Otherwise _delay stays 0 and Animate2 ends on the next
                    // update.
                    if (battleData.battleInput.Type != "spaceShipDash") {
                        noticeCenter.Post(Ship.ShipBgEndNotification);
                        ProtocolUtils.Instance.addUIOperatorByte(25);
                        var _battleData = battleData;
                        var sa = cacheMgr.getSkeletonAnimationForKey(owner.spineKey);
                        owner.parent.addChild(sa);
                        sa.position = _battleData.startPoint;
                        sa.runRemoveActionByAnimation("dash_near");
                        _delay = 0.43333334f;
                        battleUI.shipStopAnimation();
                    }
                } else if (_status == ShipDieStatus.Over) {
                    // Entering Over finishes the skill at once, without waiting on the timer.
                    _normalOver = true;
                }
            }
        }

        public override void startWithUnit(Unit unit) {
            base.startWithUnit(unit);
            var owner = (Ship)this.unit;
            // Each of these counter increments is matched by a decrement in stop, so the two calls
            // must stay paired.
            owner.staticCount++;
            owner.invincibleCount++;
            owner.status = ShipStatus.Landing;
            owner.presolveContactEnemyCount++;
            var _battleNode = battleNode;
            _battleNode.commandManager.cleanupAllCommand();
            var battleUI = (BattleUI)_battleNode.baseUI;
            battleUI.skillBox.updateSkillBoxOption(SkillBoxOption.DisableShip);
            var ownerData = owner.data;
            var fuelData = ownerData.fuelData;
            fuelData.increaseSpeedRate();
            fuelData.increaseScore();
            status = ShipDieStatus.Wait;
        }

        public override void stop() {
            var owner = (Ship)unit;
            owner.staticCount--;
            owner.invincibleCount--;
            owner.presolveContactEnemyCount--;

            var _battleNode = battleNode;
            var battleUI = (BattleUI)_battleNode.baseUI;
            battleUI.skillBox.updateSkillBoxOption(SkillBoxOption.EnableShip);
            battleUI.skillBox.updateSkillBoxOption(SkillBoxOption.None);
            battleUI.skillBox.updateSkillBoxOption(SkillBoxOption.None);
            battleUI.skillBox.listener = null;
            noticeCenter.Post(ChangeHeroRule.ChangeNotification);
            owner.deleteLater = true;
            base.stop();
        }


        public override void update(float dt) {
            base.update(dt);
            updateDieAnime();
            if (_status == ShipDieStatus.Wait) {
                // Every frame during Wait, each Boss unit is held at half speed. The sequence
                // proceeds only once the Boss group is empty.
                var _ships = unit.baseNode.unitMgr.getUs(UnitGroup.Boss);
                foreach (Unit u in _ships.ToArray) {
                    u.speedMutiple = 0.5f;
                }
                if (_ships.Count == 0) {
                    status = ShipDieStatus.Prepare;
                }
            } else if (_status == ShipDieStatus.Prepare) {
                _currentDelay += dt;
                if (_currentDelay >= _delay) {
                    status = ShipDieStatus.Animate;
                }
            } else if (_status == ShipDieStatus.Animate) {
                _currentDelay += dt;
                if (_currentDelay >= _delay) {
                    status = ShipDieStatus.Animate1;
                }
            } else if (_status == ShipDieStatus.Animate1) {
                _currentDelay += dt;
                if (_currentDelay >= _delay) {
                    status = ShipDieStatus.Animate2;
                }
            } else if (_status == ShipDieStatus.Animate2) {
                _currentDelay += dt;
                if (_currentDelay >= _delay) {
                    status = ShipDieStatus.Over;
                }
            } else if (_status == ShipDieStatus.Over) {
                _currentDelay += dt;
                if (_currentDelay >= _delay) {
                    _normalOver = true;
                }
            }
        }
        public override bool isDone() {
            return _normalOver;
        }

        /// <summary>
        /// 創建死亡特效
        /// </summary>
        private void createDieAnime1() {
            var sa = cacheMgr.getSkeletonAnimationForKey("eft_ui_156");
            unit.node.parent.addChild(sa, unit.node.zOrder + 1);
            sa.runRemoveActionByAnimation("ui1");
            _eftSa1 = sa;
            // The effect is placed at the "buff2" bone. Its position is converted from skeleton
            // space to world space and then into the battle node's space.
            var bone2 = unit.sa.Skeleton.FindBone("buff2");
            var point = new Vector3(bone2.WorldX, bone2.WorldY);
            sa.position = unit.baseNode.convertToNodeSpace(unit.sa.convertToWorldSpace(point));
        }

        /// <summary>
        /// 創建死亡特效
        /// </summary>
        private void createDieAnime2() {
            var eft_weiguang = unit.sa.Skeleton.FindBone("eft_weiguang");
            // The "eft_weiguang" bone is optional. Without it, no second effect is created.
            if (eft_weiguang != null) {
                var sa = cacheMgr.getSkeletonAnimationForKey("eft_ui_157");
                unit.node.parent.addChild(sa, unit.node.zOrder + 1);
                sa.runRemoveActionByAnimation("ui1");
                _eftSa2 = sa;
                var point = new Vector3(eft_weiguang.WorldX, eft_weiguang.WorldY);
                sa.position = unit.baseNode.convertToNodeSpace(unit.sa.convertToWorldSpace(point));
            }
        }

        /// <summary>
        /// 更新動畫
        /// </summary>
        private void updateDieAnime() {
            if (_eftSa1 != null) {
                // The first effect follows the buff2 bone every frame while it still has a parent.
                // Once it has been removed, the reference is dropped and tracking stops.
                if (_eftSa1.parentExist) {
                    var bone2 = unit.sa.Skeleton.FindBone("buff2");
                    var point = new Vector3(bone2.WorldX, bone2.WorldY);
                    _eftSa1.position = unit.baseNode.convertToNodeSpace(unit.sa.convertToWorldSpace(point));
                } else {
                    _eftSa1 = null;
                }
            }
        }
    }
}
