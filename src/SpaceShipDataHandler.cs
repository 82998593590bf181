/*
 * Keeps the client-side spaceship state and the battle record, friend and revenge lists, and sends
 * each "spaceShip" websocket request with a response handler of its own. OnLoadUserData builds one
 * SpaceShipData per entry in the config's "spaceShips" section and pairs it with its battle config
 * and user data; most later calls reach the active ship through the current area id. The battle
 * record list goes through a JSON copy cached in user defaults so the "isNew" flag survives
 * refreshes, and HanderRecordList is where RecordList is rebuilt from it. Successful handlers
 * apply the server's "changeObject" through ObjectDataHandler and then post notifications for
 * views. A social part and its action are held from AddSocialPart until RemoveSocialPart clears
 * them.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using MiviZo;
using Facebook.Unity;
using System;
  
internal sealed class SpaceShipDataHandler : DataHandler<SpaceShipDataHandler, Dictionary<string, object>> 
{
	/// <summary>
	/// User-defaults key under which the record list JSON is cached, keyed by record id;
	/// HanderRecordList, UpdateRecordListIsNewStatus and AddRecordList all read and write it.
	/// </summary>
	public const string CacheRecordListKey = "CacheRecordListKey"; 
	/// <summary>
	/// Set to the NTPManger time plus 30 after each record list rebuild and reset to 0 by
	/// ClearOutData; the two list times below follow the same pattern.
	/// </summary>
	public int GetRecordListTime = 0;
	public List< Dictionary<string, object> > RecordList;
	/// <summary>
	/// True from WebGetRecordList until its response arrives, whether that response is an error or
	/// not.
	/// </summary>
	public bool WebRecordListNow = false;

	public int GetFriendsListTime = 0;
	public List<object> FriendsList = null;

	public int GetRevengeListTime = 0;
	public List<object> RevengeList = null;

	/// <summary>
	/// Module name passed to every websocket request in this class and also used as the table name.
	/// </summary>
	public const string WebSocketModuleSpaceShip = "spaceShip";
	public const string SpaceShipFixTypeCost = "cost";
	public const string SpaceShipFixTypeCostItem = "costItem";

	public const string SocialActionBind = "bind";
	public const string SocialActionInvite = "invite";
	public const string SocialActionNone = "none";

	public const int SocialMaxFailCount = 2;

	private string _socialAction;
	private SpaceShipPartData _socialPartData;
	private Dictionary<string, SpaceShipData> _spaceShips;
	private SpaceShipProductionData _productionData;
	/// <summary>
	/// _configRelativeURL and _tableName are set before LoadConfig runs, so that call sees this
	/// handler's own values.
	/// </summary>
	public SpaceShipDataHandler() : base() 
	{
		_spaceShips = new Dictionary<string, SpaceShipData> ();
		this.RecordList = new List< Dictionary<string, object> >();
		this.FriendsList = new List<object>();
		this.RevengeList = new List<object>();

		_configRelativeURL = "spaceShip.json";
		_tableName = WebSocketModuleSpaceShip;

		LoadConfig ();
	}

	public void CheckCanSelectOpponent()
	{
	}

	public void UpdateRevengeList(string userId)
	{
	}

	/// <summary>
	/// Orders the revenge entries newest first by their "time" field. An empty or null list is left
	/// alone, and equal times compare as 0, so their relative order is not fixed.
	/// </summary>
	private void SortRevengeListView()
	{
		if (this.RevengeList != null && this.RevengeList.Count > 0)
		{
			this.RevengeList.Sort(
				(x, y) =>
				{
					var xObject = ObjectConvert.toDictionary(x);
					var yObject = ObjectConvert.toDictionary(y);
					var xTime = DictionaryConvert.intValue(xObject, "time");
					var yTime = DictionaryConvert.intValue(yObject, "time");
					if (xTime > yTime)
						return -1;
					else if (xTime < yTime)
						return 1;
					else
						return 0;
				});
		}
	}

	/// <summary>
	/// Same newest-first ordering by "time" as the revenge list, applied to the friend entries.
	/// </summary>
	private void SortFriendsListView()
	{
		if (this.FriendsList != null && this.FriendsList.Count > 0)
		{
			this.FriendsList.Sort(
				(x, y) =>
				{
					var xObject = ObjectConvert.toDictionary(x);
					var yObject = ObjectConvert.toDictionary(y);
					var xTime = DictionaryConvert.intValue(xObject, "time");
					var yTime = DictionaryConvert.intValue(yObject, "time");
					if (xTime > yTime)
						return -1;
					else if (xTime < yTime)
						return 1;
					else
						return 0;
				});
		}
	}

	/// <summary>
	/// The flag is set after RequestStart, and WebHandlerRecordList clears it when the response
	/// comes in. The parameter switches the delayed activity indicator on or off.
	/// </summary>
	public void WebGetRecordList(bool ChrysanthemumTurn = true)
	{
		WebSocketRequest request = new WebSocketRequest(WebSocketModuleSpaceShip, "revengeList", WebHandlerRecordList);
		request.IndicatorType = ChrysanthemumTurn ? ActivityIndicatorType.Delay : ActivityIndicatorType.None;
		request.RequestStart();

		WebRecordListNow = true;
	}

	/// <summary>
	/// On an error code the method returns before rebuilding the list or posting anything, but the
	/// busy flag is already cleared by then.
	/// </summary>
	public void WebHandlerRecordList(HTTPRequest request, HTTPMessage response)
	{
		WebRecordListNow = false;

		var data = ObjectConvert.toDictionary(response.Data);
		if (response.ErrorCode != ServerErrorCode.NoError)
		{
			return;
		}

		// Rebuilds RecordList from the server data, keeping the cached read state, before the scan
		// below looks for unread entries.
		HanderRecordList(data);

		bool hasNewRecord = false;
		// Stops at the first record still flagged "isNew". Only then are the battle record popup
		// check and "OptionUpdate" triggered; the reload notification is always posted.
		for (int i = 0; i < RecordList.Count; i++)
		{
			Dictionary<string,object> record = RecordList[i];
			bool isNew = DictionaryConvert.boolValue(record, "isNew");
			if(isNew)
			{
				hasNewRecord = true;
				break;
			}
		}

		if(hasNewRecord)
		{
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.CheckPopupBattleRecord();
			NotificationCenter.Default.Post("OptionUpdate",null,null, false);
		}
		NotificationCenter.Default.Post("RecordListReloadNotification",null, response, false);
	}

	/// <summary>
	/// Rebuilds RecordList from a dictionary of record id to record. An "isNew" value is taken from
	/// the cached copy whenever one exists for that id, so a record marked read earlier stays read
	/// even if the server resends it as new. The incoming data then replaces the cache.
	/// </summary>
	public void HanderRecordList(Dictionary<string, object> data)
	{
		string recordListStr = Common.StringFromUserDefaults (SpaceShipDataHandler.CacheRecordListKey);
		Dictionary<string, object> cacheRecordList = JsonParse.DeserializeObject<Dictionary<string, object>>(recordListStr);
		// A missing or unparsable cache acts as empty, so every record keeps the "isNew" value it
		// arrived with.
		if(cacheRecordList == null)
			cacheRecordList = new Dictionary<string, object>();

		RecordList.Clear ();
		foreach(KeyValuePair<string, object> temp in data)
		{
			Dictionary<string, object> reportData = ObjectConvert.toDictionary (temp.Value);
			Dictionary<string, object> cacheReportData = DictionaryConvert.dictionaryValue(cacheRecordList, temp.Key);
			if(cacheReportData != null)
			{
				bool isNew = DictionaryConvert.boolValue(cacheReportData, "isNew");
				reportData["isNew"] = isNew;
			}

			// Copies the dictionary key into the record so views can refer back to the id; a
			// "recordListId" the record already carries is kept.
			if(!reportData.ContainsKey("recordListId"))
				reportData.Add("recordListId", temp.Key);
			
			RecordList.Add (reportData);
		}

		// Sorts newest first: records with times 100, 300 and 200 come out as 300, 200, 100.
		RecordList.Sort (
			(x, y) =>
			{
				int xTime = DictionaryConvert.intValue (x, "time");
				int yTime = DictionaryConvert.intValue (y, "time");
				if(xTime > yTime)
					return -1;
				else if(xTime < yTime)
					return 1;
				else
					return 0;
			});

		// The cache is overwritten with the incoming data, so ids missing from it drop out of the
		// cache as well.
		string recordDataJson = JsonParse.SerializeObject(data);
		Common.SetStringToUserDefaults (recordDataJson, CacheRecordListKey);
		this.GetRecordListTime = NTPManger.Instance.time + 30;
	}

	/// <summary>
	/// Marks cached records as read and then rebuilds RecordList from the updated cache. The
	/// default id 0 means every record; any other id marks only that entry, looked up by its string
	/// form. Entries with no "isNew" key are left untouched.
	/// </summary>
	public void UpdateRecordListIsNewStatus(int recordListId = 0)
	{
		string recordListStr = Common.StringFromUserDefaults (SpaceShipDataHandler.CacheRecordListKey);
		Dictionary<string, object> cacheRecordList = JsonParse.DeserializeObject<Dictionary<string, object>>(recordListStr);
		// With no cache there is nothing to mark, and RecordList is not rebuilt.
		if(cacheRecordList == null)
			return;
		
		if(recordListId == 0)
		{
			//全部更新为已读
			foreach(KeyValuePair<string, object> temp in cacheRecordList)
			{
				Dictionary<string, object> cacheReportData = ObjectConvert.toDictionary(temp.Value);
				if(cacheReportData != null && cacheReportData.ContainsKey("isNew"))
					cacheReportData["isNew"] = false;
			}
		}
		else
		{
			//只更新某条为已读
			Dictionary<string, object> cacheReportData = DictionaryConvert.dictionaryValue(cacheRecordList, ObjectConvert.toString(recordListId));
			if(cacheReportData != null && cacheReportData.ContainsKey("isNew"))
				cacheReportData["isNew"] = false;
		}

		// The cache is written before HanderRecordList runs because that method reads the cache
		// back to decide each record's "isNew" flag.
		string recordDataJson = JsonParse.SerializeObject(cacheRecordList);
		Common.SetStringToUserDefaults (recordDataJson, CacheRecordListKey);
		this.HanderRecordList(cacheRecordList);
	}

	/// <summary>
	/// Merges records pushed by the server into the cached list, marks each with "isAdd" unless it
	/// already has that key, rebuilds RecordList, and then refreshes the popup check and every view
	/// that shows records.
	/// </summary>
	public void AddRecordList(Dictionary<string, object> data)
	{
		string recordListStr = Common.StringFromUserDefaults (SpaceShipDataHandler.CacheRecordListKey);
		Dictionary<string, object> cacheRecordList = JsonParse.DeserializeObject<Dictionary<string, object>>(recordListStr);
		if(cacheRecordList == null)
			cacheRecordList = new Dictionary<string, object>();

		foreach(KeyValuePair<string, object> temp in data)
		{
			Dictionary<string, object> reportData = ObjectConvert.toDictionary (temp.Value);
			if(!reportData.ContainsKey("isAdd"))
				reportData.Add("isAdd", true);
			// A record id already in the cache is replaced by the pushed record.
			cacheRecordList[temp.Key] = reportData;
		}

		string recordDataJson = JsonParse.SerializeObject(cacheRecordList);
		Common.SetStringToUserDefaults (recordDataJson, CacheRecordListKey);
		// HanderRecordList receives the merged cache rather than only the pushed records, so older
		// records stay in RecordList.
		this.HanderRecordList(cacheRecordList);

		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.CheckPopupBattleRecord();
		NotificationCenter.Default.Post("AreaBattleInfoReloadNotification",null, null, false);
		NotificationCenter.Default.Post("RecordListReloadNotification",null, null, false);
		NotificationCenter.Default.Post("OptionUpdate",null,null, false);
	}

	/// <summary>
	/// Loads the friend list for surprise attacks; WebHandlerFriendsList stores and sorts the
	/// result.
	/// </summary>
	public void WebGetFriendsList(bool ChrysanthemumTurn = true)
	{
		WebSocketRequest request = new WebSocketRequest ( WebSocketModuleSpaceShip, "surpriseFriendList", WebHandlerFriendsList );
		request.IndicatorType = ChrysanthemumTurn ? ActivityIndicatorType.Delay : ActivityIndicatorType.None;
		request.RequestStart();
	}

	public void WebHandlerFriendsList(HTTPRequest request, HTTPMessage response)
	{
		if ( response.ErrorCode != ServerErrorCode.NoError )
		{
			return ;
		}

		// Replaces the whole list with the new response and sorts it newest first before views are
		// told to reload.
		this.FriendsList = ObjectConvert.toList(response.Data);
		SortFriendsListView();
		GetFriendsListTime = NTPManger.Instance.time + 30;
		NotificationCenter.Default.Post("FriendsListReloadNotification",null, null, false);
	}

	public void WebGetRevengeList(bool ChrysanthemumTurn = true)
	{
		WebSocketRequest request = new WebSocketRequest ( WebSocketModuleSpaceShip, "surpriseRevengeList", WebHandlerRevengeList  );
		request.IndicatorType = ChrysanthemumTurn ? ActivityIndicatorType.Delay : ActivityIndicatorType.None;
		request.RequestStart();
	}

	/// <summary>
	/// Same request as WebGetRevengeList, but with no activity indicator and no error popup.
	/// </summary>
	public void WebGetRevengeListNoError()
	{
		WebSocketRequest request = new WebSocketRequest ( WebSocketModuleSpaceShip, "surpriseRevengeList", WebHandlerRevengeList  );
		request.IndicatorType = ActivityIndicatorType.None;
		request.PopupType = ErrorPopupType.None;
		request.RequestStart();
	}

	public void WebHandlerRevengeList(HTTPRequest request, HTTPMessage response)
	{
		if ( response.ErrorCode != ServerErrorCode.NoError )
		{
			return ;
		}
	
		// Replaces the revenge list on success; on error the previous list and time stay as they
		// were.
		this.RevengeList = ObjectConvert.toList(response.Data);
		SortRevengeListView();
		GetRevengeListTime = NTPManger.Instance.time + 30;
		NotificationCenter.Default.Post("RevengeListReloadNotification",null, null, false);
	}

	/// <summary>
	/// Revenge uses the same "surpriseAttack" endpoint as WebSurpriseAttack. Here the revenge entry
	/// id is sent and surpriseRevenge is fixed at 0.
	/// </summary>
	public void WebGetRevenge(int opponentId, int revengeListId)
	{
		WebSocketRequest request = new WebSocketRequest ( WebSocketModuleSpaceShip, "surpriseAttack", WebHandlerRevenge  );
		request.SetParams("revengeListId", revengeListId);
		request.SetParams("opponentId", opponentId);
		request.SetParams("surpriseRevenge", 0);
		request.RequestStart();
	}

	public void WebHandlerRevenge(HTTPRequest request, HTTPMessage response)
	{
		// The response data is read before the error check, but it is only used on success.
		Dictionary<string, object> responsedata = ObjectConvert.toDictionary (response.Data);
		if ( response.ErrorCode != ServerErrorCode.NoError )
		{
			return ;
		}
			
		Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue(responsedata, "changeObject");
		DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);

		NotificationCenter.Default.Post("RevengeEndNotification",null, responsedata, false);
	}

	/// <summary>
	/// A direct surprise attack: revengeListId is sent as 0 and the surpriseRevenge value comes
	/// from the caller.
	/// </summary>
	public void WebSurpriseAttack(int opponentId, int surpriseRevenge)
	{
		WebSocketRequest request = new WebSocketRequest ( WebSocketModuleSpaceShip, "surpriseAttack", SurpriseAttackHandler );
		request.SetParams("opponentId", opponentId);
		request.SetParams("revengeListId", 0);
		request.SetParams("surpriseRevenge", surpriseRevenge);
		request.RequestStart();
	}

	public void SurpriseAttackHandler(HTTPRequest request, HTTPMessage response)
	{
		if ( response.ErrorCode != ServerErrorCode.NoError )
		{
			return ;
		}
		Dictionary<string, object> responsedata = ObjectConvert.toDictionary (response.Data);
		// Changes are only applied when the response holds a dictionary, but the finish
		// notification is posted either way, with null data in that case.
		if(responsedata != null)
		{
			Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue(responsedata, "changeObject");
			DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
		}

		NotificationCenter.Default.Post("SurpriseAttackFinishNotification",null, responsedata, false);
	}

	/// <summary>
	/// Handles attack results pushed by the server rather than returned by a request. Object
	/// changes are applied when present, and "OptionUpdate" is always posted.
	/// </summary>
	public void SurpriseAttackMessage(Dictionary<string, object> data)
	{
		Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue(data, "changeObject");
		if(changeObject != null)
		{
			DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
		}
		NotificationCenter.Default.Post("OptionUpdate",null,null, false);
	}

	public Dictionary<string,SpaceShipData> SpaceShips
	{
		get { return _spaceShips; }
	}


	public SpaceShipProductionData ProductionData
	{
		get{ return _productionData; }
	}

	public string SocialAction
	{
		get{ return _socialAction; }
	}

	public SpaceShipPartData SocialPartData
	{
		get{ return _socialPartData; }
	}

	/// <summary>
	/// Resets the session state to empty lists and zero times. The lists are replaced with new
	/// instances, so any reference held elsewhere keeps the old contents. _spaceShips is not
	/// touched here; OnLoadUserData rebuilds it.
	/// </summary>
	public override void ClearOutData()
	{
		this.RecordList = new List<Dictionary<string, object>> ();
		this.FriendsList = new List<object> ();
		this.RevengeList = new List<object> ();

		_socialAction = null;
		_socialPartData = null;
		_productionData = null;
		GetRecordListTime = 0;
		GetFriendsListTime = 0;
		GetRevengeListTime = 0;
		WebRecordListNow = false;
	}

	/// <summary>
	/// Any pending social part is dropped first. Then one SpaceShipData is built per key in the
	/// config's "spaceShips" section, which means a ship present only in user data gets no entry.
	/// </summary>
	protected override void OnLoadUserData()
	{
		RemoveSocialPart ();
		
		_spaceShips.Clear ();
		var dataDict = DictionaryConvert.dictionaryValue (_userData, "spaceShips");
		var configDict = DictionaryConvert.dictionaryValue (DictionaryConvert.dictionaryValue(_config, "config"), "spaceShips");
		var battleConfigDict = DictionaryConvert.dictionaryValue (DictionaryConvert.dictionaryValue(_config, "config"), "battle");
		// Each ship gets its battle config and its config before its user data, all looked up by
		// the same key.
		foreach (KeyValuePair<string, object> kv in configDict) 
		{
			var spaceShipData = new SpaceShipData ();
			spaceShipData.BattleConfig = DictionaryConvert.dictionaryValue(battleConfigDict, kv.Key);
			spaceShipData.ReloadConfig (ObjectConvert.toDictionary (kv.Value));
			spaceShipData.ReloadData (DictionaryConvert.dictionaryValue(dataDict, kv.Key));
			_spaceShips.Add (kv.Key, spaceShipData);
		}
		// Runs after the loop because production data is read from the current ship, which must
		// already be in _spaceShips.
		ReloadProductionData ();
	}

	/// <summary>
	/// Production data exists only while the "spaceShipProduce" system is unlocked; otherwise it is
	/// set to null. The same object is reused across reloads, and "ReloadProduction" is posted in
	/// both cases.
	/// </summary>
	private void ReloadProductionData()
	{
		var spaceShipData = GetCurrentSpaceShipData ();
		if(DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.IsSystemUnlocked("spaceShipProduce") == false)
		{
			_productionData = null;
		}
		else
		{
			if (_productionData == null)
			{
				_productionData = new SpaceShipProductionData ();
			}
			
			// Copies the current ship's id and its count of max-level parts into the production
			// data.
			_productionData.MaxPartCount = spaceShipData.GetMaxLevelPartCount ();
			_productionData.SpaceShipId = spaceShipData.SpaceShipId;
		}
		NotificationCenter.Default.Post ("ReloadProduction", null, null, false);
	}

	/// <summary>
	/// Returns the initial ship setup for an area from the "initData" section, looked up by the
	/// area id as a string.
	/// </summary>
	public Dictionary<string, object> GetSpaceShipInitConfig(int areaId)
	{
		var initDataDict = DictionaryConvert.dictionaryValue (DictionaryConvert.dictionaryValue (_config, "initData"), "spaceShips");
		return DictionaryConvert.dictionaryValue (initDataDict, ObjectConvert.toString (areaId));
	}

	public SpaceShipData GetCurrentSpaceShipData()
	{
		int currentAreaId = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.AreaId;
		return GetSpaceShipData (currentAreaId);
	}

	public SpaceShipData GetSpaceShipDataById(int spaceShipId)
	{
		// Uses the dictionary indexer, so an id with no built ship throws KeyNotFoundException
		// instead of returning null.
		return _spaceShips [ObjectConvert.toString(spaceShipId)];
	}

	/// <summary>
	/// A linear scan that returns the first ship whose AreaId matches, or null when no ship belongs
	/// to that area.
	/// </summary>
	public SpaceShipData GetSpaceShipData(int areaId)
	{
		SpaceShipData result = null; 
		foreach (KeyValuePair<string, SpaceShipData> kv in _spaceShips) {
			var spaceShipData = kv.Value;
			if (spaceShipData.AreaId == areaId)
			{
				result = spaceShipData;
				break;
			}
		}
		return result;
	}

	public Dictionary<string, object> GetProductionConfig(int spaceShipId)
	{
		var configSection = DictionaryConvert.dictionaryValue (_config, "config");
		var productionConfigs = DictionaryConvert.dictionaryValue (configSection, "production");
		return DictionaryConvert.dictionaryValue (productionConfigs, ObjectConvert.toString(spaceShipId));
	}

	public Dictionary<string, object> GetProductionData()
	{
		return DictionaryConvert.dictionaryValue (_userData, "production");
	}

	/// <summary>
	/// Applies one part update to the current ship. dict must contain "partId", because the indexer
	/// throws if the key is missing. The part's refreshed Data is written back into the user data
	/// tree under spaceShips, then the ship id, then parts, then the part id.
	/// </summary>
	public void SetPart(Dictionary<string, object> dict)
	{
		SpaceShipData currentSpaceShipData = GetCurrentSpaceShipData ();

		var spaceShipsData = DictionaryConvert.dictionaryValue (_userData, "spaceShips");
		var spaceShipData = DictionaryConvert.dictionaryValue (spaceShipsData, ObjectConvert.toString(currentSpaceShipData.SpaceShipId));
		var spaceShipPartsData = DictionaryConvert.dictionaryValue (spaceShipData, "parts");
		
		int partId = ObjectConvert.toInt (dict ["partId"]);
		SpaceShipPartData spaceShipPartData = currentSpaceShipData.GetPartData (partId);
		spaceShipPartData.ReloadData(dict);
		spaceShipPartsData [ObjectConvert.toString(partId)] = spaceShipPartData.Data;
		
		//还是修改整个属性
		SetUserData ("spaceShips", spaceShipsData, true);
		NotificationCenter.Default.Post ("SpaceShipDataReloadNotification", null, currentSpaceShipData, false);
	}

	/// <summary>
	/// Applies a server update that may hold "spaceShips", "production" or both. Each listed ship
	/// is found by id, reloaded and written back into the user data, and the production data is
	/// reloaded after each section that is present. The "spaceShips" user data is stored at the end
	/// even when neither section is present.
	/// </summary>
	public void SetSpaceShip(Dictionary<string,object> dict)
	{
		Dictionary<string, object> spaceShips = DictionaryConvert.dictionaryValue (dict, "spaceShips");
		var spaceShipsData = DictionaryConvert.dictionaryValue (_userData, "spaceShips");
		//Set spaceShips
		if(spaceShips != null)
		{
			foreach (KeyValuePair<string, object> kv in spaceShips) 
			{
				var currentSpaceShipData = GetSpaceShipDataById (ObjectConvert.toInt (kv.Key));
				var _dict = ObjectConvert.toDictionary (kv.Value);
				currentSpaceShipData.ReloadData (_dict);
				spaceShipsData [kv.Key] = currentSpaceShipData.Data;
				NotificationCenter.Default.Post ("SpaceShipDataReloadNotification", null, currentSpaceShipData, false);
			}
			ReloadProductionData ();
		}
		//Set Production
		Dictionary<string, object> production = DictionaryConvert.dictionaryValue (dict, "production");
		if(production != null)
		{
			_userData ["production"] = production;
			ReloadProductionData ();
		}
		SetUserData ("spaceShips", spaceShipsData, true);
	}

	/// <summary>
	/// Runs the part's own upgrade check first and returns that error code without sending
	/// anything. NoError only means the request was sent; the result arrives through
	/// UpgradePartHandler.
	/// </summary>
	public ServerErrorCode UpgradePart(int partId)
	{
		var spaceShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData ();
		SpaceShipPartData spaceShipPartData = spaceShipData.GetPartData (partId);
		ServerErrorCode result = spaceShipPartData.canUpgradeErrorCode ();
		if (result != ServerErrorCode.NoError)
		{
			return result;
		}
		

		WebSocketRequest request = new WebSocketRequest( WebSocketModuleSpaceShip, "upgradePart", UpgradePartHandler );
		request.IndicatorType = ActivityIndicatorType.Delay;
		request.SetParams("spaceShipId", spaceShipData.SpaceShipId);
		request.SetParams("partId", spaceShipPartData.PartId);
		request.RequestStart ();
		return ServerErrorCode.NoError;
	}

	/// <summary>
	/// The ship and part ids are read back from the request parameters. The ship's "claimed" flag
	/// is captured before SetObjects so that a reward is listed only when this response is what
	/// changed it from false to true.
	/// </summary>
	public void UpgradePartHandler(HTTPRequest request, HTTPMessage response)
	{
		bool bSuccess = true;
		Dictionary<string, object>  _request = request.Params;
		Dictionary<string, object> data = ObjectConvert.toDictionary ( response.Data );
		int spaceShipId = DictionaryConvert.intValue (_request, "spaceShipId");
		List<object> rewardList = new List<object>();
		if ( response.ErrorCode == ServerErrorCode.NoError ) 
		{
			//记录状态 用做判断奖励是否重复
			int partId = DictionaryConvert.intValue (_request, "partId");
			var spaceShipData = GetSpaceShipDataById (spaceShipId);
			bool isSpaceShipClaimed = DictionaryConvert.boolValue (spaceShipData.Data, "claimed");
			int spaceShipRewardId = DictionaryConvert.intValue (spaceShipData.Config, "rewardId");
			var spaceShipPart = spaceShipData.GetPartData (partId);
			bool isPartClaimed = DictionaryConvert.boolValue (spaceShipPart.Data, "claimed");
		

			// Level here is still the value from before the changes are applied. For example, a
			// part at level 4 with MaxLevel 5 reaches the maximum with this upgrade, so its claim
			// animation message is queued.
			if (spaceShipPart.Level + 1 == spaceShipPart.MaxLevel) 
			{
				string animationViewName = partId + "claimedAnimation";
				DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.AddViewMessage("spaceShipMaxReward", animationViewName);
			}

			//结算属性
			Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue(data, "changeObject");
			if(changeObject != null)
			{
				DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
			}

			if(DictionaryConvert.boolValue(spaceShipData.Data, "claimed") && !isSpaceShipClaimed)
			{
				Dictionary<string, object> rewardInfo = DataHandler<RewardDataHandler, Dictionary<string ,object >>.Instance.GetRewardConfig (spaceShipRewardId);
				rewardList.Add (new Dictionary<string ,object > () { 
					{ "title", Common.LocalizedStringForKey("飞船满级奖励") },
					{ "rewards", DictionaryConvert.listValue(rewardInfo, "list") }
				});
			}

		}
		else
		{
			// When the server reports that the part's status does not match, only this ship's data
			// at the path spaceShip, spaceShips, ship id is synced again from the server.
			if( (response.ErrorCode == ServerErrorCode.SPACESHIP_PART_STATUS_IS_WRONG) )
			{
				List<string> webSocketKey = new List<string>(){ WebSocketModuleSpaceShip, "spaceShips", ObjectConvert.toString( spaceShipId ) };
				DataHandler<UserDataHandler, Dictionary<string, object> >.Instance.WebSyncServerData( new List<List<string>> { webSocketKey } );
			}
			bSuccess = false;
		}
		
		// Posted on success and on failure alike. rewardList stays empty unless the ship's reward
		// was newly claimed.
		NotificationCenter.Default.Post ( "UpgradePartResultNotification", null, new Dictionary<string, object>() {{"request", request}, {"response", response}, {"rewardList", rewardList} , {"bSuccess", bSuccess} }, false);
	}

	/// <summary>
	/// The type defaults to "cost", the same value as SpaceShipFixTypeCost, and is checked locally
	/// by canFixErrorCode before the request is sent.
	/// </summary>
	public ServerErrorCode FixPart(int partId, string type = "cost")
	{
		var spaceShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData ();
		SpaceShipPartData spaceShipPartData = spaceShipData.GetPartData (partId);
		ServerErrorCode result = spaceShipPartData.canFixErrorCode (type);
		if (result != ServerErrorCode.NoError)
		{
			return result;
		}
		
		WebSocketRequest request = new WebSocketRequest( WebSocketModuleSpaceShip, "fixPart", FixPartHandler );
		request.SetParams("spaceShipId", spaceShipData.SpaceShipId);
		request.SetParams("partId", spaceShipPartData.PartId);
		request.SetParams("type", type);
		request.RequestStart ();
		return ServerErrorCode.NoError;
	}

	/// <summary>
	/// Works like UpgradePartHandler but checks two rewards. The part reward and then the ship
	/// reward are each added only if its "claimed" flag turned true during this SetObjects call, so
	/// the part's entry comes first when both apply.
	/// </summary>
	public void FixPartHandler(HTTPRequest request, HTTPMessage response)
	{
		var returnData = ObjectConvert.toDictionary (response.Data);
		Dictionary<string, object> _request = request.Params;
		int spaceShipId = DictionaryConvert.intValue (_request, "spaceShipId");
		List<object> rewardList = new List<object>();
		if ( response.ErrorCode == ServerErrorCode.NoError ) 
		{
			//记录状态 用做判断奖励是否重复
			int partId = DictionaryConvert.intValue (_request, "partId");
			var spaceShipData = GetSpaceShipDataById (spaceShipId);
			bool isSpaceShipClaimed = DictionaryConvert.boolValue (spaceShipData.Data, "claimed");
			int spaceShipRewardId = DictionaryConvert.intValue (spaceShipData.Config, "rewardId");
			var spaceShipPart = spaceShipData.GetPartData (partId);
			bool isPartClaimed = DictionaryConvert.boolValue (spaceShipPart.Data, "claimed");
			int partRewardId = DictionaryConvert.intValue (spaceShipPart.Config, "rewardId");

			Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue(returnData, "changeObject");
			if(changeObject != null)
			{
				DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
			}

			if(DictionaryConvert.boolValue(spaceShipPart.Data, "claimed") && !isPartClaimed)
			{
				Dictionary<string, object> rewardInfo = DataHandler<RewardDataHandler, Dictionary<string ,object >>.Instance.GetRewardConfig (partRewardId);
				rewardList.Add (new Dictionary<string ,object > () { 
					{ "title", Common.LocalizedStringForKey("部件满级奖励") },
					{ "rewards", DictionaryConvert.listValue(rewardInfo, "list") }
				});
			}
			if(DictionaryConvert.boolValue(spaceShipData.Data, "claimed") && !isSpaceShipClaimed)
			{
				Dictionary<string, object> rewardInfo = DataHandler<RewardDataHandler, Dictionary<string ,object >>.Instance.GetRewardConfig (spaceShipRewardId);
				rewardList.Add (new Dictionary<string ,object > () { 
					{ "title", Common.LocalizedStringForKey("飞船满级奖励") },
					{ "rewards", DictionaryConvert.listValue(rewardInfo, "list") }
				});
			}
		}

		//发送操作完成通知
		NotificationCenter.Default.Post ("FixPartResultNotification", null, new Dictionary<string, object>() {{"request", request}, {"response", response}, {"rewardList", rewardList}}, false);
		// The guide step notification is posted whether or not the fix succeeded.
		NotificationCenter.Default.Post("GuideStepInUpgradeShipPartNotification", null, null, false);
	}

	/// <summary>
	/// The ship id sent to the server is taken from the current area's ship.
	/// </summary>
	public void ClaimProduction(int spaceShipId)
	{
		var spaceShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData ();
		
		WebSocketRequest request = new WebSocketRequest( WebSocketModuleSpaceShip, "claimProduction", ClaimProductionHandler );
		request.SetParams("spaceShipId", spaceShipData.SpaceShipId); 
		request.RequestStart ();
	}
	
	/// <summary>
	/// There is no error-code check here; changes are applied whenever the response holds a
	/// "changeObject", and the result notification always carries the response data.
	/// </summary>
	public void ClaimProductionHandler(HTTPRequest request, HTTPMessage response)
	{
		var responseObj = ObjectConvert.toDictionary (response.Data);
		Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue(responseObj, "changeObject");
		if(changeObject != null)
		{
			DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
		}
		NotificationCenter.Default.Post ("ClaimProductionResultNotification", null, responseObj, false);
	}

	/// <summary>
	/// Does nothing when no social part is pending. Otherwise the current ship records a failure
	/// for that part and action, and the pending state is cleared.
	/// </summary>
	public void FailSocialPart(string action)
	{
		if (_socialPartData == null)
			return;
		SpaceShipData spaceShipData = GetCurrentSpaceShipData ();
		spaceShipData.SetSocailFailCount (_socialPartData.PartId, action);
		RemoveSocialPart ();
	}

	/// <summary>
	/// The same as FailSocialPart, except that the ship records a cancel count instead of a failure
	/// count.
	/// </summary>
	public void CancelSocialPart(string action)
	{
		if (_socialPartData == null)
			return;
		SpaceShipData spaceShipData = GetCurrentSpaceShipData ();
		spaceShipData.SetSocialCancelCount (_socialPartData.PartId, action);
		RemoveSocialPart ();
	}

	/// <summary>
	/// Stores the action and the current ship's part, which later Fail, Cancel or Remove calls act
	/// on. Calling it again replaces the earlier pair.
	/// </summary>
	public void AddSocialPart(int partId, string action)
	{
		_socialAction = action;
		SpaceShipData spaceShipData = GetCurrentSpaceShipData ();
		_socialPartData = spaceShipData.GetPartData (partId);
	}

	public void RemoveSocialPart()
	{
		_socialPartData = null;
		_socialAction = null;
	}

	/// <summary>
	/// Claims the share reward; FacebookShareRewardsHandler applies any returned changes.
	/// </summary>
	public void EarnFacebookShareRewards ()
	{
		WebSocketRequest request = new WebSocketRequest( WebSocketModuleSpaceShip, "claimSpaceShipShareReward", FacebookShareRewardsHandler );
		request.RequestStart ();
	}

	public void FacebookShareRewardsHandler (HTTPRequest request, HTTPMessage response)
	{
		var responseObj = ObjectConvert.toDictionary (response.Data);
		Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue (responseObj, "changeObject");
		if (changeObject != null) {
			DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects (changeObject);
		}

		// Posted without data, after any changes from the response have been applied.
		NotificationCenter.Default.Post ("FacebookShareNotification", null, null, false);
	}
}
