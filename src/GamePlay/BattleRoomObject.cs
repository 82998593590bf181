/*
 * Builds one stage object per room config entry and selects the current stage from play progress.
 * Every stage's config holds the same levelGroups list. Consecutive stages are chained so that
 * each stage's upper bounds equal the next stage's lower bounds. Construction ends with
 * finishInit(null). checkStage sets the current stage, so reloadWithSource and getStageObject act
 * on nothing until it has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public class BattleRoomObject {

		public BattleInput battleInput;

		private List<BattleStageObject> _stageObjects;
		private BattleStageObject _currentStageObject;

		private List<BattleLevelGroup> _levelGroups;

		public BattleRoomObject(BattleInput battleInput){
			this.battleInput = battleInput;
			_levelGroups = new List<BattleLevelGroup>();
			_stageObjects = new List<BattleStageObject>();
			initialize();
		}
		private void initialize(){
			List<object> roomConfig = battleInput.roomConfig;
			BattleStageObject lastStage = null;
			for(int i = 0; i < roomConfig.Count; i++){
				// The entry is copied so that adding "levelGroups" does not change the battle
				// input's own config.
				Dictionary<string, object> origin = DictionaryConvert.copy(ObjectConvert.toDictionary(roomConfig[i]));
				// A single list is shared by every stage and is cleaned up here in cleanup.
				origin["levelGroups"] = _levelGroups;

				BattleStageObject stageObject = new BattleStageObject(origin);
				// The previous stage's maximums are set to this stage's minimums, and the last
				// stage keeps its own. If stage 2 has minimum level 5 and minimum wave 3, stage
				// 1's maximums become level 5 and wave 3.
				if(lastStage != null){
					lastStage.maxPlayCount = stageObject.minPlayCount;
					lastStage.maxPlayWave = stageObject.minPlayWave;
					lastStage.maxPlayLevel = stageObject.minPlayLevel;
				}
				lastStage = stageObject;

				_stageObjects.Add(stageObject);
			}
			finishInit(null);
		}
		public void finishInit(Dictionary<string, object> parameters){
			if(parameters == null)parameters = new Dictionary<string, object>();

			StageData stageData = battleInput.StageData;

			for(int i = 0; i < _stageObjects.Count; i++) {
				BattleStageObject stageObject = _stageObjects[i];
				// Each stage gets its own copy carrying its index and the stage count.
				Dictionary<string, object> copyParam = DictionaryConvert.copy(parameters);
				copyParam["stageType"] = stageData.stageType;
				copyParam["stageId"] = stageData.stageId;
				copyParam["stage"] = i;
				copyParam["stageCount"] = _stageObjects.Count;
				stageObject.finishInit(copyParam);
			}
		}
		public void reloadWithSource(Dictionary<string, object> parameters){
			if(_currentStageObject != null) {
				_currentStageObject.reload(parameters);
			}

			// Room data is saved even when there is no current stage.
			SingletonData<DataUtils>.Instance.saveUserRoomData();
		}
		public int checkStage(Dictionary<string, object> parameters){
			int playCount = DictionaryConvert.intValue(parameters, "battleCount");
			int playLevel = DictionaryConvert.intValue(parameters, "stageLevel");
			int playWave = DictionaryConvert.intValue(parameters, "stageWave");
			int stage = DictionaryConvert.intValue(parameters, "stage");

			// The current stage is reselected on every call.
			updateStage(playCount, playWave, playLevel);

			// At or past the last index, the passed stage is returned unchanged; otherwise the
			// index of the newly selected stage is returned.
			if(stage >= _stageObjects.Count - 1){
				return stage;
			}

			if(_currentStageObject == null){
				return stage;
			}else{
				return _stageObjects.IndexOf(_currentStageObject);
			}
		}
		/// <summary>
		/// Selects the first stage whose range contains the progress. The level must lie within
		/// [minPlayLevel, maxPlayLevel]. At the minimum level the wave must be at least
		/// minPlayWave, and at the maximum level it must be below maxPlayWave. With minimums (2, 5)
		/// and maximums (4, 1): level 3 matches at any wave, level 2 wave 4 fails, and level 4 wave
		/// 1 fails.
		/// </summary>
		private void updateStage(int playCount, int playWave, int playLevel){
			_currentStageObject = null;

			if(_stageObjects.Count == 0){
				return;
			}

			foreach(BattleStageObject stageObject in _stageObjects){
				if(!(playLevel >= stageObject.minPlayLevel && playLevel <= stageObject.maxPlayLevel)){
					continue;
				}
				if(playLevel == stageObject.minPlayLevel && playWave < stageObject.minPlayWave){
					continue;
				}
				if(playLevel == stageObject.maxPlayLevel && playWave >= stageObject.maxPlayWave){
					continue;
				}
				_currentStageObject = stageObject;
				break;
			}

			if(_currentStageObject != null){
				return;
			}

			// With no matching stage, the first stage is the fallback.
			_currentStageObject = _stageObjects[0];
		}
		public BattleStageObject getStageObject(){
			return _currentStageObject;
		}
		public void cleanup(){
			_currentStageObject = null;

			foreach(BattleStageObject stageObject in _stageObjects){
				stageObject.cleanup();
			}
			_stageObjects.Clear();

			foreach(BattleLevelGroup levelGroup in _levelGroups){
				levelGroup.cleanup();
			}
			_levelGroups.Clear();

			battleInput = null;
		}
	}
}
