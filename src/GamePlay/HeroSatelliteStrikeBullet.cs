/*
 * Satellite that circles its source unit and fires electric beams at enemies for a configured
 * time. A status property runs the phases. Prepare spawns strikeCount idle beam nodes and plays
 * the appear animation. Ready sets the strike duration and damage frequency and falls straight
 * through to Stay. Stay and Attack swap depending on whether any beam has a target. AttackOver
 * releases all targets and plays the disappear animation, and Over removes the locus and deletes
 * the bullet. During Stay and Attack, update assigns and drops beam targets by range and angle,
 * keeping each target as an entry in the damage object's unit list. A unit-deletion notification
 * releases any beam aimed at that unit.
 */
using GamePlay;
using System.Collections.Generic;
using Spine;
using UnityEngine;
using QuavoLin;

namespace GamePlay
{
    public class HeroSatelliteStrikeBullet : HeroAttackBullet
    {
        private int _strikeCount;		//允许击中的敌人数量
        private float _minAngle;		//射线最小角度，用于判断可攻击敌人
        private float _maxAngle;        //射线最大角度，用于判断可攻击敌人
        /// <summary>
        /// Distance from the shoot bone, in the space used by the targeting checks; targets beyond
        /// it are released every frame.
        /// </summary>
        float _strikeRange;             //触电范围
        private float _currentDelay;
        private float _delay;            //命中目标时间

        /// <summary>
        /// Filled in Prepare, one node per strikeCount. A node with a null target is idle and can
        /// be given a new enemy.
        /// </summary>
        private List<HeroStrikeNode> _strikes = new List<HeroStrikeNode>();
        private HeroSatelliteStrikeBulletStatus _status;
        /// <summary>
        /// Handle of the looping hold sound started in Attack. It is kept so that Stay, AttackOver
        /// or deletion can stop it.
        /// </summary>
        SoundData soundData;

        public HeroSatelliteStrikeBullet()
        {
        }

        /// <summary>
        /// Equal values are ignored. The elapsed time is reset only by Prepare, Ready, AttackOver
        /// and Over, so moving between Stay and Attack keeps the strike timer running; the whole
        /// Stay/Attack span is bounded by strikeTime.
        /// </summary>
        private HeroSatelliteStrikeBulletStatus status
        {
            get { return _status; }
            set
            {
                if (_status == value)
                {
                    return;
                }
                _status = value;
                if (_status == HeroSatelliteStrikeBulletStatus.Prepare)
                {
                    _currentDelay = 0;
                    var config = DictionaryConvert.copy(_config);
                    // The surround locus is given the source unit as its target.
                    config["targetUnit"] = sourceUnit;
                    triggerLocus(config, LocusType.Surround);

                    //创建触电
                    for (int i = 0; i < _strikeCount; i++)
                    {
                        // Beams start without a target and hidden; update assigns enemies to them
                        // later.
                        createStrike(null);
                    }
                    // Prepare lasts one pass of the non-looping appear animation.
                    TrackEntry trackEntry = sa.setAnimationForTrack(0, "strokes_appear", false);
                    _delay = trackEntry.Animation.Duration;
                    soundManager.addSound("HeroSkillReleaseFinFunnel");
                }
                else if (_status == HeroSatelliteStrikeBulletStatus.Ready)
                {
                    _currentDelay = 0;
                    // The strike duration counts from Ready and covers every Stay/Attack swap.
                    _delay = DictionaryConvert.floatValue(_config, "strikeTime");
                    _damageObject.damageType = DamageType.multiple;
                    // damageFrequency also becomes each new target's initial delay in addTarget.
                    _damageObject.damageFrequency = 1 / 30f;
                    // Ready is a pass-through: once its setup is done, this call moves straight to
                    // Stay.
                    status = HeroSatelliteStrikeBulletStatus.Stay;
                }
                else if (_status == HeroSatelliteStrikeBulletStatus.Stay)
                {
                    sa.setAnimationForTrack(0, "strokes1", true);

                    // Falling back from Attack to Stay stops the hold loop started on entering
                    // Attack.
                    if (soundData != null)
                    {
                        soundManager.removeSoundByData(soundData);
                        soundData = null;
                    }
                }
                else if (_status == HeroSatelliteStrikeBulletStatus.Attack)
                {
                    //攻击中的轨迹动画
                    sa.setAnimationForTrack(0, "strokes3", true);
                    soundManager.addSound("HeroSkillFinFunnelAttack");
                    // The handle is kept so the loop plays until Stay, AttackOver or
                    // deleteExtraParts removes it.
                    soundData=soundManager.addSound(new SoundInfo("HeroSkillFinFunnelHold",Sound.SoundDataTypeEffectLoop));
                }
                else if (_status == HeroSatelliteStrikeBulletStatus.AttackOver)
                {
                    _currentDelay = 0;
                    // Damage is switched off before the targets are released for the disappear
                    // phase.
                    _damageObject.damageType = DamageType.None;
                    foreach (var node in _strikes)
                    {
                        if (node.target != null)
                        {
                            removeTarget(node.target, node);
                        }
                    }
                    if (soundData != null)
                    {
                        soundManager.removeSoundByData(soundData);
                        soundData = null;
                    }
                    TrackEntry trackEntry = sa.setAnimationForTrack(0, "strokes_disappear", false);
                    _delay = trackEntry.Animation.Duration;
                }
                else if (_status == HeroSatelliteStrikeBulletStatus.Over)
                {
                    _currentDelay = 0;
                    //移除轨迹
                    removeSkillByTag(CommonDefine.Locus);
                    deleteLater = true;
                }
            }
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
            _deleteAnimeType = BulletDeleteAnimeType.None;
            _strikeCount = DictionaryConvert.intValue(_config, "strikeCount");
            _strikeRange = DictionaryConvert.floatValue(_config, "strikeRange");
            // Configured in degrees and stored in radians for the angle test in update.
            _minAngle = FloatConvert.toRadian(DictionaryConvert.floatValue(_config, "minAngle"));
            _maxAngle = FloatConvert.toRadian(DictionaryConvert.floatValue(_config, "maxAngle"));
        }

