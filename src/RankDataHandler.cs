/*
 * Caches league rank data from the server over web-socket requests and tells listeners when it
 * changes. GetAllRank fetches positions 0 to 199 unless a time-based cache window is still open.
 * It fills RankDatas per user and the player's own UserRankData, then posts RankListReloadData.
 * Two small requests fetch only the player's entry: WebLoadGetRankInfo stores it as OldRank and
 * WebGameOverGetRankInfo as NewRank, so the pair can be compared. _webUploading blocks a second
 * full fetch while one is pending.
 */
using System.Collections.Generic;
using UnityEngine;
using MiviZo;
using QuavoLin.NotificationCenter;

internal sealed class RankDataHandler : DataHandler<RankDataHandler, Dictionary<string, object>> {
	public const string WebSocketModuleRank = "LeagueRank";
	
	public const string WebSocketActionGetRankInfo = "getRankInfo";
	
	public const string WebSocketActionUpdateLeagueRankCycleTime = "updateLeagueRankCycleTime";
    
    public Dictionary<string, RankData> RankDatas;
    
    public RankData UserRankData;

    public int FinalTime = 0;

    public int OldRank = 0;

    public int NewRank = 0;

    private int _cacheTime = 300;

    /// <summary>
    /// Time until which the cached list is reused. A successful full fetch sets it to
    /// NTPManger.Instance.time plus _cacheTime, so a time of 1000 gives 1300. 0 means no cache.
    /// </summary>
    private int _getCacheTime = 0;

    private bool _webUploading = false;

    public bool StartUpDataTimeStatus = false;
            
    public RankDataHandler() {
        _configRelativeURL = "rank.json";
        LoadConfig();

        RankDatas = new Dictionary<string, RankData>();
        UserRankData = new RankData();
    }

    /// <summary>
    /// Unlocking depends on the area: above 2 always, below 2 never. In area 2 it needs the
    /// "flightShoot" user data to show an areaBattleCount of at least 1. For example, area 2 with
    /// no count recorded reads the default 0, so the result is false.
    /// </summary>
    public bool RankButtonIsUnlock() {
        AreaData areaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaData();
        if (areaData.AreaId > 2) {
            return true;
        } else if (areaData.AreaId < 2) {
            return false;
        } else {
            Dictionary<string, object> shootCountDict = ObjectConvert.toDictionary(DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.GetUserData("flightShoot"));
            int areaBattleCount = DictionaryConvert.intValue(shootCountDict, "areaBattleCount", 0);
            return areaBattleCount >= 1;
        }
    }

    /// <summary>
    /// Resetting to 0 makes GetAllRank's check `_getCacheTime &lt;= time` pass for any non-negative
    /// time, which forces a new fetch.
    /// </summary>
    public void ClearCacheTime() {
        _getCacheTime = 0;
    }

    /// <summary>
    /// Entries are keyed by userId as a string. An existing RankData is reloaded in place rather
    /// than replaced, and users missing from the new list stay in RankDatas. A null list does
    /// nothing.
    /// </summary>
    private void HandlerCacheData(List<object> data) {
        if (data == null) {
            return;
        }
        foreach (object listValue in data) {
            Dictionary<string, object> dataItem = ObjectConvert.toDictionary(listValue);
            int userId = DictionaryConvert.intValue(dataItem, "userId");
            RankData rankData = GetRankData(userId);
            if (rankData == null) {
                rankData = new RankData();
            }
            RankDatas[userId.ToString()] = rankData;
            rankData.ReloadData(dataItem);
        }
    }

    private void HandlerUserData(Dictionary<string, object> data) {
        UserRankData.ReloadData(data);
    }

    private RankData GetRankData(int userId) {
        return DictionaryConvert.objectValue(RankDatas, userId.ToString(), null);
    }

    /// <summary>
    /// Returns a new array of every cached entry sorted by rank ascending, so ranks 3, 1, 2 come
    /// out as 1, 2, 3.
    /// </summary>
    public RankData[] GetRankList() {
        var result = DictionaryConvert.getValuesList(RankDatas);
        result.Sort(
            delegate (RankData x, RankData y) {
                    return x.rank.CompareTo(y.rank);  //ascending
                }
            );
        return result.ToArray();
    }

