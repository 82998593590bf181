/*
 * Keeps one AreaData object per area in the area config and tracks which area the player is in.
 * The constructor loads area.json and areaSequence.json. After user data loads, OnLoadUserData
 * rebuilds every AreaData from config and hands the stored user data only to the current area.
 * SetArea writes area changes into user data and reloads the current area. SelectMode checks costs
 * locally, then sends a selectMode request; its handler applies item changes and posts the result.
 * Listeners learn of changes through the names in AreaNotification.
 */
using System.Collections.Generic;
using System;
using QuavoLin.DataBase;
using UnityEngine;

/// <summary>
/// Notification names that this handler and its listeners share. A listener must use the same
/// string the poster uses.
/// </summary>
public class AreaNotification
{
    public const string AreaDataReloadNotification = "AreaDataReloadNotification";
    public const string SelectModeResultNotification = "SelectModeResultNotification";
    public const string ExploreStartAnimationNotification = "ExploreStartAnimationNotification";
    public const string ExploreFinishAnimationNotification = "ExploreFinishAnimationNotification";
    public const string ExploreFinishStandbyAnimationNotification = "ExploreFinishStandbyAnimationNotification";
}


sealed internal class AreaDataHandler : DataHandler<AreaDataHandler, Dictionary<string, object>>
{
    public const string WebSocketModuleArea = "Area";
    public const string WebSocketModuleDash = "Dash";

    public const string PlayModeMain = "main";
    public const string PlayModeReward = "reward";
    public const string PlayModeFriendBoss = "friendBoss";
    public const string PlayModeAssistFriendBoss = "assistFriendBoss";
    public const string PlayModeRevenge = "revenge";
    public const string PlayModeSuperRevenge = "superRevenge";
    public const string PlayModeSurprise = "surprise";
    public const string PlayModeSpaceShipDash = "spaceShipDash";
    public const string PlayModeFlightShoot = "flightShoot";
    public const string PlayModeShipExplore = "shipExplore";

    public const string PlayAutoExploreAnimationKey = "AutoExploreAnimationKey";
    /// <summary>
    /// Id of the player's current area. It is read from the "areaId" user key and defaults to 0
    /// when that key is absent.
    /// </summary>
    private int _areaId;
    /// <summary>
    /// Keyed by the config key of each area. GetAreaData(int) expects that key to equal the area id
    /// written as a string.
    /// </summary>
    private Dictionary<string, AreaData> _areaDatas;
    private Dictionary<string, object> _areaSequenceConfigs;

    public bool IsAutoExplore = false;

    public AreaDataHandler()
    {
        // Both fields must be set before LoadConfig, which reads _configRelativeURL. The sequence
        // config is loaded here because OnLoadUserData needs it alongside _config.
        _configRelativeURL = "area.json";
        _tableName = "area";
        _areaDatas = new Dictionary<string, AreaData>();
        _areaSequenceConfigs = LoadConfig<Dictionary<string, object>>("areaSequence.json");
        LoadConfig();
    }

    public int AreaId
    {
        get { return _areaId; }
    }

    /// <summary>
    /// Only the auto-explore flag is reset; loaded area data and the current area id are kept.
    /// </summary>
    public override void ClearOutData()
    {
        IsAutoExplore = false;
    }

