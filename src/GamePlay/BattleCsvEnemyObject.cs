/*
 * Plans the enemy waves for repeated battles. On each reload it either takes the next battle from
 * a schedule saved in user room data or generates and saves a new one, where each battle is a list
 * of wave type names. getWaveConfig then turns slot batch of that list into a wave from the
 * matching pool. Generation decides which slots are elite and uses persistent counters to keep thr
 * elites and elite openers apart across battles. The wave after the regular ones comes from a boss
 * picker chosen by bossType. Calls must run initialize, then finishInit, then reload before any
 * wave is requested.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GamePlay{
    /// <summary>
    /// Builds the normal and elite wave order for each battle of a level group, saves the whole
    /// schedule to user room data, and adds one boss wave at the end.
    /// </summary>
    public class BattleCsvEnemyObject : BattleEnemyObject
    {
        /// <summary>
        /// These strings are both the _config section keys for each pool and the entries written
        /// into the saved schedule, so changing one stops existing saved schedules from matching.
        /// </summary>
        public static string CsvTypeFir = "mainfir";
        public static string CsvTypeSec = "mainsec";
        public static string CsvTypeThr = "mainthr";

        public static string CsvTypeNormalFir = "fir";
        public static string CsvTypeNormalSec = "sec";

        /// <summary>
        /// Elite pools, loaded from the mainfir, mainsec and mainthr sections of _config.
        /// </summary>
        List<BattleWaveObject> _firWaveObjects;
        List<BattleWaveObject> _secWaveObjects;
        List<BattleWaveObject> _thrWaveObjects;
        /// <summary>
        /// Normal pools, loaded from the fir and sec sections.
        /// </summary>
        List<BattleWaveObject> _normalFirWaveObjects;
        List<BattleWaveObject> _normalSecWaveObjects;

        /// <summary>
        /// Waves already handed out in this battle. getWaveConfig passes it to getWaveObject with
        /// each pool, and reload empties it at the start of every battle.
        /// </summary>
        List<BattleWaveObject> _prevWaveObjects;
        /// <summary>
        /// Regular waves per battle. Batches 0 to _count-1 read _waveProperty, and any higher batch
        /// returns the boss wave.
        /// </summary>
        int _count;
        /// <summary>
        /// Type names for the current battle, copied by reload from one entry of the saved
        /// schedule.
        /// </summary>
        List<string> _waveProperty;
        /// <summary>
        /// Counts waves since a thr elite appeared; while _ignoreThr is set, thr is left out until
        /// the count reaches 3.
        /// </summary>
        int _ignoreThrCount;
        bool _ignoreThr;
        /// <summary>
        /// Same rule for an elite in slot 0, so waves that open with an elite are spread apart.
        /// </summary>
        int _ignoreFirstWaveCount;
        bool _ignoreFirstWave;

        string _userDataKey;
        /// <summary>
        /// Saved state for one stage, level group and level: the four spacing values, the whole
        /// schedule under waveProperty, and the next unused schedule entry under index.
        /// </summary>
        Dictionary<string, object> _userDataValue;

        BattleBossEnemyObject _bossEnemyObject;
        public BattleCsvEnemyObject()
        {}

        public override void initialize ()
        {
            base.initialize ();

            _prevWaveObjects = new List<BattleWaveObject>();

            _normalFirWaveObjects = new List<BattleWaveObject>();
            Dictionary<string, object> normalfirconfig = ObjectConvert.toDictionary(_config[CsvTypeNormalFir]);
            BattleWaveObject.loadWaveObjects(ObjectConvert.toList(normalfirconfig["waveId"]), _normalFirWaveObjects);

            _normalSecWaveObjects = new List<BattleWaveObject>();
            Dictionary<string, object> normalsecconfig = ObjectConvert.toDictionary(_config[CsvTypeNormalSec]);
            BattleWaveObject.loadWaveObjects(ObjectConvert.toList(normalsecconfig["waveId"]), _normalSecWaveObjects);

            _firWaveObjects = new List<BattleWaveObject>();
            Dictionary<string, object> firconfig = ObjectConvert.toDictionary(_config[CsvTypeFir]);
            BattleWaveObject.loadWaveObjects(ObjectConvert.toList(firconfig["waveId"]), _firWaveObjects);

            _secWaveObjects = new List<BattleWaveObject>();
            Dictionary<string, object> secconfig = ObjectConvert.toDictionary(_config[CsvTypeSec]);
            BattleWaveObject.loadWaveObjects(ObjectConvert.toList(secconfig["waveId"]), _secWaveObjects);

            _thrWaveObjects = new List<BattleWaveObject>();
            Dictionary<string, object> thrconfig = ObjectConvert.toDictionary(_config[CsvTypeThr]);
            BattleWaveObject.loadWaveObjects(ObjectConvert.toList(thrconfig["waveId"]), _thrWaveObjects);

            string bossType = DictionaryConvert.stringValue(_config, "bossType");
            string className = "BattleBossExtractEnemyObject";
            if(bossType == "setting"){
                className = "BattleBossSetEnemyObject";
            }
            Type x = DataUtils.getType(GamePlayCommon.getClassName(className));
            // bossType "setting" picks the rotation saved per level; any other value gives a
            // random pick that avoids repeats.
            _bossEnemyObject = SingletonData<DataUtils>.Instance.getSkillActivator<BattleBossEnemyObject>(x, _config);

            // getWaveProperty reads the same count key, so every generated battle list is at most
            // _count long.
            _count = DictionaryConvert.intValue(_config, "count");
            _waveProperty = new List<string>();
            _ignoreThrCount = 0;
            _ignoreThr = false;
            _ignoreFirstWaveCount = 0;
            _ignoreFirstWave = false;
        }


        public override void finishInit (Dictionary<string, object> parameters)
        {
            base.finishInit(parameters);

            // The boss picker also needs finishInit, because the set picker builds its own level
            // key from these parameters.
            _bossEnemyObject.finishInit(parameters);

            int level = DictionaryConvert.intValue(parameters, "level");
            // reload appends this to its storage key, so finishInit has to run before reload.
            // Level 5 gives level5.
            _userDataKey = "level"+level;
        }


        public override void reload (Dictionary<string, object> parameters)
        {
            base.reload (parameters);
            string stage_key = DictionaryConvert.stringValue(parameters, "stageKey");
            int levelGroup = DictionaryConvert.intValue(parameters, "levelGroup");
            // For stageKey s1, levelGroup 2 and level 5, the key is s1levelGroup2level5csv, so
            // each stage, level group and level keeps its own schedule.
            string key = string.Format("{0}levelGroup{1}{2}csv", stage_key, levelGroup, _userDataKey);
            _userDataValue = SingletonData<DataUtils>.Instance.getUserRoomData(key);

            // An empty entry means nothing is saved yet. The spacing values are seeded so the
            // reads below find them.
            if(_userDataValue.Count == 0){
                _userDataValue["ignoreThrCount"] = 0;
                _userDataValue["ignoreThr"] = false;
                _userDataValue["ignoreFirstWaveCount"] = 0;
                _userDataValue["ignoreFirstWave"] = false;
            }

            // Each reload starts a new battle, so the previous battle's wave history and type list
            // are dropped.
            _prevWaveObjects.Clear();
            _waveProperty.Clear();
            // The boss picker reloads with the same parameters, so its saved rotation is tied to
            // the same stage and level group.
            _bossEnemyObject.reload(parameters);

            //初始化三次小沙雕出现过后不得再出
            _ignoreThrCount = DictionaryConvert.intValue(_userDataValue, "ignoreThrCount");
            _ignoreThr = DictionaryConvert.boolValue(_userDataValue, "ignoreThr");

            //初始化小怪第一次出场时两次（包含上一次）都不会再出
            _ignoreFirstWaveCount = DictionaryConvert.intValue(_userDataValue, "ignoreFirstWaveCount");
            _ignoreFirstWave = DictionaryConvert.boolValue(_userDataValue, "ignoreFirstWave");

            // A saved schedule is consumed one battle per reload through "index"; when it runs
            // out, a fresh schedule is generated, its first entry is used, and index becomes 1.
            if(_userDataValue.ContainsKey("waveProperty"))
            {
                // Example: with a saved schedule of 3 battles and index 2, entry 2 is used and 3
                // is stored. The next reload finds 3 is not below 3 and generates a new schedule.
                int index = DictionaryConvert.intValue(_userDataValue, "index");
                List<object> wavesProperty = ObjectConvert.toList(_userDataValue["waveProperty"]);
                if(index < wavesProperty.Count){
                    List<object> rightWaveProperty = ObjectConvert.toList(wavesProperty[index]);
                    // Each element is cast to string, so a non-string element in the saved list
                    // throws InvalidCastException.
                    foreach(string cell in rightWaveProperty){
                        _waveProperty.Add(cell);
                    }
                    _userDataValue["index"] = index + 1;
                }else{
                    // Generation starts from the spacing values loaded above, so a new schedule
                    // keeps the gaps the last one left open.
                    List<List<string>> totalWavesProperty = getTotalWaveProperty();
                    foreach(string cell in totalWavesProperty[0]){
                        _waveProperty.Add(cell);
                    }
                    _userDataValue["waveProperty"] = totalWavesProperty;
                    _userDataValue["index"] = 1;

                    // Keeps the spacing counters changed while generating, so the next schedule
                    // carries the rules on.
                    _userDataValue["ignoreThrCount"] = _ignoreThrCount;
                    _userDataValue["ignoreThr"] = _ignoreThr;

                    _userDataValue["ignoreFirstWaveCount"] = _ignoreFirstWaveCount;
                    _userDataValue["ignoreFirstWave"] = _ignoreFirstWave;
                }
            }else{
                // No schedule is saved yet. The same generation runs, and index 1 marks entry 0 as
                // already used.
                List<List<string>> totalWavesProperty = getTotalWaveProperty();
                foreach(string cell in totalWavesProperty[0]){
                    _waveProperty.Add(cell);
                }
                _userDataValue["waveProperty"] = totalWavesProperty;
                _userDataValue["index"] = 1;

                _userDataValue["ignoreThrCount"] = _ignoreThrCount;
                _userDataValue["ignoreThr"] = _ignoreThr;

                _userDataValue["ignoreFirstWaveCount"] = _ignoreFirstWaveCount;
                _userDataValue["ignoreFirstWave"] = _ignoreFirstWave;
            }
        }

        public override List<List<string>> getCSVTotalWaves()
        {
            // Deep copy, so replacing type names with display labels does not change the schedule
            // that getTotalWaveProperty returns.
            List<BattleWaveObject> savedPrevWaveObjects = new List<BattleWaveObject>(_prevWaveObjects);
            List<List<string>> totalWavesProperty = new List<List<string>>();
            // Uses the saved schedule when there is one, with each row standing for one battle.
            // Otherwise a schedule is generated here, which moves the spacing counters on without
            // writing them to _userDataValue.
            if(_userDataValue != null && _userDataValue.ContainsKey("waveProperty")){
                foreach(object group in ObjectConvert.toList(_userDataValue["waveProperty"])){
                    List<string> cells = new List<string>();
                    foreach(string cell in ObjectConvert.toList(group)){
                        cells.Add(cell);
                    }
                    totalWavesProperty.Add(cells);
                }
            }else{
                totalWavesProperty = ListConvert.deepCopy(getTotalWaveProperty());
            }
            foreach(List<string> cellGroup in totalWavesProperty){
                for(int i=0;i<cellGroup.Count;i++){
                    string cell = cellGroup[i];
                    // Normal slots get an empty label. An elite slot gets the localized name of
                    // the first enemy in the wave getWaveConfig picks for it; for example,
                    // robotIndex 7 is looked up as monster, 7.
                    if(cell == CsvTypeNormalFir || cell == CsvTypeNormalSec){
                        cellGroup[i] = string.Empty;
                    }else{
                        bool finalWave = false;
                        // Calls getWaveConfig here for its labels; the shared wave history it
                        // updates is restored afterwards.
                        Dictionary<string, object> config = getWaveConfig(i, cellGroup, ref finalWave);
                        List<Dictionary<string, object>> enemys = ObjectConvert.toList<Dictionary<string, object>>(config["enemy"]);
                        // The (int) cast needs robotIndex stored as a boxed int; any other numeric
                        // type throws.
                        int index = (int)enemys[0]["robotIndex"];
                        string str = "monster, "+index;
                        str = Common.LocalizedStringForKey(str);
                        cellGroup[i] = str;
                    }
                }
                // Every row ends with a boss label. The random picker does not override
                // getCSVWaveConfig, so it returns null and the label is empty. The set picker
                // advances its own csv index once per row.
                Dictionary<string, object> bossConfig = _bossEnemyObject.getCSVWaveConfig();
                if(bossConfig != null){
                    List<Dictionary<string, object>> enemys = ObjectConvert.toList<Dictionary<string, object>>(bossConfig["enemy"]);
                    int index = (int)enemys[0]["robotIndex"];
                    string str = "monster, "+index;
                    str = Common.LocalizedStringForKey(str);
                    cellGroup.Add(str);
                }else{
                    cellGroup.Add(string.Empty);
                }
            }
            _prevWaveObjects.Clear();
            _prevWaveObjects.AddRange(savedPrevWaveObjects);
            SingletonData<DataUtils>.Instance.saveUserRoomData();
            return totalWavesProperty;
        }

        /// <summary>
        /// Rerolls the whole schedule until both fir and sec occur and sec/fir lies strictly
        /// between minWeightRate and maxWeightRate. For example, 4 sec against 5 fir gives 0.8.
        /// Bounds that no schedule can meet make this loop forever.
        /// </summary>
        List<List<string>> getTotalWaveProperty(){
            // With minWeightRate 0.5 and maxWeightRate 1.5, 3 sec against 4 fir gives 0.75 and is
            // kept. 3 against 2 gives 1.5 and is rerolled, because both checks are strict.
            float min_weight_rate = DictionaryConvert.floatValue(_config, "minWeightRate");
            float max_weight_rate = DictionaryConvert.floatValue(_config, "maxWeightRate");

            List<List<string>> totalWaveProperty = new List<List<string>>();
            do
            {
                // Every attempt calls getWaveProperty, which moves the thr and opener counters, so
                // rejected attempts still change the spacing state the accepted one starts from.
                totalWaveProperty.Clear();
                int firCount = 0;
                int secCount = 0;
                // _csvBattleCount sets how many battles one schedule holds.
                for (int i = 0; i < _csvBattleCount; i++)
                {
                    List<string> waveProperty = getWaveProperty();
                    foreach (string cell in waveProperty)
                    {
                        // Only elite fir and sec are counted; thr and normal entries do not affect
                        // the ratio.
                        if (cell == CsvTypeFir)
                        {
                            firCount++;
                        }
                        else if (cell == CsvTypeSec)
                        {
                            secCount++;
                        }
                    }
                    totalWaveProperty.Add(waveProperty);
                }
                if (firCount == 0 || secCount == 0)
                {
                    // In a do-while, continue jumps to the while(true) check, so a schedule
                    // lacking fir or sec is simply rerolled.
                    continue;
                }
                float rate = secCount / (float)firCount;
                if (min_weight_rate < rate && rate < max_weight_rate)
                {
                    break;
                }
            }
            while (true);
            return totalWaveProperty;
        }

        /// <summary>
        /// Returns one battle's list of wave types, count long. At most eliteMinionCount are
        /// elites, and at most 2 normal waves come in a row while elites remain.
        /// </summary>
        List<string> getWaveProperty(){
            //确保小怪第一次出现不连续出现
            if(_ignoreFirstWaveCount >= 3){
                // The counter advances once per call, that is once per battle. After a battle
                // opens with an elite, the count starts at 0. The next three battles raise it to
                // 1, 2 and 3 and keep slot 0 normal, and the fourth finds 3 and clears the flag.
                _ignoreFirstWave = false;
            }
            if(_ignoreFirstWave){
                _ignoreFirstWaveCount ++;
            }
            // Both values are read again for every battle. eliteMinionCount is a local that each
            // elite placement lowers.
            int count = DictionaryConvert.intValue(_config, "count");
            int eliteMinionCount = DictionaryConvert.intValue(_config, "eliteMinionCount");
            List<bool> eliteProperties = new List<bool>();
            int firCount = 0;
            // firCount counts normal slots since the last elite.
            int firMaxCount = 3;
            // Example with count 5, eliteMinionCount 2 and every random draw not above zero. Slot
            // 2 is forced elite as the third normal in a row, giving N N E N N with one elite
            // left. The placement loop below then puts that elite in a random free slot.
            for(int i=0;i<count;i++){
                bool isJinYing = false;
                // Slot 0 stays normal while the opener rule is active. The cap cannot override
                // this, because firCount is only 1 at slot 0.
                if(_ignoreFirstWave && i == 0){
                    isJinYing = false;
                }else{
                    // Each slot has a roughly even chance to be elite before the caps are applied.
                    float random = FloatConvert.toWDRandomMINUS11();
                    isJinYing = random>0?true:false;
                }
                firCount ++;
                if(firCount >= firMaxCount){
                    isJinYing = true;
                }
                // Once no elites are left, the cap no longer applies, so longer runs of normal
                // waves can follow.
                if(eliteMinionCount<=0){
                    isJinYing = false;
                }
                if(isJinYing){
                    firCount = 0;
                    eliteMinionCount -- ;
                }
                if(i==0 && isJinYing){
                    _ignoreFirstWave = true;
                    _ignoreFirstWaveCount = 0;
                }
                eliteProperties.Add(isJinYing);
            }
            firCount = 0;
            for(int i=0;i<eliteProperties.Count;i++){
                if(eliteMinionCount <= 0){
                    break;
                }
                bool isJinYing = eliteProperties[i];
                if(isJinYing){
                    firCount = 0;
                }else{
                    firCount ++;
                    if(firCount >= firMaxCount){
                        eliteProperties[i] = true;
                        firCount = 0;
                        eliteMinionCount --;
                    }
                }
            }
            // Places the remaining elites in random free slots. It never ends if there are more
            // elites than allowed free slots.
            while(true){
                if(eliteMinionCount <= 0){
                    break;
                }
                // Draws are uniform over all slots. Taken slots and a blocked slot 0 are drawn
                // again.
                int index = IntConvert.toWDRandomIndex(count);
                bool isJinYing = eliteProperties[index];
                if(isJinYing){
                    continue;
                }
                if(_ignoreFirstWave && index == 0){
                    continue;
                }
                eliteProperties[index] = true;
                if(index == 0){
                    _ignoreFirstWave = true;
                    _ignoreFirstWaveCount = 0;
                }
                eliteMinionCount --;
            }

            //确保沙雕不连续出现
            if(_ignoreThrCount >= 3){
                // Same per-battle counting as the opener rule. The three battles after one with a
                // thr elite get no thr, and the fourth clears the flag.
                _ignoreThr = false;
            }
            if(_ignoreThr){
                _ignoreThrCount ++;
            }
            List<string> waveProperty = new List<string>();
            Dictionary<string, object> csvFirConfig = ObjectConvert.toDictionary(_config[CsvTypeFir]);
            Dictionary<string, object> csvSecConfig = ObjectConvert.toDictionary(_config[CsvTypeSec]);
            Dictionary<string, object> csvThrConfig = ObjectConvert.toDictionary(_config[CsvTypeThr]);
            Dictionary<string, object> csvNormalFirConfig = ObjectConvert.toDictionary(_config[CsvTypeNormalFir]);
            Dictionary<string, object> csvNormalSecConfig = ObjectConvert.toDictionary(_config[CsvTypeNormalSec]);
            // Elite and normal choices are weighted picks over these config sections. The result
            // is compared by reference with the sections, so only an element of the given list
            // maps to a type name.
            List<Dictionary<string, object>> argsList = new List<Dictionary<string, object>>{
                    csvFirConfig,csvSecConfig,csvThrConfig
            };
            List<Dictionary<string, object>> normalArgsList = new List<Dictionary<string, object>>{
                csvNormalFirConfig,csvNormalSecConfig
            };
            List<string> csvTypes = new List<string>();
            foreach(bool cell in eliteProperties)
            {
                if(!cell){
                    object normalElement = GamePlayCommon.getObjectByWeight(normalArgsList);
                    string normalCsvType = null;
                    if(normalElement == csvNormalFirConfig){
                        normalCsvType = CsvTypeNormalFir;
                    }else if(normalElement == csvNormalSecConfig){
                        normalCsvType = CsvTypeNormalSec;
                    }
                    waveProperty.Add(normalCsvType);
                    continue;
                }
                List<Dictionary<string, object>> ttt = ListConvert.copy(argsList);
                // _ignoreThr is set as soon as thr is picked, so later elite slots in the same
                // battle also skip thr, and one battle holds at most one thr wave.
                if(_ignoreThr){
                    ttt.Remove(csvThrConfig);
                }
                // csvTypes holds only this battle's elite types. The run rule therefore ignores
                // normal waves between elites and does not reach into the previous battle.
                if(csvTypes.Count >= 2){
                    string last1 = csvTypes[csvTypes.Count-1];
                    string last2 = csvTypes[csvTypes.Count-2];
                    // Two of the same elite type in a row remove that type from the choice, so no
                    // type appears three times running.
                    if(last1 == last2){
                        if(last1 == CsvTypeFir){
                            ttt.Remove(csvFirConfig);
                        }else if(last1 == CsvTypeSec){
                            ttt.Remove(csvSecConfig);
                        }else if(last1 == CsvTypeThr){
                            ttt.Remove(csvThrConfig);
                        }
                    }
                }
                object element = GamePlayCommon.getObjectByWeight(ttt);
                string csvType = null;
                if(element == csvThrConfig){
                    _ignoreThr = true;
                    _ignoreThrCount = 0;
                    csvType = CsvTypeThr;
                }else if(element == csvFirConfig){
                    csvType = CsvTypeFir;
                }else if(element == csvSecConfig){
                    csvType = CsvTypeSec;
                }
                // A null type means the weighted pick returned nothing, and the slot is dropped,
                // so this list can be shorter than count.
                if(csvType != null){
                    csvTypes.Add(csvType);
                    waveProperty.Add(csvType);
                }
            }

            return waveProperty;
        }

        public override Dictionary<string, object> getWaveConfig (int batch, ref bool finalWave)
        {
            // Uses the list reload prepared for the current battle, so reload must have run before
            // the first wave is requested.
            return getWaveConfig(batch, _waveProperty, ref finalWave);
        }

        public Dictionary<string, object> getWaveConfig (int batch, List<string> waveProperty, ref bool finalWave)
        {
            // Example with _count 5: batches 0 to 4 give regular waves, with batch 4 at stayTime
            // 0. Batch 5 sets finalWave and returns the boss wave.
            if(batch < _count){
                if(waveProperty.Count == 0){
                    return null;
                }
                int tmp = batch;
                // Indexes past the end of a short list reuse the last type.
                if(batch > waveProperty.Count - 1){
                    tmp = waveProperty.Count - 1;
                }
                string type = waveProperty[tmp];
                BattleWaveObject wave = null;
                if(type == CsvTypeFir){
                    wave = getWaveObject(_prevWaveObjects, _firWaveObjects, false);
                }else if(type == CsvTypeSec){
                    wave = getWaveObject(_prevWaveObjects, _secWaveObjects, false);
                }else if(type == CsvTypeThr){
                    wave = getWaveObject(_prevWaveObjects, _thrWaveObjects, false);
                }else if(type == CsvTypeNormalFir){
                    wave = getWaveObject(_prevWaveObjects, _normalFirWaveObjects, false);
                }else if(type == CsvTypeNormalSec){
                    wave = getWaveObject(_prevWaveObjects, _normalSecWaveObjects, false);
                }
                Dictionary<string, object> waveConfig = wave.getWaveConfig();
                if(batch == _count-1){
                    // The last normal wave has no stay time, so the boss follows at once.
                    waveConfig["stayTime"] = 0;
                }
                return waveConfig;
            }else{
                finalWave = true;
                return _bossEnemyObject.getWaveConfig();
            }
        }

        public override int getCount ()
        {
            // Counts the normal waves plus one boss wave.
            return _count+1;
        }

        public override void updateBossEnemeyUserData ()
        {
            // For the set picker, this moves the saved rotation index on. The random picker does
            // nothing here.
            _bossEnemyObject.updateUserData();
        }

        public override void cleanup ()
        {
            _firWaveObjects.Clear();
            _secWaveObjects.Clear();
            _thrWaveObjects.Clear();
            _normalFirWaveObjects.Clear();
            _normalSecWaveObjects.Clear();

            _prevWaveObjects.Clear();
            _waveProperty.Clear();
            _userDataKey = null;
            _userDataValue = null;

            // The boss cleanup also clears the appearance list shared through DataUtils and leaves
            // the boss object with a null list, so it cannot supply boss waves afterwards.
            _bossEnemyObject.cleanup();

            base.cleanup();
        }
    }
}
