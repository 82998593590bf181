/*
 * Supplies sprint enemy waves: each slot from "sprintWave" covers a range of total play counts,
 * and finishInit picks one slot that serves every batch. Consecutive slots are chained so that a
 * slot's maximum play count is the next slot's minimum. The overrides of initialize and finishInit
 * do not call the base versions, so the base count, level and health-mode fields are not set by
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public class BattleSprintEnemyObject : BattleEnemyObject {

		private List<BossSprintWaveData> _waveDatas;
		private BossSprintWaveData _currentWaveData;

		public BattleSprintEnemyObject()
		{
		}
		public override void initialize(){
			_waveDatas = new List<BossSprintWaveData>();

			BossSprintWaveData lastWaveData = null;
			List<object> waveList = DictionaryConvert.listValue(_config, "sprintWave");

			// When the list is missing there are no slots, so finishInit selects none and
			// getWaveConfig returns null.
			if(waveList == null)return;

			foreach(Dictionary<string,object> waves in waveList){
				BossSprintWaveData waveData = new BossSprintWaveData();
				string[] waveIds = waveData.getWaves(waves);

				foreach(string waveId in waveIds){
					BattleWaveObject waveObject = SingletonData<DataUtils>.Instance.getWaveObject(waveId);
					waveData.setWaveConfig(waveId, waveObject);
				}

				// The previous slot's maximum becomes this slot's minimum, and the last slot keeps
				// its own maximum.
				if(lastWaveData != null){
					lastWaveData.maxPlayCount = waveData.minPlayCount;
				}

				lastWaveData = waveData;
				_waveDatas.Add(waveData);
			}
		}
		public override void finishInit(Dictionary<string, object> parameters){
			_currentWaveData = null;

			if(_waveDatas.Count == 0) {
				return;
			}

			// Must be a boxed int.
			int totalPlayCount = (int)parameters["totalPlayCount"];

			foreach(BossSprintWaveData waveData in _waveDatas){
				// Selects the first slot with min <= count < max. With minimums 0, 10 and 20, a
				// count of 15 falls in the second slot; if nothing matches, the first slot is
				// used.
				if(totalPlayCount >= waveData.minPlayCount && totalPlayCount < waveData.maxPlayCount){
					_currentWaveData = waveData;
					break;
				}
			}

			if(_currentWaveData != null) {
				return;
			}

			_currentWaveData = _waveDatas[0];
		}
		public override Dictionary<string, object> getWaveConfig(int batch, ref bool finalWave){

			// batch is ignored, so every batch draws from the same selected slot.
			if(_currentWaveData != null){
				BattleWaveObject waveObject = _currentWaveData.getWaveConfig();

				return waveObject.getWaveConfig();
			}

			return null;
		}
		public override int getCount(){
			return _waveDatas.Count;
		}
		public override void cleanup(){
			foreach(BossSprintWaveData waveData in _waveDatas){
				waveData.cleanup();
			}
			_waveDatas.Clear();
			_currentWaveData = null;
			base.cleanup();
		}
	}
}
