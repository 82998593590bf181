/*
 * Loads object.json into a map from each object's name to its config, and answers lookups by name
 * or by type and fid. GetObjectUIConfig copies a config, then adds an icon url chosen from its
 * type and fid, and a tips entry. SetObjects sends a server change set to the other singleton
 * handlers in two passes, with area and unlockSystem first. CheckEnough and ChangeObjects take
 * lists of entries holding a "key" (an object name) and a "count", resolve each key to a type and
 * fid through the map, and then query or update the resource and item handlers. DiffObjectList and
 * MergeObjectList compare and combine such lists by key.
 */
using System.Collections.Generic;

using FairyGUI;

/// <summary>
/// Maps object names to their config, routes server change sets to each data handler, and checks or
/// applies resource and item costs.
/// </summary>
internal sealed class ObjectDataHandler : DataHandler<ObjectDataHandler, Dictionary<string, object>>
{
    /// <summary>
    /// These strings are matched against the "type" field of each object in object.json. Several of
    /// them are also matched against the top-level keys of a server change set in SetObjects.
    /// </summary>
    public const string ObjectTypeMoney = "money";

    public const string ObjectTypeResource = "resource";

    public const string ObjectTypeItem = "item";

    public const string ObjectTypeHero = "hero";

    public const string ObjectTypeMonster = "monster";

    public const string ObjectTypeHeroPiece = "heroPiece";

    public const string ObjectTypeMonsterEgg = "monsterEgg";

    public const string ObjectTypeHeroPiecePack = "heroPiecePack";

    /// <summary>
    /// The rank type gets the cup icon in GetObjectUIConfig, and rank keys are passed over in
    /// SetObjects.
    /// </summary>
    public const string ObjectTypeRank = "rank";

    public const string ObjectTypeItemVIP = "itemVIP";

    /// <summary>
    /// Keyed by each entry's "name", with the entry's dictionary stored as the value. Both
    /// GetObjectConfig overloads read only this map.
    /// </summary>
    Dictionary<string, object> _objectMap;

    public ObjectDataHandler()
    {
        _configRelativeURL = "object.json";
        LoadConfig();
    }

    protected override void OnLoadConfig()
    {
        // A new map is built on every load, so a reload replaces the earlier entries instead of
        // adding to them.
        _objectMap = new Dictionary<string, object>();

        // object.json is expected to hold its entries as a list under "config".
        List<object> configs = DictionaryConvert.listValue<string, object>(_config, "config", null);

        foreach (object entry in configs)
        {
            Dictionary<string, object> objDict = ObjectConvert.toDictionary(entry, null);

            // The name is the key that cost lists refer to through their "key" field.
            string name = DictionaryConvert.stringValue<string, object>(objDict, "name", null);

            // Add throws on a repeated or null name, so names in object.json must be unique and
            // present.
            _objectMap.Add(name, objDict);
        }
    }

    public string GetObjectName(string type, string fid)
    {
        // The name is found by the linear type-and-fid scan, so every call walks the map.
        Dictionary<string, object> objectConfig = GetObjectConfig(type, fid);

        return DictionaryConvert.stringValue<string, object>(objectConfig, "name", null);
    }

    public Dictionary<string, object> GetObjectUIConfig(string type, string fid)
    {
        // The lookup goes through the shared Instance rather than this, so the result comes from
        // the singleton's map.
        Dictionary<string, object> objectConfig = Instance.GetObjectConfig(type, fid);

        return GetObjectUIConfig(objectConfig);
    }

    public Dictionary<string, object> GetObjectUIConfig(string name)
    {
        // An unknown name logs inside GetObjectConfig, and the config it returns is then handed on
        // here.
        Dictionary<string, object> objectConfig = Instance.GetObjectConfig(name);

        return GetObjectUIConfig(objectConfig);
    }

