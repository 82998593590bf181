/*
 * Supplies enemy waves for one level: the first _count batches draw random waves from the "waveId"
 * pool and avoid repeats through the base helper. The batch after them comes from an inner boss
 * enemy object. That boss object is created by class name from "bossType". It receives finishInit,
 * reload and cleanup after this object's own steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public class BattleExtractEnemyObject : BattleEnemyObject {

		private List<BattleWaveObject> _waveObjects;
		private List<BattleWaveObject> _prevWaveObjects;
		private int _count;

		private BattleBossEnemyObject _bossEnemyObject;

		public BattleExtractEnemyObject()
		{
		}
		public override void initialize(){
			base.initialize();

			_prevWaveObjects = new List<BattleWaveObject>();
			_waveObjects = new List<BattleWaveObject>();

			// The pool is loaded once here; reload only clears the pick history.
			BattleWaveObject.loadWaveObjects(ObjectConvert.toList(_config["waveId"]), _waveObjects);

			_count = DictionaryConvert.intValue(_config, "count");

			string bossType = DictionaryConvert.stringValue(_config, "bossType");
			string className = "BattleBossExtractEnemyObject";

			// Only "setting" selects the set-boss class; any other value, including a missing one,
			// uses the extract boss class.
			if(bossType == "setting"){
				className = "BattleBossSetEnemyObject";
			}

			Type classType = DataUtils.getType(GamePlayCommon.getClassName(className));
			_bossEnemyObject = SingletonData<DataUtils>.Instance.getSkillActivator<BattleBossEnemyObject>(classType, _config);
		}
		public override void finishInit(Dictionary<string, object> parameters){
			base.finishInit(parameters);
			_bossEnemyObject.finishInit(parameters);
		}
		public override void reload(Dictionary<string, object> parameters){
			base.reload(parameters);
			// Clearing the history lets a replayed level pick any wave again.
			_prevWaveObjects.Clear();
			_bossEnemyObject.reload(parameters);
		}
		public override Dictionary<string, object> getWaveConfig(int batch, ref bool finalWave){
			// With _count 3, batches 0, 1 and 2 are normal waves and batch 3 is the boss.
			if(batch < _count){
				BattleWaveObject waveObject = getWaveObject(_prevWaveObjects, _waveObjects);

				Dictionary<string, object> waveConfig = waveObject.getWaveConfig();

				// Sets stayTime to 0 on the last normal wave before the boss.
				if(batch == _count - 1){
					waveConfig["stayTime"] = 0;
				}

				return waveConfig;
			}else{
				finalWave = true;
				return _bossEnemyObject.getWaveConfig();
			}
		}
		public override int getCount(){
			// The extra batch is the boss wave.
			return _count + 1;
		}
		public override void updateBossEnemeyUserData(){
			_bossEnemyObject.updateUserData();
		}
		public override void cleanup(){
			_waveObjects.Clear();
			_prevWaveObjects.Clear();
			_bossEnemyObject.cleanup();
			base.cleanup();
		}
	}
}