    protected override void OnLoadUserData()
    {
        _areaId = ObjectConvert.toInt(GetUserData("areaId"), 0);

        // Every AreaData is rebuilt on each load, so objects handed out by earlier calls are no
        // longer the ones held here.
        _areaDatas.Clear();

        Dictionary<string, object> areaDatas = DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(_config, "config"), "areas");
        Dictionary<string, object> sequenceModeDatas = DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(_areaSequenceConfigs, "config"), "mode");

        foreach (var kv in areaDatas)
        {
            AreaData areaData = new AreaData();
            areaData.ReloadConfig(ObjectConvert.toDictionary(kv.Value));
            areaData.ReloadSequenceConfig(sequenceModeDatas);
            // Only the current area receives user data. Every other area is built from config
            // alone.
            if (_areaId == areaData.AreaId)
            {
                areaData.ReloadData(_userData);
            }
            _areaDatas.Add(kv.Key, areaData);
        }
    }

    public Dictionary<string, object> GetCurrentModeData()
    {
        return ObjectConvert.toDictionary(GetUserData("mode"));
    }

    public AreaData GetCurrentAreaData()
    {
        return GetAreaData(AreaId);
    }

    public Dictionary<string, object> GetCurrentAreaDataModeEnterCostConfig(string mode)
    {
        var curAreaData = GetCurrentAreaData();
        return curAreaData.GetModeEnterCostConfig(mode);
    }

    public Dictionary<string, object> GetCurrentAreaDataModeOpenCostConfig(string mode)
    {
        var curAreaData = GetCurrentAreaData();
        return curAreaData.GetModeOpenCostConfig(mode);
    }

    public AreaData GetAreaData(int areaId)
    {
        // Uses the Dictionary indexer, so an id with no matching config key throws
        // KeyNotFoundException rather than returning null.
        return _areaDatas[ObjectConvert.toString(areaId)];
    }

    // 获取未解锁的区域
    public List<AreaData> GetLockAreas()
    {
        List<AreaData> lockAreas = new List<AreaData>();
        foreach (KeyValuePair<string, AreaData> kv in _areaDatas)
        {
            AreaData areaData = kv.Value;
            // Uses >=, so the current area is included with all higher ids. For current id 3 and
            // areas 1 to 5, the result is 3, 4, 5 in ascending order.
            if (areaData.AreaId >= AreaId)
            {
                lockAreas.Add(areaData);
            }
        }

        lockAreas.Sort((AreaData o1, AreaData o2) =>
        {
            return o1.AreaId.CompareTo(o2.AreaId);
        });

        return lockAreas;
    }
    // 获取全部区域
    public List<AreaData> GetAllAreas()
    {
        List<AreaData> lockAreas = new List<AreaData>();
        foreach (KeyValuePair<string, AreaData> kv in _areaDatas)
        {
            AreaData areaData = kv.Value;
            lockAreas.Add(areaData);
        }
        lockAreas.Sort((AreaData o1, AreaData o2) =>
        {
            return o1.AreaId.CompareTo(o2.AreaId);
        });
        return lockAreas;
    }
    // 获取当前区域
    public List<AreaData> GetCurAreas()
    {
        List<AreaData> curAreas = new List<AreaData>();
        foreach (KeyValuePair<string, AreaData> kv in _areaDatas)
        {
            AreaData areaData = kv.Value;
            // Collects every area whose id equals the current one, in dictionary order, without
            // sorting.
            if (areaData.AreaId == AreaId)
            {
                curAreas.Add(areaData);
            }
        }
        return curAreas;
    }

    /// <summary>
    /// Returns the first area, in dictionary enumeration order, whose config for the given mode has
    /// a matching stageId. Returns null when none match.
    /// </summary>
    public AreaData GetAreaData(string mode, int stageId)
    {
        foreach (KeyValuePair<string, AreaData> kv in _areaDatas)
        {
            AreaData areaData = kv.Value;
            Dictionary<string, object> config = areaData.GetModeConfig(mode);
            int areaDataStageId = DictionaryConvert.intValue(config, "stageId");
            if (areaDataStageId == stageId)
            {
                return areaData;
            }
        }
        return null;
    }

    //修改区域数据
    public void SetArea(Dictionary<string, object> dict)
    {
        //如果设置区域，更新
        if (dict.ContainsKey("areaId"))
        {
            int areaId = ObjectConvert.toInt(dict["areaId"]);
            AreaData curAreaData = GetAreaData(_areaId);
            // The old area is cleared of user data before switching, so only one AreaData holds
            // user data at a time.
            curAreaData.ReloadData(null);

            // The unlock animation message is queued only when the area actually changes and no
            // such message is already pending, so repeated switches do not stack it.
            if (_areaId != areaId && !DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.HasMessageData("areaAnimation", "unlock"))
            {
                DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.AddViewMessage("areaAnimation", "unlock");
            }

            _areaId = areaId;
            // SetUserData saves immediately, so the new area id is persisted before the other keys
            // are processed.
            SetUserData("areaId", areaId);
            AreaData areaData = GetAreaData(_areaId);
            areaData.ReloadData(_userData);
            QuavoLin.NotificationCenter.NotificationCenter.Default.Post("CheckHeroStatusNotification", null, null);
        }

        //修改其他关卡数据
        foreach (KeyValuePair<string, object> kv in dict)
        {
            // areaId was handled above. Every other key whose value converts to a dictionary is
            // stored and saved one by one; other values are skipped.
            if (kv.Key.Equals("areaId"))
            {
                continue;
            }

            Dictionary<string, object> keyValue = ObjectConvert.toDictionary(kv.Value);

            if (keyValue != null)
            {
                SetUserData(kv.Key, keyValue);
            }


        }

        // Reloaded again so the current area sees the keys stored in the loop. When areaId was
        // present, that area is therefore loaded twice.
        AreaData curAreaData1 = GetAreaData(_areaId);
        curAreaData1.ReloadData(_userData);
        //更新通知
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post(AreaNotification.AreaDataReloadNotification, null, null);
    }




    //开始新的探索
    public ServerErrorCode SelectMode()
    {
        AreaData currentAreaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaData();
        Dictionary<string, object> modeConfig = currentAreaData.Config;
        // Reads "cost" from the current area's config with the indexer, so an area config without
        // "cost" throws. The check is local: on any shortfall the error code is returned and no
        // request is sent.
        List<object> costConfig = ObjectConvert.toList(modeConfig["cost"]);
        ServerErrorCode result = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.CheckEnough(costConfig);

        if (result != ServerErrorCode.NoError)
        {
            return result;
        }

        // NoError here only means the request was sent; the real outcome arrives later in
        // SelectModeHandler.
        MiviZo.WebSocketRequest req = new MiviZo.WebSocketRequest(WebSocketModuleArea, "selectMode", SelectModeHandler);
        req.IndicatorType = MiviZo.ActivityIndicatorType.None;
        req.PopupType = MiviZo.ErrorPopupType.Restart;
        req.RequestStart();

        return ServerErrorCode.NoError;
    }

    public void SelectModeHandler(MiviZo.HTTPRequest request, MiviZo.HTTPMessage response)
    {
        // On a server error, SelectModeResultNotification is posted with null data, so listeners
        // tell failure from success by the payload.
        if (response.ErrorCode != ServerErrorCode.NoError)
        {
            QuavoLin.NotificationCenter.NotificationCenter.Default.Post(AreaNotification.SelectModeResultNotification, null, null);
            return;
        }

        Dictionary<string, object> data = ObjectConvert.toDictionary(response.Data);
        if (data != null)
        {
            //增减物品
            Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue(data, "changeObject");
            // Item changes are applied before the result is posted, so listeners see updated
            // inventories.
            DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
        }
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post(AreaNotification.SelectModeResultNotification, null, data);
    }
}
