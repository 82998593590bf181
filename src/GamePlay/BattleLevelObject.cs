/*
 * Represents one round: it builds an enemy source and a prop source from the round's "enemy" and
 * "prop" config ids. Enemy type "extract" or "csv" selects the matching class, and any other type
 * selects the set-wave class. Prop type "extract" selects the extract class and any other selects
 * the set class. finishInit reaches only the enemy source, while reload and cleanup reach both.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public class BattleLevelObject
	{

		private Dictionary<string, object> _config;
		private BattleEnemyObject _enemyObject;
		private BattlePropObject _propObject;

		public BattleLevelObject (Dictionary<string, object> parameters)
		{
			_config = parameters;
			initialize();
		}
		private void initialize(){
			Dictionary<string, object> enemyConfig = StageDataHandler.Instance.luaCallGetEnemyConfig(_config["enemy"] as string);
			string enemyType = DictionaryConvert.stringValue(enemyConfig, "type");
			string enemyClassName = "BattleSetEnemyObject";

			if(enemyType == "extract"){
				enemyClassName = "BattleExtractEnemyObject";
			}else if(enemyType == "csv"){
				enemyClassName = "BattleCsvEnemyObject";
			}else{
				// For set enemies, a stage-level "tryWave" overrides the "wave" entry. The config
				// is copied first so the loaded config is not changed. "tryWave" must be a boxed
				// int.
				Dictionary<string, object> stageConfig = SingletonData<DataUtils>.Instance.stageConfig;

				if(stageConfig.ContainsKey("tryWave")){
					enemyConfig = DictionaryConvert.copy(enemyConfig);
					enemyConfig["wave"] = (int)stageConfig["tryWave"];
				}
			}

			// The object is created by class name and then initialized with its config, which runs
			// the subclass setup.
			_enemyObject = SingletonData<DataUtils>.Instance.getObject<BattleEnemyObject>(enemyClassName);
			_enemyObject.initialize(enemyConfig);

			Dictionary<string,object> propConfig = StageDataHandler.Instance.luaCallGetPropConfig(_config["prop"] as string);
			string propType = DictionaryConvert.stringValue(propConfig, "type");

			string propClassName = "BattleSetPropObject";
			if(propType == "extract"){
				propClassName = "BattleExtractPropObject";
			}

			_propObject = SingletonData<DataUtils>.Instance.getObject<BattlePropObject>(propClassName);
			_propObject.initialize(propConfig);
		}
		public void finishInit(Dictionary<string, object> parameters){
			_enemyObject.finishInit(parameters);
		}
		public void reload(Dictionary<string, object> parameters){
			_enemyObject.reload(parameters);
			// The prop reload takes no parameters.
			_propObject.reload();
		}
		public BattleEnemyObject getEnemyObject(){
			return _enemyObject;
		}
		public BattlePropObject getPropObject(){
			return _propObject;
		}
		public void cleanup(){
			_config = null;
			_enemyObject.cleanup();
			_propObject.cleanup();
		}
	}
}
