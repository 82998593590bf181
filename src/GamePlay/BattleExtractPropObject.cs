/*
 * Supplies prop waves by picking a uniformly random wave config from the "waveId" pool for every
 * batch, ignoring the batch number. The base initialize still loads the time waves first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public class BattleExtractPropObject : BattlePropObject {

		private List<BattleWaveObject> _waveObjects;

		public BattleExtractPropObject()
		{
		}
		protected override void initialize(){
			base.initialize();

			_waveObjects = new List<BattleWaveObject>();

			BattleWaveObject.loadWaveObjects(ObjectConvert.toList(_config["waveId"]), _waveObjects);
		}
		public override Dictionary<string, object> getWaveConfig(int batch){
			// Repeats are allowed, and the pool must not be empty or indexing fails.
			int idx = IntConvert.toWDRandomIndex(_waveObjects.Count);
			BattleWaveObject waveObject = _waveObjects[idx];
			return waveObject.getWaveConfig();
		}
		public override void cleanup(){
			_waveObjects.Clear();
			base.cleanup();
		}
	}
}
