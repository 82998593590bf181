/*
 * Tracks a seven-day login reward. The "config" section of dailyReward.json lists each day's
 * reward, and the dailyReward user table holds a status for each day. ReloadDayData merges the two
 * into _dailyDataList: one copied config entry per day, with a status flag added, sorted by day.
 * today, rewardStatus and IsGetAllReward are computed from that list on each read, so
 * OnLoadUserData must have run before they are used. WebAddReward sends a claim to the server; its
 * handler applies item changes, sets TodayIsClaimed and posts a notification. UpdateData stores
 * the changed days and rebuilds the list.
 */
using System.Collections.Generic;

public class DailyNotification
{
    public const string Reload = "DailyDataReloadNotification";
    public const string GetReward = "DailyDataGetDailyRewardNotification";
    public const string Rewarded = "DailyRewardedNotification";
}

/// <summary>
/// 七天乐数据处理
/// </summary>
internal sealed class DailyDataHandler : DataHandler<DailyDataHandler, Dictionary<string, object>>
{
    //七天乐的WebSocket模块名
    public const string WebSocketModuleDaily = "dailyReward";

    //七天乐配置信息
    private Dictionary<string, object> _rewardConfig;

    private List<Dictionary<string, object>> _dailyDataList;

    public bool IsUnlock;
    public bool TodayIsClaimed;

    public Dictionary<string, object> ConfigsData
    {
        get { return _rewardConfig; }
    }

    /// <summary>
    /// TRUE标示奖励已领取，FALSE表示奖励未领取
    /// </summary>
    public bool rewardStatus
    {
        get
        {
            // While the system is locked, the reward reports as already taken, so nothing prompts
            // a claim.
            if (!IsUnlock)
            {
                return true;
            }

            Dictionary<string, object> data = _dailyDataList.Find(x =>
            {
                return DictionaryConvert.intValue(x, "day", 0) == today;
            });

            if (data == null)
            {
                return false;
            }

            return DictionaryConvert.boolValue(data, "status", false);
        }
    }

    public int today
    {
        get
        {
            // Counts claimed days and adds one unless today's claim is done. With days 1 and 2
            // claimed and TodayIsClaimed false, today is 3; after claiming, day 3 has status true
            // and the flag is set, so it stays 3.
            int day = _dailyDataList.FindAll((x) =>
            {
                return DictionaryConvert.boolValue(x, "status", false);
            }).Count;

            if (false == TodayIsClaimed)
            {
                ++day;
            }

            return day;
        }
    }

    public bool IsGetAllReward
    {
        get
        {
            int day = _dailyDataList.FindAll((x) =>
            {
                return DictionaryConvert.boolValue(x, "status", false);
            }).Count;

            // True when every listed day has status true, which also holds for an empty list.
            return (day == _dailyDataList.Count);
        }
    }

    public DailyDataHandler()
    {
        _configRelativeURL = "dailyReward.json";

        _tableName = WebSocketModuleDaily;

        LoadConfig();
    }

    protected override void OnLoadConfig()
    {
        _rewardConfig = DictionaryConvert.dictionaryValue(_config, "config");
    }

    protected override void OnLoadUserData()
    {
        // The unlock state is read only when user data loads; it does not follow later unlocks.
        IsUnlock = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.IsSystemUnlocked(WebSocketModuleDaily);
        _dailyDataList = new List<Dictionary<string, object>>();

        ReloadDayData();
    }

    private void ReloadDayData()
    {
        _dailyDataList.Clear();

        foreach (KeyValuePair<string, object> item in _rewardConfig)
        {
            // The config entry is copied so that adding "status" does not change _rewardConfig,
            // which is reused on each reload.
            Dictionary<string, object> dayData = DictionaryConvert.copy(item.Value.toDictionary());
            string day = DictionaryConvert.stringValue(dayData, "day");

            if (_userData == null)
            {
                dayData.Add("status", false);
            }
            else
            {
                // Stored user records are keyed by the day as a string.
                Dictionary<string, object> userData = DictionaryConvert.dictionaryValue(_userData, day);

                dayData.Add("status", DictionaryConvert.boolValue(userData, "status", false));
            }

            _dailyDataList.Add(dayData);
        }

        // The list is sorted by numeric day, because enumerating the config does not guarantee day
        // order.
        _dailyDataList.Sort((Dictionary<string, object> x, Dictionary<string, object> y) =>
        {
            return DictionaryConvert.intValue(x, "day").CompareTo(DictionaryConvert.intValue(y, "day"));
        });
    }

    public void UpdateData(Dictionary<string, object> changedDays)
    {
        foreach (KeyValuePair<string, object> item in changedDays)
        {
            // Each changed entry is stored under its own "day" value; the outer key is not used.
            string day = DictionaryConvert.stringValue(item.Value.toDictionary(), "day");

            _userData[day] = item.Value.toDictionary();
        }

        SaveUserData();

        ReloadDayData();
    }
    public void WebAddReward()
    {
        MiviZo.WebSocketRequest request = new MiviZo.WebSocketRequest("user", "getDailyReward", WebAddRewardGrade);
        request.RequestStart();
    }
    public void WebAddRewardGrade(MiviZo.HTTPRequest request, MiviZo.HTTPMessage response)
    {
        //服务器返回错误提示
        if (ServerErrorCode.NoError != response.ErrorCode)
        {
            // An error reply returns without changes, so TodayIsClaimed stays as it was.
            return;
        }

        Dictionary<string, object> data = response.Data.toDictionary();

        Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue(data, "changeObject");
        DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);

        TodayIsClaimed = true;

        QuavoLin.NotificationCenter.NotificationCenter.Default.Post(DailyNotification.GetReward);
    }
}
