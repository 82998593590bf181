/*
 * Models one spaceship. It holds a config with its parts, a battle config, and merged server data,
 * and it holds one SpaceShipPartData per part, keyed by part id string. BattleConfig must be
 * assigned before ReloadConfig, which builds the parts. ReloadConfig must run before ReloadData,
 * which finds parts by id. The ability methods add up the parts' current battle configs into ship
 * totals. The social methods keep per-part cancel and failure counters in user defaults, which
 * decide whether a bind or invite offer is still shown.
 */
using System;
using System.Collections.Generic;
using FairyGUI;

public class SpaceShipData{
    public const string SpaceShipAbilityFuel = "fuel";
    public const string SpaceShipAbilityMagnet = "magnet";
    public const string SpaceShipAbilityDefense = "defense";
    public const string SpaceShipAbilityEnergy = "energy";
    public const string SpaceShipAbilitySkill = "skill";
    public const string SpaceShipAbilityEffectTime = "effectTime";
    public const string SpaceShipAbilityCount = "count";

    private Dictionary<string, object> _data;

    private Dictionary<string, object> _config;
	private Dictionary<string, object> _battleConfig;
	private int _spaceShipId;
	private string _name;
	private bool _comingSoon;
	private int _grade;
	private int _areaId;
	private float _speed;
	private float _gold;
	/// <summary>
	/// Keyed by the part id as a string, matching the keys of the config's "parts" dictionary.
	/// </summary>
	private Dictionary<string, SpaceShipPartData> _parts = new Dictionary<string, SpaceShipPartData>();

	public SpaceShipData(){}

    public Dictionary<string, object> Data{
        get{return this._data;}
    }

	public Dictionary<string, object> Config{
		get{return this._config;}
	}	

	public Dictionary<string, object> BattleConfig{
		get{return this._battleConfig;}
		set{this._battleConfig = value;}
	}

	public int SpaceShipId{
		get{return this._spaceShipId;}
	}

	public string Name{
		get{return this._name;}
	}

    public bool ComingSoon{
        get{return this._comingSoon;}
    }

	public float Speed{
		get{return this._speed;}
	}

	public float Gold{
		get{return this._gold;}
	}

	public int Grade{
		get{return this._grade;}
	}

	public int AreaId{
		get{return this._areaId;}
	}

	public Dictionary<string, SpaceShipPartData> Parts{
		get{return this._parts;}
	}

    public SpaceShipPartData CanMaxLevelPart{
        get{
            SpaceShipPartData spaceShipPartData = null;
            // Returns the first matching part in dictionary enumeration order, or null if none
            // matches. The next two properties do the same for other tests.
            foreach(KeyValuePair<string, SpaceShipPartData> part in this._parts){
                if(part.Value.canMaxLevel()){
                    spaceShipPartData = part.Value;
                    break;
                }
            }
            return spaceShipPartData;
        }
    }

    public SpaceShipPartData CanUpgradeLevelPart{
        get{
            SpaceShipPartData spaceShipPartData = null;
            foreach(KeyValuePair<string, SpaceShipPartData> part in this._parts){
                if(part.Value.canUpgrade()){
                    spaceShipPartData = part.Value;
                    break;
                }
            }
            return spaceShipPartData;
        }
    }

    public SpaceShipPartData CanFixPart{
        get{
            SpaceShipPartData spaceShipPartData = null;
            foreach(KeyValuePair<string, SpaceShipPartData> part in this._parts){
                if(part.Value.canFix(null)){
                    spaceShipPartData = part.Value;
                    break;
                }
            }
            return spaceShipPartData;
        }
    }

    public string SocialCancelKey(int partId, string action){
        // For example, action "bind", ship 3 and part 2 give the key
        // "bindcancel-spaceShip3-part2".
        string key = string.Format("{0}cancel-spaceShip{1}-part{2}", action, this.SpaceShipId, partId);
        return key;
    }

    public int GetSocialCancelCount(int partId, string action){
        string key = this.SocialCancelKey(partId, action);
        int count = Common.IntegerFromUserDefaults(key);
        return count;
    }

    public int SetSocialCancelCount(int partId, string action){
        string key = this.SocialCancelKey(partId, action);
        int count = Common.IntegerFromUserDefaults(key);
        // Raises the stored count and notifies listeners. The return value is the count before the
        // increment.
        Common.SetIntegerToUserDefaults(count + 1, key);
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post("SocialDataReload");
        return count;
    }

    public string SocialFailKey(int partId, string action){
        string key = string.Format("{0}fail-spaceShip{1}-part{2}", action, this.SpaceShipId, partId);
        return key;
    }

    public int GetSocailFailCount(int partId, string action){
        string key = this.SocialFailKey(partId, action);
        int count = Common.IntegerFromUserDefaults(key);
        return count;
    }