        /// <summary>
        /// No collider: targets are chosen by distance and angle in update, not by physics contact.
        /// </summary>
        protected override void createFixture()
        {
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            // Undone in deleteExtraParts. Until then, a unit about to be deleted is released from
            // any beam aimed at it.
            noticeCenter.Register(GamePlayNoticeDefine.PrepareDeleteUnitNotification, this, unitDelete);
            _checkContactSpaceStrings = null;
            // Multistage numbers: triggerTargetDamageByParameters passes each unit's damageIndex
            // as the stage.
            _numberObject.numberType = NumberType.Multistage;
            // Relies on _status not already equalling Prepare; otherwise the equal-value guard
            // skips all of Prepare's setup.
            status = HeroSatelliteStrikeBulletStatus.Prepare;
        }

        protected override void deleteExtraParts()
        {
            // Releases every remaining target so its damage entry and shock display are cleared,
            // even when deletion comes before AttackOver.
            foreach (var node in _strikes)
            {
                if (node.target != null)
                {
                    removeTarget(node.target, node);
                }
            }
            if (soundData != null)
            {
                soundManager.removeSoundByData(soundData);
                soundData = null;
            }
            noticeCenter.RemoveRegister(GamePlayNoticeDefine.PrepareDeleteUnitNotification, this);
            base.deleteExtraParts();
        }

        private void createStrike(Unit target)
        {
            // Beam nodes come from the cache by key and are reset to setup pose, so each beam
            // starts from the skeleton's default pose.
            var strike = cacheMgr.getSkeletonAnimationForKey<HeroStrikeNode>("eft_ammo_108");
            strike.Skeleton.SetToSetupPose();
            strike.target = target;
            strike.visible = false;
            node.addChild(strike);
            _strikes.Add(strike);
        }

