/*
 * Turns the config's "wave" list into prop wave entries at initialization, resolving each wave id
 * through DataUtils, and returns the config of the entry for a given batch. Cleanup releases every
 * entry, empties the list, then runs the base cleanup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	/// <summary>
	/// Fixed prop sequence indexed by batch. A missing "wave" list leaves it empty, and
	/// getWaveConfig then goes out of range.
	/// </summary>
	public class BattleSetPropObject : BattlePropObject {

		private List<BossWaveData> _waveDatas;

		public BattleSetPropObject()
		{
		}
		protected override void initialize(){
			base.initialize();

			// Created before the null check so cleanup still works on an empty list.
			_waveDatas = new List<BossWaveData>();

			List<object> waveList = DictionaryConvert.listValue(_config, "wave");

			if(waveList == null)return;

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
		public override Dictionary<string, object> getWaveConfig(int batch){
			// Batch must be zero-based and below the entry count.
			BossWaveData waveData = _waveDatas[batch];
			BattleWaveObject waveObject = waveData.getWaveConfig();

			return waveObject.getWaveConfig();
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
