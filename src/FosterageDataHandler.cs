/*
 * Keeps the player's fosterage records in step with the server's "fosterage" websocket module. Two
 * persisted maps are loaded from user data under "fostering" and "fosterageSlot". Two caches hold
 * the latest server lists. Each Web* method sends one request, and its handler applies the reply
 * to the caches, the persisted maps and the saved user data, then posts a notification. A
 * notification is posted whether or not the server reported an error. Numeric settings such as
 * limit, cooldown and exp are read on every access from the loaded config under "config". The
 * _isSettling flag links RefreshFostering, WebSettle and its handler.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiviZo;


using QuavoLin.NotificationCenter;

#pragma warning disable 49

internal sealed class FosterageDataHandler : DataHandler<FosterageDataHandler, Dictionary<string, object>> {
    private const string WebSocketModuleFosterage = "fosterage";

    /// <summary>
    /// Local record of fostered monsters keyed by instance id string, mirroring user data
    /// "fostering"; entries stay here after the server stops listing them, until
    /// RemoveFosteringData or GetRemovedFosteringData drops them.
    /// </summary>
    private Dictionary<string, FosterageData> _fosterageDatas;
    /// <summary>
    /// Local slot records keyed as in user data "fosterageSlot"; compared against the slot cache to
    /// spot newly opened slots.
    /// </summary>
    private Dictionary<string, FosterageData> _slotDatas;
    /// <summary>
    /// Set by WebSettle and cleared by its handler or ClearOutData; while true, RefreshFostering
    /// does not send another settle.
    /// </summary>
    private bool _isSettling = false;

    /// <summary>
    /// Latest fostering list from the server; IsFosteredMonster reads it, and
    /// GetRemovedFosteringData compares against it to find entries that ended server-side.
    /// </summary>
    private Dictionary<string, FosterageData> _fosteringCache;
    /// <summary>
    /// Latest slot list from getFosterageSlot, replaced whole on each reply.
    /// </summary>
    private Dictionary<string, FosterageData> _fosterageSlotCache;

    public FosterageDataHandler() : base() {
        _tableName = WebSocketModuleFosterage;

        _configRelativeURL = "fosterage.json";

        _fosterageDatas = new Dictionary<string, FosterageData>();
        _slotDatas = new Dictionary<string, FosterageData>();

        _fosteringCache = new Dictionary<string, FosterageData>();
        _fosterageSlotCache = new Dictionary<string, FosterageData>();

        LoadConfig();
    }

    /// <summary>
    /// These getters return the live dictionaries rather than copies, so callers that mutate them
    /// change this handler's state.
    /// </summary>
    public Dictionary<string, FosterageData> FosterageDatas {
        get {
            return _fosterageDatas;
        }
    }

    public Dictionary<string, FosterageData> SlotDatas {
        get {
            return _slotDatas;
        }
    }

    public Dictionary<string, FosterageData> FosteringCache {
        get {
            return _fosteringCache;
        }
    }

    public Dictionary<string, FosterageData> FosterageSlotCache {
        get {
            return _fosterageSlotCache;
        }
    }

    public Dictionary<string, object> SlotConfig {
        get {
            Dictionary<string, object> result = _config.dictionaryValue<string, object>("config").dictionaryValue<string, object>("slot");
            return result;
        }
    }

    public Dictionary<string, object> FosterageConfig {
        get {
            Dictionary<string, object> result = _config.dictionaryValue<string, object>("config").dictionaryValue<string, object>(WebSocketModuleFosterage);
            return result;
        }
    }

    /// <summary>
    /// Despite being a property, this has side effects. It collects persisted entries that the
    /// server cache no longer lists. Any of those whose monster instance no longer exists is
    /// deleted from user data, the persisted map and the result, with a single save if any was
    /// deleted. The returned map holds only ended entries whose monster still exists.
    /// </summary>
    public Dictionary<string, FosterageData> GetRemovedFosteringData {
        get {
            Dictionary<string, FosterageData> removedData = new Dictionary<string, FosterageData>();
            foreach(KeyValuePair<string, FosterageData> kvp in _fosterageDatas) {
                FosterageData fosterageData;
                if(!_fosteringCache.TryGetValue(kvp.Key, out fosterageData)) {
                    removedData.Add(kvp.Key, kvp.Value);
                }
            }

            Dictionary<string, object> fosteringData = _userData.dictionaryValue<string, object>("fostering");
            bool needSave = false;
            // Enumerates copy() because entries are removed from removedData inside the loop, and
            // removing from a dictionary mid-enumeration throws.
            foreach(KeyValuePair<string, FosterageData> kvp in removedData.copy()) {
                FosterageData data = kvp.Value;
                MonsterInstanceData monsterData = MonsterDataHandler.Instance.GetMonsterInstanceData(data.InstanceId);

                if(monsterData == null) {
                    object tempObj;
                    if(fosteringData.TryGetValue(kvp.Key, out tempObj)) {
                        fosteringData.Remove(kvp.Key);
                    }

                    FosterageData tempData;
                    if(_fosterageDatas.TryGetValue(kvp.Key, out tempData)) {
                        _fosterageDatas.Remove(kvp.Key);
                    }

                    removedData.Remove(kvp.Key);
                    needSave = true;
                }
            }

            if(needSave) {
                SaveUserData();                
            }

            return removedData;
        }
    }

    public Dictionary<string, object> CostGem {
        get {
            return SlotConfig.dictionaryValue<string, object>("costGem");
        }
    }

    public int Limit {
        get {
            int result = FosterageConfig.intValue<string, object>("limit");
            return result;
        }
    }

    public int LimitTime {
        get {
            int result = FosterageConfig.intValue<string, object>("limitTime");
            return result;
        }
    }

    public int Cooldown {
        get {
            int result = FosterageConfig.intValue<string, object>("cooldown");
            return result;
        }
    }

    public int Exp {
        get {
            int result = FosterageConfig.intValue<string, object>("exp");
            return result;
        }
    }

    /// <summary>
    /// Cooldown is in seconds per award, so 3600 / cooldown awards happen per hour, times exp each,
    /// floored; e.g. cooldown 7, exp 2 gives 514.28… × 2 = 1028.57, floored to 1028.
    /// </summary>
    public int ExpInHour {
        get {
            int cd = Cooldown;
            return Mathf.FloorToInt(3600f / cd * Exp);
        }
    }

    /// <summary>
    /// Only resets the settling flag; the persisted maps and caches are left as they are.
    /// </summary>
    public override void ClearOutData() {
        _isSettling = false;
    }

    /// <summary>
    /// Rebuilds both persisted maps from user data, giving each entry the fosterage config before
    /// its data. The maps are cleared first because Add throws on a key left from an earlier load.
    /// </summary>
    protected override void OnLoadUserData() {
        Dictionary<string, object> config = _config.dictionaryValue<string, object>("config");
        Dictionary<string, object> fosterageConfig = config.dictionaryValue<string, object>(WebSocketModuleFosterage);

        Dictionary<string, object> fosteringData = _userData.dictionaryValue<string, object>("fostering");
        Dictionary<string, object> slotData = _userData.dictionaryValue<string, object>("fosterageSlot");

        _fosterageDatas.Clear();
        if(fosteringData != null) {
            foreach(KeyValuePair<string, object> kvp in fosteringData) {
                FosterageData data = new FosterageData();
                data.ReloadConfig(fosterageConfig);
                data.ReloadData(kvp.Value.toDictionary());
                _fosterageDatas.Add(kvp.Key, data);
            }
        }

        _slotDatas.Clear();
        if(slotData != null) {
            foreach(KeyValuePair<string, object> kvp in slotData) {
                FosterageData data = new FosterageData();
                data.ReloadConfig(fosterageConfig);
                data.ReloadData(kvp.Value.toDictionary());
                _slotDatas.Add(kvp.Key, data);
            }
        }
    }

    /// <summary>
    /// Sends one settle when any cached entry reports NeedSettle, stopping the scan at the first;
    /// an empty cache or a pending settle sends nothing.
    /// </summary>
    public void RefreshFostering() {
        if(_isSettling){
            return;
        }

        bool needSettle = false;
        foreach(KeyValuePair<string, FosterageData> kvp in _fosteringCache) {
            FosterageData data = kvp.Value;
            if(data.NeedSettle) {
                needSettle = true;
                break;
            }
        }

        if(needSettle) {
            WebSettle();
        }
    }

    /// <summary>
    /// Applies a successful fosterMonster reply. It upserts the entry into the persisted map,
    /// writes its Data into user data "fostering" and saves, then upserts into the cache as well.
    /// </summary>
    private void AddFosteringData(Dictionary<string, object> data) {
        int instanceId = data.intValue<string, object>("instanceId");

        FosterageData fosterageData;
        if(!_fosterageDatas.TryGetValue(instanceId.toString(), out fosterageData)) {
            fosterageData = new FosterageData();
            fosterageData.ReloadConfig(FosterageConfig);

            _fosterageDatas.Add(instanceId.toString(), fosterageData);
        }

        fosterageData.ReloadData(data);
        fosterageData.ReloadExtraData();

        Dictionary<string, object> fosteringData = _userData.dictionaryValue<string, object>("fostering");
        fosteringData[fosterageData.InstanceId.toString()] = fosterageData.Data;
        SaveUserData();

        // The out argument overwrites fosterageData, so the cache gets its own object loaded from
        // the same reply rather than sharing the persisted one.
        if(!_fosteringCache.TryGetValue(instanceId.toString(), out fosterageData)) {
            fosterageData = new FosterageData();
            fosterageData.ReloadConfig(FosterageConfig);

            _fosteringCache.Add(instanceId.toString(), fosterageData);
        }

        fosterageData.ReloadData(data);
        fosterageData.ReloadExtraData();
    }

    /// <summary>
    /// Replaces the cache with the server's fostering map. It then walks the persisted entries,
    /// updating each one's SettleTime and writing its Data back to user data, and saves once. After
    /// that it repairs battle teams and posts "FosteringReloadData" with the raw map. Persisted
    /// entries the server no longer lists are kept here.
    /// </summary>
    private void ReloadFosteringCache(Dictionary<string, object> data) {
        _fosteringCache.Clear();

        foreach(KeyValuePair<string, object> el in data) {
            var comData = el.Value.toDictionary();

            FosterageData fosterageData = new FosterageData();
            fosterageData.ReloadConfig(FosterageConfig);

            // Adding before ReloadData is harmless since source keys are unique; the object is
            // filled in place after insertion.
            _fosteringCache.Add(el.Key, fosterageData);
            fosterageData.ReloadData(comData);
            fosterageData.ReloadExtraData();
        }

        Dictionary<string, object> fosteringData = _userData.dictionaryValue<string, object>("fostering");
        foreach(KeyValuePair<string, FosterageData> kvp in _fosterageDatas) {
            FosterageData fosterageData = kvp.Value;

            FosterageData cacheData;
            if(!_fosteringCache.TryGetValue(kvp.Key, out cacheData)) {
                // An entry the server no longer lists is stamped with the current NTP time as its
                // settle time; a listed entry takes the server's value instead.
                fosterageData.SettleTime = NTPManger.Instance.time;
            }
            else {
                fosterageData.SettleTime = cacheData.SettleTime;
            }

            fosteringData[fosterageData.InstanceId.toString()] = fosterageData.Data;
        }

        SaveUserData();

        BattlePrepareDataHandler.Instance.FixBattleTeamData();
        NotificationCenter.Default.Post("FosteringReloadData", null, data);
    }

    /// <summary>
    /// Removes the ended entries that still have a monster, from both user data and the persisted
    /// map, then saves. The getter may already have saved once while pruning entries whose monster
    /// is gone.
    /// </summary>
    public void RemoveFosteringData() {
        Dictionary<string, FosterageData> removedFosteringData = GetRemovedFosteringData;

        Dictionary<string, object> fosteringData = _userData.dictionaryValue<string, object>("fostering");
        foreach(var kvp in removedFosteringData) {
            object tempObj;
            if(fosteringData.TryGetValue(kvp.Key, out tempObj)) {
                fosteringData.Remove(kvp.Key);
            }

            FosterageData tempData;
            if(_fosterageDatas.TryGetValue(kvp.Key, out tempData)) {
                _fosterageDatas.Remove(kvp.Key);
            }
        }

        SaveUserData();
    }

    /// <summary>
    /// Checks only the server cache, so the answer reflects the last server reply, not the
    /// persisted map.
    /// </summary>
    public bool IsFosteredMonster(int instanceId) {
        FosterageData data;
        bool result = _fosteringCache.TryGetValue(instanceId.toString(), out data);

        return result;
    }

    /// <summary>
    /// Lets settle data arriving outside a settle request go through the same path as a settle
    /// reply, without touching _isSettling.
    /// </summary>
    public void SettleMessage(Dictionary<string, object> data) {
        SettleHandler(data);
    }

    /// <summary>
    /// Rebuilds the slot cache from the reply. For every key not yet in _slotDatas it queues a
    /// "fosterageMessage" view message, so two new slots queue two messages. The comparison must
    /// come before _slotDatas is rebuilt below, or no slot would look new. The raw map is then
    /// stored as user data "fosterageSlot", and _slotDatas is reloaded from it.
    /// </summary>
    private void ReloadFosterageDataCache(Dictionary<string, object> data) {
        _fosterageSlotCache.Clear();

        foreach(KeyValuePair<string, object> el in data) {
            var comData = el.Value.toDictionary();

            FosterageData fosterageData = new FosterageData();
            fosterageData.ReloadConfig(FosterageConfig);

            _fosterageSlotCache.Add(el.Key, fosterageData);
            fosterageData.ReloadData(comData);
        }

        foreach(KeyValuePair<string, FosterageData> kvp in _fosterageSlotCache) {
            FosterageData data2;
            if(!_slotDatas.TryGetValue(kvp.Key, out data2)) {
                MessageDataHandler.Instance.AddViewMessage("fosterageMessage", "fosterSlot");
            }
        }

        SetUserData("fosterageSlot", data, true);

        Dictionary<string, object> slotData = _userData.dictionaryValue<string, object>("fosterageSlot");
        _slotDatas.Clear();
        if(slotData != null) {
            foreach(KeyValuePair<string, object> kvp in slotData) {
                FosterageData data2 = new FosterageData();
                data2.ReloadConfig(FosterageConfig);
                data2.ReloadData(kvp.Value.toDictionary());
                _slotDatas.Add(kvp.Key, data2);
            }
        }
    }

    /// <summary>
    /// Asks the server to place the monster with the friend in the given slot;
    /// WebFosterMonsterHandler handles the reply.
    /// </summary>
    public void WebFosterMonster(int instanceId, int friendId, int slotIndex) {
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleFosterage,
                                                        "fosterMonster",
                                                        new OnResponse(WebFosterMonsterHandler));
        request.SetParams("friendId", friendId);
        request.SetParams("instanceId", instanceId);
        request.SetParams("slot", slotIndex);
        request.RequestStart();
    }

    /// <summary>
    /// On success, records the new fostering entry and repairs battle teams.
    /// </summary>
    private void WebFosterMonsterHandler(HTTPRequest request, HTTPMessage response) {
        if(response.ErrorCode == ServerErrorCode.NoError) {
            Dictionary<string, object> data = response.Data.toDictionary();
            AddFosteringData(data);

            BattlePrepareDataHandler.Instance.FixBattleTeamData();
        }

        NotificationCenter.Default.Post("FosterMonsterResult", null, response);
    }

    public void WebRemoveMonster(int friendId, int slot) {
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleFosterage,
                                                        "removeMonster",
                                                        new OnResponse(WebRemoveMonsterHandler));
        request.SetParams("friendId", friendId);
        request.SetParams("slot", slot);
        request.RequestStart();
    }

    /// <summary>
    /// On success, applies any object changes, then reloads the fostering cache if the reply
    /// carries a "fostering" map.
    /// </summary>
    private void WebRemoveMonsterHandler(HTTPRequest request, HTTPMessage response) {
        if(response.ErrorCode == ServerErrorCode.NoError) {
            Dictionary<string, object> responseData = response.Data.toDictionary();
            Dictionary<string, object> changeObject = responseData.dictionaryValue<string, object>("changeObject");
            if(changeObject != null) {
                ObjectDataHandler.Instance.SetObjects(changeObject);
            }

            Dictionary<string, object> fosteringData = responseData.dictionaryValue<string, object>("fostering");
            if(fosteringData != null) {
                ReloadFosteringCache(fosteringData);
            }
        }

        NotificationCenter.Default.Post("RemoveMonsterResult", null, response);
    }

    /// <summary>
    /// The flag is raised before sending, and no activity indicator is shown for this background
    /// request.
    /// </summary>
    public void WebSettle() {
        _isSettling = true;
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleFosterage,
                                                        "settle",
                                                        new OnResponse(WebSettleHandler));
        request.IndicatorType = MiviZo.ActivityIndicatorType.None;
        request.RequestStart();
    }

    /// <summary>
    /// The flag is cleared before the error check, so a failed settle does not block later
    /// RefreshFostering calls.
    /// </summary>
    private void WebSettleHandler(HTTPRequest request, HTTPMessage response) {
        _isSettling = false;
        if(response.ErrorCode == ServerErrorCode.NoError) {
            Dictionary<string, object> responseData = response.Data.toDictionary();
            SettleHandler(responseData);
        }

        NotificationCenter.Default.Post("SettleResult", null, response);
    }

    /// <summary>
    /// Shared by settle replies and SettleMessage. It applies object changes first, then reloads
    /// the fostering cache and runs the foster-over popup check with false, only when "fostering"
    /// is present.
    /// </summary>
    private void SettleHandler(Dictionary<string, object> data) {
        Dictionary<string, object> changeObject = data.dictionaryValue<string, object>("changeObject");
        if(changeObject != null) {
            ObjectDataHandler.Instance.SetObjects(changeObject);
        }

        Dictionary<string, object> fosteringData = data.dictionaryValue<string, object>("fostering");
        if(fosteringData != null) {
            ReloadFosteringCache(fosteringData);
            PopupDataHandler.Instance.CheckFosterOverOption(false);
        }
    }
    
    /// <summary>
    /// On success, only object changes are applied; slot data is not reloaded by this request.
    /// </summary>
    public void WebExpandSlot(int type) {
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleFosterage,
            "expandSlot",
            new OnResponse(WebExpandSlotHandler));
        request.SetParams("type", type);
        request.RequestStart();
    }

    private void WebExpandSlotHandler(HTTPRequest request, HTTPMessage response) {
        if(response.ErrorCode == ServerErrorCode.NoError) {
            Dictionary<string, object> responseData = response.Data.toDictionary();
            Dictionary<string, object> changeObject = responseData.dictionaryValue<string, object>("changeObject");
            if(changeObject != null) {
                ObjectDataHandler.Instance.SetObjects(changeObject);
            }
        }

        NotificationCenter.Default.Post("ExpandSlotResult", null, response);
    }

    /// <summary>
    /// Convert.ToInt32 maps false to enum value 0 and true to 1 for the indicator type.
    /// </summary>
    public void WebGetFostering(bool chrysanthemumTurn = true, ErrorPopupType popupType = ErrorPopupType.Restart) {
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleFosterage,
                                                        "getFostering",
                                                        new OnResponse(WebGetFosteringHandler));
        request.IndicatorType = (MiviZo.ActivityIndicatorType)Convert.ToInt32(chrysanthemumTurn);
        request.PopupType = popupType;
        request.RequestStart();
    }

    /// <summary>
    /// The whole reply body is the fostering map, passed straight to ReloadFosteringCache.
    /// </summary>
    private void WebGetFosteringHandler(HTTPRequest request, HTTPMessage response) {
        if(response.ErrorCode == ServerErrorCode.NoError) {
            Dictionary<string, object> responseData = response.Data.toDictionary();
            ReloadFosteringCache(responseData);
        }

        NotificationCenter.Default.Post("GetFosteringResult", null, response);
    }

    public void WebGetFosterageSlot(bool chrysanthemumTurn = true, ErrorPopupType popupType = ErrorPopupType.Restart) {
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleFosterage,
            "getFosterageSlot",
            new OnResponse(WebGetFosterageSlotHandler));
        request.IndicatorType = (MiviZo.ActivityIndicatorType)Convert.ToInt32(chrysanthemumTurn);
        request.PopupType = popupType;
        request.RequestStart();
    }

    /// <summary>
    /// The whole reply body is the slot map, passed to ReloadFosterageDataCache.
    /// </summary>
    private void WebGetFosterageSlotHandler(HTTPRequest request, HTTPMessage response) {
        if(response.ErrorCode == ServerErrorCode.NoError) {
            Dictionary<string, object> responseData = response.Data.toDictionary();
            ReloadFosterageDataCache(responseData);
        }

        NotificationCenter.Default.Post("GetFosterageSlotResult", null, response);
    }
}
