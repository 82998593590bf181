/*
 * Expands one boss group's config into per-week lists of individual boss configs, laid out
 * according to the group's "type". Assigning groupId runs the whole build. For each week key it
 * sets _week and picks a generator by type. Each generator pulls the source boss configs for that
 * week, cycles through them with getObj, and layers activate, community and orbit settings on top
 * through the updateObj helpers. Positions in the group config are fractions of size, scaled by
 * getX and getY. getBossConfigs is called later, once groupObj, index, waveId and waveIndex are
 * set, to stamp final boss indexes and the shared group control onto every generated config.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Spine;
using Spine.Unity;

namespace GamePlay
{
    /// <summary>
    /// Holds the generated configs from the groupId build until getBossConfigs runs. The public
    /// fields groupObj, index, waveId and waveIndex are read only by getBossConfigs.
    /// </summary>
    public class BossGroupData
    {
        /// <summary>
        /// Maps a week number, 1 to DataUtils.LoopWeek, to the boss configs generated for that
        /// week.
        /// </summary>
        Dictionary<int, List<Dictionary<string, object>>> _bossConfigs;
        /// <summary>
        /// Holds the week currently being built. The groupId setter sets it before each generator
        /// runs, and getSourceConfigs reads it to fetch that week's boss configs.
        /// </summary>
        int _week;
        string _groupId;
        /// <summary>
        /// Group size used to turn fractional x and y values into positions. Only the two-argument
        /// constructor sets it, so with the parameterless constructor it stays zero.
        /// </summary>
        Vector2 size;
        public Dictionary<string, object> groupObj;
        public int index;
        public string waveId;
        public int waveIndex;

        public BossGroupData ()
        {
            _bossConfigs = new Dictionary<int, List<Dictionary<string, object>>> ();
            // Creates an empty list for every week, so each week key exists even when the group
            // adds nothing to it.
            for (int i = 0; i < DataUtils.LoopWeek; ++i) {
                _bossConfigs [i + 1] = new List<Dictionary<string, object>> ();
            }
        }

        public BossGroupData (Vector2 groupSize, string groupId) : this ()
        {
            // size must be assigned before groupId, because the groupId setter builds the configs
            // at once and both the line layout and updateObj scale by size.
            size = groupSize;
            this.groupId = groupId;
        }

        /// <summary>
        /// The first assignment stores the id and builds every week's configs.
        /// </summary>
        public string groupId {
            get {
                return _groupId;
            }
            set {
                // Once an id is stored, later assignments return early, so the build runs at most
                // once per instance.
                if (_groupId != null) {
                    return;
                }
                _groupId = value;
                // Outside debug battles, a group config must exist for this id, because it is
                // indexed below with no null check.
                var groupConfig = StageDataHandler.Instance.getGroupConfigWithGroupId (_groupId);
                // In debug battles a missing group config leaves every week list empty instead
                // of failing.
                if ((BattleDataHandler.Instance.option & BattleOption.DebugMode) != 0 && groupConfig == null) {					
                    return;
                }
                // A null type string is treated as scatter. An unrecognised type yields no configs
                // for any week.
                string configType = groupConfig ["type"].toString ();
                foreach (var weekEntry in _bossConfigs) {
                    // _week is set before the generator runs because getSourceConfigs reads it to
                    // load that week's version of each boss.
                    _week = weekEntry.Key;
                    List<Dictionary<string, object>> configs = null;
                    if (configType == null || configType == "scatter") {
                        configs = getBossConfigsByScatter (groupConfig);
                    } else if (configType == "line") {
                        configs = getBossConfigsByLine (groupConfig);
                    } else if (configType == "time") {
                        configs = getBossConfigsByTime (groupConfig);
                    } else if (configType == "community") {
                        configs = getBossConfigsByCommunity (groupConfig);
                    } else if (configType == "orbit") {
                        configs = getBossConfigsByOrbit (groupConfig);
                    } else if (configType == "sceneSkill") {
                        configs = getBossConfigsBySceneSkill (groupConfig);
                    }
                    if (configs != null) {
                        List<Dictionary<string, object>> weekConfigs = weekEntry.Value.toList<Dictionary<string, object>> ();
                        foreach (var configObj in configs) {
                            weekConfigs.Add (configObj);
                        }
                    }
                }
            }
        }
			
        /// <summary>
        /// Finalises the configs and returns the internal week dictionary itself. groupObj must be
        /// set first, since it is read with no null check. Configs are changed in place, and
        /// bossIndex is rebuilt from originBossIndex each time, so repeated calls give the same
        /// indexes.
        /// </summary>
        public Dictionary<int, List<Dictionary<string, object>>> getBossConfigs ()
        {
            Dictionary<string, object> control = null;
            if (groupObj.ContainsKey ("control")) {
                control = groupObj ["control"].toDictionary ().copy ();
                // The control index gets waveId and waveIndex prefixed: waveId "w", waveIndex 2
                // and index "5" give "w25". This one control dictionary is shared by every config.
                control ["index"] = string.Format ("{0}{1}{2}", waveId, waveIndex, control ["index"]);
            }
            foreach (List<Dictionary<string, object>> _bossConfigList in _bossConfigs.Values) {
                for (int i = 0; i < _bossConfigList.Count; i++) {
                    Dictionary<string, object> _bossConfigObj = _bossConfigList [i];
                    string _originBossIndex = _bossConfigObj ["originBossIndex"].toString ();
                    // Joins the source id, six zeros, the group index and the position i in that
                    // week's list. For example, origin "101", index 3 and i 4 give "10100000034".
                    // i restarts at zero for each week.
                    _bossConfigObj ["bossIndex"] = string.Format ("{0}000000{1}{2}", _originBossIndex, index, i);
                    if (control != null) {
                        _bossConfigObj ["groupControl"] = control;
                    }
                }
            }
            return _bossConfigs;
        }

        /// <summary>
        /// Scatter makes one boss per source id, in source order, with only activate settings,
        /// which means a delay when needDelay is set.
        /// </summary>
        List<Dictionary<string, object>> getBossConfigsByScatter (Dictionary<string, object> config)
        {	
            List<Dictionary<string, object>> sourceConfigs = getSourceConfigs (config ["sourceId"].toList (), true);
            List<Dictionary<string, object>> _bossConfigList = new List<Dictionary<string, object>> ();
            for (int t = 0; t < sourceConfigs.Count; t++) {
                Dictionary<string, object> bossConfig = getObj (_bossConfigList, sourceConfigs, t);
                Dictionary<string, object> activateObj = getActivateObj (config, null, t);
                // This runs even when getActivateObj returns null, so every boss still ends up
                // with an "activate" dictionary.
                updateActivateObj (bossConfig, activateObj);
            }
            return _bossConfigList;
        }

        /// <summary>
        /// Places bosses along a line and passes each position as activate.location. Points and
        /// offsets in the config are fractions of size, scaled by getX and getY.
        /// </summary>
        List<Dictionary<string, object>> getBossConfigsByLine (Dictionary<string, object> config)
        {	
            List<Dictionary<string, object>> sourceConfigs = getSourceConfigs (config ["sourceId"].toList (), true);
            Dictionary<string, object> spread = config.dictionaryValue ("config");
            Dictionary<string, object> offset = spread.dictionaryValue ("offset");
            Dictionary<string, object> startPoint = spread.dictionaryValue ("startPoint");
            Dictionary<string, object> endPoint = spread.dictionaryValue ("endPoint");
            string type = spread.stringValue ("type");

            float startPointX = getX (startPoint.floatValue ("x"));
            float startPointY = getY (startPoint.floatValue ("y"));
            int totalCount = 0;
            float offsetX = 0f;
            float offsetY = 0f;

            // With no type, the count and the step come from the start and end points.
            // spreadDensity is read from the group config itself, not from its "config" entry.
            if (type == null) {
                float endPointX = getX (endPoint.floatValue ("x"));
                float endPointY = getY (endPoint.floatValue ("y"));
                float spreadDensity = config.floatValue ("spreadDensity");
                float distance = Vector2.Distance (new Vector3 (startPointX, startPointY), new Vector3 (endPointX, endPointY));
                // For example, a scaled distance of 500 with spreadDensity 100 gives 5 bosses.
                // FloorToInt drops any partial step, so a distance of 550 also gives 5.
                totalCount = Mathf.FloorToInt (distance / spreadDensity);
                float radian = new Vector3 (startPointX, startPointY).radian (new Vector3 (endPointX, endPointY), 0);
                // Each step is spreadDensity long, in the direction of the angle that radian
                // returns.
                offsetX = Mathf.Cos (radian) * spreadDensity;
                offsetY = Mathf.Sin (radian) * spreadDensity;

            } else if (type == "offset") {
                totalCount = spread.intValue ("count");
                offsetX = getX (offset.floatValue ("x"));
                offsetY = getY (offset.floatValue ("y"));

            }

            List<Dictionary<string, object>> _bossConfigList = new List<Dictionary<string, object>> ();
            for (int t = 0; t < totalCount; t++) {
                Dictionary<string, object> bossConfig = getObj (_bossConfigList, sourceConfigs, t);

                Dictionary<string, object> parameters = new Dictionary<string, object> ();
                Dictionary<string, object> location = new Dictionary<string, object> ();
                // Boss t sits t steps from the start: start x 100 with step 60 puts boss 2 at x
                // 220.
                location ["x"] = startPointX + t * offsetX;
                location ["y"] = startPointY + t * offsetY;
                parameters ["location"] = location;


                // When needDelay is set, getActivateObj adds a delay to this same dictionary. The
                // location is assigned whole into activate, replacing any location the source
                // config had.
                parameters = getActivateObj (config, parameters, t);
                updateActivateObj (bossConfig, parameters);
            }
            return _bossConfigList;
        }

        /// <summary>
        /// Spawns count bosses at fixed time steps, cycling through the sources. The delay is
        /// startTime + z * delay, so startTime 1 and delay 0.5 give 1, 1.5, 2 and so on. Unlike the
        /// other layouts, it ignores needDelay.
        /// </summary>
        List<Dictionary<string, object>> getBossConfigsByTime (Dictionary<string, object> config)
        {	
            List<Dictionary<string, object>> sourceConfigs = getSourceConfigs (config ["sourceId"].toList (), true);
            Dictionary<string, object> spread = config.dictionaryValue ("config");
            float startTime = spread.floatValue ("startTime");
            float delay = spread.floatValue ("delay");
            int totalCount = spread.intValue ("count");

            List<Dictionary<string, object>> _bossConfigList = new List<Dictionary<string, object>> ();
            for (int z = 0; z < totalCount; z++) {
                // In debug battles an empty source list skips spawning, since getObj would
                // divide by zero.
                if ((BattleDataHandler.Instance.option & BattleOption.DebugMode) != 0 && sourceConfigs.Count == 0) {
                    continue;
                }

                Dictionary<string, object> bossConfig = getObj (_bossConfigList, sourceConfigs, z);
                updateActivateObj (bossConfig, new Dictionary<string, object> (){ { "delay", startTime + z * delay } });
            }
            return _bossConfigList;
        }

        /// <summary>
        /// Assigns one boss to each community bone, cycling through the sources.
        /// </summary>
        List<Dictionary<string, object>> getBossConfigsByCommunity (Dictionary<string, object> config)
        {
            List<Dictionary<string, object>> sourceConfigs = getSourceConfigs (config ["sourceId"].toList (), true);
            string communityKey = config ["community"].toString ();
            var communityConfigs = DataUtils.Instance.getDictionaryData (DataUtils.PlistBossCommunity);
            var communityConfig = communityConfigs.dictionaryValue (communityKey);
            // The count comes from the community table entry named by "community". It is capped by
            // the group's own "count" when present: a table count of 6 and a group count of 4 give
            // 4.
            int totalCount = communityConfig.intValue ("count");
            if (config.ContainsKey ("count")) {
                totalCount = Mathf.Min (config.intValue ("count"), totalCount);
            }

            int communityMin = communityConfig.intValue ("min");
            List<Dictionary<string, object>> _bossConfigList = new List<Dictionary<string, object>> ();
            for (int z = 0; z < totalCount; z++) {
                Dictionary<string, object> bossConfig = getObj (_bossConfigList, sourceConfigs, z);

                var parameters = communityConfig.copy ();
                // Bone names start at the table's min, so min 1 gives community1, community2 and
                // so on. The whole table entry, with this bone set, is merged into
                // communityControl.
                parameters ["bone"] = "community" + (z + communityMin).ToString ();
                updateObj (bossConfig, "communityControl", parameters, null);
				
                Dictionary<string, object> activateObj = getActivateObj (config, null, z);
                updateActivateObj (bossConfig, activateObj);
            }
            return _bossConfigList;
        }
		
        /// <summary>
        /// Places bosses on orbit bones, optionally several per orbit on community bones, and
        /// writes the orbit data into the first saChase skill entry.
        /// </summary>
        List<Dictionary<string, object>> getBossConfigsByOrbit (Dictionary<string, object> config)
        {	
            List<Dictionary<string, object>> sourceConfigs = getSourceConfigs (config ["sourceId"].toList (), true);
            List<Dictionary<string, object>> _bossConfigList = new List<Dictionary<string, object>> ();
            string orbitKey = config ["orbit"].toString ();
            var orbitConfigs = DataUtils.Instance.getDictionaryData (DataUtils.PlistBossOrbit);
            var orbitConfig = orbitConfigs.dictionaryValue (orbitKey);
            int totalCount = orbitConfig.intValue ("count");
            if (config.ContainsKey ("count")) {
                totalCount = Mathf.Min (config.intValue ("count"), totalCount);
            }
            // When communities are used, idx counts every boss made and drives both the source
            // cycling and the orbit idx.
            int idx = 0;
            string communityKey = null;
            // The group's community key takes priority over the orbit table's. With neither, each
            // orbit gets a single boss.
            if (config.ContainsKey ("community")) {
                communityKey = config ["community"].toString ();
            } else {
                if (orbitConfig.ContainsKey("community")) {
                    communityKey = orbitConfig ["community"].toString ();
                }
            }
            Dictionary<string, object> community = null;
            int communityTotalCount = 0;
            int communityMin = 0;

            if (communityKey != null) {
                var communityConfigs = DataUtils.Instance.getDictionaryData (DataUtils.PlistBossCommunity);
                community = communityConfigs.dictionaryValue (communityKey);
                communityTotalCount = community.intValue ("count");
                communityMin = community.intValue ("min");
                // The community count is capped by the group's communityCount, or else by the
                // orbit table's: a community table count of 5 with communityCount 3 gives 3.
                if (config.ContainsKey ("communityCount")) {
                    communityTotalCount = Mathf.Min (config.intValue ("communityCount"), communityTotalCount);
                } else {
                    if (orbitConfig.ContainsKey("communityCount")) {
                        communityTotalCount = Mathf.Min (orbitConfig.intValue ("communityCount"), communityTotalCount);
                    }
                }
            }
            int orbitMin = orbitConfig.intValue ("min");
            for (int z = 0; z < totalCount; z++) {				
                if (communityKey != null) {					
                    // Each orbit gets communityTotalCount bosses, so 2 orbits and 3 communities
                    // make 6 bosses with idx 0 to 5. The community idx restarts at 0 for each
                    // orbit, while the orbit idx keeps counting.
                    for (int zz = 0; zz < communityTotalCount; zz++) {
                        Dictionary<string, object> bossConfig = getObj (_bossConfigList, sourceConfigs, idx);

                        var _community = community.copy ();
                        _community ["bone"] = "community" + (zz + communityMin).ToString ();
                        _community ["idx"] = zz;
                        updateObj (bossConfig, "communityControl", _community, null);
						
                        var _orbit = orbitConfig.copy ();
                        _orbit ["bone"] = "orbit" + (z + orbitMin).ToString ();
                        _orbit ["idx"] = idx;
                        // updateSkillObj changes nothing when the boss config has no saChase key,
                        // so such bosses get no orbit data.
                        updateSkillObj (bossConfig, "saChase", z, new Dictionary<string, object>{ { "orbit", _orbit } }, null);
						
                        // The delay uses the orbit number z, so bosses on the same orbit share a
                        // delay.
                        Dictionary<string, object> activateObj = getActivateObj (config, null, z);
                        updateActivateObj (bossConfig, activateObj);
						
                        idx++;
                    }
                } else {
                    // Without communities there is one boss per orbit, and z serves as both the
                    // source position and the orbit idx.
                    Dictionary<string, object> bossConfig = getObj (_bossConfigList, sourceConfigs, z);

                    var _orbit = orbitConfig.copy ();
                    _orbit ["bone"] = "orbit" + (z + orbitMin).ToString ();
                    _orbit ["idx"] = z;
                    updateSkillObj (bossConfig, "saChase", z, new Dictionary<string, object>{ { "orbit", _orbit } }, null);
                    Dictionary<string, object> activateObj = getActivateObj (config, null, z);
                    updateActivateObj (bossConfig, activateObj);
                }
            }
            return _bossConfigList;
        }

        /// <summary>
        /// Makes one boss per source and merges the orbit table entry named by "orbit" into each
        /// boss's "orbit" dictionary.
        /// </summary>
        List<Dictionary<string, object>> getBossConfigsBySceneSkill (Dictionary<string, object> config)
        {	
            List<Dictionary<string, object>> sourceConfigs = getSourceConfigs (config.listValue ("sourceId"), true);
            List<Dictionary<string, object>> _bossConfigList = new List<Dictionary<string, object>> ();
            string orbitKey = config.stringValue ("orbit");
            var orbitConfigs = DataUtils.Instance.getDictionaryData (DataUtils.PlistBossOrbit);
            var orbitConfig = orbitConfigs.dictionaryValue (orbitKey);
            for (int z = 0; z < sourceConfigs.Count; z++) {	
                Dictionary<string, object> bossConfig = getObj (_bossConfigList, sourceConfigs, z);
                Dictionary<string, object> activateObj = getActivateObj (config, null, z);
                updateActivateObj (bossConfig, activateObj);
                updateObj (bossConfig, "orbit", orbitConfig, null);
            }
            return _bossConfigList;
        }

        /// <summary>
        /// Loads each listed boss config for the current _week. With updateIndex, the result of
        /// copy() is stored instead, with bossIndex set to the source id, which getObj later saves
        /// as originBossIndex. Every caller here passes true. The foreach casts each id to string,
        /// so a non-string element throws InvalidCastException.
        /// </summary>
        List<Dictionary<string, object>> getSourceConfigs (List<object> bossIds, bool updateIndex)
        {
            List<Dictionary<string, object>> sourceConfigs = new List<Dictionary<string, object>> ();
            foreach (string bId in bossIds) {
                Dictionary<string, object> bossConfig = StageDataHandler.Instance.luaCallGetBossConfig (bId, _week);
                // Only debug battles skip a missing config; otherwise the copy below is made
                // from null.
                if ((BattleDataHandler.Instance.option & BattleOption.DebugMode) != 0 && bossConfig == null) {	
                    Debug.Log ("not getSourceConfigs,bIdObj:" + bId);
                    continue;
                }
                Debug.Log ("getSourceConfigs,bIdObj:" + bId);
                if (updateIndex) {
                    bossConfig = bossConfig.copy ();
                    bossConfig ["bossIndex"] = bId;
                }
                sourceConfigs.Add (bossConfig);
            }
            return sourceConfigs;
        }

        /// <summary>
        /// Merges parameters into the boss's "activate" dictionary. Null parameters still leave an
        /// "activate" entry.
        /// </summary>
        void updateActivateObj (Dictionary<string, object> target, Dictionary<string, object> parameters)
        {
            updateObj (target, "activate", parameters, null);
        }

        /// <summary>
        /// Writes parameters into the first entry of the list under key, storing what copy()
        /// returns for both the list and the entry back into target. Targets without key are left
        /// unchanged.
        /// </summary>
        void updateSkillObj (Dictionary<string, object> target, string key, int t, Dictionary<string, object> parameters, Dictionary<string, object> otherparameters)
        {
            if (!target.ContainsKey (key)) {
                return;
            }
            List<object> skillList = target.listValue (key);
            List<object> listCopy = skillList.copy ();
            target [key] = listCopy;
			
            Dictionary<string, object> firstEntry = listCopy.dictionaryValue (0).copy ();
            listCopy [0] = firstEntry;
            foreach (string k in parameters.Keys) {
                firstEntry [k] = parameters [k];
            }
            // otherparameters is null at every call here, so this merge adds nothing.
            updateObj (firstEntry, otherparameters);
        }

        /// <summary>
        /// Sets plain keys from parameters on the dictionary under key, replacing values whole. It
        /// then deep-merges otherparameters through the two-argument overload and stores the result
        /// back under key.
        /// </summary>
        void updateObj (Dictionary<string, object> target, string key, Dictionary<string, object> parameters, Dictionary<string, object> otherparameters)
        {
            var nested = target.dictionaryValue (key);
            // When dictionaryValue returns null, the merge starts from an empty dictionary, so the
            // key always exists afterwards.
            if (nested == null) {
                nested = new Dictionary<string, object> ();
            } else {
                nested = nested.copy ();
            }
            if (parameters != null) {
                foreach (string k in parameters.Keys) {
                    nested [k] = parameters [k];
                }
            }
            updateObj (nested, otherparameters);
            target [key] = nested;
        }

        /// <summary>
        /// Deep-merges otObj into orObj. Dictionary values recurse, numbers are added to the
        /// existing value (floatValue is given 0 as its fallback), and all other values are
        /// ignored. Nothing happens if either side is null.
        /// </summary>
        void updateObj (Dictionary<string, object> orObj, Dictionary<string, object> otObj)
        {	
            if (otObj == null || orObj == null) {
                return;
            }
            foreach (string k in otObj.Keys) {
                object otherValue = otObj [k];
                // Nested dictionaries are merged key by key rather than replaced, and the copy is
                // stored in orObj before recursing into it.
                if (otherValue is Dictionary<string, object>) {
                    Dictionary<string, object> nested = null;
                    if (!orObj.ContainsKey (k)) {
                        nested = new Dictionary<string, object> ();
                    } else {
                        nested = orObj [k].toDictionary ().copy ();
                    }
                    orObj [k] = nested;
                    updateObj (nested, otherValue.toDictionary ());
                } else if (otherValue is int || otherValue is float) {
                    float current = orObj.floatValue (k, 0);
                    float added = otherValue is int ? (int)otherValue : (float)otherValue;
                    string type = orObj.stringValue ("valueType");
                    // When orObj's valueType is "float", x and y deltas are divided by size so
                    // they stay fractional. For example, x 0.2 plus 50 with size.x 500 gives 0.3.
                    if (k == "x") {
                        if (type == "float") {
                            added = added / size.x;
                        }
                    } else if (k == "y") {
                        if (type == "float") {
                            added = added / size.y;
                        }
                    }
                    // The sum is stored as a float even when both inputs were ints.
                    orObj [k] = current + added;
                }	
            }
        }

        /// <summary>
        /// Converts a fraction of the group width to a position, so size.x 800 and x 0.5 give 400.
        /// getY does the same with the height.
        /// </summary>
        float getX (float x)
        {
            return x * size.x;
        }

        float getY (float y)
        {
            return y * size.y;
        }
		
        /// <summary>
        /// Cycles through the sources: with 3 sources, t 4 uses source 1. Each boss is the copy()
        /// of its source with originBossIndex taken from bossIndex. It is added to the list before
        /// the caller edits it.
        /// </summary>
        Dictionary<string, object> getObj (List<Dictionary<string, object>> bossConfigList, List<Dictionary<string, object>> sourceConfigs, int t)
        {			
            int index = t % (sourceConfigs.Count);
            var bossConfig = sourceConfigs [index].copy ();
            bossConfig ["originBossIndex"] = bossConfig ["bossIndex"];
            bossConfigList.Add (bossConfig);
            return bossConfig;
        }

        /// <summary>
        /// Returns parameters untouched, possibly null, unless needDelay is set. In that case it
        /// adds delay = startTime + t * delay from the "config" entry, creating the dictionary if
        /// needed: startTime 2, delay 0.5 and t 3 give 3.5.
        /// </summary>
        Dictionary<string, object> getActivateObj (Dictionary<string, object> config, Dictionary<string, object> parameters, int t)
        {
            bool needDelay = config.boolValue ("needDelay");
            if (!needDelay) {
                return parameters;
            }
            if (parameters == null) {
                parameters = new Dictionary<string, object> ();
            }
            var activate = config ["config"].toDictionary ();
            float startTime = activate.floatValue ("startTime");
            float delay = activate.floatValue ("delay");
            parameters ["delay"] = startTime + t * delay;
            return parameters;
        }
    }
}
