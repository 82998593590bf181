/*
 * Holds the client's battle-mode state and talks to the server with websocket requests for the
 * dash, flight-shoot and hero-relay modes. Each request method builds a WebSocketRequest from a
 * module, an action and a callback. The paired handler applies any "changeObject" in the response
 * through ObjectDataHandler and posts a BattleNotification for the UI. The end handlers add
 * battleUploadData to the response and store it in battleOverData, so battleUploadData should be
 * set before an end call returns. Per-mode user data under "friendBoss", "spaceShipDash" and
 * "flightShoot" supplies the highest scores and is merged by SetBattleData.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using QuavoLin.NotificationCenter;
using MiviZo;


/// <summary>
/// The handlers reach the shared instance through Instance, the same way they write battleOverData.
/// </summary>
internal sealed class BattleDataHandler:
	DataHandler <BattleDataHandler, Dictionary <string, object>>
{
	/// <summary>
	/// Module and action names passed to WebSocketRequest; "Dash" and "relay" are written inline at
	/// their calls.
	/// </summary>
	public const string WebSocketModuleFlightShoot = "FlightShoot";
	public const string WebSocketActionBegin = "begin";
	public const string WebSocketActionEnd = "end";
	public const string WebSocketModuleBattle = "Battle";
	public int stageId;
	/// <summary>
	/// Reset to "friendBoss" by ClearOutData; WebFlightShootEndHandler uses it to pick the team
	/// that is attached to the result.
	/// </summary>
	public string stageType;
	public bool IsTest;

	public Dictionary<string, object> opponentData;
	public Dictionary<string, object> stageInfoData;
	/// <summary>
	/// Copied into the end responses under "uploadData"; it is not what SpaceShipDashEnd and
	/// WebFlightShootEnd send.
	/// </summary>
	public Dictionary<string, object> battleUploadData;
	/// <summary>
	/// Filled by the end handlers; their notifications carry no payload, so listeners read the
	/// result from here.
	/// </summary>
	public Dictionary<string, object> battleOverData;
	public int BattleId;

	public List<object> HeroFuelRelayRate;
	
	private FriendBossModeData _friendBossModeData;
	public int FriendBossHighestScore;
	public int SpaceShipHighestScore;
	public int FlightShootHighestScore;
	
	public BattleOption option;

	/// <summary>
	/// The default of 1 is replaced in the constructor by the "config" section of the loaded
	/// config.
	/// </summary>
	public int RevengeCost = 1;
	public int SuperRevengeCost = 1;

	/// <summary>
	/// _config is read straight after LoadConfig, so the costs and relay rates come from its
	/// "config" dictionary.
	/// </summary>
	public BattleDataHandler(): base ()
	{
		_configRelativeURL = "battle.json";
		_tableName = "battle";
		_friendBossModeData = new FriendBossModeData ();
		LoadConfig ();
		RevengeCost = _config.dictionaryValue ("config").intValue ("itemRevengeCost");
		SuperRevengeCost = _config.dictionaryValue ("config").intValue ("itemSuperRevengeCost");
		HeroFuelRelayRate = _config.dictionaryValue ("config").listValue ("heroFuelRelayRate");

	}

	/// <summary>
	/// Reads the "rewardId" list from the current area's "spaceShipDash" mode config and skips ids
	/// that convert to 0 or have no calculate config. The reward config is merged into the
	/// calculate config dictionary in place before it is added. For example, ids [3, 0, 7] with no
	/// calculate config for 7 yield a single entry, for 3.
	/// </summary>
	public List<Dictionary<string, object>> GetDashRewardList()
	{
		AreaData areaData = AreaDataHandler.Instance.GetCurrentAreaData ();
		Dictionary<string, object> spaceShip = areaData.GetModeConfig ("spaceShipDash");
		List<object> rewardIdList = spaceShip.listValue ("rewardId");
		List<Dictionary<string,object>> result = new List<Dictionary<string, object>>();
		foreach(object rewardId in rewardIdList)
		{
			int id = rewardId.toInt();
			if(id!=0)
			{
				var calculateConfig = RewardDataHandler.Instance.GetCalculateConfig(id);
				if(calculateConfig!=null)
				{
					var rewardConfig = RewardDataHandler.Instance.GetRewardConfig(id);
					
					calculateConfig.addEntriesFromDictionary(rewardConfig);
					result.Add (calculateConfig);
					Common.Log(calculateConfig.SerializeObject());
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Returns NoError as soon as the request starts; the server's answer arrives later in
	/// DashEnterHandler.
	/// </summary>
	public ServerErrorCode WebDashEnter()
	{
		WebSocketRequest request = new WebSocketRequest("Dash","enter",DashEnterHandler);
		request.RequestStart();
		return ServerErrorCode.NoError;
	}

	/// <summary>
	/// On a server error nothing is posted. Otherwise the notification carries responseData as its
	/// payload, and that payload can be null.
	/// </summary>
	public void DashEnterHandler(HTTPRequest request, HTTPMessage response)
	{
		if(response.ErrorCode!= ServerErrorCode.NoError)
		{
			return;
		}
		Dictionary<string,object> responseData = response.Data.toDictionary();
		if(responseData!=null)
		{
			Dictionary<string,object> changeObject = responseData.dictionaryValue("changeObject");
			ObjectDataHandler.Instance.SetObjects(changeObject);
		}
		NotificationCenter.Default.Post(BattleNotification.EnterSpaceShipDashNotification,null,responseData);
	}


	/// <summary>
	/// Only "score" and "gold" are sent. A failure uses the Restart popup.
	/// </summary>
	public void SpaceShipDashEnd(Dictionary<string,object> uploadData)
	{
		WebSocketRequest request = new WebSocketRequest("Dash", WebSocketActionEnd, SpaceShipDashEndHandler);
		request.PopupType = ErrorPopupType.Restart;
		request.SetParams("score", uploadData.intValue("score"));
		request.SetParams("gold",uploadData.intValue("gold"));
		request.RequestStart();
	}

	/// <summary>
	/// With no response data nothing is stored or posted. Dictionary.Add throws if the response
	/// already has an "uploadData" key.
	/// </summary>
	public void SpaceShipDashEndHandler(HTTPRequest request, HTTPMessage response)
	{
		Dictionary<string,object> responseData = response.Data.toDictionary();
		if(responseData==null)
		{
			return;
		}
		Dictionary<string,object> changeObject = responseData.dictionaryValue("changeObject");
		if(changeObject!=null)
		{
			ObjectDataHandler.Instance.SetObjects(changeObject);
		}
		responseData.Add("uploadData",battleUploadData);
		BattleDataHandler.Instance.battleOverData = responseData;
		NotificationCenter.Default.Post(BattleNotification.SpeceShipEndResultNotification,null,null);
	}

	/// <summary>
	/// Each "killBossReward" entry is itself a dictionary with a "rewardId". It is kept only when a
	/// reward config exists, and that config is merged into the entry in place.
	/// </summary>
	public List<Dictionary<string,object>> GetFlightShootRewardList()
	{
		AreaData areaData = AreaDataHandler.Instance.GetCurrentAreaData();
		Dictionary<string,object> config = areaData.GetModeConfig("flightShoot");
		List<object> rewardList = config.listValue("killBossReward");
		List<Dictionary<string,object>> result = new List<Dictionary<string, object>>();
		foreach(object rewardObject in rewardList)
		{
			Dictionary<string,object> reward = rewardObject.toDictionary();
			if(reward!=null)
			{
				int rewardId = reward.intValue("rewardId");
				Dictionary<string,object> rewardConfig = RewardDataHandler.Instance.GetRewardConfig(rewardId);
				if(rewardConfig!=null)
				{
					reward.addEntriesFromDictionary(rewardConfig);
					result.Add (reward);
				}
			}
		}
		Common.Log ("rewardList "+result.SerializeObject());
		return result;
	}





	/// <summary>
	/// Checks the "energy" resource against the "count" of the flightShoot enter cost before
	/// sending. With energy 4 and count 5 it returns ResourceNotEnough and sends no request.
	/// </summary>
	public ServerErrorCode WebFlightShootStart()
	{
		var areaModeCostConfig = AreaDataHandler.Instance.GetCurrentAreaDataModeEnterCostConfig("flightShoot");

		
		int enterCost = areaModeCostConfig.intValue("count");
		
		ResourceData userData = ResourceDataHandler.Instance.GetResourceData("energy");
		if(userData.Count < enterCost)
		{
			return ServerErrorCode.ResourceNotEnough;
		}

		WebSocketRequest request = new WebSocketRequest(WebSocketModuleFlightShoot, WebSocketActionBegin,WebFlightShootStartHandler);

		request.RequestStart();
		return ServerErrorCode.NoError;
	}
	
	/// <summary>
	/// The start notification is posted with responseData even on error; changeObject is applied
	/// only when the server reports NoError.
	/// </summary>
	public void WebFlightShootStartHandler(HTTPRequest request, HTTPMessage response)
	{
		Dictionary<string,object> responseData = response.Data.toDictionary();
		if(response.ErrorCode== ServerErrorCode.NoError)
		{
			Dictionary<string,object> changeObject = responseData.dictionaryValue("changeObject");
			if(changeObject!=null)
			{
				ObjectDataHandler.Instance.SetObjects(changeObject);
			}
		}
		NotificationCenter.Default.Post(BattleNotification.FlightShootStartNotification,null,responseData);
	}
	
	public void WebFlightShootEnd(Dictionary<string,object> uploadData)
	{
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleFlightShoot, WebSocketActionEnd,WebFlightShootEndHandler);
		request.PopupType = ErrorPopupType.Restart;
		request.SetParams("score", uploadData.intValue("score"));
		request.SetParams("killBossCount", uploadData.intValue("killBossCount"));
		// The team dictionary is sent as a serialized string, not as a nested object.
		request.SetParams("battleTeam",uploadData.dictionaryValue("battleTeam").SerializeObject());
		request.RequestStart();
	}
	
	/// <summary>
	/// Attaches the current team for stageType and the upload data to the response. It then clears
	/// the rank handler's cache time before posting.
	/// </summary>
	public void WebFlightShootEndHandler(HTTPRequest request, HTTPMessage response)
	{
		Dictionary<string,object> responseData = response.Data.toDictionary();
		if(responseData==null)
		{
			return;
		}
		Dictionary<string,object> battleTeam = BattlePrepareDataHandler.Instance.GetTeamDataNotFriend(stageType);
		Dictionary<string,object> changeObject = responseData.dictionaryValue("changeObject");
		if(changeObject!=null)
		{
			ObjectDataHandler.Instance.SetObjects(changeObject);
		}
		responseData.Add("battleTeam",battleTeam);
		responseData.Add("uploadData",battleUploadData);
		BattleDataHandler.Instance.battleOverData = responseData;
		RankDataHandler.Instance.ClearCacheTime();
		NotificationCenter.Default.Post(BattleNotification.FlightShootEndNotification,null,null);
	}


	public void ReloadFriendBossData()
	{
	}
	
	/// <summary>
	/// The friend-boss calls send no request; they only post their notification and return.
	/// </summary>
	public ServerErrorCode FriendBossOpen()
	{
		NotificationCenter.Default.Post(BattleNotification.FriendBossOpenNotification,null,null);
		return ServerErrorCode.NoError;
	}
	
	public ServerErrorCode FriendBossStart(int userId)
	{
		NotificationCenter.Default.Post(BattleNotification.FriendBossStartNotification,null,null);
		return ServerErrorCode.NoError;
	}
	
	public void FriendBossStartHandler(HTTPRequest request, HTTPMessage response)
	{

	}
	
	public void FriendBossEnd(Dictionary<string,object> uploadData)
	{
		NotificationCenter.Default.Post(BattleNotification.FriendBossEndResultNotification,null,null);
	}
	
	public void FriendBossEndHandler(HTTPRequest request, HTTPMessage response)
	{

	}
	
	public int AreaId
	{
		get
		{
			return AreaDataHandler.Instance.AreaId;
		}
	}
	
	public FriendBossModeData FriendBossModeData
	{
		get
		{
			return _friendBossModeData;
		}
	}
	
	/// <summary>
	/// Resets the per-battle fields between battles. stageType goes back to "friendBoss", not null.
	/// </summary>
	public override void ClearOutData ()
	{
		opponentData = null;
		stageInfoData = null;
		battleUploadData = null;
		battleOverData = null;
		BattleId = 0;
		stageId = 0;
		option = BattleOption.None;
		stageType = "friendBoss";
	}

	/// <summary>
	/// A mode with no stored data keeps its previous highest score. _friendBossModeData.Reload is
	/// called even when the friend-boss data is null.
	/// </summary>
	protected override void OnLoadUserData ()
	{
		Dictionary<string,object> friendBossUserData = GetUserData ("friendBoss").toDictionary ();

		if (friendBossUserData != null) {
			FriendBossHighestScore = friendBossUserData.intValue ("highestScore");
		}
				
		_friendBossModeData.Reload (friendBossUserData);
		Dictionary<string,object> spaceShipData = GetUserData ("spaceShipDash").toDictionary ();
		if (spaceShipData != null)
		{
			SpaceShipHighestScore = spaceShipData.intValue ("highestScore");
		}
		
		Dictionary<string,object> flightShootData = GetUserData ("flightShoot").toDictionary ();
		if (flightShootData != null)
		{
			FlightShootHighestScore = flightShootData.intValue ("highestScore");
		}
	}

	/// <summary>
	/// Reads "areaBattleCount" from the stored flight-shoot user data.
	/// </summary>
	public int GetFlightShootBattleCount()
	{
		Dictionary<string,object> flightShootData = GetUserData ("flightShoot").toDictionary ();
		int count =  flightShootData.intValue("areaBattleCount");
		return count;
	}

	
	/// <summary>
	/// Merges each mode's dictionary from data into the stored user data key by key, so keys absent
	/// from data keep their stored values. Each SetUserData passes false, and SaveUserData runs
	/// once after all three modes.
	/// </summary>
	public void SetBattleData(Dictionary<string,object> data)
	{
		Dictionary<string,object> friendBossData = data.dictionaryValue("friendBoss");
		if(friendBossData!=null)
		{
			Dictionary<string,object> userFriendBossData = GetUserData("friendBoss").toDictionary();
			userFriendBossData.addEntriesFromDictionary(friendBossData);
			SetUserData("friendBoss",userFriendBossData,false);
		}

		Dictionary<string,object> spaceShipDash = data.dictionaryValue("spaceShipDash");
		if(spaceShipDash!=null)
		{
			Dictionary<string,object> userSpaceShipDash = GetUserData("spaceShipDash").toDictionary();
			userSpaceShipDash.addEntriesFromDictionary(spaceShipDash);
			SetUserData ("spaceShipDash",userSpaceShipDash,false);
	
		}

		Dictionary<string,object> flightShoot = data.dictionaryValue("flightShoot");
		if(flightShoot!=null)
		{
			Dictionary<string,object> userFlightShoot = GetUserData("flightShoot").toDictionary();
			userFlightShoot.addEntriesFromDictionary(flightShoot);
			SetUserData ("flightShoot",userFlightShoot,false);
		}

		SaveUserData ();
	}

	/// <summary>
	/// Same score refresh as OnLoadUserData, but the friend-boss entry is read from _userData
	/// directly and FriendBossModeData is not reloaded.
	/// </summary>
	public void ReloadHighestScoreData()
	{
		Dictionary<string,object> friendBossUserData = _userData.dictionaryValue ("friendBoss");
		
		if (friendBossUserData != null) {
			FriendBossHighestScore = friendBossUserData.intValue ("highestScore");
		}
		
		Dictionary<string,object> spaceShipData = GetUserData ("spaceShipDash").toDictionary ();
		if (spaceShipData != null)
		{
			SpaceShipHighestScore = spaceShipData.intValue ("highestScore");
		}
		
		Dictionary<string,object> flightShootData = GetUserData ("flightShoot").toDictionary ();
		if (flightShootData != null)
		{
			FlightShootHighestScore = flightShootData.intValue ("highestScore");
		}
	}

	public void WebHeroRelay(bool isFree)
	{
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleBattle,"relay",WebHeroRelayHandler);
		// The flag goes to the server as 1 or 0.
		request.SetParams("isFree",isFree?1:0);
		request.RequestStart();
	}

	/// <summary>
	/// Posts "HeroRelayCostNotification" with false on a server error and true on success, so
	/// listeners learn the outcome from the payload.
	/// </summary>
	public void WebHeroRelayHandler(HTTPRequest request, HTTPMessage response)
	{
		if(response.ErrorCode!=ServerErrorCode.NoError)
		{
			NotificationCenter.Default.Post("HeroRelayCostNotification",null,false);
			return;
		}
		Dictionary<string,object> responseData = response.Data.toDictionary();
		Dictionary<string,object> changeObject = responseData.dictionaryValue("changeObject");
		if(changeObject != null)
		{
			ObjectDataHandler.Instance.SetObjects(changeObject);
		}
		NotificationCenter.Default.Post("HeroRelayCostNotification",null,true);
	}

}
