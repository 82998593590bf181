/*
 * Tracks each guide's progress record (trigger and complete counts, step, completion, upload flag)
 * in _userData, keyed by the guide id as a string, and builds GuideData instances from the guide
 * config. On load, OnLoadUserData reads the server copy, then CheckReloadLocalAndServerData
 * creates missing records, derives completion and lets server values overwrite local ones, and
 * InitGuideDataList builds or refreshes the instances. During play, AssignGuideTrigger and
 * CheckGuideTrigger start guides, and EndGuideData saves counts, finishes the related guide and
 * resets the current guide. Completed records not yet uploaded go to the server through
 * WebUploadGuide, and its callback either persists them or marks them for resend.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using QuavoLin.DataBase;

/// <summary>
/// A DataHandler whose user data is a string-keyed dictionary of per-guide records.
/// </summary>
public class GuideDataHandler : DataHandler<GuideDataHandler, Dictionary<string, object>> {	

	/// <summary>
	/// Module name passed to the websocket request in WebUploadGuide.
	/// </summary>
	public const string WebSocketModuleGuide = "guide";

	/// <summary>
	/// Assigned to _tableName in the constructor, as the table for the local records.
	/// </summary>
	public const string LocalDataTableName = "localGuide";
	/// <summary>
	/// Read in OnLoadUserData, and written after each successful upload.
	/// </summary>
	public const string ServerDataTableName = "guide";

	public const string PlaySpaceShipAnimation = "PlaySpaceShipAnimation";

	//icon
	public Dictionary<string, string> IconDictionary = new Dictionary<string, string>{
		{"<GOLD>","<img width=\"100\" height =\"100\" src='ui://n3jjzvw1ru9x7'/>"},
		{"<FUEL>","<img width=\"100\" height =\"100\" src='ui://n3jjzvw1ru9x6'/>"},
		{"<ATTACK>","<img width=\"100\" height =\"100\" src='ui://xykml3jreute4'/>"},
		{"<HONOUR>","<img width=\"100\" height =\"100\" src='ui://xykml3jrto6i1n'/>"},
		{"<UNIQUEHONOUR>","<img width=\"100\" height =\"100\" src='ui://xykml3jro3cz5j'/>"},
		{"<SHIELDS>","<img width=\"100\" height =\"100\" src='ui://xykml3jrhotg48'/>"},
		{"<AUTOEXPLORE>","<img width=\"100\" height =\"100\" src='ui://n3jjzvw1w0t5u'/>"},
		{"<GOLDBUFF>","<img width=\"144\" height =\"150\" src='ui://xykml3jr9pxk63'/>"},
		{"<FRIENDENTER>","<img width=\"144\" height =\"150\" src='ui://xykml3jrgbih65'/>"},
		{"<DASHENTER>","<img width=\"144\" height =\"150\" src='ui://xykml3jrq6d64r'/>"},
		{"<EXP1>","<img width=\"100\" height =\"100\" src='ui://xykml3jrj9ic53'/>"},
	};

	/// <summary>
	/// Server-side copy of the records; never null once OnLoadUserData has run.
	/// </summary>
	private Dictionary<string, object> _serverUserData;

	public GuideDataHandler() {

		_configRelativeURL = "guide.json";
		_tableName = LocalDataTableName;

		// Starting empty makes the first InitGuideDataList take the InitConfig branch.
		GuideDataList = new List<GuideData> ();

		CurrentGuideData = null;

		LoadConfig ();
	}

	public List<GuideData> GuideDataList {
		private set;
		get;
	}

	/// <summary>
	/// Cleared by EndGuideData and ClearOutData; while set, AssignGuideTrigger triggers nothing and
	/// UpdateGuideStepStatus forwards to the current guide.
	/// </summary>
	public bool IsGuiding;

	/// <summary>
	/// The running guide; EndGuideData, SaveGuideToDataBase and CheckGuideTrigger dereference it.
	/// </summary>
	public GuideData CurrentGuideData;

	/// <summary>
	/// Instances are stopped but kept, so a later InitGuideDataList refreshes them instead of
	/// rebuilding; clearing _isUploading lets CheckUploadGuideData send again.
	/// </summary>
	public override void ClearOutData ()
	{
		CurrentGuideData = null;

		IsGuiding = false;

		_isUploading = false;

		foreach (GuideData guideData in GuideDataList) {
			guideData.Stop ();
		}
	}

	//加载配置中  discard 为false的引导内容
	private void CheckReloadLocalAndServerData() {

		// Collects changes from both passes so SaveUserData runs at most once.
		bool hadChange = false;

		Dictionary<string, object> allConfigGuideData = DictionaryConvert.dictionaryValue (_config, "config");
		foreach (KeyValuePair<string, object> pair in allConfigGuideData) {
			Dictionary<string, object> configData = pair.Value.toDictionary ();
			bool discard = DictionaryConvert.boolValue (configData, "discard");
			if (discard) {
				continue;
			}
			int guideId = DictionaryConvert.intValue (configData, "id");

			Dictionary<string, object> userData = DictionaryConvert.dictionaryValue (_userData, guideId.toString ());
			bool hadNotUserData = false;
			// New records are built with zero counts and not complete, and are added only after
			// the completion check below.
			if (userData == null) {
				userData = new Dictionary<string, object> {
					{"id", guideId},
					{"triggerCount", 0},
					{"completeCount", 0},
					{"isUpload", false},
					{"stepId", 0},
					{"complete", false}
				};
				//设置的本地数据存储可能需要根据已有的服务器数据重新判断设置  所以先暂时不存储
				hadNotUserData = true;
			}

			// Example: a config with relevanceId 5 whose record "5" is complete gets complete =
			// true here.
			if (!DictionaryConvert.boolValue (userData, "complete")) {
				if (GuideCanComplete (configData)) {
					userData ["complete"] = true;
					hadChange = true;
				}
			}

			if (hadNotUserData) {
				_userData.Add (guideId.toString (), userData);
				hadChange = true;
			}

		}

		// Server values overwrite local ones, running after the config pass. A server "complete"
		// of false therefore replaces a completion derived above. Server ids with no local record
		// are ignored.
		foreach (KeyValuePair<string, object> pair in _serverUserData) {
			Dictionary<string, object> serverGuideData = pair.Value.toDictionary ();
			int guideId = DictionaryConvert.intValue (serverGuideData, "id");
			Dictionary<string, object> userData = DictionaryConvert.dictionaryValue (_userData, guideId.toString ());

			//本地没有此引导步骤数据，但服务器有存储的时候  也无需处理  因为配置中有此引导步骤才有资格判断服务器上此引导数据
			if (userData != null) {
				userData ["triggerCount"] = DictionaryConvert.intValue (serverGuideData, "triggerCount");
				userData ["completeCount"] = DictionaryConvert.intValue (serverGuideData, "completeCount");
				userData ["isUpload"] = DictionaryConvert.boolValue (serverGuideData, "isUpload");
				userData ["complete"] = DictionaryConvert.boolValue (serverGuideData, "complete");
				userData ["stepId"] = DictionaryConvert.intValue (serverGuideData, "stepId");
				hadChange = true;
			}
		}

		if (hadChange) {
			SaveUserData ();
		}
	}


	//instantiate guide data
	private void InitGuideDataList() {
		// Refreshes instances already built on an earlier load, using the merged records.
		if (GuideDataList.Count > 0) {
			GlobalController.Instance.GuideLog (null, "开始更新 已实例化的数据");
			foreach (GuideData guideData in GuideDataList) {
				Dictionary<string, object> userData = GetGuideData (guideData.GuideId);
				GlobalController.Instance.GuideLog (guideData, "更新中 已实例化的数据");
				GlobalController.Instance.GuideLog (guideData, "更新的用户数据 " + JsonParse.SerializeObject(userData));
				guideData.ReloadData (userData);
				guideData.Stop ();
			}
		} else {
			InitConfig ();
		}

		//support offline online upload
		CheckUploadGuideData ();
	}

	//加载配置中discard false的数据
	private void InitConfig() {
		GlobalController.Instance.GuideLog (null, "InitConfig 根据配置初始化");
		Dictionary<string, object> configData = DictionaryConvert.dictionaryValue (_config, "config");
		foreach (KeyValuePair<string, object> pair in configData) {
			Dictionary<string, object> guideConfig = pair.Value.toDictionary ();
			bool discard = DictionaryConvert.boolValue (guideConfig, "discard");
			if (discard) {
				continue;
			}

			int guideId = DictionaryConvert.intValue (guideConfig, "id");
			// Records exist for every non-discarded guide because CheckReloadLocalAndServerData
			// ran first in OnLoadUserData.
			Dictionary<string, object> guideData = GetGuideData (guideId);

			GuideData data = new GuideData ();
			data.ReloadConfig (guideConfig);
			data.ReloadData (guideData);

			GlobalController.Instance.GuideLog (data, "未完成的引导");
			GuideDataList.Add (data);
		}

		// The list is kept in ascending Order, and conditions are created after sorting, so they
		// follow that order.
		GuideDataList.Sort (delegate(GuideData x, GuideData y) {
			return x.Order.CompareTo(y.Order);
		});

		//instantiate guide condition
		foreach (GuideData tempData in GuideDataList) {
			tempData.CreateCondition ();
		}
	}


	protected override void OnLoadUserData()
	{
		// A missing server table becomes an empty dictionary so the merge loop can run.
		_serverUserData = DatabaseManager.Instance.GetValueByDeserialize<Dictionary<string, object>> (ServerDataTableName);

		if (_serverUserData == null) {
			_serverUserData = new Dictionary<string, object> ();
		}

		// Records must be merged before InitGuideDataList reads them.
		CheckReloadLocalAndServerData ();

		InitGuideDataList ();
	}

	/// <summary>
	/// A guide counts as complete when its area was passed (notSave guides) or when its related
	/// guide is complete.
	/// </summary>
	private bool GuideCanComplete(Dictionary<string,object> config) {
		int guideId =  DictionaryConvert.intValue(config,"id");
		bool notSave = DictionaryConvert.boolValue(config, "notSave");

		//区域引导特出
		if (notSave) {
			int areaId = DictionaryConvert.intValue (DictionaryConvert.dictionaryValue (config, "trigger"), "areaId");
			// areaId 0 never completes. With areaId 3, a current AreaId of 4 gives true and 3
			// gives false.
			return areaId == 0 ? false : (DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.AreaId > areaId ? true : false);
		} 
		else {
			int relevanceId = DictionaryConvert.intValue (config, "relevanceId");
			if (relevanceId != 0) {
				// The related guide's own record decides completion.
				Dictionary<string,object> userRelevanceIdData = DictionaryConvert.dictionaryValue (_userData, relevanceId.toString());
				return DictionaryConvert.boolValue (userRelevanceIdData, "complete");
			}
		} 
		return false;
	}

	/// <summary>
	/// After a guide ends, an incomplete related guide is credited with one completion at stepId 0.
	/// </summary>
	private void CheackGuideCanCompleteSave(Dictionary<string,object> config) {
		int guideId = DictionaryConvert.intValue (config, "id");
		int relevanceId =  DictionaryConvert.intValue(config,"relevanceId");
		if (relevanceId != 0) {
			Dictionary<string,object> userRelevanceIdData = DictionaryConvert.dictionaryValue (_userData, relevanceId.toString());
			bool setComplete = DictionaryConvert.boolValue (userRelevanceIdData, "complete");
			if (!setComplete) {
				// A relevance guide discarded in config has no instance, and nothing to complete.
				GuideData tempData = GetGuideInstanceData (relevanceId);
				if (tempData != null) {
					SaveCompleteGuideData (tempData, 0);
				}
			}
		}
	}

	//TEST_OPEN_TEST_COMPLETE_ALLGUIDE
	public void TestCompleteAllGuide() {
		foreach (GuideData guideData in GuideDataList) {
			Dictionary<string, object> userData = DictionaryConvert.dictionaryValue (_userData, guideData.GuideId.toString ());
			guideData.UserData.CompleteCount += guideData.CompleteLimit;
			guideData.UserData.TriggerCount += guideData.TriggerLimit;
			guideData.UserData.Complete = guideData.UserData.CompleteCount >= guideData.CompleteLimit;
			userData["triggerCount"] = guideData.UserData.TriggerCount;
			userData ["completeCount"] = guideData.UserData.CompleteCount;
			userData ["complete"] = guideData.UserData.Complete;
			SetUserData (guideData.GuideId.toString (), userData, false);
			guideData.ReloadData (userData);
			guideData.Stop ();
		}
		SaveUserData ();
	}

	//判断是否所有引导都完成  一般是用来解锁获得引导的武器 需要时可以进行修正 是否需要引导数据为完成且引导数据之外符合解锁武器条件
	public bool CheckAllGuideComplete() {
		// An empty list gives true.
		bool complete = true;
		foreach (GuideData guideData in GuideDataList) {
			if (!guideData.UserData.Complete) {
				complete = false;
				break;
			}
		}
		return complete;
	}

	//上传完成数据 1 玩家玩着玩着进入后台，需要重新check 2 玩家刚登陆
	public void CheckUploadGuideData() {
		// Only one upload runs at a time; records that completed meanwhile wait for the next
		// check.
		if (_isUploading) {
			return;
		}

		Dictionary<string, object> uploadGuideData = new Dictionary<string, object> ();
		foreach (KeyValuePair<string, object> pair in _userData) {
			Dictionary<string, object> userData = pair.Value.toDictionary ();
			int guideId = DictionaryConvert.intValue (userData, "id");
			bool complete = DictionaryConvert.boolValue (userData, "complete");
			bool isUpload = DictionaryConvert.boolValue (userData, "isUpload");
			// Marking isUpload before sending keeps a second check from resending the same record.
			// The callback reverts the flag on error.
			if (!isUpload && complete) {
				userData ["isUpload"] = true;
				uploadGuideData.Add (guideId.toString (), userData);
			}
		}

		if (uploadGuideData.Count > 0) {
			string data = JsonParse.SerializeObject (uploadGuideData);
			WebUploadGuide (data);
		}
	}

	/// <summary>
	/// Returns null for ids with no record.
	/// </summary>
	public Dictionary<string, object> GetGuideData(int guideId) {
		Dictionary<string, object> userData = DictionaryConvert.dictionaryValue (_userData, guideId.toString ());
		return userData;
	}

	/// <summary>
	/// Linear search; returns null for guides discarded in config, since they have no instance.
	/// </summary>
	public GuideData GetGuideInstanceData(int guideId) {
		foreach (GuideData data in GuideDataList) {
			if (data.GuideId == guideId) {
				return data;
			}
		}
		return null;
	}

	public bool GetGuideComplete(int guideId) {
		Dictionary<string, object> userData = GetGuideData (guideId);
		return DictionaryConvert.boolValue (userData, "complete");
	}

	/// <summary>
	/// True while either of these two guides is incomplete.
	/// </summary>
	public bool HadAreaIntensifyGuide() {
		bool complete1 = GetGuideComplete (10000);
		bool complete2 = GetGuideComplete (10007);
		return !complete1 || !complete2;
	}

	public void CheckGuideTrigger(GuideData guideData) {
		bool hadChange = guideData.CheckGuideTriggere ();
		// With TriggerToSaveData, the counts are saved when the guide triggers; otherwise
		// EndGuideData saves them.
		if (hadChange && CurrentGuideData.TriggerToSaveData) {
			SaveGuideToDataBase ();
		}
	}

	//分配触发
	public void AssignGuideTrigger(List<object> guideIds) {
		// A null list is ignored; ids are skipped when they have no instance, a guide is running,
		// or the guide is complete.
		if (guideIds != null) {
			for (int i = 0; i < guideIds.Count; i++) {
				int guideId = guideIds.intValue (i);
				GuideData data = GetGuideInstanceData (guideId);
				if (data != null && !IsGuiding) {
					if (!data.UserData.Complete) {
						CheckGuideTrigger (data);
					}
				}
			}
		}
	}

	public void EndGuideData() {

		GlobalController.Instance.RemoveGuideLayerNode ();

		GlobalController.Instance.GuideLog (CurrentGuideData, "引导结束Id " + CurrentGuideData.GuideId);

		// Pairs with CheckGuideTrigger, so each run of a guide saves its counts exactly once.
		if (!CurrentGuideData.TriggerToSaveData) {
			SaveGuideToDataBase ();
		}

		Dictionary<string,object> guideD = GetGuideData (CurrentGuideData.GuideId);

		GlobalController.Instance.GuideLog (CurrentGuideData, "引导结束数据 " + JsonParse.SerializeObject (guideD));

		// Reloading after the save gives the instance the incremented counts.
		CurrentGuideData.ReloadData (guideD);
		CurrentGuideData.Stop ();

		// Related-guide completion runs while CurrentGuideData is still set, before it is cleared.
		CheackGuideCanCompleteSave (CurrentGuideData.Config);

		CurrentGuideData = null;

		IsGuiding = false;

		CheckUploadGuideData ();
	}

	/// <summary>
	/// Example: with CompleteLimit 1, CompleteCount goes from 0 to 1 and complete becomes true.
	/// Both counts rise together.
	/// </summary>
	private void SaveCompleteGuideData(GuideData guideData,int stepId) {
		Dictionary<string,object> userData = GetGuideData (guideData.GuideId);
		guideData.UserData.CompleteCount++;
		guideData.UserData.TriggerCount++;
		guideData.UserData.Complete = guideData.UserData.CompleteCount >= guideData.CompleteLimit;
		userData ["stepId"] = stepId;
		userData ["triggerCount"] = guideData.UserData.TriggerCount;
		userData ["completeCount"] = guideData.UserData.CompleteCount;
		userData ["complete"] = guideData.UserData.Complete;
		guideData.ReloadData (userData);
		SetUserData (guideData.GuideId.toString (), userData);
	}

	/// <summary>
	/// Clears isUpload so the record is sent again. CheckUploadGuideData sends only complete
	/// records, so a step on an unfinished guide waits until the guide completes.
	/// </summary>
	public void StepCompleteGuideData(GuideData guideData,int stepId) {
		Dictionary<string,object> userData = GetGuideData (guideData.GuideId);
		if (userData != null) {
			userData ["stepId"] = stepId;
			userData ["isUpload"] = false;
			SetUserData (guideData.GuideId.toString (), userData);

			CheckUploadGuideData ();
		}
	}

	private void SaveGuideToDataBase() {
		// notSave guides keep no counts here; GuideCanComplete derives their completion from the
		// area instead.
		bool notSave = DictionaryConvert.boolValue (CurrentGuideData.Config, "notSave");
		if (!notSave) {
			Dictionary<string,object> userData = DictionaryConvert.dictionaryValue (_userData, CurrentGuideData.GuideId.toString ());
			GlobalController.Instance.GuideLog (CurrentGuideData, "保存了引导id =======" + CurrentGuideData.GuideId);
			CurrentGuideData.UserData.CompleteCount++;
			CurrentGuideData.UserData.TriggerCount++;
			CurrentGuideData.UserData.Complete = CurrentGuideData.UserData.CompleteCount >= CurrentGuideData.CompleteLimit;
			userData ["triggerCount"] = CurrentGuideData.UserData.TriggerCount;
			userData ["completeCount"] = CurrentGuideData.UserData.CompleteCount;
			userData ["complete"] = CurrentGuideData.UserData.Complete;
			SetUserData (CurrentGuideData.GuideId.toString (), userData);
		}
	}

	public void UpdateGuideStepStatus() {
		// No-op while no guide is running.
		if (!IsGuiding) {
			return;
		}

		CurrentGuideData.UpdateStatus ();
	}


	#region web
	/// <summary>
	/// Set in WebUploadGuide, and cleared in both callback paths and in ClearOutData.
	/// </summary>
	private bool _isUploading = false;
	public void WebUploadGuide(string dataJson) {

		GlobalController.Instance.GuideLog (null, "WebUploadGuide data Json " + dataJson);

		_isUploading = true;

		// WebHandlerUpdateGuide receives the response.
		MiviZo.WebSocketRequest request = new MiviZo.WebSocketRequest(WebSocketModuleGuide, "update", WebHandlerUpdateGuide);
		request.IndicatorType = MiviZo.ActivityIndicatorType.None;
		// No spinner or error popup; on failure the records are marked not uploaded again.
		request.PopupType = MiviZo.ErrorPopupType.None;
		request.SetParams ("data", dataJson);
		request.RequestStart();
	}

	void WebHandlerUpdateGuide(MiviZo.HTTPRequest request, MiviZo.HTTPMessage response)
	{
		// On failure the sent guides are marked not uploaded again, so the next check resends them.
		if (response.ErrorCode != ServerErrorCode.NoError) {
			// The sent ids are read back from the request's own "data" parameter.
			foreach (string guideId in JsonParse.DeserializeObject<Dictionary<string, object>> (DictionaryConvert.stringValue (request.Params, "data")).Keys) {
				DictionaryConvert.dictionaryValue (_userData, guideId) ["isUpload"] = false;
			}
			_isUploading = false;
			return;
		}

		string dataJson = DictionaryConvert.stringValue (request.Params, "data");
		Dictionary<string, object> guideData = JsonParse.DeserializeObject<Dictionary<string, object>> (dataJson);
		bool localHadChange = false;
		bool serverHadChange = false;
		foreach (KeyValuePair<string, object> pair in guideData) {
			Dictionary<string, object> guideDData = pair.Value.toDictionary ();
			int guideId = DictionaryConvert.intValue (guideDData, "id");
			Dictionary<string, object> userGuideData = DictionaryConvert.dictionaryValue (_userData, guideId.toString());
			// Success confirms each sent record locally and mirrors it into the server copy.
			userGuideData ["isUpload"] = true;
			SetUserData (guideId.toString (), userGuideData, false);
			localHadChange = true;

			Dictionary<string, object> serverUserGuideData = DictionaryConvert.dictionaryValue (_serverUserData, guideId.toString ());
			if (serverUserGuideData == null) {
				// A guide new to the server copy gets the local record object itself.
				_serverUserData.Add (guideId.toString (), userGuideData);
			} else {
				serverUserGuideData ["isUpload"] = true;
			}
			serverHadChange = true;
		}

		if(serverHadChange){
			// The server table is written before the local records are saved.
			DatabaseManager.Instance.SetValueBySerialize (ServerDataTableName, _serverUserData);
		}

		if (localHadChange) {
			SaveUserData ();
		}
		// Released only after both tables are saved.
		_isUploading = false;
	}

	#endregion web

}
