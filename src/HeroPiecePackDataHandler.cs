/*
 * Builds the player's hero piece pack list by joining each pack entry in the loaded config with
 * the player's saved count and open count, then keeps that list current as server updates arrive.
 * BatchUpdateData applies a batch of pack records, saves once and posts a reload notification,
 * while the getters read only the in-memory list. Opening a pack sends an "open" request over the
 * heroPiecePack socket module. Its handler passes item changes to ObjectDataHandler before
 * broadcasting the piece id and count received.
 */
using System.Collections.Generic;
using MiviZo;
using QuavoLin.NotificationCenter;

public class HeroPiecePackDataHandler : DataHandler<HeroPiecePackDataHandler, Dictionary<string, object>>
{
    public const string WebSocketModuleHeroPiecePack = "heroPiecePack";
    /// <summary>
    /// Format key for the per-pack NEW flag in user defaults; pack 5 gives
    /// "heroPiecePackIsNewStatus5".
    /// </summary>
    public const string HeroPiecePackIsNewStatus = "heroPiecePackIsNewStatus{0}";

    List<HeroPiecePackData> _heroPiecePackList = null;

    #region DataHandlerBase函数
    public HeroPiecePackDataHandler()
        : base()
    {
        _tableName = WebSocketModuleHeroPiecePack;
        _configRelativeURL = "heroPiecePack.json";
        // Config must be loaded and the list created before user data is reloaded, because
        // OnLoadUserData reads _config and clears and fills this list.
        LoadConfig();

        _heroPiecePackList = new List<HeroPiecePackData>();
        ReloadUserData();
    }

    protected override void OnLoadUserData()
    {
        //HeroPiecePack
        _heroPiecePackList.Clear();
        // Each value under "config" describes one pack; a pack with no saved user record gets
        // count and openCount of 0 from the defaults.
        Dictionary<string, object> packs = DictionaryConvert.dictionaryValue<string, object>(_config, "config", null);
        foreach (KeyValuePair<string, object> HeroPiecePack in packs)
        {
            Dictionary<string, object> dic = ObjectConvert.toDictionary(HeroPiecePack.Value, null);
            HeroPiecePackData data = new HeroPiecePackData();
            data.packId = DictionaryConvert.intValue<string, object>(dic, "packId", 0);
            data.rarity1 = DictionaryConvert.stringValue<string, object>(dic, "rarity1", null);
            data.rarity2 = DictionaryConvert.stringValue<string, object>(dic, "rarity2", null);

            Dictionary<string, object> hopd = GetHeroPiecePackUserData(data.packId);
            data.count = DictionaryConvert.intValue<string, object>(hopd, "count", 0);
            data.openCount = DictionaryConvert.intValue<string, object>(hopd, "openCount", 0);
            _heroPiecePackList.Add(data);
            //红点NEW显示
            string isNewStr = string.Format(HeroPiecePackIsNewStatus, data.packId);
            bool isNew = Common.BoolFromUserDefaults(isNewStr);
            // Set after Add, but the list holds this same object, so the flag still shows through
            // the list.
            data.isNew = isNew;
        }
    }
    #endregion

    public void BatchUpdateData(Dictionary<string, object> data)
    {
        foreach (KeyValuePair<string, object> s in data)
        {
            Dictionary<string, object> dic = ObjectConvert.toDictionary(s.Value, null);
            string packId = DictionaryConvert.stringValue<string, object>(dic, "packId", null);
            int count = DictionaryConvert.intValue<string, object>(dic, "count", 0);
            // Stores the raw record under its pack id without saving; the single SaveUserData
            // after the loop writes the whole batch.
            SetUserData(packId, dic, false);

            HeroPiecePackData heroPiecePack = GetHeroPiecePackData(ObjectConvert.toInt(packId, 0));
            // A rise in count marks the pack NEW in memory only: going from 2 to 3 sets isNew,
            // while 3 to 3 or a drop leaves the flag as it was.
            if (count > heroPiecePack.count)
            {
                heroPiecePack.isNew = true;
            }
            heroPiecePack.count = count;
            heroPiecePack.openCount = DictionaryConvert.intValue<string, object>(dic, "openCount", 0);
        }
        SaveUserData();
        QuavoLin.NotificationCenter.NotificationCenter.Default.Post("ReloadHeroPiecePackDataNotification", null, null, false);
    }

    #region 公开获取玩家所有碎片包函数
    /// <summary>
    /// Linear search by id; returns null when no pack has that id.
    /// </summary>
    public HeroPiecePackData GetHeroPiecePackData(int packId)
    {
        foreach (HeroPiecePackData data in _heroPiecePackList)
        {
            if (data.packId == packId)
            {
                return data;
            }
        }
        return null;
    }
    #endregion

    public List<HeroPiecePackData> GetHeroPiecePackList()
    {
        return _heroPiecePackList;
    }

    /// <summary>
    /// Total pieces over all packs; 0 for an empty list.
    /// </summary>
    public int GetHeroPiecePackCount()
    {
        int count = 0;
        foreach (HeroPiecePackData data in _heroPiecePackList)
        {
            count += data.count;
        }
        return count;
    }

    /// <summary>
    /// True as soon as any pack is flagged NEW, which drives the red-dot badge.
    /// </summary>
    public bool GetHeroPiecePackNew()
    {
        bool isNew = false;
        foreach (HeroPiecePackData data in _heroPiecePackList)
        {
            if (data.isNew)
            {
                isNew = true;
                break;
            }
        }
        return isNew;
    }

    #region 获取碎片配置/玩家碎片包数据函数
    /// <summary>
    /// Config and user data are both keyed by the pack id written as a string.
    /// </summary>
    public Dictionary<string, object> GetHeroPiecePackConfig(int packId)
    {
        Dictionary<string, object> config = DictionaryConvert.dictionaryValue<string, object>(_config, "config", null);
        return DictionaryConvert.dictionaryValue<string, object>(config, ObjectConvert.toString(packId, null), null);
    }

    public Dictionary<string, object> GetHeroPiecePackUserData(int packId)
    {
        return DictionaryConvert.dictionaryValue<string, object>(_userData, ObjectConvert.toString(packId, null), null);
    }
    #endregion

    #region Web函数
    public void WebOpenHeroPiecePack(int packId)
    {
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleHeroPiecePack, "open", WebHandlerOpenHeroPiecePack);
        request.IndicatorType = MiviZo.ActivityIndicatorType.None;
        request.SetParams("packId", packId);
        request.RequestStart();
    }

    void WebHandlerOpenHeroPiecePack(MiviZo.HTTPRequest request, MiviZo.HTTPMessage response)
    {
        // On a server error nothing is applied and no completion notification is posted.
        if (response.ErrorCode != ServerErrorCode.NoError)
        {
            return;
        }

        Dictionary<string, object> responseData = ObjectConvert.toDictionary(response.Data, null);
        //物品数据更改
        Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue<string, object>(responseData, "changeObject", null);
        DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
        //碎片包内容
        int heroPieceId = DictionaryConvert.intValue<string, object>(responseData, "heroPieceId", 0);
        // Missing fields default to 0, so listeners can receive a piece id and count of 0.
        int count = DictionaryConvert.intValue<string, object>(responseData, "count", 0);

        Dictionary<string, object> info = new Dictionary<string, object>() { { "heroPieceId", heroPieceId }, { "count", count } };
        NotificationCenter.Default.Post("OpenHeroPiecePackCompleteNotification", null, info, false);
    }
    #endregion
}
