/*
 * Builds one level object per round id listed for the group's "level" id and forwards finishInit,
 * reload and cleanup to each of them. All levels are loaded at construction. finishInit must
 * follow before use, because it supplies each level's index and the level count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public class BattleLevelGroup {

		public List<BattleLevelObject> levelObjects { get; private set; }
		public string levelGroupId { get; private set; }

		protected Dictionary<string, object> _config;

		public BattleLevelGroup(Dictionary<string, object> parameters){
			_config = parameters;
			levelObjects = new List<BattleLevelObject>();
			levelGroupId = ObjectConvert.toString(_config["level"]);
			// levelGroupId and _config are set before initialize runs, because both this method
			// and subclass overrides read them.
			initialize();
		}
		protected virtual void initialize(){
			List<object> levelConfigs;
			levelConfigs = StageDataHandler.Instance.getStageLevelConfig(levelGroupId);

			for(int i = 0; i < levelConfigs.Count; i++){
				string levelId = ObjectConvert.toString(levelConfigs[i]);

				Dictionary<string, object> origin = StageDataHandler.Instance.luaCallGetRoundConfig(levelId);
				levelObjects.Add(new BattleLevelObject(origin));
			}
		}
		public virtual void finishInit(Dictionary<string, object>parameters){
			for(int i = 0; i < levelObjects.Count; i++){
				BattleLevelObject levelObject = levelObjects[i];

				// Each level gets its own copy so the index keys do not leak between levels; 3
				// levels receive level 0, 1 and 2, each with levelCount 3.
				Dictionary<string,object> parameter = DictionaryConvert.copy(parameters);
				parameter["level"] = i;
				parameter["levelCount"] = levelObjects.Count;

				levelObject.finishInit(parameter);
			}
		}
		public virtual void reload(Dictionary<string, object> parameters){
			foreach(BattleLevelObject level in levelObjects){
				level.reload(parameters);
			}
		}
		public virtual void cleanup(){
			foreach(BattleLevelObject level in levelObjects){
				level.cleanup();
			}

			// After cleanup levelObjects is null, so the group cannot be reused.
			levelObjects.Clear();
			levelObjects = null;
			levelGroupId = null;
			_config = null;
		}
	}
}
