/*
 * Keeps an in-memory list of monster egg entries by merging the egg table's "config" section with
 * per-egg user data, and keeps that list current from server updates. OnLoadUserData rebuilds the
 * list from config, takes each egg's count and openCount from user data, and takes its new flag
 * from user defaults. BatchUpdateData stores each incoming entry as user data and updates the
 * matching list entry in place. It then saves once and posts a reload notification.
 * WebOpenMonsterEgg sends an "open" request; its handler applies the returned object changes
 * before announcing the opened instance id.
 */
using System.Collections.Generic;

using QuavoLin.NotificationCenter;

using MiviZo;

public class MonsterEggDataHandler : DataHandler<MonsterEggDataHandler, Dictionary<string, object>>
{
    public const string WebSocketModuleMonsterEgg = "monsterEgg";

    /// <summary>
    /// Format string where {0} is the egg id, giving each egg its own user-defaults key for the new
    /// flag.
    /// </summary>
    public const string MonsterEggIsNewStatus = "monsterEggIsNewStatus{0}";

    /// <summary>
    /// Rebuilt on every user data load. The getters hand out these same entry objects, so
    /// BatchUpdateData's in-place edits are seen by anyone holding the list.
    /// </summary>
    List<MonsterEggData> _monsterEggList;

    public MonsterEggDataHandler()
    {
        _tableName = WebSocketModuleMonsterEgg;
        _configRelativeURL = "monsterEgg.json";
        LoadConfig();
        _monsterEggList = new List<MonsterEggData>();
    }

    protected override void OnLoadUserData()
    {
        _monsterEggList.Clear();

        // Each config entry is keyed by the egg id as a string, which is the key
        // GetMonsterEggConfig looks up.
        Dictionary<string, object> config = DictionaryConvert.dictionaryValue<string, object>(_config, "config", null);

        foreach (KeyValuePair<string, object> pair in config)
        {

            Dictionary<string, object> monsterEgg = ObjectConvert.toDictionary(pair.Value, null);

            MonsterEggData monsterEggData = new MonsterEggData();
            monsterEggData.eggId = DictionaryConvert.intValue<string, object>(monsterEgg, "eggId", 0);
            monsterEggData.grade1 = DictionaryConvert.intValue<string, object>(monsterEgg, "grade1", 0);
            monsterEggData.grade2 = DictionaryConvert.intValue<string, object>(monsterEgg, "grade2", 0);

            // User data is looked up with the eggId read from the entry's value, not with the
            // config key itself.
            Dictionary<string, object> monsterEggUserData = GetMonsterEggUserData(monsterEggData.eggId);
            monsterEggData.count = DictionaryConvert.intValue<string, object>(monsterEggUserData, "count", 0);
            monsterEggData.openCount = DictionaryConvert.intValue<string, object>(monsterEggUserData, "openCount", 0);

            _monsterEggList.Add(monsterEggData);

            string key = string.Format(MonsterEggIsNewStatus, monsterEggData.eggId);
            // The new flag is read from user defaults here, but BatchUpdateData only sets isNew in
            // memory and never writes this key.
            bool value = Common.BoolFromUserDefaults(key);
            monsterEggData.isNew = value;
        }
    }

    public void BatchUpdateData(Dictionary<string, object> data)
    {
        foreach (KeyValuePair<string, object> pair in data)
        {
            Dictionary<string, object> monsterEgg = ObjectConvert.toDictionary(pair.Value, null);

            // The egg id is kept as a string because it is the user data key, matching the string
            // key GetMonsterEggUserData uses.
            string eggId = DictionaryConvert.stringValue<string, object>(monsterEgg, "eggId", null);

            int count = 0;
            count = DictionaryConvert.intValue<string, object>(monsterEgg, "count", 0);

            SetUserData(eggId, monsterEgg);

            // Returns null when the egg id is not in the config table; such an entry then has no
            // list entry to update.
            MonsterEggData monsterEggData = GetMonsterEggData(ObjectConvert.toInt(eggId, 0));
            if (monsterEggData == null)
            {
                continue;
            }

            // Only a rise in count marks the egg new. With a stored count of 2, an incoming 3 sets
            // isNew, while an incoming 2 or 1 leaves the flag as it was. The count is overwritten
            // either way, even when it goes down.
            if (count > monsterEggData.count)
            {
                monsterEggData.isNew = true;
            }

            monsterEggData.count = count;

        }

        // Saved once after the whole batch, and the reload notification goes out only after the
        // save.
        SaveUserData();

        NotificationCenter.Default.Post("ReloadMonsterEggDataNotification", null);
    }

    /// <summary>
    /// Linear search that returns the first entry with this id, or null when none matches.
    /// </summary>
    public MonsterEggData GetMonsterEggData(int eggId)
    {
        foreach (MonsterEggData monsterEggData in _monsterEggList)
        {
            if (monsterEggData.eggId == eggId)
            {
                return monsterEggData;
            }
        }

        return null;
    }

    public List<MonsterEggData> GetMonsterEggDataList()
    {
        return _monsterEggList;
    }

    /// <summary>
    /// Total of the counts over all eggs; counts of 2 and 3 give 5, and an empty list gives 0.
    /// </summary>
    public int GetMonsterEggDataCount()
    {
        int count = 0;

        foreach (MonsterEggData monsterEggData in _monsterEggList)
        {
            count += monsterEggData.count;
        }

        return count;
    }

    /// <summary>
    /// Stops at the first entry flagged new; false for an empty list.
    /// </summary>
    public bool GetMonsterEggDataNew()
    {
        bool res = false;

        foreach (MonsterEggData monsterEggData in _monsterEggList)
        {
            if (monsterEggData.isNew == true)
            {
                res = true;
                break;
            }
        }

        return res;
    }

    public Dictionary<string, object> GetMonsterEggConfig(int eggId)
    {
        Dictionary<string, object> config = DictionaryConvert.dictionaryValue<string, object>(_config, "config", null);

        // Two-level lookup: the "config" section first, then the egg id as a string.
        return DictionaryConvert.dictionaryValue<string, object>(config, ObjectConvert.toString(eggId), null);
    }

    public Dictionary<string, object> GetMonsterEggUserData(int eggId)
    {
        Dictionary<string, object> userData = _userData;

        // Unlike the config, user data is keyed directly by egg id with no "config" level.
        return DictionaryConvert.dictionaryValue<string, object>(userData, ObjectConvert.toString(eggId), null);
    }

    // ALL Server methods


    // Open monsterEgg
    public void WebOpenMonsterEgg(int eggId)
    {
        // request
        WebSocketRequest webSocketRequest = new WebSocketRequest(WebSocketModuleMonsterEgg, "open", WebHandlerOpenMonsterEgg);
        webSocketRequest.IndicatorType = ActivityIndicatorType.None;
        webSocketRequest.SetParams("eggId", eggId);

        webSocketRequest.RequestStart();
    }

    // open handler
    void WebHandlerOpenMonsterEgg(HTTPRequest request, HTTPMessage response)
    {
        // On a server error it returns silently, so no completion notification is posted.
        if (response.ErrorCode != ServerErrorCode.NoError)
        {
            return;
        }

        Dictionary<string, object> dict = ObjectConvert.toDictionary(response.Data, null);

        Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue<string, object>(dict, "changeObject", null);

        // Object changes are applied before the notification, so listeners already see the updated
        // objects.
        DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);

        int instanceId = DictionaryConvert.intValue<string, object>(dict, "instanceId", 0);

        NotificationCenter.Default.Post("OpenMonsterEggCompleteNotification", null, instanceId);
    }
}
