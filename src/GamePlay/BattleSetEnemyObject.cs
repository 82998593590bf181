/*
 * Supplies enemy waves from a fixed sequence of slots listed under "wave", one slot per batch.
 * Each slot resolves its wave ids to wave objects at initialize. finishInit gives minion
 * appear-waves to every slot but the last, and boss appear-waves to the last slot unless this is
 * the final level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public class BattleSetEnemyObject : BattleEnemyObject {

		private List<BossWaveData> _waveDatas;

		public BattleSetEnemyObject()
		{
		}
		public override void initialize(){
			base.initialize();

			_waveDatas = new List<BossWaveData>();

			List<object> waveList = ObjectConvert.toList(_config["wave"]);

			// Each entry of "wave" must be a dictionary, or the foreach cast throws.
			foreach(Dictionary<string,object> waves in waveList){
				BossWaveData waveData = new BossWaveData();
				string[] waveIds = waveData.getWaves(waves);

				foreach(string waveId in waveIds){
					BattleWaveObject waveObject = SingletonData<DataUtils>.Instance.getWaveObject(waveId);
					waveData.setWaveConfig(waveId, waveObject);
				}
				_waveDatas.Add(waveData);
			}
		}
		public override void finishInit(Dictionary<string, object> parameters){
			base.finishInit(parameters);

			// Needs "level" and "levelCount" as boxed ints, which BattleLevelGroup.finishInit
			// supplies.
			int level = (int)parameters["level"];
			int levelCount = (int)parameters["levelCount"];

			for(int i = 0; i < _waveDatas.Count; i++){
				BossWaveData waveData = _waveDatas[i];

				// On the final level, the last slot keeps the appearWaves it already had.
				if(i == _waveDatas.Count - 1){

					if(level < levelCount - 1){	//마지막 보스(_waveDatas.Count - 1)이고 라운드는 마지막이 아니면 일반보스
						waveData.appearWaves = SingletonData<DataUtils>.Instance.appearBossWaves;
					}
				}else{
					waveData.appearWaves = SingletonData<DataUtils>.Instance.appearMinionWaves;
				}
			}
		}
		public override Dictionary<string, object> getWaveConfig(int batch, ref bool finalWave){

			// batch indexes the slots directly; with 3 slots, batch 2 is the final wave, and batch
			// must stay within 0..count-1.
			if(batch == _waveDatas.Count - 1){
				finalWave = true;
			}

			if(_waveDatas.Count == 0) {
				return null;
			}

			BossWaveData waveData = _waveDatas[batch];
			// The slot yields a wave object, and that object's config is returned.
			BattleWaveObject waveObject = waveData.getWaveConfig();

			return waveObject.getWaveConfig();
		}
		public override int getCount(){
			return _waveDatas.Count;
		}
		public override void cleanup(){
			foreach(BossWaveData waveData in _waveDatas){
				waveData.cleanup();
			}
			_waveDatas.Clear();
			base.cleanup();
		}
	}
}
