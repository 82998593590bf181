/*
 * Keeps the player's resource counts, built from config and saved user data, and syncs them with
 * the server's resource module. OnLoadUserData creates one ResourceData per key in the config's
 * initData, and AreaDataReload re-applies config and saved data when the area changes.
 * ChangeResource and SetResource write each resource's Data back to user data and post
 * ResourcesDataReloadNotification with the changed keys. CheckResource asks the server to settle
 * resources whose recovered count differs from the stored one, with _checkResource marking a
 * pending request. The honour and ad calls forward server results to the friend and object
 * handlers.
 */
using System;
using System.Collections.Generic;
using MiviZo;
using QuavoLin.NotificationCenter;

internal sealed class ResourceDataHandler : DataHandler<ResourceDataHandler, Dictionary<string, object>> {

	public const string WebSocketModuleResource = "resource";

    public const string ResourceTypeGold = "gold";
	
	public const string ResourceTypeGem = "gem";
	
	public const string ResourceTypeEnergy = "energy";
	
	public const string ResourceTypeHonour = "honour";

    public const string ResourceTypeUniqueHonour = "uniqueHonour";

    public const string ResourceTypeHeroExp = "heroExp";

    public const string ResourceTypeMonsterExp = "monsterExp";

    public const string ResourceTypeRevenge = "revenge";
    
    public const string ResourceTypeSuperRevenge = "superRevenge";

    public const string ResourceTypeFix = "fix";

    public const string ResourceTypeFosterageSlot = "fosterageSlot";

    public const string ResourceTypeAreaAds = "areaAds";

    public const string ResourceTypeRelayAds = "relayAds";

    public const string ResourceTypeProductionAds = "productionAds";

    private Dictionary<string, ResourceData> _resources;

    /// <summary>
    /// True while a checkResource request is in flight; CheckResource returns it instead of sending
    /// another.
    /// </summary>
    private bool _checkResource = false;

    public ResourceDataHandler() {
        _resources = new Dictionary<string, ResourceData>();
        _configRelativeURL = "resource.json";
        _tableName = WebSocketModuleResource;
        LoadConfig();

        NotificationCenter.Default.Register("AreaDataReloadNotification", this, AreaDataReload);
    }

    ~ResourceDataHandler() {
        NotificationCenter.Default.RemoveRegister(this);
    }

    /// <summary>
    /// Resets the pending-check marker so the next CheckResource can send a request again.
    /// </summary>
    public override void ClearOutData() {
        _checkResource = false;
    }

    protected override void OnLoadUserData() {
        // Cleared first because Dictionary.Add throws on a key already present, so a second load
        // would otherwise fail.
        _resources.Clear();
        Dictionary<string, object> resourceConfig = DictionaryConvert.dictionaryValue(_config, "config");
        // The initData keys decide which resources exist; a key found only under "config" gets no
        // ResourceData.
        Dictionary<string, object> initDatas = DictionaryConvert.dictionaryValue(_config, "initData");
        foreach (KeyValuePair<string, object> kpair in initDatas) {
            ResourceData resource = new ResourceData();
            resource.Key = kpair.Key;
            _resources.Add(kpair.Key, resource);
            resource.ReloadConfig(ObjectConvert.toDictionary(DictionaryConvert.dictionaryValue(resourceConfig, kpair.Key)));
            // Saved user data wins over the initData default, so a saved gold entry replaces the
            // starting value from config.
            if (_userData.ContainsKey(kpair.Key)) {
               resource.ReloadData(DictionaryConvert.dictionaryValue(_userData, kpair.Key));
            }
            else {
                resource.ReloadData(ObjectConvert.toDictionary(kpair.Value));
            }
        }
    }

    /// <summary>
    /// Runs on AreaDataReloadNotification. It re-applies config and saved data to the existing
    /// resources but adds none, then posts the reload notice without a key list.
    /// </summary>
    private void AreaDataReload(NotificationMessage msg) {
        Dictionary<string, object> resourceConfig = DictionaryConvert.dictionaryValue(_config, "config");
        foreach (KeyValuePair<string, ResourceData> kpair in _resources) {
            ResourceData resource = kpair.Value;
            resource.ReloadConfig(DictionaryConvert.dictionaryValue(resourceConfig, kpair.Key));
            resource.ReloadData(DictionaryConvert.dictionaryValue(_userData, kpair.Key));
        }
        NotificationCenter.Default.Post(ResourcesNotification.ResourcesDataReloadNotification);
    }


    public ResourceData GetResourceData(string key) {
        return DictionaryConvert.objectValue(_resources, key, null);
    }
	
	public int GetResourceCount(string key) {
		ResourceData resource = GetResourceData(key);
		return resource.Count;
	}

