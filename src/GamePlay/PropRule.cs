/*
 * Spawns prop bosses during a battle from the boss team's prop configuration, in three ways: on
 * particular waves, when the last wave's boss drops below health thresholds, and on a random
 * repeating timer. Wave-complete notifications choose what to schedule. Each progressUpdate then
 * checks the monitored boss's health, ticks the queued spawns, and advances the timer. Every path
 * ends in createProp, which queues UnitCreateObject entries that spawn through unitMgr once their
 * delay is over. Other rules pause and resume the timer through notifications that share one
 * counter.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using QuavoLin.NotificationCenter;

namespace GamePlay
{
    public class PropRule : Rule
    {
        public static string PropRuleResumeUpdateTimeNotification = "PropRuleResumeUpdateTimeNotification";
        public static string PropRulePauseUpdateTimeNotification = "PropRulePauseUpdateTimeNotification";
        public static string PropRuleUpdateTimeStageNotification = "PropRuleUpdateTimeStageNotification";
        
        /// <summary>
        /// Boss whose health is watched against _monitorObjs; it is set only by completeCreateBoss
        /// after the last wave of a level arms _needReceiveMonitor.
        /// </summary>
        private Unit _monitorUnit;
        private ExtendList<MonitorPropObject> _monitorObjs;
        private bool _needReceiveMonitor;
        private ExtendList<UnitCreateObject> _prepareCreateMinions;
        
        /// <summary>
        /// Count of pause requests still open. timeOver and pauseUpdateTime raise it and
        /// resumeUpdateTime lowers it, and the timer runs only while it is zero.
        /// </summary>
        private int _needUpdateTimeCount;
        /// <summary>
        /// Seconds until the next timed prop; float.MaxValue keeps the timer idle until a time
        /// config has been loaded.
        /// </summary>
        private float _time; //记录时间
        private float _currentTime;
        private int _timeRoom;
        private int _timeLevel;
        /// <summary>
        /// Number of timed props fired since the last cleanCreatePropTime; refreshCreatePropTime
        /// uses it to pick the interval entry.
        /// </summary>
        private int _timeCount;
        /// <summary>
        /// Interval entries (min, max, waveId) in use, taken either from the flat "time" list or
        /// from one stage's sub-list.
        /// </summary>
        private List<object> _currentTimeObj;
        private List<object> _timeObjs;
        private string _timeWaveId;

        private bool _hasSuperBattleBox;
        
        private EnemySceneType _sceneType;

        public PropRule(Dictionary<string, object> parameters) : base(parameters)
        {
            _monitorObjs = new ExtendList<MonitorPropObject>();
            _prepareCreateMinions = new ExtendList<UnitCreateObject>();
        }

        public override void start()
        {
            base.start();
            // The scene type comes from this rule's config and is passed to every bossTeamData
            // lookup.
            _sceneType = (EnemySceneType)_config["type"].toInt();
            var baseData = (BattleData)baseNode.baseData;
            _hasSuperBattleBox = baseData.hasSuperBattleBox;
            noticeCenter.Register(TimeRule.TimeRuleOverNotification,this,(msg=>{timeOver(msg);}));
            noticeCenter.Register(PropRuleResumeUpdateTimeNotification, this, (msg => { resumeUpdateTime(msg); }));
            noticeCenter.Register(PropRulePauseUpdateTimeNotification,this,(msg=>{pauseUpdateTime(msg);}));
            noticeCenter.Register(GamePlayNoticeDefine.BattleCompleteUpdateWaveNotification, this,
                (msg => { completeUpdateWave(msg); }));
            // Stage-driven timer switching is registered only for King sub-type event stages.
            if (StringConvert.equals(stageData.stageType, global::StageType.Event)
                && StringConvert.equals(stageData.stageSubType, StageSubType.King))
            {
                noticeCenter.Register(PropRuleUpdateTimeStageNotification,this,(msg => { updateTimeStage(msg); }));
            }
            _currentTime = 0;
            // The timer stays idle until completeUpdateWaveForTime finds a time config.
            _time = float.MaxValue;
            _needUpdateTimeCount = 0;
        }

        public override void progressUpdate(float dt)
        {
            updateMonitor(dt);
            updateCreateProp(dt);
            updateTime(dt);
        }

        private void updateMonitor(float dt)
        {
            if (_monitorUnit == null)
            {
                return;
            }
            if (_monitorObjs.Count == 0)
            {
                return;
            }
            // Ratio of the boss's current lives to its max lives, compared below against each
            // threshold.
            var currHealth = _monitorUnit.currentLives / _monitorUnit.maxLives;

            var hasCreateObj = false;
            foreach (var monitorObj in _monitorObjs.ToArray)
            {
                // An entry fires once the ratio has dropped to its threshold or below. A 0.5 entry
                // fires on the first frame the ratio is 0.5 or less, and is then removed so it
                // fires only once.
                if (monitorObj.health >= currHealth)
                {
                    createProp(monitorObj.room,monitorObj.level,monitorObj.index,monitorObj.delay);
                    monitorObj.deleteLater = true;
                    hasCreateObj = true;
                }
            }
            if (hasCreateObj)
            {
                _monitorObjs.RemoveAll(x => x.deleteLater);
            }
        }

        private void updateCreateProp(float dt)
        {
            var needRemove = false;
            var box = _prepareCreateMinions;
            foreach (var minion in box.ToArray)
            {
                // Each queued spawn counts down its own delay; it is created and removed only
                // after isDone reports true.
                minion.update(dt);
                if (!minion.isDone())
                {
                    continue;
                }
                unitMgr.createUnit(minion.unitGroup,minion.className,minion.parameters,minion.index);
                minion.end();
                needRemove = true;
            }
            if (!needRemove)
            {
                return;
            }
            // Finished entries are removed after the loop rather than during it.
            box.RemoveAll(x => x.isDone());
        }

        private void updateTime(float dt)
        {
            // Any open pause request freezes _currentTime where it is, so the interval resumes
            // from the same point later.
            if (_needUpdateTimeCount!=0)
            {
                return;
            }
            _currentTime += dt;
            if (_currentTime < _time)
            {
                return;
            }
            _currentTime = 0;
            _timeCount++;
            // The prop is created with the current _timeWaveId before refreshCreatePropTime picks
            // the next interval and wave id. Swapping the two calls would spawn with the next
            // entry's id.
            createTimeProp();
            refreshCreatePropTime();
        }

        private void completeUpdateWave(NotificationMessage msg)
        {
            if (paused)
            {
                return;
            }
            // The timer setup runs before the wave props. Both read the same RoomInfo carried in
            // the message.
            completeUpdateWaveForTime(msg.UserInfo as RoomInfo);
            completeUpdateWaveForWave(msg.UserInfo as RoomInfo);
        }

        public override void completeCreateBoss(Boss boss)
        {
            if (paused)
            {
                return;
            }
            // Only the first Boss-type boss created after the last wave is armed becomes the
            // monitor target; the flag is cleared so later bosses don't replace it.
            if (!_needReceiveMonitor)
            {
                return;
            }
            if (boss.getBasicType()!=BossType.Boss)
            {
                return;
            }
            _monitorUnit = boss;
            _needReceiveMonitor = false;
        }

        private void createProp(int room,int level, int batch, float delay)
        {
            var baseData = (BattleData)this.baseNode.baseData;
            var bossTeamData = baseData.bossTeamData;
            var ec = bossTeamData.getPropConfig(room, level, batch,_sceneType);
            createProp(ec, delay, level);
        }

        private void createTimeProp()
        {
            var baseData = (BattleData)this.baseNode.baseData;
            var bossTeamData = baseData.bossTeamData;
            var ec = bossTeamData.getPropTimeConfig(_timeRoom, _timeLevel, _timeWaveId,_sceneType);
            createProp(ec,0,_timeLevel);
            _timeWaveId = null;
        }

        /// <summary>
        /// Reads the "enemy" list from a prop config and queues one delayed Boss-group spawn per
        /// entry. Each entry's "bossData" supplies the class name, and "superBattleBox" is written
        /// into the parameters (true only for BoxBoss when the battle has one). Configs without
        /// "enemy" queue nothing.
        /// </summary>
        private void createProp(Dictionary<string, object> ec,float delay,int level)
        {
            object boosSResultSaveData;
            if (!ec.TryGetValue("enemy", out boosSResultSaveData))
            {
                return;
            }
            var bosSSaveDatas = boosSResultSaveData.toList<Dictionary<string, object>>();
            for (int i = 0; i < bosSSaveDatas.Count; i++)
            {
                var bosSSaveData = bosSSaveDatas[i].toDictionary();
                var bossData = bosSSaveData["bossData"] as BossData;
                var classStr = bossData.getStringFromOtherConfig("class");
                var superBattleBox = false;
                if (classStr == "BoxBoss")
                {
                    superBattleBox = checkSuperBattleBox(level);
                }                
                bosSSaveData["superBattleBox"] = superBattleBox;
                var createObj = new UnitCreateObject();
                createObj.unitGroup = UnitGroup.Boss;
                createObj.className = classStr;
                createObj.parameters = bosSSaveData;
                createObj.delay = delay;
                createObj.index = -1;
                // begin() starts the delay countdown that updateCreateProp ticks each frame.
                createObj.begin();
                _prepareCreateMinions.Add(createObj);
            }
        }
        
        private void completeUpdateWaveForTime(RoomInfo userInfo)
        {
            var level = userInfo.currLevel;
            var batch = userInfo.currBatch;
            var actualLevel = userInfo.actualLevel;
            var room = userInfo.room;
            
            var baseData = (BattleData)this.baseNode.baseData;
            var bossTeamData = baseData.bossTeamData;
            // The timer is set up only at the start of a level, when both batch and actualLevel
            // are zero; later batches leave it running.
            if (batch== 0 && actualLevel == 0)
            {
                var propTimeObj = bossTeamData.getPropTimeObj(level,_sceneType);
                if (propTimeObj!=null)
                {
                    _timeRoom = room;
                    _timeLevel = level;
                    _timeObjs = propTimeObj.listValue<string, object>("time");
                    if (_timeObjs.Count>0)
                    {
                        // When the first element is itself a list, "time" holds one interval list
                        // per boss stage and stage 1's list is used until updateTimeStage switches
                        // it. Otherwise the flat list is used directly.
                        if (_timeObjs[0] is List<object>)
                        {
                            _currentTimeObj = _timeObjs[0].toList();
                        }
                        else
                        {
                            _currentTimeObj = _timeObjs;
                        }
                    }
                    // The counter and elapsed time are reset before a new interval is drawn from
                    // the first entry.
                    cleanCreatePropTime();
                    refreshCreatePropTime();
                }
                else
                {
                    // A level with no time config disables the timer until a later level supplies
                    // one.
                    _currentTime = 0;
                    _time = float.MaxValue;
                }
            }
        }

        private void completeUpdateWaveForWave(RoomInfo userInfo)
        {
            var level = userInfo.currLevel;
            var batch = userInfo.currBatch;
            var room = userInfo.room;
            var baseData = (BattleData)this.baseNode.baseData;
            var bossTeamData = baseData.bossTeamData;
            var allObj = bossTeamData.getPropObjs(level,_sceneType);
            if (allObj == null)
            {
                return;
            }
            var maxLevel = int.MaxValue;
            var boxList = new List<Dictionary<string, object>>();
            var index = 0;
            // Every entry passes the unlockLevel check against int.MaxValue. Each copy records the
            // entry's position in the original list as "index", which createProp later passes to
            // getPropConfig.
            foreach (Dictionary<string, object> propObj in allObj)
            {
                var unlockLevel = propObj.intValue<string, object>("unlockLevel", 0);
                if (unlockLevel <= maxLevel)
                {
                    var userObj = propObj.copy();
                    userObj["index"] = index;
                    boxList.Add(userObj);
                }
                index++;
            }
            // Health monitoring from the previous wave is cleared on every wave completion, so
            // thresholds apply only to the wave that set them.
            _needReceiveMonitor = false;
            _monitorUnit = null;
            _monitorObjs.Clear();
            for (int i = 0; i < boxList.Count; i++)
            {
                var propConfig = boxList[i].toDictionary();
                var type = propConfig.stringValue<string, object>("type");
                if ("wave".Equals(type))
                {
                    var waveObjs = propConfig.listValue<string, object>("wave");
                    // Wave numbers in the config are one-based strings and batch is zero-based, so
                    // batch 0 matches "1".
                    if (waveObjs.Contains("" + (batch+1)))
                    {
                        createProp(room,level,propConfig.intValue<string, object>("index"),propConfig.floatValue<string, object>("delay"));
                    }
                }
                else if ("health".Equals(type))
                {
                    var healthObjs = propConfig.listValue<string, object>("health");
                    // Each listed health value becomes its own monitor entry, so one prop config
                    // can fire once for each threshold.
                    foreach (var healthObj in healthObjs)
                    {
                        var monitorObj = new MonitorPropObject();
                        monitorObj.index = propConfig.intValue<string, object>("index");
                        monitorObj.level = level;
                        monitorObj.room = room;
                        monitorObj.health = healthObj.toFloat();
                        monitorObj.delay = propConfig.floatValue<string, object>("delay");
                        _monitorObjs.Add(monitorObj);
                    }
                }
            }
            var batchCount = userInfo.currMaxBatch;
            // On the level's last batch the next Boss-type boss is marked to be monitored. For
            // example, currMaxBatch 3 arms it when batch is 2.
            if (batchCount == batch + 1)
            {
                _needReceiveMonitor = true;
            }
        }

        private void refreshCreatePropTime()
        {
            // Index clamps to the last entry, so once the entries run out the final interval
            // repeats. With 3 entries and _timeCount 5, index 2 is used.
            var index = Mathf.Clamp(_timeCount,0,_currentTimeObj.Count-1);
            var timeObj = _currentTimeObj[index].toDictionary();
            var min = timeObj.floatValue<string, object>("min");
            var max = timeObj.floatValue<string, object>("max");
            // The interval is min plus FloatConvert.toWDRandom01 applied to the width max - min.
            _time = min + FloatConvert.toWDRandom01(max - min);
            _timeWaveId = timeObj.stringValue<string, object>("waveId");
        }
        
        private void cleanCreatePropTime()
        {
            _currentTime = 0;
            _timeCount = 0;
        }

        /// <summary>
        /// Returns the battle-wide flag; the level argument does not affect the result.
        /// </summary>
        private bool checkSuperBattleBox(int level)
        {
            return _hasSuperBattleBox;
        }

        private void timeOver(NotificationMessage msg)
        {
            if (paused)
            {
                return;
            }
            _needUpdateTimeCount++;
        }

        private void resumeUpdateTime(NotificationMessage msg)
        {
            if (paused)
            {
                return;
            }
            _needUpdateTimeCount--;
        }

        private void pauseUpdateTime(NotificationMessage msg)
        {
            if (paused)
            {
                return;
            }
            _needUpdateTimeCount++;
        }

        private void updateTimeStage(NotificationMessage msg)
        {
            if (paused)
            {
                return;
            }
            var unit = msg.Source as Unit;
            if (unit.group != UnitGroup.Boss)
            {
                return;
            }
            var boss = (Boss)unit;
            if (boss.getBasicType()!=BossType.Boss)
            {
                return;
            }
            // Switching applies only to staged time configs, where each element is a list, and
            // only to bosses whose basic type is Boss.
            var objCount = _timeObjs.Count;
            if (objCount==0)
            {
                return;
            }
            if (!(_timeObjs[0] is List<object>))
            {
                return;
            }
            if (boss.stage >objCount)
            {
                return;
            }
            // Boss stages are one-based, so stage 2 selects _timeObjs[1]; stages beyond the list
            // are ignored above.
            _currentTimeObj = _timeObjs[boss.stage - 1].toList();
            cleanCreatePropTime();
            refreshCreatePropTime();
        }
        
    }
}