    public int SetSocailFailCount(int partId, string action){
        string key = this.SocialFailKey(partId, action);
        int count = Common.IntegerFromUserDefaults(key);
        Common.SetIntegerToUserDefaults(count + 1, key);
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post("SocialDataReload");
        return count;
    }

    public string CanSocial(int partId){
        SpaceShipPartData part = this.GetPartData(partId);
        string action = part.canSocialUpgrade();
        // Only "bind" and "invite" pass through the cancel and failure gate. Any other action
        // string is returned unchanged.
        if(action.Equals("bind")){
            return this.CanSocialAction(partId, action);
        }
        else if(action.Equals("invite")){
            return this.CanSocialAction(partId, action);
        }
        return action;
    }

    public string CanSocialAction(int partId, string action){
        int cancelCount = this.GetSocialCancelCount(partId, action);
        // A single cancel hides the action.
        if(cancelCount > 0){
            return "none";
        }
        int failCount = this.GetSocailFailCount(partId, action);
        // Two or more failures hide the action.
        if(failCount >= 2){
            return "none";
        }
        return action;
    }

    public static string GetAbilityUrl(string key){
        // The defense icon is the default, so unmatched keys such as effectTime and count get it
        // too.
        string url = UIPackage.NormalizeURL("ui://Resource_SpaceShip/ShipDefenseIcon");
        switch (key){
            case SpaceShipAbilityFuel:{
                url = UIPackage.NormalizeURL("ui://Resource_SpaceShip/ShipFuelIcon");
                break;
            }
            case SpaceShipAbilityMagnet:{
                url = UIPackage.NormalizeURL("ui://Resource_SpaceShip/ShipMagnetIcon");
                break;
            }
            case SpaceShipAbilityDefense:{
                url = UIPackage.NormalizeURL("ui://Resource_SpaceShip/ShipDefenseIcon");
                break;
            }
            case SpaceShipAbilityEnergy:{
                url = UIPackage.NormalizeURL("ui://Resource_SpaceShip/ShipEnergyIcon");
                break;
            }
            case SpaceShipAbilitySkill:{
        		url = UIPackage.NormalizeURL("ui://Resource_SpaceShip/ShipSprintIcon");
                break;
            }
        }
        return url;
    }

    public Dictionary<string, object> GetAbilityData(){
        if(this.BattleConfig == null) return null;
        Dictionary<string, object> dictShip = new Dictionary<string, object>();
        foreach(KeyValuePair<string, SpaceShipPartData> pair in this._parts){
            SpaceShipPartData part = pair.Value;
            Dictionary<string, object> dictPart = part.GetCurrentBattleConfig();
            foreach(KeyValuePair<string, object> dictPair in dictPart){
                // When a key repeats across parts, the values are added. For example, fuel 10 and
                // fuel 5 give 15 as a float. A value seen only once keeps its original type.
                if(dictShip.containsKey(dictPair.Key)){
                    object value = dictShip.objectValue(dictPair.Key);
                    if(value is Dictionary<string, object>){
                        Dictionary<string, object> dict1 = dictPart.dictionaryValue(dictPair.Key);
                        Dictionary<string, object> dict2 = value.toDictionary();
                        // Only sub-keys already in the running total are summed. A sub-key that
                        // first appears in a later part is not added.
                        foreach(string subKey in new List<string>(dict2.Keys)){
                            dict2[subKey] = dict1.floatValue(subKey) + dict2[subKey].toFloat();
                        }
                    }
                    else{
                        dictShip[dictPair.Key] = value.toFloat() + dictPair.Value.toFloat();
                    }
                }
                else{
                    // The first part's nested dictionary is copied, so later sums leave that
                    // part's config object as it is.
                    dictShip.Add(dictPair.Key, dictPair.Value is Dictionary<string, object> ? new Dictionary<string, object>(dictPair.Value.toDictionary()) : dictPair.Value);
                }
            }
        }
        return dictShip;
    }

    public Dictionary<string, object> GetAbilityDataWithPartLevel(int partId, int level){
        if(this.BattleConfig == null) return null;
        Dictionary<string, object> dictShip = new Dictionary<string, object>();
        foreach(KeyValuePair<string, SpaceShipPartData> pair in this._parts){
            SpaceShipPartData part = pair.Value;
            Dictionary<string, object> dictPart = part.GetCurrentBattleConfig();
            if(part.PartId == partId){
                // The part named by partId is read at the given level, and every other part at its
                // current level. This gives totals as they would be after a level change.
                dictPart = part.GetCurrentBattleConfig(level);
            }
            foreach(KeyValuePair<string, object> dictPair in dictPart){
                if(dictShip.containsKey(dictPair.Key)){
                    object value = dictShip.objectValue(dictPair.Key);
                    if(value is Dictionary<string, object>){
                        Dictionary<string, object> dict1 = dictPart.dictionaryValue(dictPair.Key);
                        Dictionary<string, object> dict2 = value.toDictionary();
                        foreach(string subKey in new List<string>(dict2.Keys)){
                            dict2[subKey] = dict1.floatValue(subKey) + dict2[subKey].toFloat();
                        }
                    }
                    else{
                        dictShip[dictPair.Key] = value.toFloat() + dictPair.Value.toFloat();
                    }
                }
                else{
                    dictShip.Add(dictPair.Key, dictPair.Value is Dictionary<string, object> ? new Dictionary<string, object>(dictPair.Value.toDictionary()) : dictPair.Value);
                }
            }
        }
        return dictShip;
    }

