/*
 * Holds the prepare phase until a round of homing bullets has been fired and every bullet is
 * flagged deleteLater. setPrepareStatus starts the optional RoundObject. That object's listener
 * callbacks create bullets from the config's bullet map through roundCreateBullet and end the
 * round through roundStop. updatePrepare walks bulletStatus through Prepare, Stay and Over, then
 * sets status to Animate, which plays the BossActivateFrog sound.
 */
using System.Collections.Generic;
using Spine.Unity;

namespace GamePlay {
    public class FrogActivate : AnimationActivate, RoundObjectDelegate {

        private List<Unit> _bullets;
        /// <summary>
        /// Sub-state that updatePrepare uses to step through the prepare phase.
        /// </summary>
        private FrogActivateBulletStatus _bulletStatus;
        private RoundObject _roundObject;
        /// <summary>
        /// The full parameters dictionary, kept so bullet definitions and number settings can be
        /// read when the round asks for bullets.
        /// </summary>
        private Dictionary<string, object> _config;

        public FrogActivate() {}

        private FrogActivateBulletStatus bulletStatus {
            get {
                return this._bulletStatus;
            }
            set {
                this._bulletStatus = value;
            }
        }

        override public void initialize(Dictionary<string, object> parameters) {
            base.initialize(parameters);
            _config = parameters;
            _bullets = new List<Unit>();
            // With no round key there is no RoundObject, so Prepare passes straight to Stay. With
            // no bullets created, Stay then finds nothing alive and passes to Over.
            if (DictionaryConvert.containsKey(parameters, "round")) {
                _roundObject = new RoundObject(parameters);
                _roundObject.listener = this;
            }
        }

        override public void stop() {
            if (_roundObject != null) {
                // The listener is cleared before base.stop so the round can no longer call back
                // into this activate.
                _roundObject.listener = null;
            }
            base.stop();
        }

        override protected void updatePrepare(float dt) { 
            if (_bulletStatus == FrogActivateBulletStatus.Prepare) {
                if (_roundObject != null) {
                    // Only ticks the round. Bullets arrive through roundCreateBullet, and the move
                    // to Stay comes from roundStop.
                    _roundObject.update(dt);
                } else {
                    this.bulletStatus = FrogActivateBulletStatus.Stay;
                }
            } else if (_bulletStatus == FrogActivateBulletStatus.Stay) {
                // object1 stays true only if every bullet has deleteLater set. An empty list
                // counts as finished.
                var object1 = true;
                foreach (var bullet in _bullets) {
                    if (!bullet.deleteLater) {
                        object1 = false;
                        break;
                    }
                }
                if (object1) {
                    this.bulletStatus = FrogActivateBulletStatus.Over;
                }
            } else if (_bulletStatus == FrogActivateBulletStatus.Over) {
                // Over is entered on an earlier tick, so Animate starts on the prepare update
                // after that.
                this.status = ActivateStatus.Animate;
            }
        }

        override protected void setPrepareStatus() {
            base.setPrepareStatus();
            this.bulletStatus = FrogActivateBulletStatus.Prepare;
            if (_roundObject != null) {
                _roundObject.start();
            }
        }

        override protected void setAnimateStatus() {
            base.setAnimateStatus();
            soundManager.addSound("BossActivateFrog");
        }

        public void roundCreateBullet(List<object> bulletObjs, RoundObject roundObject) {
            // Each element is cast to string and used as a key into the config's bullet
            // dictionary.
            foreach (string key in bulletObjs) {
                var bulletObj = DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(_config, "bullet"), key);
                createBullet(bulletObj);
            }
        }

        public void roundStop(RoundObject roundObject) {
            bulletStatus = FrogActivateBulletStatus.Stay;
        }

        public void roundNext(Dictionary<string, object> roundObj) {}

        void createBullet(Dictionary<string, object> bulletObj) {
            var boss = (Boss)unit;
            var object1 = DictionaryConvert.copy(bulletObj);
            // The boss resolves the bullet's location entry into a room point, stored as point.
            var v3 = boss.getRoomLocationVec(DictionaryConvert.dictionaryValue(object1, "location"), false);
            object1["point"] = v3;
            this.updateBulletProperty(object1, "homing");
            var startAngle = DictionaryConvert.floatValue(object1, "startAngle");
            // startAngle goes through FloatConvert.toRadian and is stored as startRadian for the
            // bullet.
            var angle = FloatConvert.toRadian(startAngle);
            object1["startRadian"] = angle;
            object1["nodeFixAngle"] = 0;
            object1["bodyFixRadian"] = 0;
            object1["animate"] = new Dictionary<string, object>
            {
                { "name", "ui://BattleOther/BossFrog1" },
            };
            object1["className"] = "FrogHomingBullet";
            object1["ignoreContactCount"] = 1;
            // The className set just above selects FrogHomingBullet, and the bullet is kept so
            // updatePrepare can watch its deleteLater flag.
            var bullet = boss.unitMgr.createUnit(UnitGroup.Bullet, DictionaryConvert.stringValue(object1, "className"), object1);
            _bullets.Add(bullet);
        }

        void updateBulletProperty(Dictionary<string, object> parameters, string key) {
            parameters["sourceUnit"] = unit;
            parameters["skillId"] = Skill.UnknownId;
            // With a key, the config's number entry is read as a map and the sub-entry for that
            // key is taken. A null result falls back to Unit.getNumberObject.
            var number = (object)DictionaryConvert.objectValue(_config, "number");
            if (key != null) {
                number = ObjectConvert.toDictionary(number);
                number = DictionaryConvert.dictionaryValue((Dictionary<string, object>)number, key);
            }
            if (number == null) {
                number = Unit.getNumberObject();
            }
            if (number != null) {
                parameters["number"] = number;
            }
            var boss = (Boss)unit;
            // The collision box comes from the boss data under the same key, and parameters stay
            // without one when none is returned.
            var collisionBoxObject = boss.data.getBulletCollisionBox(key);
            if (collisionBoxObject != null) {
                parameters["collisionBox"] = collisionBoxObject;
            }
        }
    }
}
