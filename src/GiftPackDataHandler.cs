/*
 * Keeps the player's gift packs: it builds one GiftPackData per entry of the loaded giftPack.json
 * config, overlays each pack's user data, and answers which packs may be shown. Server data comes
 * in through SetGiftPack, which writes each key, saves, reloads and posts
 * GiftPackDataReloadNotification. A sale goes out as a giftPack sellGiftPack socket request. On
 * success, the reply's changeObject is applied, and the NTP time is stored locally when pack 2 or
 * 3 was sold. CheckCanTakeEffectRevengeGiftPack reads that time back for a 12-hour hold, then uses
 * the PlayerUsedRevengeItem flag and the spaceship's attack records to decide what to return.
 */
using System;
using System.Collections.Generic;
using MiviZo;
using QuavoLin.NotificationCenter;

public class GiftPackDataHandler : DataHandler<GiftPackDataHandler, Dictionary<string, object>>
{
    public const string WebSocketModuleGiftPack = "giftPack";
    
    public const string GiftPackVIPShowPopup = "GiftPackVIPShowPopup";
    
    public const string GiftPackRevengeTakeEffectTime = "GiftPackRevengeTakeEffectTime";              //復仇禮包生效時間的本地端儲存時間點 ※UTC時間※

    /// <summary>
    /// Set through SetPlayerUsedRevengeItem. It is cleared by ClearOutData and by
    /// CheckCanTakeEffectRevengeGiftPack during its 12-hour hold.
    /// </summary>
    private bool PlayerUsedRevengeItem;

    /// <summary>
    /// Rebuilt from scratch in OnLoadUserData. GetGiftPackData searches it linearly by id and
    /// returns the first match, or null.
    /// </summary>
    private List<GiftPackData> _giftList;

    public GiftPackDataHandler()
    {
        this._tableName = WebSocketModuleGiftPack;
        this._configRelativeURL = "giftPack.json";
        this.LoadConfig();
        this._giftList = new List<GiftPackData>();
    }

    public override void ClearOutData()
    {
        this.PlayerUsedRevengeItem = false;
    }

    protected override void OnLoadUserData()
    {
        // Clearing first keeps repeated loads from duplicating packs. Packs with no user data
        // entry keep only their config values.
        this._giftList.Clear();      
        var tmpGiftPackList = _config.dictionaryValue<string, object>("config");
        foreach (var item in tmpGiftPackList)
        {
            var tmpGiftPackData = new GiftPackData();            
            tmpGiftPackData.ReloadConfig(item.Value.toDictionary());
            if (_userData.ContainsKey(tmpGiftPackData.GiftPackId.ToString()))
            {
                tmpGiftPackData.ReloadUserData(_userData.dictionaryValue<string, object>(tmpGiftPackData.GiftPackId.ToString()));

                //特別處理VIP禮包，假如禮包已經購買就設置可在一年之後購買。
                if (tmpGiftPackData.GiftPackId == 4)
                {
                    // One year is 3600 * 24 * 365 = 31,536,000 seconds added to the NTP time,
                    // applied only when pack 4 has user data.
                    tmpGiftPackData.ExpireTime = NTPManger.Instance.time + 3600 * 24 * 365;
                }
            }

            _giftList.Add(tmpGiftPackData);
        }
    }

    public void SetPlayerUsedRevengeItem(bool used)
    {
        this.PlayerUsedRevengeItem = used;
    }

    public void SetGiftPack(Dictionary<string, object> data)
    {
        // Null or empty input returns before anything is saved, reloaded or posted.
        if (data == null || data.Count == 0)
        {
            return;
        }

        foreach (var item in data)
        {
            SetUserData(item.Key, item.Value);
        }

        // Saves once after all keys are written, then reloads before posting, so the notification
        // follows the reload.
        SaveUserData();
        ReloadUserData();
        NotificationCenter.Default.Post(GiftPackDataNotification.GiftPackDataReloadNotification);
    }

    public bool CheckPopupNewbieGiftPack()
    {
        var isShow = false;
        // Pack 1 decides the result. It is true when the pack is unlocked, not expired, not bought
        // and not yet popped up; otherwise it is true only when the pack is unlocked and
        // IsTakeEffect is false. Example: unlocked, bought and IsTakeEffect false gives true.
        var NewbieGiftPackData = this.GetGiftPackData(1);        
        if (NewbieGiftPackData.Unlock && !NewbieGiftPackData.IsExpire 
            && !NewbieGiftPackData.IsBought && !NewbieGiftPackData.IsPopup)
        {
            isShow = true;
        }
        else
        {
            if(NewbieGiftPackData.Unlock && !NewbieGiftPackData.IsTakeEffect)
            {
                isShow = true;
            }
            else
            {
                isShow = false;
            }
        }
        return isShow;
    }

