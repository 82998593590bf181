/*
 * Builds the spaceship reward list by merging each entry of the static "config" table with per-id
 * user data holding the claimed and unlock flags, and answers position and availability queries
 * over it. The constructor sets the config path and table name before calling LoadConfig. The
 * OnLoadUserData override rebuilds the list, sorts it by order, and stamps every entry with its
 * position and the shared current index. BatchUpdateData writes server entries into user data,
 * then saves, reloads and posts a status notification. WebGetClaimSpaceShipReward sends a claim
 * request, and its handler posts a finish notification and applies changed objects.
 */
using System.Collections.Generic;
using MiviZo;
using QuavoLin;
using QuavoLin.NotificationCenter;

public class SpaceShipRewardDataHandler : DataHandler<SpaceShipRewardDataHandler, Dictionary<string,System.Object>>
{
    /// <summary>
    /// Entries are sorted ascending by order after each load, so an entry's index field equals its
    /// position here.
    /// </summary>
    List<SpaceShipRewardData> _list;
    public SpaceShipRewardDataHandler()
    {
        _list = new List<SpaceShipRewardData>();
        this._configRelativeURL = "spaceShipReward.json";
        this._tableName = "spaceShipReward";
        this.LoadConfig();
    }
    /// <summary>
    /// Returns the live list rather than a copy, so a caller that modifies it changes this
    /// handler's state.
    /// </summary>
    public List<SpaceShipRewardData> RewardList
    {
        get { return this._list; }
    }
    protected override void OnLoadUserData()
    {
        // Cleared first so that repeated loads rebuild the list instead of appending duplicates.
        _list.Clear();
        Dictionary<string, System.Object> spaceShipRewardConfig = this._config.dictionaryValue<string,System.Object>("config");
        foreach (KeyValuePair<string, System.Object> iter in spaceShipRewardConfig)
        {
            Dictionary<string, System.Object> iterDict = iter.Value.toDictionary();
            int spaceShipRewardId = iterDict.intValue("id");
            SpaceShipRewardData rewardData = new SpaceShipRewardData();
            rewardData.id = spaceShipRewardId;
            rewardData.spaceShipId = iterDict.intValue("spaceShipId");
            rewardData.order = iterDict.intValue("order");
            rewardData.rewardId = iterDict.intValue("rewardId");
            rewardData.bigReward = iterDict.boolValue("bigReward");
            // Both flags default to false and are overwritten only when user data exists for this
            // id.
            rewardData.claimed = false;
            rewardData.unlock = false;
            rewardData.unlockConfig = UnlockSystemDataHandler.Instance.GetSpaceShipRewardUnlockConfig(spaceShipRewardId);

            // User data is keyed by the id as a string, the same key that BatchUpdateData writes.
            Dictionary<string, System.Object> serverData = this.GetUserData(spaceShipRewardId.toString()).toDictionary();
            if(serverData != null)
            {
                rewardData.claimed = serverData.boolValue("claimed");
                rewardData.unlock = serverData.boolValue("unlock");
            }

            _list.Add(rewardData);
        }
        // Sorting makes list position follow the configured order instead of dictionary
        // enumeration order. List.Sort is unstable, so entries with equal order may land in either
        // sequence.
        _list.Sort((x, y) =>
        {
            return x.order.CompareTo(y.order);
        });

        // Computed after the sort because it returns a position in the sorted list; every entry
        // receives the same value.
        int currentIndex = this.GetCurrentSpaceShipRewardIndex();
        for(int i=0; i<_list.Count; i++)
        {
            SpaceShipRewardData rewardData = _list.objectValue<SpaceShipRewardData>(i);
            rewardData.index = i;
            rewardData.currentIndex = currentIndex;
        }
    }
    public SpaceShipRewardData GetSpaceShipRewardData(int id)
    {
        foreach(SpaceShipRewardData data in _list)
        {
            if(data.id == id)
            {
                return data;
            }
        }
        return null;
    }
    public int GetUnClaimedSpaceShipRewardIndex()
    {
        // The loop runs in ascending order, so the last unlocked, unclaimed entry wins.
        // IC.NotFound is returned when there is no such entry.
        int unlockIndex = IC.NotFound;
        for(int i=0; i<_list.Count; i++)
        {
            SpaceShipRewardData data = _list[i];
            if(!data.unlock)
            {
                continue;
            }
            if(!data.claimed)
            {
                unlockIndex = UnityEngine.Mathf.Max(unlockIndex, i);
            }
        }
        return unlockIndex;
    }
    public int GetCurrentSpaceShipRewardIndex()
    {
        // Example with five entries where 0 and 1 are unlocked and claimed: if entry 2 is unlocked
        // but unclaimed, this returns 2; if nothing else is unlocked, it returns Min(1+1, 4),
        // which is 2. With all five claimed it returns Min(5, 4), which is 4.
        int unClaimIndex = IC.NotFound;
        int claimedIndex = IC.NotFound;
        for(int i=0; i<_list.Count; i++)
        {
            SpaceShipRewardData data = _list[i];
            if(!data.unlock)
            {
                continue;
            }
            if(data.claimed)
            {
                claimedIndex = UnityEngine.Mathf.Max(claimedIndex, i);
            }
            else
            {
                unClaimIndex = UnityEngine.Mathf.Max(unClaimIndex, i);
            }
        }
        // An unclaimed entry wins only if it lies after the last claimed one; an unclaimed entry
        // before a later claimed entry is ignored.
        if(unClaimIndex != IC.NotFound && unClaimIndex > claimedIndex)
        {
            return unClaimIndex;
        }
        // For an empty list, Min(..., -1) is at most -1, so the outer Max returns 0.
        return UnityEngine.Mathf.Max(0, UnityEngine.Mathf.Min(claimedIndex+1, _list.Count-1));
    }
    public SpaceShipRewardData GetSpaceShipRewardDataByIndex(int index)
    {
        return _list.objectValue<SpaceShipRewardData>(index);
    }
    public int GetSpaceShipRewardIndex(int spaceShipRewardId)
    {
        // List.FindIndex returns -1 when no entry has this id.
        return _list.FindIndex((SpaceShipRewardData x) => 
        {
          return x.id == spaceShipRewardId;  
        });
    }
    public bool CanGetReward()
    {
        // Stops at the first unlocked, unclaimed entry; an empty list gives false.
        bool unClaimedRewardAvailable = false;
        foreach(SpaceShipRewardData data in _list)
        {
            if(!data.claimed && data.unlock)
            {
                unClaimedRewardAvailable = true;
                break;
            }
        }
        return unClaimedRewardAvailable;
    }
    /// <summary>
    /// 一次性刷新SpaceShipReward的数据
    /// </summary>
    public void BatchUpdateData(Dictionary<string, System.Object>data)
    {
        // Each value must be a dictionary with an "id" field. It replaces any stored entry for
        // that id as a whole, without merging fields.
        foreach(KeyValuePair<string, System.Object> iter in data)
        {
            Dictionary<string, System.Object> iterDict = iter.Value.toDictionary();
            int id = iterDict.intValue("id");
            if(!this._userData.ContainsKey(id.toString()))
            {
                this._userData.Add(id.toString(), iterDict);
            }
            else
            {
                this._userData[id.toString()] = iterDict;
            }
        }
        this.SaveUserData();
        this.ReloadUserData();
        // Posted only after the save and reload have been called.
        NotificationCenter.Default.Post(SpaceShipRewardNotification.SpaceShipRewardReloasStatusNotification);
    }
    public void WebGetClaimSpaceShipReward(int spaceShipRewardId)
    {
        // The callback receives the original request, which is how the handler recovers the reward
        // id.
        WebSocketRequest request = new WebSocketRequest("spaceShip", "claimSpaceShipReward", WebHandlerClaimSpaceShipReward);
        request.SetParams("spaceShipRewardId", spaceShipRewardId);
        request.RequestStart();
    }
    void WebHandlerClaimSpaceShipReward(HTTPRequest request, HTTPMessage response)
    {
        Dictionary<string, System.Object> data = response.Data.toDictionary();
        if(response.ErrorCode != ServerErrorCode.NoError)
        {
            // On a server error it returns without any notification, so listeners waiting for the
            // finish event hear nothing.
            return;
        }
        // The id is taken from the request parameters, not from the response.
        int spaceShipRewardId = request.Params.intValue("spaceShipRewardId");
        // The id is sent as the payload. The local list's claimed flag is not changed here; it
        // changes only through BatchUpdateData.
        NotificationCenter.Default.Post(SpaceShipRewardNotification.SpaceShipRewardGetFinishNotification, null, spaceShipRewardId);

        //奖励物品改变
        Dictionary<string, System.Object> changeObject = data.dictionaryValue<string, System.Object>("changeObject");
        ObjectDataHandler.Instance.SetObjects(changeObject);
        
    }
}