    public int GetGoldCount() {
        return GetResourceCount(ResourceTypeGold);
    }

    public int GetGemCount() {
        return GetResourceCount(ResourceTypeGem);
    }

    /// <summary>
    /// Each list item is a dictionary with "key" and "count". The scan stops at the first resource
    /// that falls short, and an empty list gives true.
    /// </summary>
    public bool CheckEnough(List<object> resources) {
        bool result = true;
        foreach (object resource in resources) {
            Dictionary<string, object> resourceDict = ObjectConvert.toDictionary(resource);
            string key = DictionaryConvert.stringValue(resourceDict, "key");
            int count = DictionaryConvert.intValue(resourceDict, "count");
            ResourceData resourceData = DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.GetResourceData(key);
            if (!resourceData.CheckEnough(count)) {
                result = false;
                break;
            }
        }

        return result;
    }

    public bool CheckEnough(string key, int cost) {
        ResourceData resource = GetResourceData(key);
        return resource.CheckEnough(cost);
    }

    /// <summary>
    /// Each entry needs "key" and "count"; the dictionary indexer throws KeyNotFoundException if
    /// either is absent.
    /// </summary>
    public void ChangeResources(List<Dictionary<string, object>> list) {
        foreach (Dictionary<string, object> dict in list) {
            ChangeResource(ObjectConvert.toString(dict["key"]), ObjectConvert.toInt(dict["count"]));
        }
    }
	
    /// <summary>
    /// checkLimit defaults to true when the caller does not pass it.
    /// </summary>
    public void ChangeResource(string key, int change) {
        ChangeResource(key, change, true);
    }

    public void ChangeResource(string key, int change, bool checkLimit) {
        ChangeResource(key, change, checkLimit, true);
    }

    /// <summary>
    /// Applies the change through ResourceData.ChangeResource and stores its Data under the same
    /// key with SetUserData's flag set to true. It then posts a message with hadAnimation and a
    /// one-key resourceKeys list, so listeners can tell which resource moved.
    /// </summary>
    public void ChangeResource(string key, int change, bool checkLimit, bool reloadNow) {
        ResourceData resource = GetResourceData(key);
        resource.ChangeResource(change, checkLimit);
        SetUserData(key, resource.Data, true);
        List<object> keys = new List<object>();
        keys.Add(key);
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg.Add("hadAnimation", true);
        msg.Add("resourceKeys", keys);
        NotificationCenter.Default.Post(ResourcesNotification.ResourcesDataReloadNotification, null, msg);
    }

    /// <summary>
    /// An empty dictionary returns before saving or posting. Each key must already exist in
    /// _resources. SetUserData gets false for each key, SaveUserData runs once after the loop, and
    /// a single notice lists every changed key.
    /// </summary>
    public void SetResource(Dictionary<string, object> dict) {
        if (dict.Count == 0) {
            return;
        }
        List<object> keys = new List<object>();
        foreach (var pairs in dict) {
            string key = pairs.Key;
            Dictionary<string, object> value = ObjectConvert.toDictionary(pairs.Value);
            ResourceData resource = GetResourceData(key);
            resource.ReloadData(value);
			SetUserData(key, resource.Data, false);
            keys.Add(key);
        }
        SaveUserData();
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg.Add("hadAnimation", true);
        msg.Add("resourceKeys", keys);
        NotificationCenter.Default.Post(ResourcesNotification.ResourcesDataReloadNotification, null, msg);
    }
	
