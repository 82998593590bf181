/*
 * Shared base for boss attack skills that run on a round object. It puts the boss into attack
 * status on start, names the prepare, main and over animation tracks after the skill, and chooses
 * the boss's next action when the skill ends normally. roundCreateBullet routes each round entry
 * by its configured type to the shot, aim or homing builder, or to the empty createOtherBullet
 * hook. Each builder copies the entry, sets the spawn point and aim, and fills shared fields
 * through updateBulletProperty. It then lets an overridable hook set the look and class before
 * createUnit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;

namespace GamePlay {
    public class StageCounter : BossGroupSkill {
        public StageCounter() : base() {
        }

        private string _skillPrepareTrack;
        protected string skillPrepareTrack {
            get {
                if (_skillPrepareTrack != null) {
                    return _skillPrepareTrack;
                }
                _skillPrepareTrack = getSkillTrack("Prepare");
                return _skillPrepareTrack;
            }
        }

        private string _skillTrack;
        protected string skillTrack {
            get {
                if (_skillTrack != null) {
                    return _skillTrack;
                }
                // With a null key this is the skill name itself; if the name is null, nothing is
                // cached and each read calls again.
                _skillTrack = getSkillTrack(null);
                return _skillTrack;
            }
        }

        private string _skillOverTrack;
        protected string skillOverTrack {
            get {
                if (_skillOverTrack != null) {
                    return _skillOverTrack;
                }
                _skillOverTrack = getSkillTrack("Over");
                return _skillOverTrack;
            }
        }
        
        public override void startWithUnit(Unit unit) {
            base.startWithUnit(unit);
            var boss = this.unit as Boss;
            boss.status = BossStatus.Attack;
        }
        
        public override void stop() {
            var boss = unit as Boss;
            // Only a normal finish picks the counter follow-up action; a stop without it leaves
            // nextAction as it is.
            if(_normalOver) {
                boss.nextAction = boss.getCounterNextAction();
            }
            base.stop();
        }

        public virtual void updateBulletProperty(Dictionary<string, object> parameters) {
            this.updateBulletProperty(parameters, null);
        }
        /// <summary>
        /// Sets the source unit, skill id, number object and collision box on a bullet dictionary.
        /// With a key, the number comes from that key's entry under the config's "number", and the
        /// collision box comes from the boss data for that key. Without a key, the whole "number"
        /// value is used and no collision box is set. When no number is found,
        /// Unit.getNumberObject() supplies it.
        /// </summary>
        public virtual void updateBulletProperty(Dictionary<string, object> parameters, string key) {
            parameters["sourceUnit"] = unit;
            parameters["skillId"] = skillId;
            object numberObj = _config.objectValue("number");
            if(key != null) {
                numberObj = numberObj.toDictionary().dictionaryValue(key);
            }
            if (numberObj == null) {
                numberObj = Unit.getNumberObject();
            }
            if (numberObj != null) {
                parameters["number"] = numberObj;
            }

            var boss = unit as Boss;
            var collisionBox = null as BulletCollisionBoxObject;
            if(key != null) {
                collisionBox = boss.data.getBulletCollisionBox(key);
            }
            if (collisionBox != null) {
                parameters["collisionBox"] = collisionBox;
            }
        }
        public virtual void updateShotBulletProperty(Dictionary<string, object> parameters) {
            parameters["nodeFixAngle"] = 0;
            parameters["bodyFixRadian"] = 0;
            parameters["spineKey"] = "eft_ammo_96";
            parameters["track"] = "ammo6";
            parameters["loop"] = true;
        }
        public virtual void updateAimBulletProperty(Dictionary<string, object> parameters) {
            this.updateShotBulletProperty(parameters);
        }
        public virtual void updateHomingBulletProperty(Dictionary<string, object> parameters) {
            this.updateShotBulletProperty(parameters);
        }
        
        /// <summary>
        /// Each entry is a key into the config's "bullet" dictionary; other types go to
        /// createOtherBullet with the type string as its key argument.
        /// </summary>
        public override void roundCreateBullet(List<object> bulletObjs, RoundObject roundObject) {
            foreach (string key in bulletObjs) {
                var bulletObj = _config["bullet"].toDictionary()[key].toDictionary();
                var type = bulletObj.stringValue("type");
                if (type.equals("shot")) {
                    createShotBullet(bulletObj);
                } else if (type.equals("aim")) {
                    createAimBullet(bulletObj);
                } else if (type.equals("homing")) {
                    createHomingBullet(bulletObj);
                } else {
                    createOtherBullet(bulletObj, type);
                }
            }
        }
        /// <summary>
        /// Fires one bullet per listed angle, all from the same bone point; each angle is turned
        /// into a radian measured from the boss's straight-up direction.
        /// </summary>
        public virtual void createShotBullet(Dictionary<string, object> bulletObj) {
            var boss = unit as Boss;
            var angleList = bulletObj["angle"].toList();
            var point = getBonePointByOtherConfig();
            for (var i = 0; i < angleList.Count; i++) {
                Dictionary<string, object> sourceBulletObj = bulletObj.copy();
                sourceBulletObj["point"] = point;
                updateBulletProperty(sourceBulletObj, "shot");
                var angle = angleList[i % angleList.Count].toFloat();
                var radian = boss.getRadianByStraightUp(angle);
                sourceBulletObj["targetRadian"] = radian;
                // Set before updateShotBulletProperty so a subclass hook can replace it.
                sourceBulletObj["className"] = "BossMissileSkeletonBullet";
                updateShotBulletProperty(sourceBulletObj);
                unitMgr.createUnit(UnitGroup.Bullet, sourceBulletObj["className"].toString(), sourceBulletObj);
            }
        }
        /// <summary>
        /// Fires a single bullet from the point given by getBonePointByOtherConfig, aimed at the
        /// current enemy's damage center.
        /// </summary>
        public virtual void createAimBullet(Dictionary<string, object> bulletObj) {
            var boss = unit as Boss;
            var point = getBonePointByOtherConfig();
            var sourceBulletObj = bulletObj.copy();
            sourceBulletObj["point"] = point;
            updateBulletProperty(sourceBulletObj, "aim");
            var u = boss.getCurrentEnemy();
            var radian = point.radian(u.damageCenter);
            sourceBulletObj["targetRadian"] = radian;
            sourceBulletObj["className"] = "BossMissileSkeletonBullet";
            updateAimBulletProperty(sourceBulletObj);
            unitMgr.createUnit(UnitGroup.Bullet, sourceBulletObj["className"].toString(), sourceBulletObj);
        }
        public virtual void createHomingBullet(Dictionary<string, object> bulletObj) {
            var sourceBulletObj = bulletObj.copy();
            sourceBulletObj["nodeFixAngle"] = 0;
            sourceBulletObj["bodyFixRadian"] = 0;
            sourceBulletObj["point"] = getBonePointByOtherConfig();
            updateBulletProperty(sourceBulletObj, "homing");
            if(sourceBulletObj.ContainsKey("startAngle")) {
                var boss = unit as Boss;
                var angle = sourceBulletObj["startAngle"].toFloat();
                var radian = boss.getRadianByStraightUp(angle);
                sourceBulletObj["startRadian"] = radian;
            } else {
                // Without "startAngle" the bullet starts along the boss's facing: radian 0 when
                // scaleX is positive, PI otherwise.
                sourceBulletObj["startRadian"] = unit.scaleX > 0 ? 0 : FC.PI;
                
            }
            sourceBulletObj["className"] = "ChefHomingBullet";
            updateHomingBulletProperty(sourceBulletObj);
            unitMgr.createUnit(UnitGroup.Bullet, sourceBulletObj["className"].toString(), sourceBulletObj);
        }
        public virtual void createOtherBullet(Dictionary<string, object> bulletObj, string key) {
        }
        /// <summary>
        /// Spawns extra bosses from one randomly chosen wave id. minionCount stays unchanged when
        /// no extra config exists for that wave; otherwise it is set to the wave's enemy count.
        /// Each enemy's health is scaled by the calling boss's health rate before creation. The
        /// minions list is then handed to the rule manager together with the config.
        /// </summary>
        public void createCall(Dictionary<string, object> bulletObj, ref int minionCount, List<Unit> minions) {
            var battleData = this.battleData;
            var waveIds = bulletObj["waveId"].toList();
            var waveId = waveIds[IntConvert.toWDRandomIndex(waveIds.Count)].toString();
            var callConfig = battleData.bossTeamData.getExtraConfig(waveId);
            if(callConfig == null) {
                return;
            }
            var enemyList = callConfig.objectValue("enemy").toList<Dictionary<string, object>>();
            minionCount = enemyList.Count;
            var boss = (unit as Boss);
            foreach (var enemy in enemyList) {
                var unitData = enemy["unitData"] as BossUnitData;
                unitData.updateHealthByRate(boss.unitData.healthRate);
            }
            var parameters = new Dictionary<string, object>();
            parameters["config"] = callConfig;
            parameters["extra"] = true;
            parameters["bosses"] = minions;
            ruleMgr.createBoss(parameters);
        }
        /// <summary>
        /// Writes the anime type into the unit's other info, under the splice key for this skill's
        /// other config; a null type or a missing key does nothing.
        /// </summary>
        public virtual void updateAnimeType(string animeType) {
            if (animeType == null) {
                return;
            }
            var boss = unit as Boss;
            var target = boss.data.getSpliceKey(_otherConfigName);
            if (target == null) {
                return;
            }
            unit.setOtherInfo(target, animeType);
        }
        /// <summary>
        /// Example: a skill named "Attack" gives "Attack" for a null key and "AttackOver" for
        /// "Over".
        /// </summary>
        public string getSkillTrack(string key) {
            var name = this.name;
            return key == null ? name : name + key;
        }
    }
}
