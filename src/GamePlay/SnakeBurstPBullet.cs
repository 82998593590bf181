/*
 * A boss burst bullet that flies an arc to a target, plays a burst, then splits into child
 * bullets. The status machine runs Ammo1, Ammo2, Ammo3. Ammo1 builds a Bezier locus and waits for
 * arriveTarget. Ammo2 plays the burst animation, widens the mask and may add a sound. Ammo3 spawns
 * evenly spaced BossBurstCBullet children, plays "ammo3" and deletes itself after it. arriveTarget
 * only queues Ammo2, and update applies the change on its next call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class SnakeBurstPBullet : BossBullet
    {
        protected override void prepareCreate()
        {//override
            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = ((Boss)sourceUnit).isRage ? "eft_ammo_150" : "eft_ammo_13";
            // The mask is None in flight; Ammo2 later switches it to BgLessEnemy.
            _fixAngleType = FixAngleType.None;
            // 需要添加碰撞掩码
            maskType = BulletMaskType.None;
        }

        protected override void createExtraParts()
        {//override
            base.createExtraParts();
            _checkContactSpaceStrings = null;
            _deleteAnimeType = BulletDeleteAnimeType.None;
            // 一阶段动画
            status = SnakeBurstPBulletStatus.Ammo1;
        }

        public override void update(float dt)
        {//override
            base.update(dt);
            // Applies a status queued by arriveTarget at the start of this update.
            if (_needChangeStatus)
            {
                _needChangeStatus = false;
                status = _targetStatus;
            }
            // Ammo1 has no timer; it ends only through arriveTarget.
            if (_status == SnakeBurstPBulletStatus.Ammo1)
            {
                
            }
            else if (_status == SnakeBurstPBulletStatus.Ammo2)
            {
                // Ammo2 and Ammo3 each wait for one play of their animation, whose length the
                // status setter stored in _delay.
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = SnakeBurstPBulletStatus.Ammo3;
                }
            }
            else if (_status == SnakeBurstPBulletStatus.Ammo3)
            {
                _currentDelay += dt;
                if (_currentDelay >=  _delay)
                {
                    deleteLater = true;
                }
            }
        }

//---------------------- PREPERTIES ------------------------/
        protected override object numberConfig
        {//override
            get
            {
                // Numbers for this bullet come from _config["number"]["parent"]; the children get
                // the "child" entry instead.
                var number = DictionaryConvert.dictionaryValue(_config, "number");
                return DictionaryConvert.dictionaryValue(number, "parent");
            }
            set
            {
                base.numberConfig = value;
            }
        }
        private SnakeBurstPBulletStatus status
        {
            get { return _status; }
            set
            {
                // There is no same-value check, so assigning the current status again reruns its
                // branch and restarts its timer.
                _status = value;
                _currentDelay = 0.0f;
                if (_status == SnakeBurstPBulletStatus.Ammo1)
                {//开始绘图
                    sa.setAnimationForTrack(0, "ammo1", loop: true);
                    // The Bezier control point lies on the circle whose diameter runs from the
                    // body centre to the target. It sits a radius away from the midpoint, with the
                    // source-to-target angle turned by FC.PI_2: added when the tangent is
                    // positive, subtracted otherwise. For a source (0,0) and target (10,0), the
                    // midpoint is (5,0), the radius is 5, and because tan 0 is not positive the
                    // angle is turned by minus FC.PI_2.
                    Vector3 source = bodyCenter;
                    Vector3 target = DictionaryConvert.vector3Value(_config, "targetVec");
                    Vector3 center = (source + target) * 0.5f;
                    float radius = Vector3.Distance(source, target) * 0.5f;
                    List<Vector3> vs = new List<Vector3>();
                    float radian = Vector3Convert.radian(source, target, 0);
                    radian += (Mathf.Tan(radian) > 0.0f ? 1.0f : -1.0f) * FC.PI_2;
                    vs.Add(center + FloatConvert.toV3(radian) * radius);
                    vs.Add(ObjectConvert.toVector3(_config["targetVec"]));
                    // The control point and the target are written into _config["vs"], and _config
                    // itself becomes the only curve segment.
                    _config["vs"] = vs;
                    // 轨迹
                    Dictionary<string, object> locusConfig = new Dictionary<string, object>();
                    locusConfig["curve"] = new List<Dictionary<string, object>> { _config };
                    locusConfig["needRotate"] = true;
                    triggerLocus(locusConfig, LocusType.Bezier);
                }
                else if (_status == SnakeBurstPBulletStatus.Ammo2)
                {//放烟花
                    var track = sa.setAnimationForTrack(0, "ammo2", loop: false);
                    // Ammo2 lasts one play of the non-looping "ammo2" animation.
                    _delay = track.Animation.Duration;
                    maskType = BulletMaskType.BgLessEnemy;
                    if (DictionaryConvert.containsKey(_config, "soundIndex"))
                    {
                        // The sound name is "BossCounterSnakeFireWork" followed by the integer
                        // soundIndex.
                        soundManager.addSound("BossCounterSnakeFireWork" + ObjectConvert.toInt(_config["soundIndex"]));
                    }
                }
                else if (_status == SnakeBurstPBulletStatus.Ammo3)
                {
                    if (DictionaryConvert.containsKey(_config, "child"))
                    {
                        Dictionary<string, object> childConfig = ObjectConvert.toDictionary(_config["child"]);
                        int count = DictionaryConvert.intValue(childConfig, "count");
                        // Children fan out from startAngle, in radians. If the config has "enemy",
                        // the fan starts instead from the direction towards the enemy that
                        // getEnemyByConfig returns.
                        float radian = FloatConvert.toRadian(DictionaryConvert.floatValue(childConfig, "startAngle"));
                        if (DictionaryConvert.containsKey(_config, "enemy"))
                        {// 输出方向向着最近的敌人
                            Unit enemy = getEnemyByConfig();
                            radian = Vector3Convert.radian(damageCenter, enemy.damageCenter);
                        }
                        // Children are spaced FC.PIX2 / count apart, so count 4 gives four equal
                        // steps. With count 0 the loop never runs.
                        float aradian = FC.PIX2 / count;
                        for (int i = 0; i < count; ++i)
                        {
                            // Each child gets its own copy of the child config, with this node's
                            // position, its own angle, and the same source unit and skill.
                            Dictionary<string, object> aConfig = DictionaryConvert.copy(childConfig);
                            aConfig["point"] = node.position;
                            aConfig["targetRadian"] = radian + aradian * i;
                            aConfig["sourceUnit"] = sourceUnit;
                            aConfig["skillId"] = skillId;
                            if (DictionaryConvert.containsKey(_config, "number"))
                            {
                                object number = DictionaryConvert.dictionaryValue(ObjectConvert.toDictionary(_config["number"]), "child");
                                aConfig["number"] = number;
                            }
                            if (DictionaryConvert.containsKey(_config, "collisionBox"))
                            {
                                aConfig["collisionBox"] = _config["collisionBox"];
                            }
                            aConfig["spineKey"] = ((Boss)sourceUnit).isRage ? "eft_ammo_150" : "eft_ammo_13";
                            aConfig["track"] = "ammo4";
                            aConfig["loop"] = true;
                            // Children draw one layer below this bullet.
                            aConfig["zOrder"] = node.zOrder - 1;
                            aConfig["deleteAnimate"] = "eft_impact_10.impact1";
                            unitMgr.createUnit(UnitGroup.Bullet, "BossBurstCBullet", aConfig, -1);
                        }

                    }
                    // Ammo3 deletes the bullet after one play of "ammo3".
                    var track = sa.setAnimationForTrack(0, "ammo3", loop: false);
                    _delay = track.Animation.Duration;
                }
            }
        }

        public override void arriveTarget(Skill skill)
        {
            // Only sets a flag; update switches to Ammo2 on its next call.
            _needChangeStatus = true;
            _targetStatus = SnakeBurstPBulletStatus.Ammo2;
        }


        private bool _needSplit;
        private float _currentDelay;
        private float _delay;
        private bool _needChangeStatus;
        private SnakeBurstPBulletStatus _targetStatus;
        private SnakeBurstPBulletStatus _status;
    }
}
