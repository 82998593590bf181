/*
 * Runs a boss skill as a four-stage state machine driven by update. Prepare plays a prepare track
 * and waits for its length. Stay spawns mirror bullets from the "bullet" config and, after a
 * "stayTime" pause, recreates any that get flagged for deletion. StayOver ends every live bullet
 * and waits until all are flagged, and Over plays a closing track before marking the skill
 * finished. The status setter does each stage's entry work and resets the timer, so update only
 * adds time and switches stages, while _bullets and _waitObjs are shared by the setter, update and
 * the bullet helpers.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using Facebook.Unity;
using System.Linq;


namespace GamePlay
{
	/// <summary>
	/// A pending respawn: the countdown still to run and the config of the bullet that was removed,
	/// reused when it is created again.
	/// </summary>
	internal class BambooHatThirdSkillWaitObject
	{
		public float delay;
		public Dictionary<string, object> parameters;
	}

	public class BambooHatThirdSkill : BambooHatSkill
	{	
		private string BossTrackBambooHatThirdSkillPrepare = "BambooHatThirdSkillPrepare";
		private string BossTrackBambooHatThirdSkillOver = "BambooHatThirdSkillOver";

        private float _currentDelay;

        private float _delay;

        private List<Unit> _bullets;

        private List<BambooHatThirdSkillWaitObject> _waitObjs;

        private BambooHatThirdSkillStatus _status;

        /// <summary>
        /// Assigning the current value does nothing, so entry work such as spawning bullets runs
        /// once per stage; every real change ends by resetting _currentDelay to zero.
        /// </summary>
        private BambooHatThirdSkillStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status == value)
                {
                    return;
                }
                _status = value;
                Boss boss = (Boss)unit;
                if (_status == BambooHatThirdSkillStatus.Prepare)
                {
                    // The length returned by setTrack becomes the stage length, so Prepare lasts
                    // as long as the prepare animation.
                    _delay = boss.setTrack(BossTrackBambooHatThirdSkillPrepare);
                }
                else if (_status == BambooHatThirdSkillStatus.Stay)
                {
                    boss.updateOption(BossOption.Lv1Af);
                    createBullet();
                    // Stay lasts "duration" seconds from config; with the default of 0 it ends on
                    // the first update after it starts.
                    _delay = _config.floatValue("duration", 0f);
                }
                else if (_status == BambooHatThirdSkillStatus.StayOver)
                {
                    foreach(Bullet obj in _bullets)
                    {
                        obj.hurtOver();
                    }
                    // Pending respawns are dropped here, so no bullet is recreated once the stay
                    // has ended.
                    _waitObjs.Clear();
                }
                else if (_status == BambooHatThirdSkillStatus.Over)
                {
                    _delay = boss.setTrack(BossTrackBambooHatThirdSkillOver);
                    boss.updateOption(BossOption.Lv1Di);
                    _bullets.Clear();
                }
                _currentDelay = 0f;
            }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            _bullets = new List<Unit>();
            _waitObjs = new List<BambooHatThirdSkillWaitObject>();
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            // initialize must have run first, because entering Stay later adds to _bullets.
            status = BambooHatThirdSkillStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_status == BambooHatThirdSkillStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = BambooHatThirdSkillStatus.Stay;
                }
            }
            else if (_status == BambooHatThirdSkillStatus.Stay)
            {
                // updateStay runs before the timer check, so respawns that fall due on the last
                // frame still happen before StayOver ends them.
                updateStay(dt);
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = BambooHatThirdSkillStatus.StayOver;
                }
            }
            else if (_status == BambooHatThirdSkillStatus.StayOver)
            {
                // StayOver has no timer; only updateStayOver moves it on.
                updateStayOver(dt);
            }
            else if (_status == BambooHatThirdSkillStatus.Over)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    _normalOver = true;
                }
            }
        }

        /// <summary>
        /// Moves each bullet flagged waitingDelete into a wait entry that keeps its config, drops
        /// it from _bullets, then counts down every entry and recreates a bullet from each one that
        /// is due. With stayTime 0.5 and dt 0.2, a lost bullet returns on the third frame (0.3,
        /// 0.1, -0.1).
        /// </summary>
        private void updateStay(float dt)
        {
            bool isRemoved = false;
            Unit[] units = _bullets.ToArray();
            foreach (Unit unit in units)
            {
                if (!unit.waitingDelete)
                {
                    continue;
                }
                BambooHatThirdSkillWaitObject wait = new BambooHatThirdSkillWaitObject();
                wait.delay = _config.floatValue("stayTime", 0.5f);
                wait.parameters = unit.config;
                _waitObjs.Add(wait);
                isRemoved = true;
            }
            if (isRemoved)
            {
                _bullets.RemoveAll(x =>
                {
                    return x.waitingDelete;
                });
            }
            isRemoved = false;
            BambooHatThirdSkillWaitObject[] objs = _waitObjs.ToArray();

            foreach (BambooHatThirdSkillWaitObject obj in objs)
            {
                obj.delay -= dt;
                // Fires once the countdown reaches zero as FloatConvert.isZero judges it, or
                // drops below zero.
                if (obj.delay > 0f && !FloatConvert.isZero(obj.delay))
                {
                    continue;
                }
                createBullet(obj.parameters);
                isRemoved = true;
            }
            if (isRemoved)
            {
                // Uses the same test as the loop above, so exactly the entries that spawned a
                // bullet this frame are removed.
                _waitObjs.RemoveAll(x =>
                {
                    return x.delay <= 0f || FloatConvert.isZero(x.delay);
                });
            }
        }

        /// <summary>
        /// Moves to Over only when every remaining bullet is flagged waitingDelete; an empty list
        /// passes at once.
        /// </summary>
        private void updateStayOver(float dt)
        {
            bool canNext = true;
            Unit[] units = _bullets.ToArray();
            foreach (Unit unit in units)
            {
                if (unit.waitingDelete)
                {
                    continue;
                }
                canNext = false;
                break;
            }
            if (canNext)
            {
                status = BambooHatThirdSkillStatus.Over;
            }
        }

        public override void stop()
        {
            // If the skill is already in Over, the setter ignores this; otherwise it plays the
            // closing track and empties _bullets.
            status = BambooHatThirdSkillStatus.Over;
            base.stop();
        }

        /// <summary>
        /// Spawns one bullet per value in the "bullet" config dictionary. Each gets a room position
        /// from its "targetLocation", its index as "animationIndex", the boss's parent, and a
        /// z-order one above the boss.
        /// </summary>
        private void createBullet()
        {
            Dictionary<string, object> bulletConfig = _config.dictionaryValue("bullet", null);
            List<object> bulletConfigs = DictionaryConvert.getValuesList(bulletConfig);
            for (int i = 0; i < bulletConfigs.Count; i++)
            {
                Dictionary<string, object> dict = DictionaryConvert.copy(bulletConfigs[i].toDictionary());
                Vector3 vec = unit.getRoomLocationVec(dict.dictionaryValue("targetLocation"), false);
                dict["point"] = vec;
                dict["animationIndex"] = i;
                updateBulletProperty(dict, null);
                dict["parent"] = unit.parent.title;
                dict["zOrder"] = unit.zOrder + 1;
                createBullet(dict);
            }
        }

        /// <summary>
        /// Every bullet, whether first or respawned, is kept in _bullets so updateStay and
        /// updateStayOver can watch its waitingDelete flag.
        /// </summary>
        private void createBullet(Dictionary<string, object> parameters)
        {
            Unit unit = unitMgr.createUnit(UnitGroup.Bullet, "BambooHatMirrorBullet", parameters);
            _bullets.Add(unit);
        }
	}
}