        public override void update(float dt)
        {
            base.update(dt);
            // Once Over has set deleteLater, none of the phase logic runs again.
            if (deleteLater)
            {
                return;
            }
            if (_status == HeroSatelliteStrikeBulletStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = HeroSatelliteStrikeBulletStatus.Ready;
                }
            }
            else if (_status == HeroSatelliteStrikeBulletStatus.Stay || _status == HeroSatelliteStrikeBulletStatus.Attack)
            {
                _currentDelay += dt;
                // shootPoint is the shoot bone in this node's space, where the beams are placed.
                // sortPoint is the same bone in baseNode space and is the origin for the range and
                // angle tests.
                var shootPoint = sa.getBonePosition(node, "shoot");
                var sortPoint = sa.getBonePosition(baseNode, "shoot");

                // Fetched at most once per frame, and only if some beam is idle.
                List<Unit> enemys = null;

                for (var i = 0; i < _strikes.Count; i++)
                {
                    var node = _strikes[i];
                    node.position = shootPoint;
                    node.updateNode(dt);
                    if (node.target != null)
                    {
                        var pos = node.targetVec;
                        var distance = Vector3.Distance(pos, sortPoint);

                        // Drops a target that is no longer assailable or is beyond strikeRange.
                        if (!node.target.assailable || distance > _strikeRange)
                        {
                            removeTarget(node.target, node);
                        }
                    }
                    else
                    {
                        if (enemys == null)
                        {
                            enemys = getCurrentNearestEnemyToHero();
                        }
                        if (enemys != null)
                        {
                            foreach (var enemy in enemys)
                            {
                                var pos = enemy.damageCenter;

                                var radian = Vector3Convert.angle(sortPoint, pos);
                                var distance = Vector3.Distance(pos, sortPoint);
                                // Both limits are inclusive. addTarget refuses a unit already in
                                // the damage list, which leaves node.target null, so the search
                                // moves on to the next enemy and two beams never lock the same
                                // unit.
                                if (distance <= _strikeRange && radian <= _maxAngle && radian >= _minAngle)
                                {
                                    //添加目标
                                    addTarget(enemy, node);
                                    if (node.target != null)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (node.target != null)
                    {
                        var pos = node.targetVec;
                        // targetVec is read in baseNode space and converted through world space
                        // into this node's space before the beam is stretched to it.
                        pos = baseNode.convertToWorldSpace(pos);
                        pos = this.node.convertToNodeSpace(pos);
                        node.updateToTargetPos(pos);
                    }
                }

                if (_status == HeroSatelliteStrikeBulletStatus.Stay)
                {
                    // Any beam with a target switches Stay to Attack; Attack returns to Stay only
                    // when no beam has one.
                    var exist = false;
                    foreach (var node in _strikes)
                    {
                        if (node.target != null)
                        {
                            exist = true;
                            break;
                        }
                    }
                    if (exist)
                    {
                        status = HeroSatelliteStrikeBulletStatus.Attack;
                    }
                }
                else if (_status == HeroSatelliteStrikeBulletStatus.Attack)
                {
                    var exist = false;
                    foreach (var node in _strikes)
                    {
                        if (node.target != null)
                        {
                            exist = true;
                        }
                    }
                    if (!exist)
                    {
                        status = HeroSatelliteStrikeBulletStatus.Stay;
                    }
                }

                // Checked after target handling, so the strike ends strikeTime seconds after Ready
                // whether or not anything was hit.
                if (_currentDelay >= _delay)
                {
                    status = HeroSatelliteStrikeBulletStatus.AttackOver;
                }
            }
            else if (_status == HeroSatelliteStrikeBulletStatus.AttackOver)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = HeroSatelliteStrikeBulletStatus.Over;
                }
            }
        }

        /// <summary>
        /// Does nothing if the beam already has a target or the unit is already listed. Otherwise
        /// it adds a damage entry with one contact and stage 0, an initial delay of damageFrequency
        /// and a 1 s stage interval, then aims the beam and starts the unit's shock display.
        /// </summary>
        private void addTarget(Unit unit, HeroStrikeNode node)
        {
            if (node.target != null)
            {
                return;
            }
            var index = _damageObject.damageUnits.FindIndex(s => s.unit == unit);
            if (IntConvert.isNotFound(index))
            {
                var damageObj = new DamageUnitObject();
                damageObj.unit = unit;
                damageObj.contacts = 1;
                damageObj.delay = _damageObject.damageFrequency;
                damageObj.damageIndex = 0;
                damageObj.triggerDamageDelay = 1f;
                damageObj.triggerDamageCurrentDelay = 0;
                _damageObject.damageUnits.Add(damageObj);
                node.target = unit;
                node.status = HeroStrikeNodeStatus.Prepare;

                unit.triggerElectricShockDisplay();
            }
        }

        /// <summary>
        /// Acts only when the beam aims at this unit and the unit is still listed. It removes the
        /// damage entry, sets the beam's status to AttackOver and posts the stop for the unit's
        /// shock display; node.target itself is not cleared here.
        /// </summary>
        private void removeTarget(Unit unit, HeroStrikeNode node)
        {
            if (node.target != unit)
            {
                return;
            }
            var index = _damageObject.damageUnits.FindIndex(s => s.toDictionary()["unit"] as Unit == unit);
            if (IntConvert.isNotFound(index))
            {
                return;
            }
            _damageObject.damageUnits.RemoveAt(index);
            node.status = HeroStrikeNodeStatus.AttackOver;
            noticeCenter.Post(ElectricShockDisplay.ElectricShockDisplayStopNotification, unit);
        }

        /// <summary>
        /// Returns the first beam aimed at the unit, or null if none is.
        /// </summary>
        private HeroStrikeNode getStrikeNodeByUnit(Unit unit)
        {
            foreach (var node in _strikes)
            {
                if (node.target == unit)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Contact passes only while the unit's beam is in Attack status, and the hit effect point
        /// is moved to the unit's position.
        /// </summary>
        public override bool checkContactUnit(Unit unit)
        {
            var node = getStrikeNodeByUnit(unit);
            if (node.status != HeroStrikeNodeStatus.Attack)
            {
                return false;
            }

            _damageObject.animatePoint = unit.position;

            return base.checkContactUnit(unit);
        }
        public override void triggerTargetDamageByParameters(Unit unit, DamageUnitObject parameters)
        {
            // The unit's damageIndex, which updateMultipleTimes advances once per second, chooses
            // the multistage number shown for this hit.
            _numberObject.numberIndex = parameters.damageIndex;
            base.triggerTargetDamageByParameters(unit, parameters);
        }

        protected override void updateHurtObj(HurtObj obj)
        {
            base.updateHurtObj(obj);
            // The per-hit sound is muted; this bullet plays its own attack and hold sounds.
            obj.hasSoundEffect = false;
        }

        protected override int sortingOrder
        {
            get
            {
                return -1;
            }
        }

        /// <summary>
        /// Runs on the prepare-delete notification and releases every beam whose target is the unit
        /// being deleted.
        /// </summary>
        private void unitDelete(QuavoLin.NotificationCenter.NotificationMessage msg)
        {
            foreach (var node in _strikes)
            {
                if (msg.Source as Unit == node.target)
                {
                    removeTarget(node.target, node);
                }
            }
        }

        /// <summary>
        /// Does not call the base method; it only advances each unit's damage stage. Units whose
        /// beam is not attacking are skipped, and units with no contacts reset to stage 0. For the
        /// rest, dt accumulates and the stage steps once per triggerDamageDelay, with any remainder
        /// dropped. For example, with dt 0.4 and delay 1, the counter runs 0.4, 0.8, then 1.2,
        /// which resets it to 0 and adds one stage.
        /// </summary>
        public override void updateMultipleTimes(float dt)
        {
            foreach (var damageUnit in _damageObject.damageUnits.ToArray)
            {
                var unit = damageUnit.unit;
                var node = getStrikeNodeByUnit(unit);
                if (node.status != HeroStrikeNodeStatus.Attack)
                {
                    continue;
                }
                var contacts = damageUnit.contacts;
                if (contacts <= 0)
                {
                    damageUnit.damageIndex = 0;
                    continue;
                }

                var triggerDelay = damageUnit.triggerDamageDelay;
                var current = damageUnit.triggerDamageCurrentDelay + dt;
                if (current >= triggerDelay)
                {
                    current = 0;
                    damageUnit.damageIndex += 1;
                }
                damageUnit.triggerDamageCurrentDelay = current;
            }
        }
    }
}
