/*
 * Keeps the player's friend state: friends, pending entries, incoming requests, recommendations,
 * platform requests, invite and pending rewards, and a list of friends' boss battles. Typed
 * FriendData dictionaries mirror raw dictionaries in _userData under "friends", "pendings" and
 * "requests". Each change edits both sides, calls SaveUserData and posts a NotificationCenter
 * notification for the UI. Data arrives from OnLoadUserData, from server pushes (SetFriends,
 * AddFriendMessage, ConfirmFriendMessage, UpdateMessage) and from WebSocketRequest calls whose
 * handlers apply "changeObject" through ObjectDataHandler. ReloadSummary starts a UserDataHandler
 * summary fetch, and the "SummaryResult" notification registered in the constructor brings the
 * results back through ReloadSummaryResult.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using MiviZo;

/// <summary>
/// Reached elsewhere as FriendDataHandler.Instance. The base class supplies _config, _userData,
/// LoadConfig, ReloadUserData, SetUserData and SaveUserData as used below.
/// </summary>
internal sealed class FriendDataHandler : DataHandler<FriendDataHandler, Dictionary<string, System.Object>>
{
//-----------------------------------------------------------------------
// Register
//-----------------------------------------------------------------------
	public const string WebSocketModuleFriend					= "friend";

	/// <summary>
	/// Lookups such as GetFriendById convert an int id with ObjectConvert.toString, so these
	/// dictionaries only match when their keys are the user id strings.
	/// </summary>
	private Dictionary<string, FriendData> _friendDatas;
	private Dictionary<string, FriendData> _pendingDatas;
	private Dictionary<string, FriendData> _requestDatas;
	private Dictionary<string, FriendData> _recommendDatas;
	/// <summary>
	/// Built from the "platformRequest" list in user data, in list order.
	/// </summary>
	private List<FriendRequestData> _friendRequestDatas;
	private FriendRequestRewardData _inviteRewardData;
	/// <summary>
	/// After OnLoadUserData this is the same dictionary object stored at
	/// _userData["pendingReward"], so edits through either reference are shared.
	/// </summary>
	private Dictionary<string, System.Object> _pendingRewardData;

	/// <summary>
	/// Filled by ReloadMyFriendMessage and UpdateMessage and matched by friendId. OnLoadUserData
	/// empties it.
	/// </summary>
	private List<FriendBossData>	_friendBossOfMyFriendList;

	public FriendDataHandler() : base()
	{
		_friendDatas = new Dictionary<string, FriendData>();
		_pendingDatas = new Dictionary<string, FriendData>();
		_requestDatas = new Dictionary<string, FriendData>();
		_recommendDatas = new Dictionary<string, FriendData>();
		_friendRequestDatas = new List<FriendRequestData>();
		_inviteRewardData = new FriendRequestRewardData();
		_pendingRewardData = new Dictionary<string, object>();

		// Assigned before LoadConfig and ReloadUserData are called below, so they are in place
		// when those base-class calls run.
		_configRelativeURL = "friend.json";
		_tableName = WebSocketModuleFriend;


		// Created before ReloadUserData. OnLoadUserData calls Clear on this list, so it must not
		// be null by then.
		_friendBossOfMyFriendList = new List<FriendBossData>();

		LoadConfig();
		ReloadUserData();
		// Each "SummaryResult" notification runs ReloadSummaryResult, which copies
		// UserDataHandler.Instance.UserSummaryDatas into the cached entries. ReloadSummary is the
		// call that starts that fetch.
		NotificationCenter.Default.Register(
			"SummaryResult",
			this,
			msg => { ReloadSummaryResult(); });

	}

	//-----------------------------------------------------------------------
	// FriendBossData
	//-----------------------------------------------------------------------
	public FriendBossData FriendBossOfMine
	{
		// Not stored here. It is read through BattleDataHandler on every access, so HelpMeMessage
		// edits that handler's object.
		get{ return BattleDataHandler.Instance.FriendBossModeData.FriendBossOfMine;	}
	}
	public List<FriendBossData> FriendBossOfMyFriendList
	{
		get{ return _friendBossOfMyFriendList;	}
	}
	/// <summary>
	/// Linear scan that returns the first entry whose friendId equals the argument, or null when
	/// none does. UpdateMessage relies on the null to decide between adding and updating.
	/// </summary>
	public FriendBossData GetFriendBossBattleData(int friendId)
	{
		FriendBossData match = null;
		foreach(FriendBossData data in _friendBossOfMyFriendList)
		{
			if(friendId == data.friendId)
			{
				match = data;
				break;
			}
		}
		return match;
	}
	public bool InviteFriend(int friendId)
	{
		NotificationCenter.Default.Post(
			"FriendInviteFriendResultNotification",
			null,
			null);
		return true;
	}
	public void InviteFriendHandler(HTTPRequest request, HTTPMessage response)
	{
	}
	public void GetMyFriendBoss(bool ChrysanthemumTurn = true)
	{
		NotificationCenter.Default.Post(
		                "FriendBossOfMineReloadNotification",
		                null,
		                null);
		NotificationCenter.Default.Post( "FriendGetMyFriendBossResultNotification", null, null);                
	}
	public void GetMyFriendBossHandler(HTTPRequest request, HTTPMessage response)
	{
	}
	public void BossOfFriends(bool ChrysanthemumTurn = true)
	{
		NotificationCenter.Default.Post(
			"FriendBossOfMyFriendReloadNotification",
			null,
			null);
	}
	public void BossOfFriendsHandler(HTTPRequest request, HTTPMessage response)
	{
	}
	/// <summary>
	/// Replaces the whole list. A null argument leaves it empty. Each entry also gets a
	/// "friendBossInvite" view message.
	/// </summary>
	public void ReloadMyFriendMessage(List<System.Object> friendBossInfos)
	{
		_friendBossOfMyFriendList.Clear();
		if(null != friendBossInfos)
		{
			for(int i = 0 ; i < friendBossInfos.Count; ++i)
			{

			Dictionary<string, System.Object> infoDic = ListConvert.dictionaryValue(friendBossInfos, i);
			FriendBossData data =  new FriendBossData();
			data.ReloadData(infoDic);
			_friendBossOfMyFriendList.Add(data);
			// The key pairs friend and close time. For example, friendId 42 with CloseTime 1700
			// gives "42-1700", so a new boss from the same friend gets a new message.
			string messageKey = (ObjectConvert.toString(data.friendId)  + "-" + ObjectConvert.toString(data.CloseTime));
			// The check keeps a reload of the same boss from adding a second message.
			if(MessageDataHandler.Instance.HasMessageData("friendBossInvite", messageKey) == false)
			{
				MessageDataHandler.Instance.AddViewMessage("friendBossInvite", messageKey);
			}
		    }
		}
	}
	public void AcceptReward(int bossUserId)
	{
		NotificationCenter.Default.Post(
			"AcceptRewardResultNotification",
			null,
			null);
	}
	public void AcceptRewardHandler(HTTPRequest request, HTTPMessage response)
	{
	}
	/// <summary>
	/// Merges pushed boss updates. The payload's "userId" is matched against the stored friendId:
	/// an unknown id appends a new entry, and a known id reloads the existing object in place.
	/// </summary>
	public void UpdateMessage(Dictionary<string, System.Object> data)
	{
		if(null != data)
		{
			
			foreach(KeyValuePair<string, object> rcvPair in data)
			{
				Dictionary<string, System.Object> updateDic = ObjectConvert.toDictionary(rcvPair.Value);
				int userId = DictionaryConvert.intValue(updateDic, "userId");
				int closeTime = DictionaryConvert.intValue(updateDic, "closeTime");
				FriendBossData oldData = GetFriendBossBattleData(userId);
				if(null == oldData)
				{
					FriendBossData newData = new FriendBossData();
					newData.ReloadData(updateDic);				
					_friendBossOfMyFriendList.Add(newData);
					string messageKey = ObjectConvert.toString(userId) + "-" + ObjectConvert.toString(closeTime);
					MessageDataHandler.Instance.AddViewMessage("friendBossInvite", messageKey);
				}
				else
				{
					oldData.ReloadData(updateDic);
					string messageKey = ObjectConvert.toString(userId) + "-" + ObjectConvert.toString(closeTime);
					if(MessageDataHandler.Instance.HasMessageData("friendBossInvite", messageKey) == false)
						MessageDataHandler.Instance.AddViewMessage("friendBossInvite", messageKey);
				}
				// The list is re-sorted after each entry, ascending by CloseTime, so the boss that
				// closes soonest comes first. For example, close times 300, 100, 200 end as 100,
				// 200, 300.
				_friendBossOfMyFriendList.Sort(
				    delegate(FriendBossData o1, FriendBossData o2)
				    {
				    	return o1.CloseTime.CompareTo(o2.CloseTime);
				    }
				);
				
				
			}
			// Posted only for a non-null payload, even when it holds no entries.
			NotificationCenter.Default.Post(
               "FriendBossOfMyFriendReloadNotification",
               null,
               null);
		}
		
	}
	/// <summary>
	/// Passes the help data to the boss owned by BattleDataHandler, then tells listeners to redraw
	/// it.
	/// </summary>
	public void HelpMeMessage(Dictionary<string, System.Object> data)
	{
		FriendBossOfMine.AddHelpDatas(data);
		NotificationCenter.Default.Post(
               "FriendBossOfMineReloadNotification",
               null,
               null);              
	}
//-----------------------------------------------------------------------
// Friends
//-----------------------------------------------------------------------
	public int MaxCount
	{
		// This and the config properties below read the "config" section of the loaded config on
		// every access. Nothing is cached.
		get { return DictionaryConvert.intValue(DictionaryConvert.dictionaryValue(_config, "config"), "max");}
	}

	public int RequestPopupLimit
	{
		get { return DictionaryConvert.intValue(DictionaryConvert.dictionaryValue(_config, "config"), "requestPopupLimit");}
	}

	public int ConfirmReward
	{
		get { return DictionaryConvert.intValue(DictionaryConvert.dictionaryValue(_config, "config"), "confirmReward");}
	}

	public Dictionary<string, FriendData> FriendDatas
	{
		get { return _friendDatas; }
	}

	/// <summary>
	/// Builds a new dictionary on every call that holds only entries whose Status is true. Entries
	/// with Status false stay in _pendingDatas, and CanAddToPending treats them as free.
	/// </summary>
	public Dictionary<string, FriendData> PendingDatas
	{
		get { 
			Dictionary<string, FriendData> data = new Dictionary<string, FriendData>();
			foreach(KeyValuePair<string, FriendData> pendingPair in _pendingDatas)
			{
				if(pendingPair.Value.Status)
					data.Add(pendingPair.Key, pendingPair.Value);
			}
			return data;
		}
	}

	public Dictionary<string, FriendData> RequestDatas
	{
		get { return _requestDatas; }
	}

	/// <summary>
	/// Works on a copy, so the cache keeps ids that are already pending or already friends. For
	/// example, recommend {1,2,3} with pending {2} and friends {3} returns {1}.
	/// </summary>
	public Dictionary<string, FriendData> RecommendDatas
	{
		get { 
			Dictionary<string, FriendData> data = DictionaryConvert.copy(_recommendDatas);
			
			// Every pending entry is removed here, whatever its Status, unlike PendingDatas.
			foreach(KeyValuePair<string, FriendData> pendingPair in _pendingDatas)
			{
				FriendData fd = null;
				if(data.TryGetValue(pendingPair.Key, out fd))
					data.Remove(pendingPair.Key);
			}
			foreach(KeyValuePair<string, FriendData> pendingPair in _friendDatas)
			{
				FriendData fd = null;
				if(data.TryGetValue(pendingPair.Key, out fd))
					data.Remove(pendingPair.Key);
			}
			
			
			return data;
		}
	}

	/// <summary>
	/// Returns the first unvisited entry in the dictionary's enumeration order, or null when none
	/// is left or all have been visited.
	/// </summary>
	public FriendData RecommendData
	{
		get { 
			
			Dictionary<string, FriendData> data = RecommendDatas;
			FriendData returnData = null;
			foreach(KeyValuePair<string, FriendData> pair in data)
			{
				if(pair.Value.Visited == false)
				{
					returnData = pair.Value;
					break;
				}
			}
			
			
			return returnData;
		}
	}

	public List<FriendRequestData> FriendRequestDatas
	{
		get { return _friendRequestDatas; }
	}

	public FriendRequestRewardData InviteRewardData
	{
		get { return _inviteRewardData; }
	}

	public Dictionary<string, System.Object> PendingRewardData
	{
		get { return _pendingRewardData; }
	}

	public Dictionary<string, System.Object> PendingRewardConfig
	{
		get { return DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(_config, "config"), "pendingReward"); }
	}

	/// <summary>
	/// True when any tier key in the config has countReward true in PendingRewardData. Tiers that
	/// appear only in the data are ignored.
	/// </summary>
	public bool CanClaimPendingReward
	{
		get { 
			bool canClaim = false;
			foreach(KeyValuePair<string, System.Object> pair in PendingRewardConfig)
			{
				bool countReward = DictionaryConvert.boolValue(DictionaryConvert.dictionaryValue(PendingRewardData, pair.Key), "countReward");
				if(countReward)
				{
					canClaim = true;
					break;
				}
			}
			return canClaim;
		}
	}

	/// <summary>
	/// All are claimed only if every config tier is present in the data with countReward false. For
	/// example, config tiers {"1","3"} with data {"1":{countReward:false}} gives false, because "3"
	/// is missing. An empty config gives true.
	/// </summary>
	public bool IsPendingRewardAllClaimed
	{
		get { 
			bool allClaimed = (PendingRewardData != null);
			if(allClaimed)
			{
				foreach(KeyValuePair<string, System.Object> pair in PendingRewardConfig)
				{
					System.Object tierData;
					if(PendingRewardData.TryGetValue(pair.Key, out tierData))
					{
						bool countReward = DictionaryConvert.boolValue(ObjectConvert.toDictionary(tierData), "countReward");
						if(countReward)
						{
							allClaimed = false;
							break;
						}
					}
					else
					{
						allClaimed = false;
						break;
					}
				}
			}
			return allClaimed;
		}
	}

	/// <summary>
	/// Rebuilds every typed collection from _userData. For each missing section an empty container
	/// is written back, so later code can index _userData["friends"], "pendings", "requests" and
	/// the rest without null checks.
	/// </summary>
	protected override void OnLoadUserData()
	{
		_friendDatas.Clear();
		_pendingDatas.Clear();
		_requestDatas.Clear();
		_recommendDatas.Clear();
		_friendRequestDatas.Clear();
		_pendingRewardData.Clear();

		Dictionary<string, System.Object> rawFriends = DictionaryConvert.dictionaryValue(_userData, "friends");
		if(rawFriends != null)
		{
			foreach(KeyValuePair<string, System.Object> item in rawFriends)
			{
				FriendData fd = new FriendData();
				fd.ReloadData(ObjectConvert.toDictionary(item.Value));
				// Keys come from a dictionary, so Add cannot meet a duplicate within one load,
				// because the collections were cleared above.
				_friendDatas.Add(item.Key, fd);
			}
		}
		else
		{
			_userData["friends"] = new Dictionary<string, System.Object>();
		}

		Dictionary<string, System.Object> rawPendings = DictionaryConvert.dictionaryValue(_userData, "pendings");
		if(rawPendings != null)
		{
			foreach(KeyValuePair<string, System.Object> item in rawPendings)
			{
				FriendData fd = new FriendData();
				fd.ReloadData(ObjectConvert.toDictionary(item.Value));
				_pendingDatas.Add(item.Key, fd);
			}
		}
		else
		{
			_userData["pendings"] = new Dictionary<string, System.Object>();
		}

		Dictionary<string, System.Object> rawRequests = DictionaryConvert.dictionaryValue(_userData, "requests");
		if(rawRequests != null)
		{
			foreach(KeyValuePair<string, System.Object> item in rawRequests)
			{
				FriendData fd = new FriendData();
				fd.ReloadData(ObjectConvert.toDictionary(item.Value));
				// Goes through AddRequestData so each stored request also gets a "friendMessage"
				// view message if it lacks one.
				AddRequestData(item.Key, fd);
			}
		}
		else
		{
			_userData["requests"] = new Dictionary<string, System.Object>();
		}

		List<System.Object> rawFriendRequests = DictionaryConvert.listValue(_userData, "platformRequest");
		if(rawFriendRequests != null)
		{
			foreach(System.Object rawFriendRequest in rawFriendRequests)
			{
				FriendRequestData frd = new FriendRequestData();
				frd.ReloadData(ObjectConvert.toDictionary(rawFriendRequest));
				_friendRequestDatas.Add(frd);
			}
		}
		else
		{
			_userData["platformRequest"] = new List<System.Object>();
		}

		// The reward config is loaded first, so the data reload below and the empty-data case both
		// work against it.
		_inviteRewardData.ReloadConfig(DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(_config, "config"), "inviteReward"));

		Dictionary<string, System.Object> rawInviteReward = DictionaryConvert.dictionaryValue(_userData, "inviteReward");
		if(rawInviteReward != null)
		{
			_inviteRewardData.ReloadData(rawInviteReward);
		}
		else
		{
			_userData["inviteReward"] = new Dictionary<string, System.Object>();
		}
		
		_friendBossOfMyFriendList.Clear();

		// Aliases the user-data dictionary itself rather than copying it. SetFriends keeps the
		// alias when it merges new reward data.
		_pendingRewardData = DictionaryConvert.dictionaryValue(_userData, "pendingReward");
		if(_pendingRewardData == null)
		{
			_pendingRewardData = new Dictionary<string, System.Object>();

			_userData["pendingReward"] = _pendingRewardData;
		}
	}

	/// <summary>
	/// Collects the user ids of friends, requests and visible pendings and asks UserDataHandler for
	/// their summaries. It returns false without a request when there are none. For example, 2
	/// friends and 1 request send 3 ids when the keys differ.
	/// </summary>
	public bool ReloadSummary(bool chrysanthemumTurn = true)
	{
		Dictionary<string, FriendData> allPlayers = new Dictionary<string, FriendData>();

		// Merged into one dictionary keyed by id string, so a player present in two collections is
		// sent once.
		DictionaryConvert.addEntriesFromDictionary(allPlayers, FriendDatas);
		DictionaryConvert.addEntriesFromDictionary(allPlayers, RequestDatas);
		DictionaryConvert.addEntriesFromDictionary(allPlayers, PendingDatas);

		List<int>	userIDs = new List<int>();

		foreach(KeyValuePair<string, FriendData> item in allPlayers)
		{
			userIDs.Add(item.Value.UserId);
		}

		if(userIDs.Count > 0)
		{
			UserDataHandler.Instance.WebSummary(userIDs, chrysanthemumTurn);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Applies each returned summary to every collection holding that user. Lookups here use
	/// _pendingDatas directly, so pendings with Status false are refreshed too.
	/// </summary>
	public void ReloadSummaryResult()
	{
		Dictionary<string, FriendData> rawData = UserDataHandler.Instance.UserSummaryDatas;
		foreach(KeyValuePair<string, FriendData> item in rawData)
		{
			FriendData newData = item.Value;

			int userId = newData.UserId;
			FriendData data = GetFriendById(userId);
			if(data != null)
			{
				data.ReloadFriendData(newData);
			}
			data = GetRequestById(userId);
			if(data != null)
			{
				data.ReloadFriendData(newData);
			}
			data = GetPendingById(userId);
			if(data != null)
			{
				data.ReloadFriendData(newData);
			}

		}

		// The three reload notifications go out only when at least one summary came back.
		if(rawData.Count > 0)
		{
			NotificationCenter.Default.Post(
				"FriendDataReloadNotification",
				null,
				null);
			NotificationCenter.Default.Post(
				"RequestDataReloadNotification",
				null,
				null);
			NotificationCenter.Default.Post(
				"PendingsDataReloadNotification",
				null,
				null);
			
		}
	}

	/// <summary>
	/// Each entry's "userId" selects a cached friend, and its "status" integer is cast to
	/// FriendDataDonateStatus. The notification goes out for any non-null payload.
	/// </summary>
	public void ReloadAcceptData(Dictionary<string, System.Object> data)
	{
		if(data == null)
		{
			return;
		}
		foreach(KeyValuePair<string, System.Object> rcvPair in data)
		{
			Dictionary<string, System.Object> acceptDic = ObjectConvert.toDictionary(rcvPair.Value);
			int userId = DictionaryConvert.intValue(acceptDic, "userId");
			FriendData friendData = GetFriendById(userId);
			friendData.AcceptStatus = (FriendDataDonateStatus)DictionaryConvert.intValue(acceptDic, "status");
		}
		
		NotificationCenter.Default.Post(
			"FriendDataReloadNotification",
			null,
			null);
	}

	/// <summary>
	/// Same shape as ReloadAcceptData, but it writes DonateStatus.
	/// </summary>
	public void ReloadDonateData(Dictionary<string, System.Object> data)
	{
		if(data == null)
		{
			return;
		}
		foreach(KeyValuePair<string, System.Object> rcvPair in data)
		{
			Dictionary<string, System.Object> donateDic = ObjectConvert.toDictionary(rcvPair.Value);
			int userId = DictionaryConvert.intValue(donateDic, "userId");
			FriendData friendData = GetFriendById(userId);
			friendData.DonateStatus = (FriendDataDonateStatus)DictionaryConvert.intValue(donateDic, "status");
		}
		NotificationCenter.Default.Post(
			"FriendDataReloadNotification",
			null,
			null);
	}

	/// <summary>
	/// Returns a new list, so callers may change it without touching the cache.
	/// </summary>
	public List<FriendRequestData> GetUnCompletedRequestData()
	{
		var data = new List<FriendRequestData>();
		foreach(FriendRequestData friendRequestData in _friendRequestDatas)
		{
			if(friendRequestData.Complete == false)
				data.Add(friendRequestData);
		}
		return data;
	}

	/// <summary>
	/// Returns the first friend whose AcceptStatus is Donated in enumeration order, or null.
	/// </summary>
	public FriendData GetUnClaimedFriend()
	{
		foreach(KeyValuePair<string, FriendData> pair in _friendDatas)
		{
			FriendData friend = pair.Value;
			if(friend.AcceptStatus == FriendDataDonateStatus.Donated)
			{
				return friend;
			}
		}
		return null;
	}

	public FriendData GetFriendById(int userId)
	{
		return DictionaryConvert.objectValue(_friendDatas, ObjectConvert.toString(userId), null);
	}

	public FriendData GetRequestById(int userId)
	{
		return DictionaryConvert.objectValue(_requestDatas, ObjectConvert.toString(userId), null);
	}
	
	/// <summary>
	/// True when the id has no pending entry or its entry has Status false. This matches the filter
	/// in PendingDatas.
	/// </summary>
	public bool CanAddToPending(int userId)
	{
		FriendData pendingData = DictionaryConvert.objectValue(_pendingDatas, ObjectConvert.toString(userId), null);
		if(pendingData == null)
			return true;
		
		return pendingData.Status == false;
	}
	public FriendData GetPendingById(int userId)
	{
		return DictionaryConvert.objectValue(_pendingDatas, ObjectConvert.toString(userId), null);
	}

	/// <summary>
	/// Merges a pushed friend update key by key. The data argument must be non-null. Each section
	/// is optional, and only the sections present are applied.
	/// </summary>
	public void SetFriends(Dictionary<string, System.Object> data)
	{
		System.Object tmp = null;
		if(data.TryGetValue("inviteReward", out tmp))
		{
			Dictionary<string, System.Object> rawConfig = ObjectConvert.toDictionary(tmp);

			Dictionary<string, System.Object> tmpInviteReward = DictionaryConvert.dictionaryValue(_userData, "inviteReward");

			// The incoming fields are merged into the stored invite reward dictionary, not
			// replacing it, and the reward object is then reloaded from the merged result.
			DictionaryConvert.addEntriesFromDictionary(tmpInviteReward, rawConfig);

			SetUserData("inviteReward", tmpInviteReward, false);

			Dictionary<string, System.Object> inviteReward = DictionaryConvert.dictionaryValue(_userData, "inviteReward");
			_inviteRewardData.ReloadData(inviteReward);
		}
		if(data.TryGetValue("friendCount", out tmp))
		{
			SetUserData("friendCount", tmp, false);
		}
		Boolean isPendingChanged = false;
		if(data.TryGetValue("pendingCount", out tmp))
		{
			SetUserData("pendingCount", tmp , false);
			isPendingChanged = true;
		}
		if(data.TryGetValue("pendings", out tmp))
		{
			Dictionary<string, System.Object> rawPendings = ObjectConvert.toDictionary(tmp);
			if(rawPendings != null)
			{
				Dictionary<string, System.Object> pendings = DictionaryConvert.dictionaryValue(_userData, "pendings");

				foreach(KeyValuePair<string, System.Object> rawPending in rawPendings)
				{
					String key = rawPending.Key;
					Dictionary<string, System.Object> item = ObjectConvert.toDictionary(rawPending.Value);
					// A key already present keeps its current FriendData object, while the raw
					// entry in _userData is still overwritten with the new item.
					if(!_pendingDatas.ContainsKey(key))
					{
						FriendData fd = new FriendData();
						fd.ReloadData(item);
						_pendingDatas.Add(key, fd);
					}
					pendings[key] = item;
				}

				isPendingChanged = true;
			}
		}

		Boolean isFriendChanged = false;
		if(data.TryGetValue("friends", out tmp))
		{
			Dictionary<string, System.Object> rawFriends = DictionaryConvert.dictionaryValue(data, "friends");
			if(null != rawFriends)
			{
				Dictionary<string, System.Object> friends = DictionaryConvert.dictionaryValue(_userData, "friends");

				foreach(KeyValuePair<string, System.Object> rawFriend in rawFriends)
				{
					String key = rawFriend.Key;
					Dictionary<string, System.Object> item = ObjectConvert.toDictionary(rawFriend.Value);

					// Only unknown keys create entries. Every listed key, new or not, is then
					// removed from requests and pendings, and the friend flag is set.
					if(!_friendDatas.ContainsKey(key))
					{
						FriendData fd = new FriendData();
						fd.ReloadData(item);
						_friendDatas.Add(key, fd);

						friends[key] = item;
					}

					ConfirmFriendByKey(key);

					isFriendChanged = true;
				}
			}
		}

		if(data.TryGetValue("pendingReward", out tmp))
		{
			Dictionary<string, System.Object> rawPendingRewards = ObjectConvert.toDictionary(tmp);
			if(rawPendingRewards != null)
			{
				Dictionary<string, System.Object> pendingRewards = DictionaryConvert.dictionaryValue(_userData, "pendingReward");

				// Merged into the aliased user-data dictionary, so _pendingRewardData stays the
				// same object as _userData["pendingReward"].
				DictionaryConvert.addEntriesFromDictionary(pendingRewards, rawPendingRewards);

				SetUserData("pendingReward", pendingRewards, false);

				_pendingRewardData = pendingRewards;
			}
			// Set whenever the key is present, even if its value did not convert to a dictionary.
			isPendingChanged = true;
		}

		// Saves whenever the payload has any key, including keys this method does not recognise.
		if(data.Count > 0)
		{
			SaveUserData();
		}

		if(isPendingChanged)
		{
			NotificationCenter.Default.Post(
				"PendingsDataReloadNotification",
				null,
				null);
		}
		if(isFriendChanged)
		{
			// A friend change also starts a summary refresh so new friends get their profile data.
			ReloadSummary(false);
			NotificationCenter.Default.Post(
				"FriendDataReloadNotification",
				null,
				null);
		}
	}

	/// <summary>
	/// The search text is sent as "key". Errors are shown with a Confirm popup.
	/// </summary>
	public void GetUser(String name)
	{
		var req			= new WebSocketRequest(WebSocketModuleFriend, "getUser", GetUserHandler);
		req.SetParams	("key", name);
		req.PopupType	= ErrorPopupType.Confirm;
		req.RequestStart();
	}

	/// <summary>
	/// On an error the notification still goes out, carrying an empty dictionary. Results are keyed
	/// by UserId string, which Dictionary.Add requires to be distinct.
	/// </summary>
	public void GetUserHandler(HTTPRequest request, HTTPMessage response)
	{
		Dictionary<string, FriendData>	retFriends;
		retFriends = new Dictionary<string, FriendData>();

		if(response.ErrorCode == ServerErrorCode.NoError)
		{
			var responseList = ObjectConvert.toList(response.Data);

			for(var i=0;i<responseList.Count;++i)
			{
				var dic = ListConvert.dictionaryValue(responseList, i);
				var fd	= new FriendData();

				fd.ReloadData(dic);
				retFriends.Add(ObjectConvert.toString(fd.UserId), fd);
			}
		}

		NotificationCenter.Default.Post("FriendGetUserResultNotification", null, retFriends);
	}

	/// <summary>
	/// The add-friend scene statistic is sent before the id check, so it is recorded even for id 0.
	/// </summary>
	public void AddFriend(int userId)
	{
		if(UserDataHandler.Instance.AddFriendScene != null)
		{
			UserDataHandler.Instance.WebStatisticAdd("addFriendScene",
				new Dictionary<string, System.Object>()
				{
					{"addFriendScene", UserDataHandler.Instance.AddFriendScene}
				});
		}
		// Id 0 sends no request but still posts the result notification with null data, so
		// listeners waiting on it are released.
		if(userId == 0)
		{
			Debug.LogError("add friend error: userId == 0 scene = " + UserDataHandler.Instance.AddFriendScene);
			NotificationCenter.Default.Post("FriendAddFriendResultNotification", null, null);
			return;
		}
		var req			= new WebSocketRequest(WebSocketModuleFriend, "addFriend", AddFriendHandler);
		req.SetParams	("friendId", userId);
		req.RequestStart();
	}

	/// <summary>
	/// The result notification is posted for every response and carries the raw response
	/// dictionary. Only success applies "changeObject", refreshes summaries and shows the alert.
	/// </summary>
	public void AddFriendHandler(HTTPRequest request, HTTPMessage response)
	{
		var responseDic = ObjectConvert.toDictionary(response.Data);
		if(response.ErrorCode == ServerErrorCode.NoError)
		{
			var changeObject = DictionaryConvert.dictionaryValue(responseDic, "changeObject");

			if(changeObject != null)
				ObjectDataHandler.Instance.SetObjects(changeObject);
			
			ReloadSummary(false);
			AlertWindow win = new AlertWindow(Common.LocalizedStringForKey("添加好友"),Common.LocalizedStringForKey("申请发送成功"), AlertWindowStatus.OkTitle, null, null);
			PopupDataHandler.Instance.ShowWindow(win);
		}
		NotificationCenter.Default.Post("FriendAddFriendResultNotification", null, responseDic);
	}

	public void ClaimAddReward(int countPressed)
	{
		var req = new WebSocketRequest(WebSocketModuleFriend, "claimPendingReward", ClaimAddRewardHandler);
		// The count goes out as a one-element list serialized by JsonParse. For example,
		// countPressed 5 sends the list {5}.
		req.SetParams("count", JsonParse.SerializeObject(new List<int>(){ countPressed }));
		req.RequestStart();
	}

	public void ClaimAddRewardHandler(HTTPRequest request, HTTPMessage response)
	{
		var responseDic = ObjectConvert.toDictionary(response.Data);
		if(response.ErrorCode == ServerErrorCode.NoError)
		{
			var changeObject = DictionaryConvert.dictionaryValue(responseDic, "changeObject");

			if(changeObject != null)
				ObjectDataHandler.Instance.SetObjects(changeObject);
		}
		// Listeners receive the whole HTTPMessage, so they can inspect the error code themselves.
		NotificationCenter.Default.Post("ClaimAddRewardResult", null, response);
	}

	/// <summary>
	/// Only ids held in the request cache are answered. Others return without a request. The
	/// "friendId" and "agree" params are read back from request.Params in ConfirmFriendHandler.
	/// </summary>
	public void ConfirmFriend(int userId, Boolean result)
	{
		FriendData fd = GetRequestById(userId);
		if(fd == null)
			return;
		WebSocketRequest req = new WebSocketRequest(WebSocketModuleFriend, "confirmFriend", ConfirmFriendHandler);
		req.SetParams("friendId", fd.UserId);
		// The bool becomes 1 or 0, cast through ServerBoolean and then back to int for the wire.
		req.SetParams("agree", ObjectConvert.toInt((ServerBoolean) (result ? 1 : 0)));
		req.RequestStart();
	}

	/// <summary>
	/// Runs on any response that has a data dictionary, whatever its error code. When
	/// confirmResultDic is null the merge loop is skipped.
	/// </summary>
	public void ConfirmFriendHandler(HTTPRequest request, HTTPMessage response)
	{
		Dictionary<string, System.Object> responseDic = ObjectConvert.toDictionary(response.Data);

		if(responseDic != null)
		{
			var changeObject = DictionaryConvert.dictionaryValue(responseDic, "changeObject");

			if(changeObject != null)
				ObjectDataHandler.Instance.SetObjects(changeObject);

			Dictionary<string, System.Object> confirmResultDic = DictionaryConvert.dictionaryValue(responseDic, "friendData");
			
			Dictionary<string, System.Object> friends = DictionaryConvert.dictionaryValue(_userData, "friends");

			if(confirmResultDic != null)
			foreach(KeyValuePair<string, System.Object> rawFriend in confirmResultDic)
			{
				String key = rawFriend.Key;
				Dictionary<string, System.Object> item = ObjectConvert.toDictionary(rawFriend.Value);
				
				if(!_friendDatas.ContainsKey(key))
				{
					FriendData fd = new FriendData();
					fd.ReloadData(item);
					_friendDatas.Add(key, fd);

					friends[key] = item;
				}
				
				// Each friend in the reply leaves requests and pendings, even if it was already a
				// friend.
				ConfirmFriendByKey(key);
			}

			// The answered id comes from the original request params. This removes it even when
			// the reply's "friendData" does not list it, as happens after a refusal.
			String friendId = DictionaryConvert.stringValue(request.Params, "friendId");

			ConfirmFriendByKey(friendId);
			
			SaveUserData();

			NotificationCenter.Default.Post(
				"RequestDataReloadNotification",
				null,
				null);
			NotificationCenter.Default.Post(
				"PendingsDataReloadNotification",
				null,
				null);
			NotificationCenter.Default.Post(
				"FriendDataReloadNotification",
				null,
				null);
			// Runs after the three notifications, so listeners first see the trimmed lists and
			// later the refreshed summaries.
			ReloadSummary(false);

			// Which alert is shown depends on what was sent, not on anything in the reply.
			Boolean agree = DictionaryConvert.boolValue(request.Params, "agree");
            if(agree)
			{
				var window = new AlertWindow(
					Common.LocalizedStringForKey("好友请求"),
					Common.LocalizedStringForKey("添加成功！"),
					AlertWindowStatus.OkTitle,
					null
					);
				PopupDataHandler.Instance.ShowWindow(window);
				// After an accept, the friends' boss list is refreshed so the new friend's boss
				// can appear.
				FriendDataHandler.Instance.BossOfFriends();
			}
			else
			{
				var window = new AlertWindow(
					Common.LocalizedStringForKey("好友请求"),
					Common.LocalizedStringForKey("拒绝成功！"),
					AlertWindowStatus.OkTitle,
					null
					);
				PopupDataHandler.Instance.ShowWindow(window);
			}
			BattlePrepareDataHandler.Instance.WebLendTeamGetFriendTeam();
			
		}

		// Posted even when the response has no data dictionary. Request params are passed as the
		// sender so listeners know which id and answer it concerned.
		NotificationCenter.Default.Post("FriendConfirmFriendResultNotification", request.Params, responseDic);
	}
	
	/// <summary>
	/// Removes the key from both the raw and typed requests and pendings, keeping _userData and the
	/// caches in step. Friends are left alone, and a missing key is ignored.
	/// </summary>
	private void ConfirmFriendByKey(String key)
	{
		Dictionary<string, System.Object> pendings = DictionaryConvert.dictionaryValue(_userData, "pendings");
		Dictionary<string, System.Object> requests = DictionaryConvert.dictionaryValue(_userData, "requests");
		
		if(DictionaryConvert.containsKey(requests, key))
		{
			requests.Remove(key);
		}
		if(DictionaryConvert.containsKey(_requestDatas, key))
		{
			_requestDatas.Remove(key);
		}
		if(DictionaryConvert.containsKey(pendings, key))
		{
			pendings.Remove(key);
		}
		if(DictionaryConvert.containsKey(_pendingDatas, key))
		{
			_pendingDatas.Remove(key);
		}
		
	}

	/// <summary>
	/// Fetches only while the cache is empty. The request is silent, with no activity indicator and
	/// no error popup.
	/// </summary>
	public void RecommendFriend()
	{
		if(_recommendDatas.Count > 0)
			return;
		
		var req = new WebSocketRequest(WebSocketModuleFriend, "recommendFriend", RecommendFriendHandler);
		req.IndicatorType = ActivityIndicatorType.None;
		req.PopupType = ErrorPopupType.None;
		req.RequestStart();
	}

	public void RecommendFriendHandler(HTTPRequest request, HTTPMessage response)
	{
		if(response.ErrorCode == ServerErrorCode.NoError)
		{
			var responseList = ObjectConvert.toList(response.Data);

			if(responseList != null)
			{
				// Fills the cache only if it is still empty. If two requests were in flight, the
				// second reply is skipped instead of failing on duplicate keys.
				if(_recommendDatas.Count == 0)
				{
					_recommendDatas.Clear();
					for(var i=0;i<responseList.Count;++i)
					{
						var dic = ListConvert.dictionaryValue(responseList,i);
						var fd	= new FriendData();
						fd.ReloadData(dic);
						_recommendDatas.Add(ObjectConvert.toString(fd.UserId), fd);
					}
				}
			}
		}

		// Posted for every response with the unfiltered cache. Callers wanting friends and
		// pendings excluded should use RecommendDatas.
		NotificationCenter.Default.Post(
			item: "RecommendFriendReload",
			sender: null,
			data: _recommendDatas
			);
	}

	public void ClaimInviteReward(List<int> counts, bool countReward = true)
	{
		var req = new WebSocketRequest(WebSocketModuleFriend, "claimInviteReward", ClaimInviteRewardHandler);
		// Counts are sent as a serialized list, and countReward as 1 or 0.
		req.SetParams("count"		, JsonParse.SerializeObject	(counts));
		req.SetParams("countReward"	, countReward ? 1 : 0);
		req.RequestStart();
	}

	public void ClaimInviteRewardHandler(HTTPRequest request, HTTPMessage response)
	{
		if(response.ErrorCode == ServerErrorCode.NoError)
		{
			var responseDic = ObjectConvert.toDictionary(response.Data);
			var changeObject = DictionaryConvert.dictionaryValue(responseDic, "changeObject");

			if(changeObject != null)
				ObjectDataHandler.Instance.SetObjects(changeObject);
		}
		// The notification carries no data. Listeners cannot tell success from failure through it.
		NotificationCenter.Default.Post("ClaimInviteRewardResult", null, null);
	}

	/// <summary>
	/// Dictionary.Add throws on an existing key, so callers must check first, as AddFriendMessage
	/// does. The "friendMessage" view message is added only once per key.
	/// </summary>
	public void AddRequestData(String key, FriendData requestData)
	{
		_requestDatas.Add(key, requestData);

		if(MessageDataHandler.Instance.HasMessageData("friendMessage", key) == false)
			MessageDataHandler.Instance.AddViewMessage("friendMessage", key);
	}

	/// <summary>
	/// Handles a pushed incoming request under "request". A missing request returns without any
	/// change.
	/// </summary>
	public void AddFriendMessage(Dictionary<string, System.Object> data)
	{
		Dictionary<String, System.Object> newFriend = DictionaryConvert.dictionaryValue(data, "request");
		if(newFriend == null)
			return;
		Dictionary<String, System.Object> requests = DictionaryConvert.dictionaryValue(_userData, "requests");
		int 	userId 	= DictionaryConvert.intValue(newFriend, "userId");
		String	key		= ObjectConvert.toString(userId);

		// The raw entry is overwritten. The typed entry is reused when present, so references held
		// elsewhere see the update.
		requests[key] = newFriend;
		FriendData fd = null;

		if(DictionaryConvert.containsKey(_requestDatas, key))
		{
			fd = _requestDatas[key];
		}
		else
		{
			fd = new FriendData();
			AddRequestData(key, fd);
		}

		// Reloaded after AddRequestData, so a new entry gets its view message and its data from
		// the same push.
		fd.ReloadData(newFriend);

		SaveUserData();

		NotificationCenter.Default.Post(
			"RequestDataReloadNotification",
			null,
			null);
		ReloadSummary(false);
	}

	/// <summary>
	/// Handles a pushed answer to a request. The id leaves requests and pendings whether or not it
	/// was accepted.
	/// </summary>
	public void ConfirmFriendMessage(Dictionary<string, System.Object> data)
	{
		Dictionary<string, System.Object> friends = DictionaryConvert.dictionaryValue(_userData, "friends");

		String key = DictionaryConvert.stringValue(data, "userId");

		ConfirmFriendByKey(key);


		Boolean agree = DictionaryConvert.boolValue(data, "agree");
		// On an accept for an unknown friend, a copy of the payload without "agree" becomes the
		// stored friend record. For example, {userId:7, agree:1, name:...} is stored as {userId:7,
		// name:...}.
		if(agree && !DictionaryConvert.containsKey(_friendDatas, key))
		{
			Dictionary<String, System.Object> newFriend = DictionaryConvert.copy(data);
			newFriend.Remove("agree");
			friends[key] = newFriend;
			FriendData fd = new FriendData();
			fd.ReloadData(newFriend);
			_friendDatas.Add(key, fd);
		}

		SaveUserData();
		NotificationCenter.Default.Post(
			"PendingsDataReloadNotification",
			null,
			null);
		NotificationCenter.Default.Post(
			"FriendDataReloadNotification",
			null,
			null);
		NotificationCenter.Default.Post(
			"RequestDataReloadNotification",
			null,
			null);
		// Summaries are refreshed after the notifications, and the boss list is reloaded only for
		// an accept.
		ReloadSummary(false);
		
		if(agree)
			FriendDataHandler.Instance.BossOfFriends(false);
	}
}
