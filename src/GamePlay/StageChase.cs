/*
 * Base chase skill for a boss stage. On start it stops the boss and reads the speed and the
 * per-stage chase time from config. It also bumps the stage's chase count in the boss's otherData,
 * starts the walk tracks and walk sound, and may post StateChase. Each update pauses the sound off
 * the walk track and checks for a pending transform. Subclasses call checkTriggerCounter or
 * checkCounter from their own updates. The chase ends by raising overType, which stop() turns into
 * the boss's next action.
 */
using System.Collections.Generic;

using UnityEngine;

namespace GamePlay
{
    //追击技能
    public class StageChase : BossGroupSkill
    {
        /// <summary>
        /// The walk sound started by updateWalkInfo; it is removed and cleared before a new one is
        /// added and again in stop.
        /// </summary>
        private SoundData soundData;

        protected float _speed;

        /// <summary>
        /// _chaseTime is the number of seconds before the counter may fire; _currentChaseTime
        /// accumulates toward it.
        /// </summary>
        protected float _chaseTime;
        protected float _currentChaseTime;

        protected bool _needSound;
        protected bool _needUpdateWalkInfo;
        
        /// <summary>
        /// Config key for the chase time. It is set in initialize, so a subclass can only change it
        /// after calling base.initialize.
        /// </summary>
        protected string _chaseTimeString;
        /// <summary>
        /// Becomes true only when the config holds the chase-time key; without it
        /// checkTriggerCounter never returns true.
        /// </summary>
        protected bool _needCounter;

        protected bool _needPostStealthNotification;

        //跟随检查
        protected bool _followCheck;

        //结束类型
        protected BossChaseOverType _overType;
        protected BossChaseOverType overType
        {
            get
            {
                return _overType;
            }
            set
            {
                // overType only moves to a higher enum value, so a later lower value is ignored.
                // Any assignment still marks the skill as normally over, and Counter also restarts
                // chase time.
                if (value > _overType)
                {
                    _overType = value;
                }

                if (_overType == BossChaseOverType.Counter)
                {
                    _currentChaseTime = 0;
                }
                
                _normalOver = true;
            }
        }

        //检查变身
        protected bool _needCheckTransform;

        //第一次追击
        protected bool firstTimeChase
        {
            get
            {
                // Meaningful only after updateChaseParams has stored the stage's count; at that
                // point 1 means this is the first chase in the stage. The indexer throws for a
                // stage that has no count yet.
                Boss boss = (Boss)unit;
                string stage = boss.stageString;
                Dictionary<string, int> bossStageChaseCount = boss.otherData.BossStageChaseCount;
                int counter = bossStageChaseCount[stage];

                return counter == 1;
            }
        }

        /// <summary>
        /// These track getters are virtual, so subclasses can substitute other walk tracks for the
        /// sound check, walk info and stay timing.
        /// </summary>
        protected virtual string getWalkPrepareTrack
        {
            get
            {
                return BossTrack.WalkPrepare;
            }
        }
        protected virtual string getWalkTrack
        {
            get
            {
                return BossTrack.Walk;
            }
        }
        protected virtual string getWalkOverTrack
        {
            get
            {
                return BossTrack.WalkOver;
            }
        }

        //几率
        private float _chance;
        private bool _needChance;

        //是否触发即死
        private bool _suicideSwitch;
        //是否触发伤害
        private bool _damageSwitch;

        //参数
        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            
            _needSound = true;
            _needUpdateWalkInfo = true;
            
            _chaseTimeString = "chaseTime";
            _needCounter = false;

            _needPostStealthNotification = true;

            _followCheck = true;
            _overType = BossChaseOverType.None;

            _needCheckTransform = true;
            
            //即死开关
            _suicideSwitch = _config.boolValue("suicideSwitch", false);
            //伤害开关
            _damageSwitch = _config.boolValue("damageSwitch", false);

            object chanceObject;
            // The chance roll applies only when "chance" is configured; otherwise the counter
            // fires as soon as the time is reached.
            if (_config.TryGetValue("chance", out chanceObject))
            {
                _needChance = true;
                _chance = chanceObject.toFloat();
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            Boss boss = (Boss)this.unit;
            boss.status = BossStatus.Stop;

            // Parameters are read first because updateChaseParams can already mark the skill as
            // over through its transform check. In that case the walk tracks and sound below are
            // skipped.
            updateChaseParams();
            
            if (_needUpdateWalkInfo && !_normalOver)
            {
                updateWalkInfo();
            }

            if (_needPostStealthNotification)
            {
                this.unit.skillManager.changeState(StateDisplay.StateChase, null);
            }
        }

        public override void update(float dt)
        {
            base.update(dt);

            updateSound(dt);
            updateCheck(dt);
        }

        public override void stop()
        {
            if (soundData != null)
            {
                soundManager.removeSoundByData(soundData);
                soundData = null;
            }
            
            Boss boss = (Boss)unit;
            // None leaves boss.nextAction untouched. Transform also removes the fixed next locus.
            if (_overType == BossChaseOverType.Counter)
            {
                boss.nextAction = boss.getChaseNextAction();
            }
            else if (_overType == BossChaseOverType.Transform)
            {
                boss.nextAction = boss.getTransformAction();
                boss.removeFixNextFuncLocus();
            }
            
            base.stop();
        }

        private void updateSound(float dt)
        {
            if (soundData == null)
            {
                return;
            }

            Boss boss = (Boss)unit;
            // The sound stays paused whenever the boss is on any track other than the walk track,
            // such as the prepare or walk-over track.
            bool pause = !boss.track.equals(getWalkTrack);
            soundData.updatePaused = pause;
        }