	/// <summary>
	/// Returns false before login or when nothing needs settling, and true when a request is sent
	/// or is already pending.
	/// </summary>
	public bool CheckResource(bool chrysanthemumTurn = false) {
        if (!DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.FinishLogin) {
            return false;
        }

		if (_checkResource) {
			return _checkResource;
		}
		bool change = false;
		foreach (var pairs in _resources) {
			ResourceData resource = pairs.Value;
			// A resource needs the server when CheckRecover's value differs from Count, for
			// example 5 stored against a recovered value of 7. One such resource is enough.
			long c = resource.CheckRecover();
			if (c != resource.Count) {
				change = true;
				break;
			}
		}
		if (!change) {
			return false;
		}
		_checkResource = true;
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleResource, "checkResource", CheckResourceHandler);
		// chrysanthemumTurn chooses an always-visible activity indicator over none.
		request.IndicatorType = chrysanthemumTurn ? ActivityIndicatorType.Always : ActivityIndicatorType.None;
		request.RequestStart();
		return _checkResource;
	}
	public void CheckResourceHandler(HTTPRequest request, HTTPMessage response) {
		// Cleared even on failure so later checks can run; CheckResourceResult is posted only on
		// success.
		_checkResource = false;
		if (response.ErrorCode != ServerErrorCode.NoError) {
			return;
		}
		Dictionary<string, object> responseDict = ObjectConvert.toDictionary(response.Data);
		Dictionary<string, object> resource = DictionaryConvert.dictionaryValue(responseDict, WebSocketModuleResource);
		if (resource != null) {
			// Server values replace the local ones, and SetResource also saves and notifies.
			SetResource(resource);
		}

		NotificationCenter.Default.Post(ResourcesNotification.CheckResourceResult);
	}

	/// <summary>
	/// Errors trigger the Restart popup. The reply's "mine" part goes to accept data and its
	/// "friend" part to donate data.
	/// </summary>
	public void GetHonourStatus() {
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleResource, "getHonourStatus", GetHonourStatusHandler);
        request.PopupType = ErrorPopupType.Restart;
		request.IndicatorType = ActivityIndicatorType.None;
		request.RequestStart();
	}
    
	public void GetHonourStatusHandler(HTTPRequest request, HTTPMessage response) {
		if (response.ErrorCode != ServerErrorCode.NoError) {
			return;
		}
		Dictionary<string, object> responseDict = ObjectConvert.toDictionary(response.Data);
		DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.ReloadAcceptData(DictionaryConvert.dictionaryValue(responseDict, "mine"));
		DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.ReloadDonateData(DictionaryConvert.dictionaryValue(responseDict, "friend"));
	}
	
	/// <summary>
	/// An empty list sends nothing; the ids go as one JSON string in "friendId".
	/// </summary>
	public void HandselHonour(List<object> friendIds) {
		if (friendIds.Count == 0) {
			return;
		}
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleResource, "handselHonour", HandselHonourHandler);
		request.SetParams("friendId", JsonParse.SerializeObject(friendIds));
		request.RequestStart();
	}
    
	/// <summary>
	/// The result notice is posted whether or not the request succeeded; only success updates
	/// donate status.
	/// </summary>
	public void HandselHonourHandler(HTTPRequest request, HTTPMessage response) {
		if (response.ErrorCode == ServerErrorCode.NoError) {
			Dictionary<string, object> responseDict = ObjectConvert.toDictionary(response.Data);
			DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.ReloadDonateData(DictionaryConvert.dictionaryValue(responseDict, "status"));
		}
		NotificationCenter.Default.Post(ResourcesNotification.HandselHonourResult);
    }
	
	public void AcceptHonour(List<object> friendIds) {
		if (friendIds.Count == 0) {
			return;
		}
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleResource, "acceptHonour", AcceptHonourHandler);
		request.SetParams("friendId", JsonParse.SerializeObject(friendIds));
		request.RequestStart();
	}
    
	/// <summary>
	/// On success it applies the changed objects and refreshes accept status. If a reward list came
	/// back, it posts that list as a reward claim with a localized title. The result notice goes
	/// out either way.
	/// </summary>
	public void AcceptHonourHandler(HTTPRequest request, HTTPMessage response) {
		if (response.ErrorCode == ServerErrorCode.NoError) {
			Dictionary<string, object> responseDict = ObjectConvert.toDictionary(response.Data);
            Dictionary<string, object> changeObjects = DictionaryConvert.dictionaryValue(responseDict, "changeObject");
            DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObjects);
			DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.ReloadAcceptData(DictionaryConvert.dictionaryValue(responseDict, "status"));
			List<object> reward = DictionaryConvert.listValue(responseDict, "reward");
			if (reward != null) {
                NotificationCenter.Default.Post(RewardDataHandler.RewardClaimNotification, Common.LocalizedStringForKey("获得", true), reward);
			}
		}
		NotificationCenter.Default.Post(ResourcesNotification.AcceptHonourResult);
    }

	public void FinishWatchingAds(PlayAdsType adsType) {
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleResource, "finishWatchingAds", FinishWatchingAdsHandler);
		request.SetParams("adsType", (int)adsType);
		request.RequestStart();
    }
    /// <summary>
    /// The whole response travels with the notice so listeners can read its ErrorCode. Changed
    /// objects are applied only on success and when present.
    /// </summary>
    private void FinishWatchingAdsHandler(HTTPRequest request, HTTPMessage response) {
        var responseDict = ObjectConvert.toDictionary(response.Data);
        if (response.ErrorCode == ServerErrorCode.NoError) {
            Dictionary<string, object> changeObjects = DictionaryConvert.dictionaryValue(responseDict, "changeObject");
            if (changeObjects != null) {
                DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObjects);
            }
        }
        NotificationCenter.Default.Post(ResourcesNotification.FinishWatchingAdsResult, null, response);
    }
}
