/*
 * Wraps one area's config, its explore sequence table and its per-player data, all as loose
 * dictionaries, and derives answers from them: whether a mode is unlocked, what opening or
 * entering it costs, and which rewards it gives. ReloadConfig caches id, name and the coming-soon
 * flag. ReloadSequenceConfig then stores the sequence table and builds the explore reward list
 * from index ranges held in the config, so it should run after ReloadConfig. Lookups outside the
 * area go through shared DataHandler singletons for unlock, spaceship, stage, object and reward
 * tables.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaData
{
	/// <summary>
	/// Keyed by mode name to per-mode dictionaries, plus areaId, name, comingSoon and the
	/// mode.sequence index ranges.
	/// </summary>
	private Dictionary<string, object> _config;

	/// <summary>
	/// Keyed by an index written as a string; each value is a list of strings whose text before the
	/// first '|' names a reward mode.
	/// </summary>
	private Dictionary<string, object> _sequenceConfig;

	private Dictionary<string, object> _data;

	/// <summary>
	/// Null until ReloadSequenceConfig first runs; read by GetExploreMaxCount and the reward branch
	/// of GetModeMostReward.
	/// </summary>
	private List<object> _exploreRewards;

	private int _areaId;

	private string _name;

	private bool _comingSoon;

	public Dictionary<string, object> Config
	{
		get
		{
			return _config;
		}
		// Stores the dictionary as given, unlike ReloadConfig, so AreaId, Name and ComingSoon keep
		// their old values.
		set
		{
			_config = value;
		}
	}

	public Dictionary<string, object> Data
	{
		get
		{
			return _data;
		}
		set
		{
			_data = value;
		}
	}

	public List<object> ExploreRewards
	{
		get
		{
			return _exploreRewards;
		}
	}

	public int AreaId
	{
		get
		{
			return _areaId;
		}
		set
		{
			_areaId = value;
		}
	}

	public string Name
	{
		get
		{
			return _name;
		}
	}

	public bool ComingSoon
	{
		get
		{
			return _comingSoon;
		}
	}

	/// <summary>
	/// friendBoss goes through the unlock-system rules; any other mode counts as unlocked exactly
	/// when the config holds a dictionary under its name.
	/// </summary>
	public UnlockStatus HasUnlockMode(string mode)
	{
		Dictionary<string, object> modeConfig = DictionaryConvert.dictionaryValue(_config, mode);
		if (mode.Equals("friendBoss"))
		{
			return GetUnlockStatus("friendBoss");
		}
		if (modeConfig == null)
		{
			return UnlockStatus.Locked;
		}
		return UnlockStatus.Unlocked;
	}

	/// <summary>
	/// Compares the area of the spaceship the system requires with AreaId. Example: a spaceship in
	/// area 3 gives Locked for area 2; for area 3, Unlocked if the system is already unlocked, else
	/// ThisArea; for area 4, Unlocked either way.
	/// </summary>
	public UnlockStatus GetUnlockStatus(string system)
	{
		Dictionary<string, object> unlockConfig = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.GetUnlockConfig(system);
		int spaceShipId = DictionaryConvert.intValue(unlockConfig, "spaceShipId");
		SpaceShipData spaceShipDataById = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetSpaceShipDataById(spaceShipId);
		if (spaceShipDataById.AreaId > AreaId)
		{
			return UnlockStatus.Locked;
		}
		bool isSystemUnlocked = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.IsSystemUnlocked(system);
		if (isSystemUnlocked)
		{
			return UnlockStatus.Unlocked;
		}
		if (spaceShipDataById.AreaId == AreaId)
		{
			return UnlockStatus.ThisArea;
		}
		return UnlockStatus.Unlocked;
	}

	public Dictionary<string, object> GetModeConfig(string mode)
	{
		return DictionaryConvert.dictionaryValue(_config, mode);
	}

	/// <summary>
	/// Only the first entry of the mode's enterCost list is returned.
	/// </summary>
	public Dictionary<string, object> GetModeEnterCostConfig(string mode)
	{
		Dictionary<string, object> modeConfig = GetModeConfig(mode);
		List<object> enterCosts = DictionaryConvert.listValue(modeConfig, "enterCost");
		return ListConvert.dictionaryValue(enterCosts, 0);
	}

	public Dictionary<string, object> GetModeOpenCostConfig(string mode)
	{
		Dictionary<string, object> modeConfig = GetModeConfig(mode);
		List<object> openCosts = DictionaryConvert.listValue(modeConfig, "openCost");
		return ListConvert.dictionaryValue(openCosts, 0);
	}

	public Dictionary<string, object> GetModeData(string mode)
	{
		return DictionaryConvert.dictionaryValue(_data, mode);
	}

	public bool GetCanOpen(string mode)
	{
		bool canOpen = GetCanOpenErrorCode(mode) == ServerErrorCode.NoError;
		return canOpen;
	}

	/// <summary>
	/// Unknown means the mode has no openCost list; otherwise CheckEnough judges all listed costs
	/// together, and NoError makes GetCanOpen return true.
	/// </summary>
	public ServerErrorCode GetCanOpenErrorCode(string mode)
	{
		Dictionary<string, object> modeConfig = GetModeConfig(mode);
		List<object> openCosts = DictionaryConvert.listValue(modeConfig, "openCost");
		if (openCosts == null)
		{
			return ServerErrorCode.Unknown;
		}
		ServerErrorCode serverErrorCode = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.CheckEnough(openCosts);
		return serverErrorCode;
	}

	public int GetFriendBossId()
	{
		StageData modeStageData = GetModeStageData("friendBoss");
		if (modeStageData == null)
		{
			return 0;
		}
		return modeStageData.FirstEnemy;
	}

	public StageData GetModeStageData(string mode)
	{
		Dictionary<string, object> modeConfig = GetModeConfig(mode);
		int stageId = DictionaryConvert.intValue(modeConfig, "stageId");
		return DataHandler<StageDataHandler, Dictionary<string, object>>.Instance.getStageData(stageId);
	}

	/// <summary>
	/// Reads two index ranges, each with an exclusive end: start to end, then loopStart to loopEnd.
	/// Both passes share rewardModes, so a mode met in the first range is not added again by the
	/// loop range. Example: start 0, end 2 reads indices 0 and 1.
	/// </summary>
	public List<object> GetExploreRewards()
	{
		Dictionary<string, object> sequence = DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(_config, "mode"), "sequence");
		int start = DictionaryConvert.intValue(sequence, "start");
		int end = DictionaryConvert.intValue(sequence, "end");
		int loopStart = DictionaryConvert.intValue(sequence, "loopStart");
		int loopEnd = DictionaryConvert.intValue(sequence, "loopEnd");
		List<object> rewards = new List<object>();
		List<string> rewardModes = new List<string>();
		LoadExploreRewards(rewards, rewardModes, start, end);
		LoadExploreRewards(rewards, rewardModes, loopStart, loopEnd);
		return rewards;
	}

	/// <summary>
	/// Returns 0 when no explore reward is a gold resource per the object table; ExploreRewards
	/// must already be built by ReloadSequenceConfig.
	/// </summary>
	public int GetExploreMaxCount()
	{
		int maxGoldCount = 0;
		List<object> exploreRewards = ExploreRewards;
		for (int i = 0; i < exploreRewards.Count; i++)
		{
			Dictionary<string, object> reward = ObjectConvert.toDictionary(exploreRewards[i]);
			int count = DictionaryConvert.intValue(reward, "count");
			string key = DictionaryConvert.stringValue(reward, "key");
			Dictionary<string, object> objectConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectConfig(key);
			if (objectConfig != null)
			{
				string type = DictionaryConvert.stringValue(objectConfig, "type");
				string fid = DictionaryConvert.stringValue(objectConfig, "fid");
				if (type.Equals("resource") && fid.Equals("gold"))
				{
					maxGoldCount = Mathf.Max(maxGoldCount, count);
				}
			}
		}
		return maxGoldCount;
	}

	/// <summary>
	/// Only the first appearance of a mode counts: entries 12|3 then 12|5 yield one reward for 12.
	/// Modes starting with surprise or spaceShipDash become key-only entries; any other is read as
	/// a reward id and contributes a copy of the first item in that reward's list.
	/// </summary>
	public void LoadExploreRewards(List<object> rewards, List<string> rewardModes, int start, int end)
	{
		for (int i = start; i < end; i++)
		{
			List<object> sequenceEntries = DictionaryConvert.listValue(_sequenceConfig, ObjectConvert.toString(i));
			for (int j = 0; j < sequenceEntries.Count; j++)
			{
				string rewardMode = ListConvert.stringValue(sequenceEntries, j).Split('|')[0];
				if (rewardModes.Contains(rewardMode))
				{
					continue;
				}
				// Marked as seen before its kind is checked, so a mode that yields no reward still
				// blocks its later duplicates.
				rewardModes.Add(rewardMode);
				if (rewardMode.StartsWith("surprise"))
				{
					rewards.Add(new Dictionary<string, object> { 
					{
						"key",
						rewardMode
					} });
					continue;
				}
				if (rewardMode.StartsWith("spaceShipDash"))
				{
					rewards.Add(new Dictionary<string, object> { 
					{
						"key",
						rewardMode
					} });
					continue;
				}
				// Any exception thrown in this block is caught and ignored, so that entry adds
				// nothing and the loop goes on.
				try
				{
					int rewardId = ObjectConvert.toInt(rewardMode);
					Dictionary<string, object> rewardConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(rewardId);
					if (rewardConfig != null)
					{
						Dictionary<string, object> reward = ListConvert.dictionaryValue(DictionaryConvert.listValue(rewardConfig, "list"), 0);
						if (reward != null)
						{
							rewards.Add(DictionaryConvert.copy(reward));
						}
					}
				}
				catch
				{
				}
			}
		}
	}

	/// <summary>
	/// Merges the item lists of every reward id under the mode's rewards key; a mode without that
	/// key gives an empty list.
	/// </summary>
	public List<object> GetModeReward(string mode)
	{
		Dictionary<string, object> modeConfig = DictionaryConvert.dictionaryValue(Config, mode);
		List<object> rewards = new List<object>();
		List<object> rewardIds = DictionaryConvert.listValue(modeConfig, "rewards");
		if (rewardIds == null)
		{
			return rewards;
		}
		foreach (object item in rewardIds)
		{
			int rewardId = ObjectConvert.toInt(item);
			Dictionary<string, object> rewardConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(rewardId);
			List<object> rewardItems = DictionaryConvert.listValue(rewardConfig, "list");
			rewards = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.MergeRewardList(rewards, rewardItems);
		}
		return rewards;
	}

	/// <summary>
	/// friendBoss and spaceShipDash use their own helpers, reward uses the cached explore list, and
	/// any other mode returns null.
	/// </summary>
	public List<object> GetModeMostReward(string mode)
	{
		if (mode.Equals("friendBoss"))
		{
			return GetFriendBossEnterGoldReward();
		}
		if (mode.Equals("spaceShipDash"))
		{
			return GetSpaceShipReward();
		}
		if (mode.Equals("reward"))
		{
			Dictionary<string, object> mostGold = null;
			for (int i = 0; i < _exploreRewards.Count; i++)
			{
				Dictionary<string, object> reward = ListConvert.dictionaryValue(_exploreRewards, i);
				Dictionary<string, object> objectConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectConfig(DictionaryConvert.stringValue(reward, "key"));
				if (objectConfig == null)
				{
					continue;
				}
				string type = DictionaryConvert.stringValue(objectConfig, "type");
				string fid = DictionaryConvert.stringValue(objectConfig, "fid");
				if (!type.Equals("resource") || !fid.Equals("gold"))
				{
					continue;
				}
				// mostGold starts as null, so the first gold entry with a count above 0 (the
				// value read from null) is chosen. After that, only a larger count replaces it;
				// when counts are equal the first one stays.
				if (DictionaryConvert.intValue(mostGold, "count") < DictionaryConvert.intValue(reward, "count"))
				{
					mostGold = reward;
				}
			}
			return new List<object> { DictionaryConvert.copy(mostGold) };
		}
		return null;
	}

	/// <summary>
	/// Reward ids that have a calculate config are skipped; from the rest, every list item is kept
	/// except hero and monster experience.
	/// </summary>
	public List<object> GetFriendBossEnterReward()
	{
		Dictionary<string, object> modeConfig = GetModeConfig("friendBoss");
		List<object> rewardIds = DictionaryConvert.listValue(modeConfig, "enterRewardId");
		List<object> rewards = new List<object>();
		for (int i = 0; i < rewardIds.Count; i++)
		{
			int rewardId = ListConvert.intValue(rewardIds, i);
			Dictionary<string, object> calculateConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetCalculateConfig(rewardId);
			if (calculateConfig != null)
			{
				continue;
			}
			Dictionary<string, object> rewardConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(rewardId);
			List<object> rewardItems = DictionaryConvert.listValue(rewardConfig, "list");
			for (int j = 0; j < rewardItems.Count; j++)
			{
				Dictionary<string, object> reward = ObjectConvert.toDictionary(rewardItems[j]);
				string key = DictionaryConvert.stringValue(reward, "key");
				if (!key.Equals("resourceHeroExp") && !key.Equals("resourceMonsterExp"))
				{
					rewards.Add(reward);
				}
			}
		}
		return rewards;
	}

	/// <summary>
	/// Returns at most one item: the first, across reward ids in order, whose key is
	/// resourceUniqueHonour, monsterEgg1 or resourceGold. The keys carry no priority, so a list
	/// with resourceGold before monsterEgg1 yields resourceGold.
	/// </summary>
	public List<object> GetFriendBossEnterGoldReward()
	{
		Dictionary<string, object> modeConfig = GetModeConfig("friendBoss");
		List<object> rewardIds = DictionaryConvert.listValue(modeConfig, "enterRewardId");
		List<object> rewards = new List<object>();
		for (int i = 0; i < rewardIds.Count; i++)
		{
			int rewardId = ListConvert.intValue(rewardIds, i);
			Dictionary<string, object> calculateConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetCalculateConfig(rewardId);
			if (calculateConfig != null)
			{
				continue;
			}
			Dictionary<string, object> rewardConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(rewardId);
			List<object> rewardItems = DictionaryConvert.listValue(rewardConfig, "list");
			for (int j = 0; j < rewardItems.Count; j++)
			{
				Dictionary<string, object> reward = ObjectConvert.toDictionary(rewardItems[j]);
				string key = DictionaryConvert.stringValue(reward, "key");
				if (rewards.Count == 0)
				{
					if (key.Equals("resourceUniqueHonour"))
					{
						rewards.Add(reward);
					}
					else if (key.Equals("monsterEgg1"))
					{
						rewards.Add(reward);
					}
					else if (key.Equals("resourceGold"))
					{
						rewards.Add(reward);
					}
				}
			}
		}
		return rewards;
	}

	public List<object> GetFriendBossMateBonusReward()
	{
		Dictionary<string, object> modeConfig = GetModeConfig("friendBoss");
		int rewardId = DictionaryConvert.intValue(modeConfig, "mateBonusRewardId");
		Dictionary<string, object> rewardConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(rewardId);
		return DictionaryConvert.listValue(rewardConfig, "list");
	}

	public List<object> GetFriendBossHelpReward()
	{
		Dictionary<string, object> modeConfig = GetModeConfig("friendBoss");
		int rewardId = DictionaryConvert.intValue(modeConfig, "helpRewardId");
		Dictionary<string, object> rewardConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(rewardId);
		return DictionaryConvert.listValue(rewardConfig, "list");
	}

	/// <summary>
	/// Unlike the other friendBoss getters, this list comes straight from the mode config with no
	/// reward table lookup.
	/// </summary>
	public List<object> GetFriendBossKillBossReward()
	{
		Dictionary<string, object> modeConfig = GetModeConfig("friendBoss");
		List<object> killBossRewards = DictionaryConvert.listValue(modeConfig, "killBossReward");
		return killBossRewards;
	}

	/// <summary>
	/// Sums gold across every listed reward into one resourceGold entry; ids without a config are
	/// logged and skipped. Example: rewards giving 100 and 50 gold plus one missing id yield count
	/// 150. The result holds one entry even when the count is 0.
	/// </summary>
	public List<object> GetSpaceShipReward()
	{
		Dictionary<string, object> modeConfig = GetModeConfig("spaceShipDash");
		List<object> rewardIds = DictionaryConvert.listValue(modeConfig, "rewardId");
		List<object> rewards = new List<object>();
		int goldCount = 0;
		for (int i = 0; i < rewardIds.Count; i++)
		{
			int rewardId = ListConvert.intValue(rewardIds, i);
			Dictionary<string, object> rewardConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(rewardId);
			if (rewardConfig == null)
			{
				Debug.LogError("奖励id 没有找到配置 " + rewardId);
				continue;
			}
			List<object> rewardItems = DictionaryConvert.listValue(rewardConfig, "list");
			for (int j = 0; j < rewardItems.Count; j++)
			{
				Dictionary<string, object> reward = ObjectConvert.toDictionary(rewardItems[j]);
				string key = DictionaryConvert.stringValue(reward, "key");
				if (key.Equals("resourceGold"))
				{
					goldCount += DictionaryConvert.intValue(reward, "count");
				}
			}
		}
		Dictionary<string, object> goldReward = new Dictionary<string, object>
		{
			{ "key", "resourceGold" },
			{
				"count",
				goldCount
			}
		};
		rewards.Add(goldReward);
		return rewards;
	}

	/// <summary>
	/// A null config keeps the old state. A new config does not rebuild explore rewards, so
	/// ReloadSequenceConfig must run again for new ranges to apply; AreaId set through the property
	/// is overwritten here.
	/// </summary>
	public void ReloadConfig(Dictionary<string, object> config)
	{
		if (config == null)
		{
			return;
		}
		_config = DictionaryConvert.copy(config);
		_areaId = DictionaryConvert.intValue(_config, "areaId");
		_name = DictionaryConvert.stringValue(_config, "name");
		_comingSoon = DictionaryConvert.boolValue(_config, "comingSoon");
	}

	/// <summary>
	/// Stored as given, then the explore rewards are rebuilt at once from it and the current
	/// config's ranges.
	/// </summary>
	public void ReloadSequenceConfig(Dictionary<string, object> config)
	{
		if (config == null)
		{
			return;
		}
		_sequenceConfig = config;
		_exploreRewards = GetExploreRewards();
	}

	/// <summary>
	/// Unlike the other reloads, null here clears the stored data instead of keeping it.
	/// </summary>
	public void ReloadData(Dictionary<string, object> data)
	{
		if (data == null)
		{
			_data = null;
			return;
		}
		_data = DictionaryConvert.copy(data);
	}
}