    public GiftPackData GetGiftPackData(int giftPackId)
    {
        for (int i = 0; i < _giftList.Count; i++)
        {
            var giftPack = _giftList[i];
            if (giftPack.GiftPackId == giftPackId)
            {
                return giftPack;
            }
        }

        return null;
    }

    /// <summary>
    /// True only for a pack that is unlocked, not expired and not bought. These are the packs
    /// GetAllGiftPackExpireTime compares.
    /// </summary>
    private bool CheckGiftPackExpire(int giftPackId)
    {
        var giftPack = this.GetGiftPackData(giftPackId);
        if (!giftPack.Unlock)
        {
            return false;
        }

        if (giftPack.IsExpire)
        {
            return false;
        }

        if (giftPack.IsBought)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the qualifying pack with the smallest ExpireTime, or null when none qualifies. The
    /// strict less-than keeps the earlier list entry on a tie; e.g. times 500, 300, 300 pick the
    /// second pack.
    /// </summary>
    public GiftPackData GetAllGiftPackExpireTime()
    {
        GiftPackData giftPack = null;
        for (int i = 0; i < this._giftList.Count; i++)
        {
            var tmpGiftPack = _giftList[i];
            if (this.CheckGiftPackExpire(tmpGiftPack.GiftPackId))
            {
                if (giftPack == null)
                {
                    giftPack = tmpGiftPack;
                }
                if (tmpGiftPack.ExpireTime < giftPack.ExpireTime)
                {
                    giftPack = tmpGiftPack; 
                }   
            }
        }
        if (giftPack != null && giftPack.IsExpire)
        {
            return null;
        }
        return giftPack;
    }

    public List<object> CheckCanTakeEffectRevengeGiftPack()
    {
        var resultList = new List<object>();

        //±12小時內已結算不出現禮包
        var lastPayTime = Common.IntegerFromUserDefaults(GiftPackRevengeTakeEffectTime);
        int pastSecond = NTPManger.Instance.time - lastPayTime;
        // 43200 seconds is 12 hours. If the time stored by the sell handler is less than that ago,
        // the flag is cleared and an empty list is returned.
        if (pastSecond < 43200)
        {
            this.PlayerUsedRevengeItem = false;
            return resultList;
        }
        
        //檢查小、大禮包是否已經被購買
        var smallGiftPack = this.GetGiftPackData(2);
        var bigGiftPack = this.GetGiftPackData(3);
        // Packs 2 and 3 are listed only when they are unlocked, unbought and IsExpire is true.
        if (smallGiftPack.Unlock && !smallGiftPack.IsBought && smallGiftPack.IsExpire)
        {
            resultList.Add(smallGiftPack.GiftPackId);
        }
        if (bigGiftPack.Unlock && !bigGiftPack.IsBought && bigGiftPack.IsExpire)
        {
            resultList.Add(bigGiftPack.GiftPackId);
        }

        // With the flag set, the listed packs are returned without any record check.
        if (this.PlayerUsedRevengeItem)
        {
            return resultList;
        }

        //obRecord 是一個list物件，包含敵人列表(記錄所有所有的敵人訊息)
        //其中內容格式如下：
        //{
        //  "type":"surprise",
        //  "userId":123456,
        //  "time":1527638054
        //}
        var recordList = SpaceShipDataHandler.Instance.RecordList;
        List<Dictionary<string, object>> resultRecordList = new List<Dictionary<string, object>>();

        //設置檢索日期區間
        var yesterday = NTPManger.Instance.NowTime.ToString("yyyy/MM/dd 00:00:00");
        // Both bounds come from NowTime's own date, so the window covers 00:00:00 through 23:59:59
        // of that day. It is converted to timestamps to compare with each record's time.
        DateTime yesterdayDateTime = DateTime.Parse(yesterday);
        var yesterdatTimeStamp = (CommonSingleton.DateTimeToGreenwichTimestamp(yesterdayDateTime, NTPManger.Instance.UnixDateTime)).toInt();

        var today = NTPManger.Instance.NowTime.ToString("yyyy/MM/dd 23:59:59");
        DateTime todayDateTime = DateTime.Parse(today);
        var todayTimeStamp = (CommonSingleton.DateTimeToGreenwichTimestamp(todayDateTime, NTPManger.Instance.UnixDateTime)).toInt();

        //記錄次數來源資料
        var userIdApperTimes = new Dictionary<string, RevengeStruct>();

        //該禮包檢查條件為昨晚之後
        bool revengeItemCondition = false;
        // Only surprise records inside the window count, and the loop stops at the first condition
        // met.
        foreach (var recordData in recordList)
        {
            var record = recordData.toDictionary();
            var type = record.stringValue("type");
            var time = record.intValue("time");
            var userId = record.intValue("userId");

            //1.禮包條件1：是遇襲資料且，出現時間大於今天0點
            if (type.Equals("surprise") && time >= yesterdatTimeStamp && time <= todayTimeStamp)
            {
                resultRecordList.Add(record);
                // The 8th matching record ends the loop before its userId is counted.
                if (resultRecordList.Count >= 8)
                {
                    revengeItemCondition = true;
                    break;
                }

                //2.禮包條件2： 三個不同遇襲目標
                if (userIdApperTimes.ContainsKey(userId.ToString()))
                {
                    var tmpRevengeStruct = userIdApperTimes[userId.ToString()];
                    tmpRevengeStruct.Count++;
                    // RevengeStruct is a value type (its fields are set below without new), so the
                    // incremented copy must be written back or the stored count would never grow.
                    userIdApperTimes[userId.ToString()] = tmpRevengeStruct;

                    // A single userId reaching 3 matching records also ends the loop; e.g. userIds
                    // 5, 9, 5, 5 stop on the fourth record.
                    if (tmpRevengeStruct.Count >= 3)
                    {
                        revengeItemCondition = true;
                        break;
                    }
                }
                else
                {
                    RevengeStruct tmpRevengeStruct;
                    tmpRevengeStruct.UserId = userId.ToString();
                    tmpRevengeStruct.Count = 1;
                    userIdApperTimes.Add(tmpRevengeStruct.UserId, tmpRevengeStruct);
                }
            }
        }

        //3.目前遇襲資訊數量為8個(禮包)
        if (revengeItemCondition)
        {
            return resultList;
        }

        //4.目前遇襲資訊中某一個目標遇襲次數為超過3次(禮包)

        //如果上述條件都不達成就不開啟復仇禮包
        resultList.Clear();
        // When neither condition is met, any packs listed above are dropped and an empty list is
        // returned.
        return resultList;
    }


    //====web request====
    public void WebSellGiftPack(List<object> giftPackList, bool ChrysanthemumTurn = true)
    {
        var request = new WebSocketRequest(WebSocketModuleGiftPack, "sellGiftPack", WebHandlerSellGiftPack);
        // ChrysanthemumTurn chooses between an always-shown activity indicator and none.
        request.IndicatorType = ChrysanthemumTurn ? ActivityIndicatorType.Always : ActivityIndicatorType.None;
        // The id list is sent as one JSON string. The response handler reads this same parameter
        // back to learn what was sold.
        request.SetParams("giftPackId", JsonParse.SerializeObject(giftPackList));
        request.RequestStart();
    }

    //====web response====
    void WebHandlerSellGiftPack(HTTPRequest request, HTTPMessage response)
    {
        // On any error code, nothing is applied and no notification is posted.
        if(response.ErrorCode != ServerErrorCode.NoError)
        {
            return;
        }

        //先處理call回來的changeObject
        var responseDictionaryData = response.Data.toDictionary();
        var changeObject = responseDictionaryData.dictionaryValue<string, object>("changeObject");
        if (changeObject != null)
        {
            ObjectDataHandler.Instance.SetObjects(changeObject);
        }

        //檢查出售的是否為復仇禮包，如果是就設定生效時間
        var giftPackParam = request.Params.stringValue("giftPackId");
        if (giftPackParam != null)
        {
            var paramList = JsonParse.DeserializeObject<List<object>>(giftPackParam);
            foreach (var param in paramList)
            {
                var giftPackId = param.toInt();
                // Selling pack 2 or 3 records the NTP time once, however many of them are in the
                // list. CheckCanTakeEffectRevengeGiftPack measures its 12 hours from this value.
                if (giftPackId == 2 || giftPackId == 3)
                {
                    //記錄並保存生效時間，但要以UTC時戳保存避免時區錯誤
                    Common.SetIntegerToUserDefaults(NTPManger.Instance.time, GiftPackDataHandler.GiftPackRevengeTakeEffectTime);
                    break;
                }
            }
        }

        // Posted after every successful sale, whether or not a revenge pack was in it.
        NotificationCenter.Default.Post(GiftPackDataNotification.GiftPackDataTakeEffectNotification);
    }


    public void WebUpdatePopupCount(List<Dictionary<object, string>> giftPackList)
    {
        var request = new WebSocketRequest(WebSocketModuleGiftPack, "updatePopupCount", WebHandlerUpdatePopupCount);
        // Unlike the sell request, the list goes under the key giftPack and no indicator type is
        // set.
        request.SetParams(WebSocketModuleGiftPack, JsonParse.SerializeObject(giftPackList));
        request.RequestStart();
    }

    void WebHandlerUpdatePopupCount(HTTPRequest request, HTTPMessage response)
    {
        if (response.ErrorCode != ServerErrorCode.NoError)
        {
            return;
        }

        //先處理call回來的changeObject
        var responseDictionaryData = response.Data.toDictionary();
        var changeObject = responseDictionaryData.dictionaryValue<string, object>("changeObject");
        ObjectDataHandler.Instance.SetObjects(changeObject);
    }

}