    public Dictionary<string, object> GetBattleData(){
        Dictionary<string, object> dictData = this.GetAbilityData();
        if(dictData != null){
            // These keys are added with Add, so parts' battle configs must not contain them, or
            // Dictionary.Add throws.
            dictData.Add("spaceShipId", this.SpaceShipId);
            dictData.Add("speed", this._speed);
            dictData.Add("gold", this._gold);
        }
        return dictData;
    }

    public int GetMaxLevelPartCount(){
        int count = 0;
        foreach(KeyValuePair<string, SpaceShipPartData> pair in this._parts){
            // Only parts at max level whose status is Normal are counted.
            if(pair.Value.IsMaxLevel() && pair.Value.Status == Desc_SpaceShip.SpaceShipPartDataStatus.Normal){
                count++;
            }
        }
        return count;
    }

    public int GetAllLevelPartCount(){
        int count = 0;
        foreach(KeyValuePair<string, SpaceShipPartData> pair in this._parts){
            count = count + pair.Value.Level;
        }
        return count;
    }

    public  SpaceShipPartData GetPartData(int partId){
        // An unknown id throws KeyNotFoundException from the indexer.
        return this._parts[partId.toString()];
    }

    public List<string> GetPartIdStrings(){
        List<string> keyList = this._parts.getKeysList();
        return keyList;
    }

	public void ReloadConfig(Dictionary<string, object> config){
		if(config == null) return;
		this._config = config;
		this._spaceShipId = DictionaryConvert.intValue(config, "spaceShipId", 0);
		this._name = DictionaryConvert.stringValue(config, "name", null);
		this._comingSoon = DictionaryConvert.boolValue(config, "comingSoon", false);
		this._grade = DictionaryConvert.intValue(config, "grade", 0);
		this._areaId = DictionaryConvert.intValue(config, "areaId", 0);
		this._speed = DictionaryConvert.floatValue(config, "speed", 0);
		this._gold = DictionaryConvert.floatValue(config, "gold", 0);
        // The parts are rebuilt from scratch, so earlier part objects and their loaded data are
        // dropped.
        this._parts.Clear();
		Dictionary<string, object> partConfigs = DictionaryConvert.dictionaryValue(config, "parts", null);
		// The battle config is read at this moment, which is why BattleConfig must be set first.
		Dictionary<string, object> battleConfigs = DictionaryConvert.dictionaryValue(this._battleConfig, "parts", null);
		foreach(KeyValuePair<string, object> pair in partConfigs){
			string key = pair.Key;
			SpaceShipPartData part = new SpaceShipPartData();
			// Each part gets the battle entry stored under its own key.
			part.BattleConfig = DictionaryConvert.dictionaryValue(battleConfigs, key, null);
            part.ReloadConfig(pair.Value.toDictionary());
            this._parts.Add(key, part);
		}
	}

    public void ReloadData(Dictionary<string, object> data){
        if(data == null) return;
        if(this._data == null){
            this._data = new Dictionary<string, object>();
        }

        foreach(KeyValuePair<string, object> pair in data){
            string key = pair.Key;
            
            // Parts are merged one entry at a time into the stored parts dictionary, so an update
            // naming some parts keeps the others.
            if(key.Equals("parts")){
                Dictionary<string, object> dict = DictionaryConvert.dictionaryValue(this._data, "parts", null);
                if(dict == null){
                    dict = new Dictionary<string, object>();
                    this._data["parts"] = dict;
                }
                Dictionary<string, object> temp = DictionaryConvert.dictionaryValue(data, "parts", null);
                foreach(KeyValuePair<string, object> tempPair in temp){
                    dict[tempPair.Key] = tempPair.Value;
                }
            }
            else{
                this._data[key] = pair.Value;
            }
        }


        Dictionary<string, object> partData = DictionaryConvert.dictionaryValue(data, "parts", null);   
        foreach(KeyValuePair<string, object> pair in partData){
            // The part is found by the "partId" field inside its data, not by the dictionary key.
            // It must exist from ReloadConfig, or GetPartData throws.
            int partId = pair.Value.toDictionary().intValue("partId", 0);
            SpaceShipPartData part = this.GetPartData(partId);
            part.ReloadData(pair.Value.toDictionary());
        }
    }
}
