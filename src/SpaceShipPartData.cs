/*
 * Holds one spaceship part's server state (id, level, status, claimed) and its static config, and
 * answers upgrade, repair and stat questions from them. ReloadData and ReloadConfig fill the state
 * from dictionaries. Level configs are found under the config's "levels" by the level number as a
 * string. The BattleConfig setter caches that config's level keys, sorted numerically, and the
 * battle lookups walk those keys to pick an entry. Affordability checks go to
 * ObjectDataHandler.CheckEnough, whose error code is passed back unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using Desc_SpaceShip;

public class SpaceShipPartData 
{
	private Dictionary<string, object> _data;
	private Dictionary<string, object> _config;
	private Dictionary<string, object> _battleConfig;
    /// <summary>
    /// These are the keys of the battle config's "levels", sorted by integer value and rebuilt by
    /// the BattleConfig setter, or null when there is no battle config. GetCurrentBattleConfig and
    /// GetCurrentBattleLevel rely on this ascending order.
    /// </summary>
    private List<string> _battleLevelKeys;
  
	private int _partId;
	private int _level;
	private SpaceShipPartDataStatus _status;
	private string _name;

    public bool Claimed;

	public SpaceShipPartData ()
	{
	}

    public int PartId
    {
        get
        {
            return _partId;
        }
    }

    public int Level
    {
        get
        {
            return _level;
        }
    }

    public SpaceShipPartDataStatus Status
    {
        get
        {
            return _status;
        }
    }

    public string Name
    {
        get
        {
            return _name;
        }
    }

	public Dictionary<string, object> Data 
	{
		get
		{
			return _data;
		}
	}

	public Dictionary<string, object> Config
	{
		get
		{
			return _config;
		}
	}

	public Dictionary<string, object> BattleConfig
	{
		get
		{
			return _battleConfig;
		}

		set
		{
			_battleConfig = value;

            if (_battleConfig == null)
            {
                _battleLevelKeys = null;
            }
            else
            {
		        var levels = DictionaryConvert.dictionaryValue<string, object>(_battleConfig,"levels");
                _battleLevelKeys = DictionaryConvert.getKeysList(levels);
                // The sort is numeric, so "10" comes after "9"; a plain string sort would put "10"
                // before "2".
                _battleLevelKeys.Sort(delegate(string x, string y)
			    {
				    return ObjectConvert.toInt(x).CompareTo(ObjectConvert.toInt(y));
			    });
            }
		}
	}


	/// <summary>
	/// This is the number of entries under "levels", so levels must be numbered 1 to that count.
	/// </summary>
	public int MaxLevel
	{
		get
		{
			var levels = DictionaryConvert.dictionaryValue<string, object>(_config,"levels");
			return levels.Count;
		}
	}

	public bool IsMaxLevel()
	{
		var levels = DictionaryConvert.dictionaryValue<string, object>(_config,"levels");
		// This uses >=, while canUpgradeErrorCode tests Level == count for the full-level case.
		return Level >= levels.Count;
	}

	public bool canUpgrade()
	{
		ServerErrorCode err = canUpgradeErrorCode();
		return err == ServerErrorCode.NoError;
	}

	/// <summary>
	/// The checks run in order: status must be Normal, the level must be below the level count,
	/// then the next level's "cost" list must be affordable.
	/// </summary>
	public ServerErrorCode canUpgradeErrorCode()
	{
		if (Status != SpaceShipPartDataStatus.Normal)
			return ServerErrorCode.SPACESHIP_PART_STATUS_IS_WRONG;

		var levels = DictionaryConvert.dictionaryValue<string, object>(_config,"levels");
		if (Level == levels.Count)
			return ServerErrorCode.SPACESHIP_PART_IS_FULL_LEVEL;

		Dictionary<string, object> nextLevel = GetNextLevelConfig();
		List<object> cost = ObjectConvert.toList (nextLevel ["cost"]);

		var err = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.CheckEnough (cost);

		return err;
	}

	public bool canFix(string type = null)
	{
		if(string.IsNullOrEmpty(type))
		{
			// With no type given, repair counts as possible if either the scaled currency cost or
			// the item cost is affordable.
			return canFixErrorCode ("cost") == ServerErrorCode.NoError ||
				canFixErrorCode ("costItem")  == ServerErrorCode.NoError;
		}
		else
		{
			return canFixErrorCode (type) == ServerErrorCode.NoError;
		}
	}

	public ServerErrorCode canFixErrorCode(string type)
	{
		// Repair checks are the reverse of upgrade: any status other than Normal passes.
		if(Status == SpaceShipPartDataStatus.Normal)
			return ServerErrorCode.SPACESHIP_PART_STATUS_IS_WRONG;

		Dictionary<string, object> curLevel = GetCurrentLevelConfig();
		// Both variables read the same current-level entry, so "recoverRate" and "costItem" come
		// from the current level.
		Dictionary<string, object> brokenLevel = GetCurrentLevelConfig();
		List<object> cost = null;

		if(type.Equals("cost"))
		{
			List<object> levelCost = DictionaryConvert.listValue<string, object> (curLevel, "cost");
			// Each cost entry is copied before its count is scaled, so the config is not changed.
			// Example: count 100 with recoverRate 0.5 stores 50 as a float.
			float rate = ObjectConvert.toFloat (brokenLevel ["recoverRate"]);
			cost = new List<object> ();

			foreach (var item in levelCost) 
			{
				var itemCopy = DictionaryConvert.copy (ObjectConvert.toDictionary (item));
				int count = ObjectConvert.toInt (itemCopy["count"]);
				itemCopy ["count"] = count * rate;
				cost.Add(itemCopy);
			}
		}
		else if(type.Equals("costItem"))
		{
			cost = new List<object> () {
				DictionaryConvert.dictionaryValue<string, object>(brokenLevel,"costItem")
			};

			// Item repair also needs the "fixItem" system unlocked; otherwise it returns Unknown
			// before affordability is checked.
			bool isSystemUnlock = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.IsSystemUnlocked ("fixItem");

			if(!isSystemUnlock)
				return ServerErrorCode.Unknown;
		}

		var err = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.CheckEnough (cost);

		return err;
	}

	/// <summary>
	/// Returns "none", "bind" or "invite". "bind" wins only while Facebook is not bound; after
	/// that, "invite" is returned if the next level allows it.
	/// </summary>
	public string canSocialUpgrade()
	{
		if(IsMaxLevel())
			return "none";

		Dictionary<string, object> nextLevel = GetNextLevelConfig();
		bool canUpgradeByBind = DictionaryConvert.boolValue(nextLevel, "canUpgradeByBind");
		bool canUpgradeByInvite = DictionaryConvert.boolValue(nextLevel, "canUpgradeByInvite");

		if(canUpgradeByBind)
		{
			// 当前平台没有绑定过Facebook 
			if(DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.CheckFacebookBindSocial() == false)
				return "bind";
		}
		
		if(canUpgradeByInvite)
		{
			return "invite";
		}

		return "none";
	}

	public bool canMaxLevel()
	{
		if(IsMaxLevel())
			return false;
		
		var err = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.CheckEnough (MaxLevelCost ());
		return err == ServerErrorCode.NoError;
	}

	/// <summary>
	/// Merges the cost lists of every level entry whose "level" is above the current level.
	/// Example: at level 3 of 5, the costs of levels 4 and 5 are merged. With no "levels", an empty
	/// list is returned.
	/// </summary>
	public List<object> MaxLevelCost()
	{
		var levels = DictionaryConvert.dictionaryValue<string, object>(_config,"levels");
		List<object> objectList = new List<object> ();

		if (levels == null)
			return objectList;

		foreach (var kp in levels) 
		{
			Dictionary<string, object> item = ObjectConvert.toDictionary (kp.Value);
			int level = DictionaryConvert.intValue (item, "level");

			if (level <= this.Level)
				continue;

			objectList = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.MergeObjectList (objectList, DictionaryConvert.listValue<string, object> (item, "cost"));
		}
		return objectList;
	}

	public void ReloadConfig(Dictionary<string, object> config)
	{
		if (config == null)
			return;

		_config = config;

		_name = ObjectConvert.toString (config["name"]);
	}

	public void ReloadData(Dictionary<string, object> data)
	{
		if (data == null)
			return;

		_data = data;

		// "partId", "level" and "status" are indexed directly, unlike "claimed", which goes
		// through boolValue.
		_partId = ObjectConvert.toInt (data["partId"]);
		_level = ObjectConvert.toInt (data["level"]);
		_status = (SpaceShipPartDataStatus)ObjectConvert.toInt(data["status"]);

        Claimed = DictionaryConvert.boolValue(data, "claimed");
	}

	public Dictionary<string, object> GetCurrentLevelConfig()
	{
		// Level 0 is clamped to 1, so a part that has not been upgraded yet reads the level 1
		// config.
		return GetConfig (Mathf.Max (_level, 1));
	}

	public Dictionary<string, object> GetNextLevelConfig()
	{
		return GetConfig (_level + 1);
	}

	public Dictionary<string, object> GetUpgradeBattleConfig()
	{
		var curBattleLevelConfig = GetCurrentBattleConfig ();
		var nextBattleLevelConfig = GetNextBattleConfig ();
		return GetUpgradeConfig (curBattleLevelConfig, nextBattleLevelConfig);
	}

	/// <summary>
	/// Builds a delta recursively. Nested dictionaries recurse; other values become next minus
	/// current as floats, e.g. attack 10 then 15 gives 5. Keys only in current are ignored, and a
	/// nested key missing from next yields null and is dropped.
	/// </summary>
	public Dictionary<string, object> GetUpgradeConfig(Dictionary<string, object> current, Dictionary<string, object> next)
	{
		if (next == null)
			return null;
		
		var delta = new Dictionary<string, object> ();

		foreach (var kp in next) 
		{
			if (kp.Value is Dictionary<string, object>) {
				var curValue = DictionaryConvert.dictionaryValue<string, object> (current, kp.Key);
				var next_Value = DictionaryConvert.dictionaryValue<string, object> (next, kp.Key);

				var upgrade = GetUpgradeConfig(curValue, next_Value);
				if(upgrade != null)
					delta[kp.Key] = upgrade;
			} 
			else 
				delta [kp.Key] = DictionaryConvert.floatValue<string, object> (next, kp.Key) - DictionaryConvert.floatValue<string, object> (current, kp.Key);
		}
		return delta;
	}

	public Dictionary<string, object> GetCurrentBattleConfig()
	{
        if(Status == SpaceShipPartDataStatus.Broken)
        {
            // Broken parts use level 0 stats, which matches only a battle key of "0" or lower.
            return GetCurrentBattleConfig(0);
        }
        else
        {
		    return GetCurrentBattleConfig (Level);
        }
	}

	public Dictionary<string, object> GetCurrentBattleConfig(int level)
	{
        if(_battleLevelKeys == null)
        {
            return null;
        }

		string key = null;

        // The keys ascend, so the loop keeps the last key not above level and stops at the first
        // larger one. Example: keys 1, 5, 10 at level 7 give "5".
        foreach (var keyStr in _battleLevelKeys)
        {
			if (ObjectConvert.toInt (keyStr) <= level)
				key = keyStr;
			else
				break;
		}

		if (key == null)
			return null;
		
		var levels = DictionaryConvert.dictionaryValue<string, object>(_battleConfig,"levels");
		return DictionaryConvert.dictionaryValue<string, object>(levels, key);
	}

    public Dictionary<string, object> GetNextBattleConfig()
    {
		string next = GetCurrentBattleLevel ();
		if (next == null)
			return null;
		
		var levels = DictionaryConvert.dictionaryValue<string, object>(_battleConfig,"levels");

		return DictionaryConvert.dictionaryValue<string, object>(levels, next);
    }

	/// <summary>
	/// Returns the first battle key strictly above _level, or null when there is none. Example:
	/// keys 1, 5, 10 at level 5 give "10".
	/// </summary>
	public string GetCurrentBattleLevel()
	{
		if (_battleLevelKeys == null)
			return null;

		string next = null;

		foreach (var key in _battleLevelKeys) {
			if (ObjectConvert.toInt (key) > _level) {
				next = key;
				break;
			}
		}

		if (next == null)
			return null;

		return next;
	}

	private Dictionary<string, object> GetConfig(int level)
	{
		var levels = DictionaryConvert.dictionaryValue<string, object>(_config,"levels");
		if (levels == null)
			return null;
		var levelConfig = DictionaryConvert.dictionaryValue<string, object>(levels, ObjectConvert.toString(level));
		return levelConfig;
	}

	/// <summary>
	/// Returns null without a battle config; otherwise it copies the entries of the current battle
	/// config into a new dictionary.
	/// </summary>
	public Dictionary<string, object> GetAbilityData()
	{
        if(BattleConfig == null)
        {
            return null;
        }

		var abilityData = new Dictionary<string, object> ();
		var config = GetCurrentBattleConfig ();

		foreach (var kp in config) 
		{
			if (DictionaryConvert.containsKey(abilityData, kp.Key) ) {
				var value = DictionaryConvert.objectValue<string, object> (abilityData, kp.Key);

				if (value is Dictionary<string, object>) {
					var related = DictionaryConvert.dictionaryValue<string, object> (config, kp.Key);
					var value_Dic = ObjectConvert.toDictionary (value);
					foreach (var kp2 in value_Dic) {
						value_Dic [kp.Key] = DictionaryConvert.floatValue<string, object> (related, kp2.Key) + ObjectConvert.toFloat (kp2.Value);
					}
				} else
					abilityData [kp.Key] = ObjectConvert.toFloat (value) + ObjectConvert.toFloat (kp.Value);
			}
			else
				abilityData.Add (kp.Key, kp.Value);
		}

		return abilityData;
	}
}
