/*
 * Holds the reward level groups built from the "reward" list, together with a cursor on the
 * current group. finishInit and reload forward to every group and reset the cursor to 0.
 * updateIndex advances the cursor, and currentLevelGroup returns null once the cursor passes the
 * end.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public class BattleRewardObject {

		private Dictionary<string, object> _config;
		private List<BattleRewardLevelGroup> _levelGroups;
		private int _index;

		public BattleRewardObject(Dictionary<string, object> parameters){
			_config = parameters;
			initialize();
		}
		public BattleRewardLevelGroup currentLevelGroup {
			get {
				// Past the last group this returns null instead of throwing; with no groups it is
				// always null.
				return (_index >= _levelGroups.Count ? null : _levelGroups[_index]);
			}
		}
		private void initialize(){
			_levelGroups = new List<BattleRewardLevelGroup>();

			List<object> origin = DictionaryConvert.listValue(_config, "reward");

			foreach(object info in origin){
				_levelGroups.Add(new BattleRewardLevelGroup(ObjectConvert.toDictionary(info)));
			}
		}
		public void finishInit(Dictionary<string, object> parameters){
			foreach(BattleRewardLevelGroup levelGroup in _levelGroups){
				levelGroup.finishInit(parameters);
			}
			_index = 0;
		}
		public void reload(Dictionary<string, object> parameters){
			foreach(BattleRewardLevelGroup levelGroup in _levelGroups){
				levelGroup.reload(parameters);
			}
			_index = 0;
		}
		public void updateIndex(){
			// The cursor has no upper bound, so further calls just keep currentLevelGroup null.
			_index++;
		}
		public void cleanup(){
			foreach(BattleRewardLevelGroup levelGroup in _levelGroups){
				levelGroup.cleanup();
			}

			_levelGroups.Clear();
			_config = null;
		}
	}
}
