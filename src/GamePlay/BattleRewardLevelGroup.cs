/*
 * Level group for reward events that also reads a scene type, a duration, a time and a reward list
 * from its config. Rewards are sorted by rate and numbered with byte ids, and each reload clears
 * their reward flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay {
	public class BattleRewardLevelGroup : BattleLevelGroup {
		public byte type { get; private set; }
		public float duration { get; private set; }
		public float time { get; private set; }
		public ExtendList<BattleRewardRewardObject> rewardObjs { get; private set; }

		public BattleRewardLevelGroup(Dictionary<string, object> parameters): base(parameters){
		}
		protected override void initialize(){
			base.initialize();

			// A missing type counts as normal, and any other value selects the boss scene.
			type = DictionaryConvert.stringValue(_config, "type", "normal") == "normal" ? EventScene.Normal : EventScene.Boss;
			duration = DictionaryConvert.floatValue(_config, "duration");
			time = DictionaryConvert.floatValue(_config, "time");
			rewardObjs = new ExtendList<BattleRewardRewardObject>();

			List<object> rewards = DictionaryConvert.listValue(_config, "reward");

			if(rewards != null){
				foreach(object reward in rewards){
					rewardObjs.Add(new BattleRewardRewardObject(ObjectConvert.toDictionary(reward)));
				}

				// Sorts by ascending rate. Normal groups number the rewards 1..n in that order,
				// and boss groups number them n..1. With rates 0.2, 0.5 and 0.9, normal gives ids
				// 1, 2, 3 and boss gives 3, 2, 1.
				rewardObjs.Sort((x, y)=>{return x.rate.CompareTo(y.rate);});

				int id = EventScene.Normal == type ? 1 : rewardObjs.Count;
				int add = EventScene.Normal == type ? 1 : -1;

				foreach(BattleRewardRewardObject rewardObject in rewardObjs.ToArray){
					// The byte cast wraps when there are more than 255 rewards.
					rewardObject.id = (byte)id;
					id += add;
				}
			}
		}
		public override void finishInit(Dictionary<string, object> parameters){
			base.finishInit(parameters);
		}
		public override void reload(Dictionary<string, object> parameters){
			base.reload(parameters);

			foreach(BattleRewardRewardObject rewardObject in rewardObjs.ToArray){
				rewardObject.reward = false;
			}
		}
		public override void cleanup(){
			rewardObjs.Clear();

			base.cleanup();
		}
	}
}