        private void updateCheck(float dt)
        {
            if (!_followCheck)
            {
                return;
            }

            // Both flags are set true in initialize; a subclass can clear either one to ignore a
            // transform request.
            if (unit.otherData.BossNeedTransform && _needCheckTransform)
            {
                overType = BossChaseOverType.Transform;
            }
        }

        private void updateChaseParams()
        {
            Boss boss = (Boss)unit;
            string stage = boss.stageString;

            _speed = 0;
            
            // The first key in DataUtils.bossChaseSpeedStrings found in config sets the speed; if
            // none is found the speed stays 0.
            foreach (string speedString in DataUtils.bossChaseSpeedStrings)
            {
                object speedObject;
                if (_config.TryGetValue(speedString, out speedObject))
                {
                    _speed = speedObject.toFloat();
                    break;
                }
            }

            //每个章节单独计算
            _chaseTime = 0;
            Dictionary<string, int> bossStateChaseCount = unit.otherData.BossStageChaseCount;
            int counter = bossStateChaseCount.intValue(stage);
            object chaseTimeObject;
            if (_config.TryGetValue(_chaseTimeString, out chaseTimeObject))
            {
                List<object> chaseTimes = chaseTimeObject.toList();
                if (chaseTimes != null)
                {
                    // Indexes by the stage count and clamps to the last entry. For [3, 2, 1],
                    // counts 0, 1 and 5 give 3, 2 and 1, so the last value repeats.
                    _chaseTime = chaseTimes[Mathf.Min(counter, chaseTimes.Count - 1)].toFloat();
                }
                else
                {
                    // A single non-list value applies to every chase in the stage.
                    _chaseTime = chaseTimeObject.toFloat();
                }

                _needCounter = true;
            }
            // The count is written before the first-time hook, so firstTimeChase reads 1 during
            // the first chase.
            bossStateChaseCount[stage] = counter + 1;

            if (counter == 0)
            {
                updateChaseParamsFirstTime();
            }
            
            //需要触发即死或者伤害时，设置碰撞类型
            if (_suicideSwitch || _damageSwitch)
            {
                _damageObject.damageType = DamageType.Single;
            }

            // Runs on every start, after the first-time hook; StageTimeChase uses it to enter
            // Move.
            updateChaseParamsEveryTime();

            // An immediate check, so a pending transform marks the skill over before the walk
            // animation starts.
            updateCheck(0);
        }
        
        protected virtual void updateChaseParamsEveryTime()
        {

        }
        protected virtual void updateChaseParamsFirstTime()
        {
            //计算碰即死的技能数
            if (_suicideSwitch)
            {
                Boss boss = (Boss)unit;
                // Counted once per stage, on the first chase, for skills that kill on contact.
                boss.presolveContactEnemyCount += 1;
            }
        }

        //小怪音乐
        protected virtual void updateWalkInfo()
        {
            string[] ts = new string[] { getWalkPrepareTrack, getWalkTrack };
            updateWalkInfo(ts);
        }

        //小怪音乐
        protected virtual void updateWalkInfo(string[] ts)
        {
            Boss boss = (Boss)unit;
            // The delay returned for the prepare-plus-walk sequence becomes the sound's delay
            // further down.
            float prepareAndWalkDelay = boss.setTrackFromTracks(ts, true);

            Dictionary<string, object> walks = boss.data.getOtherConfig("walk", null).toDictionary();
            Dictionary<string, object> walk = walks.dictionaryValue(boss.stageString);

            // The tracks are set even when sound is off or the stage has no walk config.
            if (!_needSound || walk == null)
            {
                return;
            }

            if (soundData != null)
            {
                soundManager.removeSoundByData(soundData);
                soundData = null;
            }

            object soundObject;
            if (!walk.TryGetValue("sound", out soundObject))
            {
                return;
            }

            Dictionary<string, object> soundDictionary = soundObject.toDictionary();
            SoundInfo soundInfo = new SoundInfo();
            soundInfo.name = soundDictionary.stringValue("name");
            soundInfo.singleton = soundDictionary.boolValue("singleton");
            soundInfo.volume = soundDictionary.floatValue("volume");
            soundInfo.type = soundDictionary.stringValue("type");
            soundInfo.delay = prepareAndWalkDelay;
            
            soundData = soundManager.addSound(soundInfo);
        }
        
        public override void triggerTargetDamageByContact(Unit unit, Contact contact)
        {
            base.triggerTargetDamageByContact(unit, contact);

            //需要触发即死
            if (_suicideSwitch)
            {
                ((Boss)this.unit).suicide(true);
            }
        }

        protected void checkCounter(float dt)
        {
            if (checkTriggerCounter(dt))
            {
                overType = BossChaseOverType.Counter;
            }
        }

        protected virtual bool checkTriggerCounter(float dt)
        {
            if (unit.otherData.BossNoCounter)
            {
                return false;
            }

            // Time accumulates even without a configured chase time, but not while BossNoCounter
            // is set.
            _currentChaseTime += dt;

            if (!_needCounter)
            {
                return false;
            }

            if (_currentChaseTime < _chaseTime)
            {
                return false;
            }

            //触发几率
            if (_needChance && FloatConvert.toWDRandom01(1) > _chance)
            {
                _currentChaseTime = 0;
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// A location is either an inline dictionary or a name looked up under the config's
        /// "location" entry; any other type yields null.
        /// </summary>
        protected Dictionary<string, object> getLocationObject(object locObj)
        {
            if (locObj is Dictionary<string, object>)
            {
                return locObj.toDictionary();
            }
            else if (locObj is string)
            {
                Dictionary<string, object> locs = _config["location"].toDictionary();
                return locs[locObj.toString()].toDictionary();
            }
            else
            {
                return null;
            }
        }
    }
}
