/*
 * Resolves which wave ids an enemy entry refers to, keeps the wave objects registered for it, and
 * picks one at random while trying not to repeat. A wave id comes either straight from "waveId" or
 * from a "condition" that filters every wave config in StageDataHandler. Picks are recorded in
 * appearWaves, a list set from outside; when it is null, nothing is skipped or recorded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class BossWaveData
	{
		private Dictionary<string, object> _waveConfigs;

		/// <summary>
		/// Set from outside and never created here; cleanup only drops this reference.
		/// </summary>
		public List<string> appearWaves;

		public BossWaveData()
        {
			_waveConfigs = new Dictionary<string, object> ();
		}

		/// <summary>
		/// Returns null when the entry has neither "waveId" nor "condition".
		/// </summary>
		public virtual string[] getWaves(Dictionary<string, object> enemyObj)
		{
			if (enemyObj.ContainsKey("waveId")) {
				return new string[] {enemyObj ["waveId"].toString ()};
			}
			
			if (enemyObj.ContainsKey("condition")) {
				var condition = enemyObj["condition"].toDictionary();
				int max = 0;
				int min = 0;
				
				// Only the first and last entries are used, in either order: [5, 2] gives min 2
				// and max 5.
				var difficulty = condition.listValue("difficulty", null);
				if (difficulty != null) {
					var diff1 = difficulty [0].toInt ();
					var diff2 = difficulty [difficulty.Count - 1].toInt ();
					max = Mathf.Max (diff1, diff2);
					min = Mathf.Min (diff1, diff2);
				}
				
				var waveIds = condition.listValue("waveIds", null);
				
				// A wave is kept when it meets every condition given. Example: with both
				// conditions set, a wave listed in waveIds whose difficulty is 7 when the range is
				// 2..5 scores 1 of 2 and is dropped. With neither set, both counts are 0 and every
				// wave matches.
				var conditionCount = 0;
				if (difficulty != null) {
					conditionCount += 1;
				}
				if (waveIds != null) {
					conditionCount += 1;
				}
				
				List<string> waves = new List<string> ();
				var allWaves = DataHandler<StageDataHandler, Dictionary<string, object>>.Instance.luaCallGetAllWaveConfig();
				var keyList = allWaves.Keys;
				foreach (string key in keyList) {
					var matchCondition = 0;
					if (waveIds != null && waveIds.Contains (key)) {
						matchCondition += 1;
					}
					var waveConfig = allWaves.dictionaryValue(key, null);
					if (difficulty != null && waveConfig.ContainsKey ("difficulty")) {
					var diff = waveConfig["difficulty"].toInt ();
						if (diff >= min && diff <= max) {
							matchCondition += 1;
						}
					}
					
					if (conditionCount == matchCondition) {
						waves.Add (key);
					}
				}

				// An empty result is logged but returned as an empty array, not null.
				if (waves.Count == 0) {
					Debug.Log ("don't get waveIds:" + JsonParse.SerializeObject (enemyObj));
				}

				return waves.ToArray ();
			}
			return null;
		}

		public void setWaveConfig(string waveId, BattleWaveObject waveConfig)
		{
			// Registering the same id again replaces the earlier wave object.
			_waveConfigs [waveId] = waveConfig;
		}

		/// <summary>
		/// With several waves, ones already in appearWaves are skipped so repeats are avoided; if
		/// all have appeared, any of them may be chosen again.
		/// </summary>
		public BattleWaveObject getWaveConfig()
		{
			BattleWaveObject waveConfig = null;
			// Returns null when nothing is registered.
			if (_waveConfigs.Count == 0) {
				//error happen
			} else if (_waveConfigs.Count == 1) {
				var keys = _waveConfigs.getKeysList();
				var waveId = keys[0];
				waveConfig = _waveConfigs [waveId] as BattleWaveObject;
                if (appearWaves != null)
                {
                    appearWaves.Add(waveId);
                }
			} else {
				var keys = new List<string> ();
				foreach (string key in _waveConfigs.Keys) {
					if (appearWaves != null && appearWaves.Contains(key)) {
						continue;
					}
					keys.Add (key);
				}
				// Once every candidate has appeared, the whole set is eligible again.
				if (keys.Count == 0) {
					keys.AddRange (_waveConfigs.Keys);
				}
				var index = IntConvert.toWDRandomIndex (keys.Count);
				var waveId = keys [index];
                waveConfig = _waveConfigs[waveId] as BattleWaveObject;
                if (appearWaves != null)
				{
                    appearWaves.Add(waveId);
                }
			}
			return waveConfig;
		}

		/// <summary>
		/// Clears this object's registered waves but not the shared appear list; it only drops the
		/// reference to it.
		/// </summary>
		public void cleanup()
		{
			_waveConfigs.Clear ();

			this.appearWaves = null;
        }
	}
}