    public void GetAllRank() {
        if (_webUploading) {
            return;
        }

        // An expired or cleared cache asks the server for positions 0 to 199. Otherwise listeners
        // just reload from the cached data.
        if (_getCacheTime <= NTPManger.Instance.time) {
            WebGetMainRankInfo(0, 199, WebHandlerGetMainRankInfo);
        }
        else {
            NotificationCenter.Default.Post("RankListReloadData");
        }

    }

    private void WebHandlerGetMainRankInfo(HTTPRequest request, HTTPMessage response) {
        // Cleared before the error check so a failed request does not block later fetches. The
        // cache time is left as is, so the next call retries.
        _webUploading = false;
        if (response.ErrorCode != ServerErrorCode.NoError) {
            return;
        }

        Dictionary<string, object> responseDict = ObjectConvert.toDictionary(response.Data);
        List<object> rankList = DictionaryConvert.listValue(responseDict, "list");
        HandlerCacheData(rankList);

        Dictionary<string, object> myUserData = DictionaryConvert.dictionaryValue(responseDict, "myUserData");
        HandlerUserData(myUserData);

        FinalTime = DictionaryConvert.intValue(responseDict, "endTime");

        _getCacheTime = NTPManger.Instance.time + _cacheTime;

        NotificationCenter.Default.Post("RankListReloadData");
    }

    private void WebGetMainRankInfo(int start, int end, OnResponse callback) {
        _webUploading = true;
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleRank, WebSocketActionGetRankInfo, callback);
        request.SetParams("start", start);
        request.SetParams("end", end);
        request.RequestStart();
    }

    /// <summary>
    /// Fetches positions 0 to 1 with no indicator or error popup, only to read the player's own
    /// entry into OldRank.
    /// </summary>
    public void WebLoadGetRankInfo() {
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleRank, WebSocketActionGetRankInfo, WebHandlerLoadGetRankInfo);
        request.IndicatorType = ActivityIndicatorType.None;
        request.PopupType = ErrorPopupType.None;
        request.SetParams("start", 0);
        request.SetParams("end", 1);
        request.RequestStart();
    }

    private void WebHandlerLoadGetRankInfo(HTTPRequest request, HTTPMessage response) {
        if (response.ErrorCode != ServerErrorCode.NoError) {
            // Posted on failure too, so whoever waits for this result can go on. OldRank then
            // keeps its previous value.
            NotificationCenter.Default.Post("LoadGetRankInfoNotification");
            return;
        }

        Dictionary<string, object> responseDict = ObjectConvert.toDictionary(response.Data);

        Dictionary<string, object> myUserData = DictionaryConvert.dictionaryValue(responseDict, "myUserData");
        HandlerUserData(myUserData);
        OldRank = UserRankData.rank;

        NotificationCenter.Default.Post("LoadGetRankInfoNotification");
    }

    /// <summary>
    /// Same lightweight request as WebLoadGetRankInfo, but its result goes to NewRank.
    /// </summary>
    public void WebGameOverGetRankInfo() {
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleRank, WebSocketActionGetRankInfo, WebHandlerGameOverGetRankInfo);
        request.IndicatorType = ActivityIndicatorType.None;
        request.PopupType = ErrorPopupType.None;
        request.SetParams("start", 0);
        request.SetParams("end", 1);
        request.RequestStart();
    }

    private void WebHandlerGameOverGetRankInfo(HTTPRequest request, HTTPMessage response) {
        // Unlike the load variant, a failure posts nothing and NewRank stays unchanged.
        if (response.ErrorCode != ServerErrorCode.NoError) {
            return;
        }

        Dictionary<string, object> responseDict = ObjectConvert.toDictionary(response.Data);
        Dictionary<string, object> myUserData = DictionaryConvert.dictionaryValue(responseDict, "myUserData");
        HandlerUserData(myUserData);
        NewRank = UserRankData.rank;
        NotificationCenter.Default.Post("GameOverGetRankInfoNotification");
    }

}
