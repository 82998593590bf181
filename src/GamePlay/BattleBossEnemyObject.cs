/*
 * Picks which boss wave a battle spawns next, from the wave objects listed under the config's
 * "bossWaveId". The base class loads those waves and the list of wave ids that have already
 * appeared, and its other hooks do nothing. Subclasses choose the next wave either at random among
 * unseen waves or in a saved cyclic order. Each choice appends its wave id to the appeared list,
 * and once every wave has appeared the list is cleared so a new round starts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GamePlay
{
    public class BattleBossEnemyObject
    {
        protected Dictionary<string, object> _config;
        protected List<BattleWaveObject> _bossWaveObjects;
        /// <summary>
        /// Wave ids already handed out; the choosers skip these until every wave is in it.
        /// </summary>
        protected List<string> _appearBossWaves;
        public BattleBossEnemyObject(Dictionary<string, object> parameters)
        {
            _config = parameters;
            this.initialize();
        }

        /// <summary>
        /// Called from the constructor, so an override runs before the derived constructor body;
        /// the config must hold "bossWaveId".
        /// </summary>
        protected virtual void initialize(){
            _bossWaveObjects = new List<BattleWaveObject>();
            BattleWaveObject.loadWaveObjects(ObjectConvert.toList(_config["bossWaveId"]), _bossWaveObjects);
            _appearBossWaves = SingletonData<DataUtils>.Instance.appearBossWaves;
        }

        public virtual void finishInit(Dictionary<string, object> parameters){

        }

        public virtual void reload(Dictionary<string, object> parameters){

        }

        public virtual Dictionary<string, object> getWaveConfig(){
            return null;
        }

        public virtual Dictionary<string, object> getCSVWaveConfig(){
            return null;
        }

        public virtual void updateUserData(){

        }

        /// <summary>
        /// Empties the appeared-id list before dropping the reference, so its contents are gone for
        /// any other holder of the same list object.
        /// </summary>
        public virtual void cleanup(){
            _config = null;
            _bossWaveObjects.Clear();
            _appearBossWaves.Clear();
            _appearBossWaves = null;
        }
    }

    /// <summary>
    /// Chooses boss waves at random, without repeating one until every wave has appeared.
    /// </summary>
    public class BattleBossExtractEnemyObject : BattleBossEnemyObject
    {
        public BattleBossExtractEnemyObject(Dictionary<string, object> parameters) : base(parameters)
        {

        }

        public override Dictionary<string, object> getWaveConfig ()
        {
            List<BattleWaveObject> rightBosses = new List<BattleWaveObject>();
            foreach(BattleWaveObject cell in _bossWaveObjects){
                if(_appearBossWaves.Contains(cell.waveId)){
                    continue;
                }
                rightBosses.Add(cell);
            }
            // Every wave has appeared, so a new round starts. With waves A, B, C and appeared list
            // [A, B, C], the last one shown, C, is left out, the candidates are A and B, and the
            // list is cleared so the pick below becomes the first entry of the new round.
            if(rightBosses.Count == 0){
                string removeWaveId = null;
                if(_appearBossWaves.Count > 0){
                    removeWaveId = _appearBossWaves[_appearBossWaves.Count-1];
                }
                if(_bossWaveObjects.Count > 1){
                    //用数量判断大于1来保证循环遍历出现不累赘
                    foreach(BattleWaveObject cell in _bossWaveObjects){
                        if(removeWaveId == cell.waveId){
                            continue;
                        }
                        rightBosses.Add(cell);
                    }
                }else{
                    // With a single wave there is nothing to alternate with, so it is reused.
                    foreach(BattleWaveObject cell in _bossWaveObjects){
                        rightBosses.Add(cell);
                    }
                }
                _appearBossWaves.Clear();
            }
            // Random index into the candidates; the chosen id is recorded so it is skipped on
            // later calls.
            int index = IntConvert.toWDRandomIndex(rightBosses.Count);
            BattleWaveObject bossWaveObject = rightBosses[index];
            _appearBossWaves.Add(bossWaveObject.waveId);
            return bossWaveObject.getWaveConfig();
        }
    }

    /// <summary>
    /// Chooses boss waves in an order whose position is kept in saved user room data. finishInit
    /// must run before reload, which builds its key from _userDataKey, and reload must run before
    /// getWaveConfig or updateUserData, which read _userDataValue.
    /// </summary>
    public class BattleBossSetEnemyObject : BattleBossEnemyObject
    {
        private string _currentWaveId;
        private string _userDataKey;
        Dictionary<string, object> _userDataValue;
        public BattleBossSetEnemyObject(Dictionary<string, object> parameters) : base(parameters)
        {}

        public override void finishInit (Dictionary<string, object> parameters)
        {
            base.finishInit(parameters);
            int level = (int)parameters["level"];
            _userDataKey = "level"+level+"boss";
        }

        public override void reload(Dictionary<string, object> parameters){
            base.reload(parameters);
            string stage_key = ObjectConvert.toString(parameters["stageKey"]);
            int levelGroup = (int)parameters["levelGroup"];
            string key = stage_key+"levelGroup"+levelGroup+_userDataKey+"set";
            _userDataValue = SingletonData<DataUtils>.Instance.getUserRoomData(key);
            if(_userDataValue.Count == 0){
                _userDataValue["index"] = 0;
            }
        }

        /// <summary>
        /// Walks forward from the saved index, at most once around the list, for a wave not yet
        /// appeared. Example with three waves, saved index 4, and the wave at 4 % 3 = 1 already
        /// shown: index 5 selects wave 2, and if that wave is unseen, 5 is saved. The stored index
        /// is never wrapped, only reduced modulo the count when used.
        /// </summary>
        public override Dictionary<string, object> getWaveConfig(){
            int index = (int)_userDataValue["index"];
            BattleWaveObject bossWaveObject = null;
            for(int i=0;i<_bossWaveObjects.Count;i++){
                bossWaveObject = _bossWaveObjects[index%_bossWaveObjects.Count];
                if(!_appearBossWaves.Contains(bossWaveObject.waveId)){
                    break;
                }
                bossWaveObject = null;
                index++;
            }
            // Every wave has appeared: clear the record and fall back to the saved index
            // unchanged.
            if(bossWaveObject == null){
                _appearBossWaves.Clear();
                index = (int)_userDataValue["index"];
                bossWaveObject = _bossWaveObjects[index%_bossWaveObjects.Count];
            }
            _userDataValue["index"] = index;
            SingletonData<DataUtils>.Instance.saveUserRoomData();
            _currentWaveId = bossWaveObject.waveId;
            _appearBossWaves.Add(_currentWaveId);
            return bossWaveObject.getWaveConfig();
        }

        /// <summary>
        /// Advances the saved position by one so the next getWaveConfig starts past the current
        /// wave; getWaveConfig itself does not advance it.
        /// </summary>
        public override void updateUserData(){
            int index = (int)_userDataValue["index"];
            _userDataValue["index"] = index + 1;
            SingletonData<DataUtils>.Instance.saveUserRoomData();
        }

        /// <summary>
        /// Same cyclic choice as getWaveConfig, but from a separate record keyed only by level and
        /// persisted through Common.SetObjectToUserDefaults.
        /// </summary>
        public override Dictionary<string, object> getCSVWaveConfig(){
            string key = _userDataKey+"csv";
            Dictionary<string, object> userDataValue = SingletonData<DataUtils>.Instance.getUserRoomData(key);
            // A csv entry that holds no index yet starts from 0.
            if(!userDataValue.ContainsKey("index")){
                userDataValue["index"] = 0;
            }
            int index = (int)userDataValue["index"];
            BattleWaveObject bossWaveObject = null;
            for(int i=0;i<_bossWaveObjects.Count;i++){
                bossWaveObject = _bossWaveObjects[index%_bossWaveObjects.Count];
                if(!_appearBossWaves.Contains(bossWaveObject.waveId)){
                    break;
                }
                bossWaveObject = null;
                index++;
            }
            if(bossWaveObject == null){
                _appearBossWaves.Clear();
                index = (int)userDataValue["index"];
                bossWaveObject = _bossWaveObjects[index%_bossWaveObjects.Count];
            }
            // Stores the next position before returning, so each call moves one step on without
            // needing updateUserData.
            userDataValue["index"] = index + 1;
            Common.SetObjectToUserDefaults(userDataValue, key);
            _appearBossWaves.Add(bossWaveObject.waveId);
            return bossWaveObject.getWaveConfig();
        }

        public override void cleanup ()
        {
            _userDataKey = null;
            _userDataValue = null;
            base.cleanup();
        }
    }
}
