/*
 * Drives a boss archer skill as a timed state machine and builds the extra bullet kinds it can
 * fire. ArcherSkill, on start, scans the configured rounds to record which bullet kind the skill
 * uses. It turns 'rebound' and 'call' entries into rebound bullets or a summoned boss team.
 * ArcherFirstSkill adds phases on top: a prepare animation, a firing phase that drives
 * _roundObject each frame, a wait after roundStop that lets the looping animation reach the end of
 * a cycle, and a closing animation. Each phase change goes through the status setter, which plays
 * the track, sets _delay and clears _currentDelay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

namespace GamePlay
{
    //木偶里面的弓箭手第一个技能，需要包含发射子弹动作/等待子弹打完的过程。
    public class ArcherFirstSkill : ArcherSkill
    {
        /// <summary>
        /// _currentDelay counts the time spent in the present phase and _delay is how long that
        /// phase lasts; every status change clears the counter.
        /// </summary>
        private float _currentDelay;
        private float _delay;
        /// <summary>
        /// Time spent firing, kept across the Stay and Wait phases; WaitOver uses it to line the
        /// end up with the animation loop.
        /// </summary>
        private float _currentEffectTime;
        private ArcherFirstSkillStatus _status;

        public ArcherFirstSkill()
        {
        }

        #region Status
        /// <summary>
        /// Assigning status is what runs a phase's entry work, so each transition must go through
        /// this property rather than through _status.
        /// </summary>
        private ArcherFirstSkillStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;

                Boss boss = (Boss)unit;

                if (_status == ArcherFirstSkillStatus.Prepare)
                {
                    // The value setTrackByStatus returns becomes the wait before firing starts.
                    _delay = boss.setTrackByStatus(skillPrepareTrack);
                }
                else if (_status == ArcherFirstSkillStatus.Stay)
                {
                    boss.setTrackByStatus(skillTrack);
                    // Starts the round sequence; from here _roundObject is advanced in update
                    // until roundStop switches the phase.
                    _roundObject.start();

                    _currentEffectTime = 0f;

                }
                else if (_status == ArcherFirstSkillStatus.WaitOver)
                {
                    // Time left to the next whole cycle of the current track. Example: a 0.4 s
                    // cycle and 1.0 s spent firing give ceil(2.5) × 0.4 − 1.0 = 0.2 s; a time that
                    // is already a whole number of cycles gives 0.
                    float delay = boss.getTrackAnimateDelay(boss.track);
                    _delay = Mathf.Ceil(_currentEffectTime / delay) * delay - _currentEffectTime;
                }
                else if (_status == ArcherFirstSkillStatus.Over)
                {
                    _delay = boss.setTrackByStatus(skillOverTrack);
                }

                // Cleared after the branch, so every phase starts its own count from zero.
                _currentDelay = 0f;
            }
        }
        #endregion

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            status = ArcherFirstSkillStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (_status == ArcherFirstSkillStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = ArcherFirstSkillStatus.Stay;
                }
            }
            else if (_status == ArcherFirstSkillStatus.Stay)
            {
                // Only the effect time advances here; the phase ends from outside, when roundStop
                // is called.
                _currentEffectTime += dt;
                _roundObject.update(dt);
            }
            else if (_status == ArcherFirstSkillStatus.Wait)
            {
                // Wait lasts a single frame: it adds that frame's time and then moves to WaitOver,
                // which computes the remaining part of the cycle.
                _currentEffectTime += dt;
                status = ArcherFirstSkillStatus.WaitOver;
            }
            else if (_status == ArcherFirstSkillStatus.WaitOver)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = ArcherFirstSkillStatus.Over;
                }
            }
            else if (_status == ArcherFirstSkillStatus.Over)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    // Signals a normal finish once the closing animation's time has passed.
                    _normalOver = true;
                }
            }
        }

        public override void roundStop(RoundObject roundObject)
        {
            // Any round stop moves to Wait, whatever the current phase is.
            status = ArcherFirstSkillStatus.Wait;
        }
    }

    /// <summary>
    /// Shared base for archer skills: records the bullet kind on start and creates the rebound and
    /// summon bullets on request.
    /// </summary>
    public class ArcherSkill : StageCounter
    {
        public ArcherSkill()
        {
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            // Default kind; it is replaced below as soon as a 'rebound' or 'call' bullet is found.
            var type = "1"; // 1 子弹。 2 使用配置了规则的。3，召唤小兵
            var rounds = _config.listValue("round");
            // Each round lists bullet keys that name entries of the config's 'bullet' map.
            // Example: rounds [[a, b], [c]] with b of type 'call' give "3", and c is never read.
            foreach (Dictionary<string, object> round in rounds)
            {
                var bullets = round.listValue("bullet");
                foreach (string bulletKey in bullets)
                {
                    var bulletsObj = _config.dictionaryValue("bullet");
                    var bulletsData = bulletsObj.dictionaryValue(bulletKey);
                    string bulletType = bulletsData.stringValue("type");

                    if (bulletType == "rebound")
                    {
                        type = "2";
                        break;
                    }
                    if (bulletType == "call")
                    {
                        type = "3";
                        break;
                    }
                }
                // The inner break only leaves the bullet loop; this one stops scanning further
                // rounds once a kind is found.
                if (type != "1")
                {
                    break;
                }
            }

            var boss = (Boss)this.unit;

            // The kind is stored on the unit under the key derived from _otherConfigName.
            string otherConfigKey = boss.data.getSpliceKey(_otherConfigName);
            this.unit.setOtherInfo(otherConfigKey, type);
        }

        public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
        {
            // Only the 'call' and 'rebound' keys are handled; other keys create nothing.
            if (key == "call")
            {
                createCall(bulletObj);
            }
            else if (key == "rebound")
            {
                createReboundBullet(bulletObj);
            }
        }

        public override void updateShotBulletProperty(Dictionary<string, object> parameters)
        {
            parameters["nodeFixAngle"] = 0;
            parameters["bodyFixRadian"] = 0;
            // The bullet's look depends on whether the boss is in rage at the moment each shot is
            // set up.
            parameters["spineKey"] = ((Boss)unit).isRage ? "eft_ammo_148" : "eft_ammo_96";
            parameters["track"] = "ammo6";
            parameters["loop"] = true;
        }

        private void createReboundBullet(Dictionary<string, object> bulletObj)
        {
            var param = bulletObj.copy();
            // The bullet spawns from the bone point given by the other-config settings.
            param["point"] = getBonePointByOtherConfig();

            updateBulletProperty(param, "rebound");

            // The configured angle is turned into a radian measured from straight up for this
            // unit.
            float fixAngle = param.floatValue("angle");
            float fixRadian = unit.getRadianByStraightUp(fixAngle);
            param["targetRadian"] = fixRadian;

            // The child bullet settings are copied and updated under 'reboundChild' before being
            // put back into param.
            Dictionary<string, object> childBulletExtorInfo = param.dictionaryValue("child").copy();
            updateBulletProperty(childBulletExtorInfo, "reboundChild");

            param["child"] = childBulletExtorInfo;

            unitMgr.createUnit(UnitGroup.Bullet, "ArcherReboundBullet", param);
        }

        private void createCall(Dictionary<string, object> bulletObj)
        {
            var boss = (Boss)unit;
            var srcLocation = getBonePointByOtherConfig().toDP();
            // 'cure' is a fraction of the boss's maximum lives. Example: 0.1 with maxLives 5000
            // gives 500.
            float burstCure = bulletObj.floatValue("cure") * unit.maxLives;
            var data = battleData;
            var waveId = bulletObj.stringValue("waveId");
            Dictionary<string, object> teamData = data.bossTeamData.getExtraConfig(waveId);
            // Without extra config for this wave id, nothing is summoned.
            if (teamData == null)
            {
                return;
            }
            var enemies = teamData.listValue("enemy");
            var len = enemies.Count;
            var newEnemies = new List<Dictionary<string, object>>();
            for (var i = 0; i < len; i++)
            {
                // Each enemy entry is copied and collected into newEnemies, which later replaces
                // teamData's 'enemy' list.
                var enemy = ObjectConvert.toDictionary(enemies[i]).copy();
                newEnemies.Add(enemy);


                var x = srcLocation.x;
                var y = srcLocation.y;
                var activateInfo = enemy.dictionaryValue("activate");
                if (activateInfo == null)
                {
                    activateInfo = new Dictionary<string, object>();
                }
                else
                {
                    activateInfo = activateInfo.copy();
                }
                // Every summoned enemy activates at the spawn bone point.
                activateInfo["location"] = new Dictionary<string, object> 
                {                    
                    {"x",x},
                    {"y",y}
                };
                enemy["activate"] = activateInfo;

                var unitData = enemy["unitData"] as BossUnitData;
                // Each enemy gets its own unit data, carrying an activation object built from the
                // updated entry.
                var newUnitData = unitData.copy() as BossUnitData;
                newUnitData.activateObj = new BossActivateObject(enemy);

                enemy["unitData"] = newUnitData;

                var enemyKeys = enemy.copy();

                // Iterates a copy, so writing enemy[key] inside the loop leaves the enumerated
                // collection unchanged.
                foreach (var enemyKV in enemyKeys)
                {
                    var key = enemyKV.Key;
                    // Only keys containing 'eaveChase' whose value is a list are rewritten; that
                    // list must have at least one element.
                    if (!key.Contains("eaveChase"))
                    {
                        continue;
                    }

                    var value = enemyKV.Value;
                    if (!(value is List<object>))
                    {
                        continue;
                    }

                    var aa = (value as List<object>).copy();

                    var bb = aa[0].toDictionary().copy();
                    aa[0] = bb;

                    // The chase path starts at the spawn point, is followed by the points from the
                    // bullet's 'curve' list, and moves at the bullet's 'speed'.
                    var cc = bulletObj.listValue("curve").copy();
                    cc.Insert(0, new Dictionary<string, object> 
                    {
                        {"x", x}, 
                        {"y", y}
                    });

                    var aaa = new Dictionary<string, object>
                        {
                            {"location", cc},
                            {
                                "speed", bulletObj.floatValue("speed")
                            }
                        };
                    bb["curve"] = new List<object> { aaa };

                    enemy[key] = aa;
                }

                // Same pattern for keys containing 'suicideSkill': the first element gets the
                // burst cure amount and this unit as its source.
                foreach (var enemyKV in enemy.copy())
                {
                    var key = enemyKV.Key;
                    if (!key.Contains("suicideSkill"))
                    {
                        continue;
                    }

                    var value = enemyKV.Value;
                    if (!(value is List<object>))
                    {
                        continue;
                    }

                    var aa = (value as List<object>).copy();

                    var bb = aa[0].toDictionary().copy();
                    aa[0] = bb;

                    bb["cure"] = burstCure;
                    bb["sourceUnit"] = this.unit;

                    enemy[key] = aa;
                }
            }
            // The rebuilt enemies replace the list in the teamData object that getExtraConfig
            // returned.
            teamData["enemy"] = newEnemies;

            //把boss的血量同步过来。

            foreach (var enemy in newEnemies)
            {
                var unitData = enemy["unitData"] as BossUnitData;
                unitData.updateHealthByRate(boss.unitData.healthRate);
            }

            var teamDataEx = new Dictionary<string, object>
            {
                {"config", teamData}
            };

            // The team config is passed wrapped under 'config'.
            ruleMgr.createBoss(teamDataEx);
        }
    }
}
