/*
 * Moving zone-control bullet that becomes a laser field. In Move it travels along a Line locus
 * with single-target damage. When it arrives, or, with target enemy, passes close to an enemy
 * ahead of it, it enters Stretch (ammo2). It then waits in Prepare, widens a polygon collider over
 * stretchTime in Pull, holds it in Stay, and plays ammo4 in Hide before deleting. The status
 * setter starts each phase and resets the shared timer, and update advances whichever phase is
 * current. Damage settings come from number config entry 0 before Pull and from entry 1 after.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;

namespace GamePlay
{
    public class RockKingZoneControlBullet : BossBullet 
    {
        /// <summary>
        /// arriveTarget only records the next status here. update applies it after base.update, so
        /// the Stretch setter's locus removal and fixture destruction run in update rather than
        /// inside arriveTarget.
        /// </summary>
        private bool _needChangeStatus;
        private RockKingZoneControlBulletStatus _targetStatus;
        private float _currentDelay;
        private float _delay;
        private float _stretchSpeed;
        private float _stretchHeight;
        private float _stretchWidth;
        private Vector2 _tSize;
        /// <summary>
        /// Fraction of _tSize.x that the Pull width starts from.
        /// </summary>
        private float _widthRate;
        private string _targetType;
        private bool _deleteBySource;
        private float _soundDelay;
        /// <summary>
        /// Starts true when _config has no soundName, so update never reads that key in that case.
        /// </summary>
        private bool _soundPlayed;
        private PolygonCollider2D _collider;
        private RockKingZoneControlBulletStatus _status;

        public RockKingZoneControlBullet()
        {

        }

        private RockKingZoneControlBulletStatus status
        {

            get
            {
                return _status;
            }

            set
            {
                _status = value;
                _currentDelay = 0f;
                if (_status == RockKingZoneControlBulletStatus.Move)
                {
                    triggerLocus(_config, LocusType.Line);
                    _damageObject.damageType = DamageType.Single;
                    sa.setAnimationForTrack(0, "ammo1", true);
                }
                else if (_status == RockKingZoneControlBulletStatus.Stretch)
                {
                    soundManager.addSound("BossCounterZoneExpand");
                    // Removes the Locus-tagged skill started in Move and destroys the existing
                    // fixtures; Pull creates the next collider.
                    skillManager.removeSkillByTag(CommonDefine.Locus);
                    forceDestroyAllFixtures();
                    maskType = BulletMaskType.BgLessEnemy;
                    _damageObject.damageType = DamageType.multiple;
                    TrackEntry te = sa.setAnimationForTrack(0, "ammo2", false);
                    _delay = te.Animation.Duration;
                    _stretchSpeed = float.MaxValue;
                    if (!FloatConvert.isZero(_delay))
                    {
                        _stretchSpeed = (_stretchHeight - _tSize.y)/(_delay);
                    }
                }
                else if (_status == RockKingZoneControlBulletStatus.Prepare)
                {
                    _delay = DictionaryConvert.floatValue(DictionaryConvert.dictionaryValue(_config, "laser"), "prepareTime");
                    sa.setAnimationForTrack(0, "ammo3", true);
                }
                else if (_status == RockKingZoneControlBulletStatus.Pull)
                {

                    _delay = DictionaryConvert.floatValue(DictionaryConvert.dictionaryValue(_config, "laser"), "stretchTime");
                    _stretchSpeed = float.MaxValue;
                    if (!FloatConvert.isZero(_delay))
                    {
                        // Pull widens at a constant speed from 5% of _tSize.x to _stretchWidth
                        // over stretchTime. A zero stretchTime leaves the speed at float.MaxValue,
                        // so the first update jumps to full width. Example: start 0.1, width 10
                        // and stretchTime 2 give 4.95 per second, so the width is 5.05 after 1 s.
                        _stretchSpeed = (_stretchWidth - _tSize.x*_widthRate)/(_delay);
                    }
                    PolygonCollider2DShape shape = new PolygonCollider2DShape();
                    shape.setShape(_tSize.x*0.5f, _tSize.y*0.5f, Vector2.zero, 0);
                    // The new collider starts as the same _tSize box as the body fixture, and
                    // update reshapes its path on each Pull frame.
                    _collider = createFixture(shape);
                }
                else if (_status == RockKingZoneControlBulletStatus.Stay)
                {
                    // Without a laser stayTime the delay is float.MaxValue, so Stay in practice
                    // ends only through the deleteBySource check in update.
                    _delay = float.MaxValue;
                    Dictionary<string, object> laserConfig = DictionaryConvert.dictionaryValue(_config, "laser");
                    if (DictionaryConvert.containsKey(laserConfig, "stayTime"))
                    {
                        _delay = ObjectConvert.toFloat(laserConfig["stayTime"]);
                    }
                }
                else if (_status == RockKingZoneControlBulletStatus.Hide)
                {
                    TrackEntry te = sa.setAnimationForTrack(0, "ammo4", false);
                    _delay = te.Animation.Duration;
                }
            }
        }

        protected override void prepareCreate()
        {


            base.prepareCreate();
            _tSize = new Vector2(FloatConvert.toMP(1), FloatConvert.toMP(1));
            // Damage repeats at the laser's damageDelay.
            _damageObject.damageFrequency = DictionaryConvert.floatValue(DictionaryConvert.dictionaryValue(_config, "laser"), "damageDelay");
            _widthRate = 0.05f;
            _targetType = DictionaryConvert.stringValue(_config, "target");
            _deleteBySource = DictionaryConvert.boolValue(_config, "deleteBySource");
            _animeType = UnitAnimeType.Skeleton;
            // The cast requires the source to be a Boss; its rage flag picks the skeleton.
            _animeSkeletonName = ((Boss)sourceUnit).isRage?"eft_ammo_146":"eft_ammo_59";
            _fixAngleType = FixAngleType.Sprite;
            _soundDelay = 0.4f;
            _soundPlayed = !DictionaryConvert.containsKey(_config, "soundName");

        }

        /// <summary>
        /// Replaces the base fixture with a _tSize box and keeps it in _collider, which Pull later
        /// overwrites with its own fixture.
        /// </summary>
        protected override void createFixture()
        {

            PolygonCollider2DShape shape = new PolygonCollider2DShape();
            shape.setShape(_tSize.x*0.5f, _tSize.y*0.5f, Vector2.zero, 0);
            _collider = createFixture(shape);
        }

        protected override void createExtraParts()
        {

            base.createExtraParts();
            _checkContactSpaceStrings = null;
            _deleteAnimeType = BulletDeleteAnimeType.None;

            Dictionary<string, object> laserConfig = DictionaryConvert.dictionaryValue(_config, "laser");
            _stretchHeight = FloatConvert.toMP(DictionaryConvert.floatValue(laserConfig, "height"));
            // A missing or zero laser height falls back to twice the battle space box height.
            if (FloatConvert.isZero(_stretchHeight))
            {
                BattleData bd = baseNode.baseData as BattleData;
                _stretchHeight = bd.spaceBox.height*2f;
            }
            _stretchWidth = FloatConvert.toMP(DictionaryConvert.floatValue(laserConfig, "width"));
            _needDeleteContactFollow = false;
            status = RockKingZoneControlBulletStatus.Move;
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (_needChangeStatus)
            {
                _needChangeStatus = false;
                status = _targetStatus;
            }

            if (_status == RockKingZoneControlBulletStatus.Move)
            {
                // Only target enemy scans enemies while moving; otherwise Move ends through
                // arriveTarget.
                if (this._targetType == "enemy")
                {

                    Vector3 vec = damageCenter;
                    Vector3 bodyVec = (Vector3)getBodyVelocity();
                    List<Unit> enemys = getCurrentEnemys();
                    foreach (Unit enemy in enemys)
                    {
                        if (enemy.waitingDelete)
                        {
                            continue;
                        }
                        Vector3 enemyVec = enemy.damageCenter;

                        // Skips enemies behind the bullet, judged by the sign of its horizontal
                        // velocity; with zero velocity neither check skips. An enemy ahead within
                        // 0.5 on x, for example bullet x 3.2 and enemy x 3.5, sets Stretch at
                        // once, and break ends the scan.
                        if (bodyVec.x > 0f && vec.x > enemyVec.x)
                        {
                            continue;
                        }
                        if (bodyVec.x < 0f && vec.x < enemyVec.x)
                        {
                            continue;
                        }
                        if (Mathf.Abs(vec.x - enemyVec.x) < 0.5)
                        {
                            status = RockKingZoneControlBulletStatus.Stretch;
                            break;
                        }
                    }
                    // Leaving leaveBox deletes the bullet; this check still runs in the same frame
                    // that Stretch was set.
                    if (!leaveBox.Contains(vec))
                    {
                        deleteLater = true;
                    }

                }
            }
            else if (_status == RockKingZoneControlBulletStatus.Stretch)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = RockKingZoneControlBulletStatus.Prepare;
                }
                // The sound plays once, 0.4 s into Stretch. If ammo2 is shorter than that, the
                // switch to Prepare resets the timer first and the sound is not played.
                if(!_soundPlayed && _currentDelay >= _soundDelay)
                {
                    soundManager.addSound(ObjectConvert.toString(_config["soundName"]));
                    _soundPlayed = true;
                }
            }
            else if (_status == RockKingZoneControlBulletStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = RockKingZoneControlBulletStatus.Pull;
                }
            }
            else if (_status == RockKingZoneControlBulletStatus.Pull)
            {
                _currentDelay += dt;
                // The width grows linearly and is capped at _stretchWidth, while the height is the
                // full stretch height from the first Pull frame.
                float width = Mathf.Min(_currentDelay*_stretchSpeed + _tSize.x*_widthRate, _stretchWidth);
                float height = _stretchHeight;
                if (_collider != null)
                {
                    _collider.SetPath(0, RigidHelper.getPoints(width*0.5f, height*0.5f,0));
                }
                if (_currentDelay >= _delay)
                {
                    status = RockKingZoneControlBulletStatus.Stay;
                }
            }
            else if (_status == RockKingZoneControlBulletStatus.Stay)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = RockKingZoneControlBulletStatus.Hide;
                }
                // deleteBySource ends Stay early once the source is being deleted; if both checks
                // hit in one frame, Hide is set twice, which only restarts ammo4 and the timer.
                if (_deleteBySource && sourceUnit.waitingDelete)
                {
                    status = RockKingZoneControlBulletStatus.Hide;
                }
            }
            else if (_status == RockKingZoneControlBulletStatus.Hide)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    deleteLater = true;
                }
            }

        }

        public override void arriveTarget(Skill skill)
        {

            _needChangeStatus = true;
            _targetStatus = RockKingZoneControlBulletStatus.Stretch;
        }

        public override Dictionary<string, object> getNumberConfig()
        {
            List<object> numberConfigs = ObjectConvert.toList(numberConfig);
            if (numberConfigs == null)
            {
                return null;
            }
            // Entry 0 serves the statuses before Pull and entry 1 serves Pull onward, which relies
            // on the enum order; a null list yields null.
            int index = ((int)_status < (int)RockKingZoneControlBulletStatus.Pull) ? 0 : 1;
            return ListConvert.dictionaryValue(numberConfigs, index);

        }

        public override Vector2 getBodyCollisionSize()
        {

            // Reports the initial _tSize box even after Pull has widened the collider.
            return _tSize;
        }
    }

}
