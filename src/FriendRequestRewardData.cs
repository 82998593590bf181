/*
 * Tracks rewards for friend invitations. The config gives a base reward id and a table of
 * count-based reward tiers, and the data holds one entry per reached count with baseReward and
 * countReward flags. Reward configs are looked up through the reward handler, and ReloadData posts
 * a notification so listeners can refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

public class FriendRequestRewardData {
    public const string FriendRequestRewardDataReloadNotification = "FriendRequestRewardDataReloadNotification"; 
	public FriendRequestRewardData() {
	}

    private Dictionary<string, object> _config;
    public Dictionary<string, object> Config {
        get { return this._config; }
    }

    private Dictionary<string, object> _data;
    public Dictionary<string, object> Data {
        get { return this._data; }
    }

    public int CurrentCount {
        // The number of entries in the data dictionary, or 0 before any data is loaded.
        get { return (this._data == null) ? 0 : this._data.Count; }        
    }

    private int _baseRewardId;
    public int BaseRewardId {
        get { return this._baseRewardId; }
    }

    private Dictionary<string, object> _countReward;
    public Dictionary<string, object> CountReward {
        get { return this._countReward; }
    }    

    public Dictionary<string, object> GetBaseReward() {
        return DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(this._baseRewardId);
    }

    public Dictionary<string, object> GetCountReward(int count) {
        // Tiers are keyed by the count as a string, so count 3 looks up key "3". The tier's
        // rewardId then selects the reward config.
        Dictionary<string, object> countR = this._countReward.dictionaryValue(count + "");
        return DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(countR.intValue("rewardId"));
    }

    public List<object> GetUnClaimedBaseReward() {
        List<object> result = new List<object>();
        if (this._data != null) {
            foreach (var m in this._data) {
                Dictionary<string, object> mVals = ObjectConvert.toDictionary(m.Value, null);
                // Collects the entry dictionaries themselves whose baseReward flag is set.
                if (mVals.boolValue("baseReward")) {
                    result.Add (mVals);
                }
            }
        }
        return result;
    }

    public FriendRequestRewardStatus GetBaseRewardStatus(int count) {
        // Returns None when no entry exists for this count, HasCompleted when its baseReward flag
        // is true, and HasClaimed otherwise.
        Dictionary<string, object> r = this._data.dictionaryValue(count + "");
        if (r == null) {
            return FriendRequestRewardStatus.None;
        }

        bool base1 = r.boolValue("baseReward");
        if (base1) {
            return FriendRequestRewardStatus.HasCompleted;
        } else {
            return FriendRequestRewardStatus.HasClaimed;
        }
    }
    
    public FriendRequestRewardStatus GetCountRewardStatus(int count) {
        // Uses the same mapping as GetBaseRewardStatus, but reads the countReward flag.
        Dictionary<string, object> r = this._data.dictionaryValue(count + "");
        if (r == null) {
            return FriendRequestRewardStatus.None;
        }
        
        bool countR = r.boolValue("countReward");
        if (countR) {
            return FriendRequestRewardStatus.HasCompleted;
        } else {
            return FriendRequestRewardStatus.HasClaimed;
        }
    }

    /// <summary>
    /// True when any configured tier's count has a data entry flagged for countReward. The count
    /// comes from each tier's count field, not from its key.
    /// </summary>
    public bool GetCountReward() {
        foreach (var m in this.CountReward) {
            Dictionary<string, object> mVals = m.Value.toDictionary(null);
            int count = mVals.intValue ("count");
            FriendRequestRewardStatus status = this.GetCountRewardStatus(count);
            if (status == FriendRequestRewardStatus.HasCompleted) {
                return true;
            }
        }

        return false;
    }

    public void ReloadConfig(Dictionary<string, object> config) {
        this._config = config;
        this._baseRewardId = this._config.intValue("baseReward");
        this._countReward = this._config.dictionaryValue("countReward");
    }

    public void ReloadData(Dictionary<string, object> data) {
        this._data = data;
        Common.Log("更新邀请奖励数据 data " + JsonParse.SerializeObject((Dictionary<string, object>) ObjectConvert.toDictionary(data, null)));
        // Posted after every reload, including one with null data.
        NotificationCenter.Default.Post(FriendRequestRewardDataReloadNotification);
    }
}
