/*
 * Base prop source that keeps its config and loads the waves listed under "time"/"waveId" at
 * initialize. getTimeWaveConfig looks up a time wave by id and falls back to a random one.
 * getWaveConfig returns null here and is meant for subclasses to override. getObjs and getTimeObj
 * read the raw "wave" and "time" entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public class BattlePropObject : NSObject {
		protected Dictionary<string, object> _config;
		private List<BattleWaveObject> _timeWaveObjects;

		public BattlePropObject ()
		{
		}
		/// <summary>
		/// _config is set first because initialize reads "time" through getTimeObj.
		/// </summary>
		public virtual void initialize(Dictionary<string, object> parameters){
			_config = parameters;
			initialize();
		}
		protected virtual void initialize(){
			_timeWaveObjects = new List<BattleWaveObject>();

			Dictionary<string, object> timeObj = getTimeObj();

			BattleWaveObject.loadWaveObjects(ObjectConvert.toList(timeObj["waveId"]), _timeWaveObjects);
		}
		public virtual void reload(){
		}
		public virtual Dictionary<string, object> getWaveConfig(int batch){
			return null;
		}
		public Dictionary<string, object> getTimeWaveConfig(string waveId){
			BattleWaveObject waveObject = null;

			foreach(BattleWaveObject tempObject in _timeWaveObjects){
				if(tempObject.waveId == waveId){
					waveObject = tempObject;
					break;
				}
			}

			// An unknown id falls back to a random time wave, which needs a non-empty list.
			if(waveObject == null){
				int idx = IntConvert.toWDRandomIndex(_timeWaveObjects.Count);
				waveObject = _timeWaveObjects[idx];
			}

			return waveObject.getWaveConfig();
		}
		public List<object> getObjs(){
			return DictionaryConvert.listValue(_config, "wave");
		}
		public Dictionary<string, object> getTimeObj(){
			return DictionaryConvert.dictionaryValue(_config, "time");
		}
		public virtual void cleanup(){
			// The list is emptied but stays allocated.
			_timeWaveObjects.Clear();
			_config = null;
		}
	}
}