    /// <summary>
    /// Builds a copy of the object config with an icon "url" and a "tips" entry added; the source
    /// config is never modified.
    /// </summary>
    public Dictionary<string, object> GetObjectUIConfig(Dictionary<string, object> config)
    {
        Dictionary<string, object> uiConfig = DictionaryConvert.copy(config);

        // Both fields are read as strings. For items, the fid is parsed to an int further down.
        string type = DictionaryConvert.stringValue<string, object>(uiConfig, "type", null);

        string fid = DictionaryConvert.stringValue<string, object>(uiConfig, "fid", null);

        // The gold icon is the fallback for any type or resource fid not matched below.
        string smallIcon = UIPackage.NormalizeURL("ui://Resource_Base/GoldIcon");

        // Throws when the config is null or has no "type".
        if (type.Equals(ObjectTypeResource))
        {
            if (fid.Equals("gold"))
            {
                smallIcon = UIPackage.NormalizeURL("ui://Resource_Base/GoldIcon");
            }
            else if (fid.Equals("gem"))
            {
                smallIcon = UIPackage.NormalizeURL("ui://Resource_Base/GemIcon");
            }
            else if (fid.Equals("energy"))
            {
                smallIcon = UIPackage.NormalizeURL("ui://Resource_Base/EnergyIcon");
            }
            else if (fid.Equals("heroExp"))
            {
                smallIcon = UIPackage.NormalizeURL("ui://Resource_Icon/HeroExpIcon");
            }
            else if (fid.Equals("monsterExp"))
            {
                smallIcon = UIPackage.NormalizeURL("ui://Resource_Icon/MonsterExpIcon");
            }
            else if (fid.Equals("honour"))
            {
                smallIcon = UIPackage.NormalizeURL("ui://Resource_Icon/HonourIcon");
            }
            else if (fid.Equals("uniqueHonour"))
            {
				smallIcon = UIPackage.NormalizeURL("ui://Resource_Icon/UniqueHonourIcon");
			}
        }
        else if (type.Equals(ObjectTypeItem))
        {
            // For example, type "item" with fid "5" is cast to ItemId 5. If that value matches
            // none of the listed members, the icon becomes the full path of "ItemIcon5.png".
            ItemId itemId = (ItemId)ObjectConvert.toInt(fid);

            if (itemId == ItemId.Shield)
            {
                smallIcon = UIPackage.NormalizeURL("ui://Resource_Icon/ShieldIcon");
            }
            else if (itemId == ItemId.Revenge)
            {
                smallIcon = UIPackage.NormalizeURL("ui://Resource_Icon/RevengeIcon");
            }
            else if (itemId == ItemId.HeroExpSalve1)
            {
                smallIcon = UIPackage.NormalizeURL("ui://Resource_Icon/ExpItemIcon1");
            }
            else if (itemId == ItemId.HeroExpSalve2)
            {
                smallIcon = UIPackage.NormalizeURL("ui://Resource_Icon/ExpItemIcon2");
            }
            else if (itemId == ItemId.HeroExpSalve3)
            {
                smallIcon = UIPackage.NormalizeURL("ui://Resource_Icon/ExpItemIcon2");
            }
            else if (itemId == ItemId.SuperRevenge)
            {
                smallIcon = UIPackage.NormalizeURL("ui://Resource_Icon/SuperRevengeIcon");
            }
            else if (itemId == ItemId.Fix)
            {
                smallIcon = UIPackage.NormalizeURL("ui://Resource_Icon/FixItemIcon");
            }
            else if (itemId == ItemId.GoldBuff)
            {
                smallIcon = UIPackage.NormalizeURL("ui://Resource_Base/GoldBuffIcon");
            }
			else if (itemId == ItemId.GoldFifthBuff)
            {
                smallIcon = UIPackage.NormalizeURL("ui://Resource_Base/GoldFifthBuffIcon");
            }
            else
            {
                // Items without a dedicated UI icon fall back to a per-fid image file path.
                smallIcon = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("ItemIcon{0}.png", fid));
            }
        }
        else if (type.Equals(ObjectTypeHeroPiece))
        {
            // Hero pieces use a loose image file per fid. For example, fid "12" resolves
            // "HeroPiece12.png" through FileUtils.
            smallIcon = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("HeroPiece{0}.png", fid));
        }
        else if (type.Equals(ObjectTypeMonsterEgg))
        {
            smallIcon = UIPackage.NormalizeURL(string.Format("ui://Resource_Icon/MonsterEggIcon{0}", fid));
        }
        else if (type.Equals(ObjectTypeHeroPiecePack))
        {
            smallIcon = UIPackage.NormalizeURL(string.Format("ui://Resource_Icon/HeroPiecePack{0}", fid));
        }
        else if (type.Equals(ObjectTypeRank))
        {
            smallIcon = UIPackage.NormalizeURL("ui://Resource_Base/CupIcon");
        }
        else if (type.Equals(ObjectTypeHero))
        {
            // The hero or monster must already exist in its handler, because its skinId is read
            // without a null check.
            EduHeroData hero = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.GetHeroData(ObjectConvert.toInt(fid));

            // The hero icon file is named by skinId, not by fid, so heroes that share a skin share
            // an icon.
            smallIcon = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("HeroBigIcon{0}.png", hero.skinId));
        }
        else if (type.Equals(ObjectTypeMonster))
        {
            MonsterData monster = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.GetMonsterData(ObjectConvert.toInt(fid));

            // Monsters follow the same rule as heroes, with the icon file named by the monster's
            // skinId.
            smallIcon = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("MonsterBigIcon{0}.png", monster.skinId));
        }

        // Add throws if the config already holds a "url" key.
        uiConfig.Add("url", smallIcon);

        object tips = null;
        // An existing tips value is kept unchanged. Otherwise an empty string is added, so the
        // returned dictionary always has a "tips" key.
        if (!uiConfig.TryGetValue("tips", out tips))
        {
            uiConfig.Add("tips", string.Empty);
        }
        
        return uiConfig;
    }

    public Dictionary<string, object> GetObjectConfig(string name)
    {
        // Neither check stops the call. Each one only logs, and execution goes on to the lookup.
        if (name == null)
        {
            Common.Log("GetObjectConfig is null ");
        }
        if (!_objectMap.ContainsKey(name))
        {
            Common.Log("GetObjectConfig name"+name);
        }
        // The lookup is given null as its default for a name that is not in the map.
        return DictionaryConvert.dictionaryValue<string, object>(_objectMap, name, null);
    }

    /// <summary>
    /// Linear scan over all objects; returns the first one whose type and fid both match, or null.
    /// </summary>
    public Dictionary<string, object> GetObjectConfig(string type, string fid)
    {
        // The name keys are ignored here. If two entries share a type and fid, the one returned
        // depends on the dictionary's enumeration order.
        foreach (KeyValuePair<string, object> kvPair in _objectMap)
        {
            // The values were stored as dictionaries in OnLoadConfig and are converted back here
            // for reading.
            Dictionary<string, object> objectConfig = ObjectConvert.toDictionary(kvPair.Value, null);

            string configType = DictionaryConvert.stringValue<string, object>(objectConfig, "type", null);

            string configFid = DictionaryConvert.stringValue<string, object>(objectConfig, "fid", null);

            // An entry without "type" or "fid" makes this comparison throw.
            if (configType.Equals(type) && configFid.Equals(fid))
            {
                return objectConfig;
            }
        }

        return null;
    }

    /// <summary>
    /// Applies a server change set by dispatching each known key to its handler. Unknown keys are
    /// ignored.
    /// </summary>
    public void SetObjects(Dictionary<string, object> objects)
    {
        if (objects == null)
        {
            return;
        }

        // Area and unlockSystem are applied in a first pass, so they are already set when the
        // handlers in the second pass run, whatever the dictionary order.
        foreach (KeyValuePair<string, object> kvs in objects)
        {
            string dictKey = kvs.Key;

            // Every value is converted, whatever its key, including keys that neither pass
            // handles.
            Dictionary<string, object> dictValue = ObjectConvert.toDictionary(kvs.Value);

            if (dictKey.Equals("area"))
            {
                DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.SetArea(dictValue);
            }
            else if (dictKey.Equals("unlockSystem"))
            {
                DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.SetUnlockSystem(dictValue);
            }
        }

        // In this second pass each recognised key goes to its handler once. area and unlockSystem
        // match no branch here, so they are applied only in the first pass. The handlers run in
        // the dictionary's enumeration order.
        foreach (KeyValuePair<string, object> kvs in objects)
        {
            string dictKey = kvs.Key;

            Dictionary<string, object> dictValue = ObjectConvert.toDictionary(kvs.Value);

            if (dictKey.Equals("user"))
            {
                DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.UpdateUserData(dictValue);

            }
            else if (dictKey.Equals(ObjectTypeResource))
            {
                // The resource, item, hero, monster, heroPiece, monsterEgg and heroPiecePack keys
                // reuse the object type constants. A change set key therefore matches the type
                // names used in object.json.
                DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.SetResource(dictValue);

            }
            else if (dictKey.Equals(ObjectTypeItem))
            {
                DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.SetItem(dictValue);

            }
            else if (dictKey.Equals(ObjectTypeHero))
            {
                DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.BatchUpdateHeroData(dictValue);

            }
            else if (dictKey.Equals(ObjectTypeMonster))
            {
                DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.BatchUpdateMonsterData(dictValue);
            }
            else if (dictKey.Equals(ObjectTypeHeroPiece))
            {
                DataHandler<HeroPieceDataHandler, Dictionary<string, object>>.Instance.SetHeroPiece(dictValue);
            }
            else if (dictKey.Equals(ObjectTypeMonsterEgg))
            {
                DataHandler<MonsterEggDataHandler, Dictionary<string, object>>.Instance.BatchUpdateData(dictValue);
            }
            else if (dictKey.Equals(ObjectTypeHeroPiecePack))
            {
                DataHandler<HeroPiecePackDataHandler, Dictionary<string, object>>.Instance.BatchUpdateData(dictValue);
            }
            else if (dictKey.Equals("spaceShip"))
            {
                DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.SetSpaceShip(dictValue);
            }
            else if (dictKey.Equals("battle"))
            {
                DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.SetBattleData(dictValue);
            }
            else if (dictKey.Equals("shop"))
            {
                DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.SetShop(dictValue);
            }
            else if (dictKey.Equals("friend"))
            {
                DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.SetFriends(dictValue);
            }
            else if (dictKey.Equals(ObjectTypeRank))
            {
                // Rank changes are skipped here and go to no handler.
                continue;
            }
            else if (dictKey.Equals("giftPack"))
            {
                DataHandler<GiftPackDataHandler, Dictionary<string, object>>.Instance.SetGiftPack(dictValue);
            }
            else if (dictKey.Equals("spaceShipReward"))
            {
                DataHandler<SpaceShipRewardDataHandler, Dictionary<string, object>>.Instance.BatchUpdateData(dictValue);
            }
            else if (dictKey.Equals("customize"))
            {
                DataHandler<CustomizeDataHandler, Dictionary<string, object>>.Instance.UpdateData(dictValue);
            }
			else if (dictKey.Equals("dailyReward"))
            {
                DataHandler<DailyDataHandler, Dictionary<string, object>>.Instance.UpdateData(dictValue);
            }


        }
    }

    /// <summary>
    /// Stops at the first resource or item that is short and returns a code for it. Types other
    /// than resource and item are not checked.
    /// </summary>
    public ServerErrorCode CheckEnough(List<object> objects)
    {
        // The shortage is tracked apart from the code, because some shortages leave the code at
        // NoError.
        bool isEnough = true;

        ServerErrorCode code = ServerErrorCode.NoError;

        // An empty list returns NoError.
        foreach (object entry in objects)
        {
            Dictionary<string, object> objDict = ObjectConvert.toDictionary(entry, null);

            string key = DictionaryConvert.stringValue<string, object>(objDict, "key", null);

            // Each "key" is an object name from object.json and is resolved to its type and fid.
            // The "count" defaults to 0 when it is missing.
            Dictionary<string, object> objConfig = GetObjectConfig(key);

            string type = DictionaryConvert.stringValue<string, object>(objConfig, "type", null);

            string fid = DictionaryConvert.stringValue<string, object>(objConfig, "fid", null);

            int count = DictionaryConvert.intValue<string, object>(objDict, "count", 0);

            if (type.Equals(ObjectTypeResource))
            {
                // For example, an entry whose key maps to resource "gem" that the handler reports
                // as short gives GEM_NOT_ENOUGH. The same shortage with fid "heroExp" leaves the
                // code at NoError, and it ends as ResourceNotEnough.
                if (!DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.CheckEnough(fid, count))
                {
                    isEnough = false;

                    // Resources without their own code keep NoError here and become
                    // ResourceNotEnough below.
                    if (fid.Equals("gold"))
                    {
                        code = ServerErrorCode.GOLD_NOT_ENOUGH;
                    }
                    else if (fid.Equals("gem"))
                    {
                        code = ServerErrorCode.GEM_NOT_ENOUGH;
                    }
                    else if (fid.Equals("energy"))
                    {
                        code = ServerErrorCode.ENERGY_NOT_ENOUGH;
                    }
                    else if (fid.Equals("honour"))
                    {
                        code = ServerErrorCode.HONOUR_NOT_ENOUGH;
                    }
                    else if (fid.Equals("uniqueHonour"))
                    {
                        code = ServerErrorCode.UNIQUE_HONOUR_NOT_ENOUGH;
                    }
                    // Later entries are not checked, so only the first shortage in list order is
                    // reported.
                    break;
                }
            }
            else if (type.Equals(ObjectTypeItem))
            {
                if (!DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.CheckEnough(fid, count))
                {
                    isEnough = false;

                    // Item shortages set no code of their own here.
                    break;
                }
            }
        }

        // An item shortage, or a resource fid with no dedicated code, reports the generic code.
        if (!isEnough && code == ServerErrorCode.NoError)
        {
            code = ServerErrorCode.ResourceNotEnough;
        }

        return code;
    }

    /// <summary>
    /// Applies each count as a delta through the resource or item handler; no enough-check is done
    /// here.
    /// </summary>
    public void ChangeObjects(List<object> objects)
    {
        foreach (object entry in objects)
        {
            Dictionary<string, object> objDict = ObjectConvert.toDictionary(entry, null);

            string key = DictionaryConvert.stringValue<string, object>(objDict, "key", null);

            Dictionary<string, object> objConfig = GetObjectConfig(key);

            string type = DictionaryConvert.stringValue<string, object>(objConfig, "type", null);

            string fid = DictionaryConvert.stringValue<string, object>(objConfig, "fid", null);

            // The count is passed on unchanged, and a missing count becomes 0.
            int count = DictionaryConvert.intValue<string, object>(objDict, "count", 0);

            // Entries of any other type, such as hero or rank, are skipped without a log.
            if (type.Equals(ObjectTypeResource))
            {
                // Resources are passed by their fid string.
                DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.ChangeResource(fid, count);
            }
            else if (type.Equals(ObjectTypeItem))
            {
                // Items need the fid parsed to an int and cast to ItemId.
                DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.ChangeItem((ItemId) ObjectConvert.toInt(fid), count);
            }
        }
    }

    /// <summary>
    /// Returns the entries of objects2 that are new or have a higher count than in objects1, as
    /// deep copies. For example, objects1 gem:5 and objects2 gem:8 plus gold:3 give gem:8 and
    /// gold:3. If either list is null the other list itself is returned, not a copy.
    /// </summary>
    public List<object> DiffObjectList(List<object> objects1, List<object> objects2)
    {
        // If both lists are null, null is returned.
        if (objects1 == null)
        {
            return objects2;
        }

        if (objects2 == null)
        {
            return objects1;
        }

        List<object> diff = new List<object>();

        foreach (object obj2 in objects2)
        {
            // Each entry is deep-copied, so the returned dictionaries do not share state with the
            // input lists.
            Dictionary<string, object> obj2Dict = DictionaryConvert.deepCopy(ObjectConvert.toDictionary(obj2, null));

            string obj2Key = DictionaryConvert.stringValue<string, object>(obj2Dict, "key", null);

            int obj2Count = DictionaryConvert.intValue<string, object>(obj2Dict, "count", 0);

            Dictionary<string, object> foundDict = null;

            foreach (object obj1 in objects1)
            {
                // Each objects2 entry deep-copies objects1 entries until it finds a match, so the
                // work grows with the product of the two lengths.
                Dictionary<string, object> obj1Dict = DictionaryConvert.deepCopy(ObjectConvert.toDictionary(obj1, null));

                string obj1Key = DictionaryConvert.stringValue<string, object>(obj1Dict, "key", null);

                // Only the first objects1 entry with the same key is compared. Later duplicates of
                // that key are ignored.
                if (obj2Key.Equals(obj1Key))
                {
                    foundDict = obj1Dict;

                    break;
                }
            }

            if (foundDict == null)
            {
                diff.Add(obj2Dict);
            }
            else if (obj2Count > DictionaryConvert.intValue<string, object>(foundDict, "count", 0))
            {
                diff.Add(obj2Dict);
            }
        }

        return diff;
    }

    /// <summary>
    /// Sums counts by key. Entries from objects2 come first with matching counts added, then
    /// objects1 entries whose key is absent from objects2. For example, gem:5 and gem:3 plus gold:2
    /// give gem:8 and gold:2.
    /// </summary>
    public List<object> MergeObjectList(List<object> objects1, List<object> objects2)
    {
        // As in DiffObjectList, a null list returns the other list itself, not a copy. If both
        // lists are null, the result is null.
        if (objects1 == null)
        {
            return objects2;
        }

        if (objects2 == null)
        {
            return objects1;
        }

        List<object> merged = new List<object>();

        foreach (object obj2 in objects2)
        {
            // The objects2 entry is deep-copied before its count is changed, so the input
            // dictionaries keep their original counts.
            Dictionary<string, object> obj2Dict = DictionaryConvert.deepCopy(ObjectConvert.toDictionary(obj2, null));

            string obj2Key = DictionaryConvert.stringValue<string, object>(obj2Dict, "key", null);

            int obj2Count = DictionaryConvert.intValue<string, object>(obj2Dict, "count", 0);

            foreach (object obj1 in objects1)
            {
                Dictionary<string, object> obj1Dict = DictionaryConvert.deepCopy(ObjectConvert.toDictionary(obj1, null));

                string obj1Key = DictionaryConvert.stringValue<string, object>(obj1Dict, "key", null);

                int obj1Count = DictionaryConvert.intValue<string, object>(obj1Dict, "count", 0);

                if (obj2Key.Equals(obj1Key))
                {
                    // Every objects1 entry with the same key is added, so duplicate keys in
                    // objects1 are all summed.
                    obj2Count += obj1Count;

                    // The summed count is written back as an int, replacing the stored value
                    // whatever its type was.
                    obj2Dict["count"] = obj2Count;
                }
            }

            merged.Add(obj2Dict);
        }

        // Second pass: objects1 entries whose key is absent from objects2 are appended after all
        // the objects2 entries, in objects1 order.
        foreach (object obj1 in objects1)
        {
            Dictionary<string, object> obj1Dict = DictionaryConvert.deepCopy(ObjectConvert.toDictionary(obj1, null));

            string obj1Key = DictionaryConvert.stringValue<string, object>(obj1Dict, "key", null);

            bool inObjects2 = false;

            foreach (object obj2 in objects2)
            {
                Dictionary<string, object> obj2Dict = DictionaryConvert.deepCopy(ObjectConvert.toDictionary(obj2, null));

                string obj2Key = DictionaryConvert.stringValue<string, object>(obj2Dict, "key", null);

                if (obj1Key.Equals(obj2Key))
                {
                    inObjects2 = true;

                    break;
                }
            }

            if (inObjects2 == false)
            {
                // These entries are not summed with each other. For example, two gold:1 entries in
                // objects1 with no gold in objects2 stay as two separate gold:1 entries.
                merged.Add(obj1Dict);
            }
        }

        return merged;
    }


}
