using UnityEngine;
using FairyGUI;
using System;
using System.Collections.Generic;
using MiviZo;
using QuavoLin.NotificationCenter;
using QuavoLin.DataBase;

public class LoadController : MonoBehaviour
{
		private LoginWindow _loginWindow;

		private bool _downloading = false;
		/// <summary>
		/// Unregisters so the closures registered in Start stop firing after this object is gone.
		/// </summary>
		void OnDestroy ()
		{
				DestroyLoading ();

				NotificationCenter.Default.RemoveRegister (this);
		}

		void Awake ()
		{
				GlobalController.Instance.InitAdjustSDK ();
				Resources.UnloadUnusedAssets();

				SingletonData<ServerInterface>.Instance.CleanReloadCount ();
		}

		void Start ()
		{
				Common.Log ("GRoot.inst.width " + GRoot.inst.width);
				Common.Log ("GRoot.inst.height " + GRoot.inst.height);
				GlobalController.Instance.SetMultiTouchEnabled (false);

				Application.targetFrameRate = 60;

				// One value per LoadingStep, in enum order, from StepNone up to
				// StepReplaceGameScene. If a step is added to the enum, an entry must be added
				// here at the same position.
				_loadingProgress = new float[] {
						0.0f, // step none
			10.0f, // step get server config
			15.0f, // step open link web socket
			20.0f, // step connect message server
			30.0f, // step local data init
			45.0f, // step login
			50.0f, // step check pack unllock
			55.0f, // step get record list
			60.0f, // step get my rank info
			65.0f, // step get fb lick status
			70.0f, // step get mail list
			75.0f, // step get surprise friends list
			80.0f, // step get surprise revenge list
			85.0f, // step get fostering
			88.0f, // step get fosterage slot
			90.0f, // step get recommend friend
			92.0f, // step get friend summary
			94.0f, // step skip open cg
			96.0f, // step skip guide
						99.0f, // step init game scene
			100.0f // step replace game scene
				};

				// Only production builds check for the Android expansion file before starting.
				// Other builds start loading at once.
				if (CommonConfig.IsProduction ()) {
						CheckObbFile ();
				} else {
						InitLoading ();
				}

				NotificationCenter.Default.Register (
				"UserLoginEndNotification",
				this,
		
			delegate(NotificationMessage msg) {
						// Every handler checks the current step, so the same notification fired
						// outside its step, for example a later reload, does not complete the
						// wrong step.
						if (_loadingStep == LoadingStep.StepLogin) {
								StepComplete ();
						}
				}
		);

				NotificationCenter.Default.Register (
				"RecordListReloadNotification",
				this,
		
			delegate(NotificationMessage msg) {
						if (_loadingStep == LoadingStep.StepGetRecordList) {
								StepComplete ();
						}
				}
		);

				NotificationCenter.Default.Register (
				"UserShowLoginNotification",
				this,
		
			delegate(NotificationMessage msg) {
						ShowLoginView(msg);
				}
		);

				NotificationCenter.Default.Register (
				"LoadGetRankInfoNotification",
				this,
		
			delegate(NotificationMessage msg) {
						if (_loadingStep == LoadingStep.StepGetMyRankInfo) {
								StepComplete ();
						}
				}
		);

				NotificationCenter.Default.Register (
				"EmailDataReloadNotification",
				this,
		
			delegate(NotificationMessage msg) {
						if (_loadingStep == LoadingStep.StepGetMail) {
								StepComplete ();
						}
				}
		);

				NotificationCenter.Default.Register (
				"FriendsListReloadNotification",
				this,
		
			delegate(NotificationMessage msg) {
						if (_loadingStep == LoadingStep.StepGetSurpriseFriendsList) {
								StepComplete ();
						}
				}
		);

				NotificationCenter.Default.Register (
				"RevengeListReloadNotification",
				this,
		
			delegate(NotificationMessage msg) {
						if (_loadingStep == LoadingStep.StepGetSurpriseRevengeList) {
								StepComplete ();
						}
				}
		);

				NotificationCenter.Default.Register (
				"GetFosteringResult",
				this,
		
			delegate(NotificationMessage msg) {
						// Only a successful response ends this step. A null or failed response
						// leaves the step waiting.
						if (_loadingStep == LoadingStep.StepGetFostering) {
								WebSocketMessage webSocketResponse = msg.UserInfo as WebSocketMessage;
								if (webSocketResponse == null) {
										return;
								}
								if (webSocketResponse.ErrorCode == ServerErrorCode.NoError) {
										StepComplete ();
								}
						}
				}
		);

				NotificationCenter.Default.Register (
				"GetFosterageSlotResult",
				this,
		
			delegate(NotificationMessage msg) {
						if (_loadingStep == LoadingStep.StepGetFosterageSlot) {
								WebSocketMessage webSocketResponse = msg.UserInfo as WebSocketMessage;
								if (webSocketResponse == null) {
										return;
								}
								if (webSocketResponse.ErrorCode == ServerErrorCode.NoError) {
										StepComplete ();
								}
						}
				
			}
		);

				NotificationCenter.Default.Register (
				"RecommendFriendReload",
				this,
		
			delegate(NotificationMessage msg) {
						if (_loadingStep == LoadingStep.StepGetRecommendFriend) {
								StepComplete ();
						}
				}
		);

				NotificationCenter.Default.Register (
				"SummaryResult",
				this,
		
			delegate(NotificationMessage msg) {
						// Unlike the other handlers, this one reads the response before checking
						// the step. Only success while the friend summary step is current
						// completes it.
						WebSocketMessage webSocketResponse = msg.UserInfo as WebSocketMessage;

						if (webSocketResponse == null)
								return;

						if (webSocketResponse.ErrorCode == ServerErrorCode.NoError) {
								if (_loadingStep == LoadingStep.StepGetFriendSummary) {
										StepComplete ();
								}
						}
				}
		);

				NotificationCenter.Default.Register (
				"GiftPackDataTakeEffectNotification",
				this,
		(NotificationMessage msg) => {
			
						if (_loadingStep == LoadingStep.StepCheckPack) {
								StepComplete ();
						}
				}
		);

				NotificationCenter.Default.Register (
				"UserLikeFacebookNotification",
				this,
		
			delegate(NotificationMessage msg) {

						if (_loadingStep == LoadingStep.StepGetFackbookLikeStatus) {
								StepComplete ();
						}
				}
		);

				NotificationCenter.Default.Register (
				"UserUpdateNameNotification",
				this,
		(NotificationMessage msg) => {

						if (_loadingStep == LoadingStep.StepSkipOpenCG) {
								StepComplete ();
						}
				}
		);
		}

		#region Loading

		private bool _inited = false;

		private LoadingStep _loadingStep = LoadingStep.StepNone;

		private LoadingStepStatus _loadingStatus = LoadingStepStatus.LoadingStepBegin;

		private float _currentPercentage;

		private float[] _loadingProgress;

		private float _loadingPercentage = 0.0f;

		GProgressBar _progressBar;

		GTextField _progressTextField;

		void InitLoading ()
		{
				// Guarded so that both the direct start and the start after a download build the
				// panel only once.
				if (_inited)
						return;

				CacheManager.AddPackage ("AppLoadingUI", null);
				CacheManager.AddPackage ("AppLoading", null);
				CacheManager.AddPackage ("Desc_UserSetName", null);

				GlobalController.Instance.SetFullScreenSaScale ();
				GlobalController.Instance.CreatHttpLoadNode ();

				UIPanel panel = GetComponent<UIPanel> ();
				panel.packageName = "AppLoading";
				panel.componentName = "LoadingNode";
				panel.CreateUI ();

				GComponent content = panel.ui;
				content.MakeFullScreen ();

				_progressBar = content.GetChild ("progressBar").asProgress;

				_progressTextField = _progressBar.GetChild ("title").asTextField;

				SetLoadingStatus (LoadingStepStatus.LoadingStepBegin);
				SetLoadingStep (LoadingStep.StepNone);

				_inited = true;
		}

		void DestroyLoading ()
		{
				if (!_inited)
						return;

				CacheManager.RemovePackage ("AppLoadingUI");
				CacheManager.RemovePackage ("AppLoading");
				CacheManager.RemovePackage ("Desc_UserSetName");

				_inited = false;
		}

		/// <summary>
		/// Returns true only when the main expansion file is missing and a fetch was started. It
		/// returns false off Android, when there is no expansion path, or when the file is already
		/// present, and in all of those cases loading can start.
		/// </summary>
		bool InitObb ()
		{
				// google play file
				if (!GooglePlayDownloader.RunningOnAndroid ()) {
						Debug.Log ("GooglePlayDownloader Not RunningOnAndroid");
						return false;
				}

				string expPath = GooglePlayDownloader.GetExpansionFilePath ();
				if (expPath == null) {
						return false;
				} else {

						Debug.LogFormat ("GooglePlayDownloader expPath: {0}", expPath);
						string mainPath = GooglePlayDownloader.GetMainOBBPath (expPath);
						Debug.LogFormat ("GooglePlayDownloader mainPath: {0}", mainPath);
						if (mainPath == null) {
								GooglePlayDownloader.FetchOBB();
								Debug.Log ("GooglePlayDownloader FetchOBB");
								return true;
						} else {
								return false;
						}
				}
		}



		private void CheckObbFile ()
		{
				if (_downloading)
						return;

				_downloading = InitObb ();

				if (_downloading)
						return;

				InitLoading ();
		}

		private void SetLoadingStep (LoadingStep step)
		{
				_loadingStep = step;
		}

		private void SetLoadingStatus (LoadingStepStatus status)
		{
				_loadingStatus = status;
		}

		private void StepComplete ()
		{
				SetLoadingStatus (LoadingStepStatus.LoadingStepComplete);
		}

		/// <summary>
		/// Advances to the next enum value and sets the bar target from the table. The table is
		/// indexed by the LoadingStep value, so its order must match the enum. Indexes past the
		/// end, such as StepFinish, clamp to the last entry (100).
		/// </summary>
		private void StepIn ()
		{
				SetLoadingStatus (LoadingStepStatus.LoadingStepBegin);
				SetLoadingStep (_loadingStep + 1);
				_currentPercentage = _loadingProgress [Mathf.Min ((int)_loadingStep, _loadingProgress.Length - 1)];
		}

		/// <summary>
		/// While a step is waiting, the target creeps toward the next step's value by 10% of the
		/// remaining gap each call. For example, 45 toward 50 gives 45.5, then 45.95, and so on, so
		/// it never reaches the next value on its own.
		/// </summary>
		private void StepInWithoutStep ()
		{
				float step = 0.1f;
				float next = _loadingProgress[Mathf.Min((int)_loadingStep + 1, _loadingProgress.Length - 1)];
				_currentPercentage += (next - _currentPercentage) * step;
		}

		private void DoLoadingStep ()
		{
				if (!_inited)
						return;

				switch (_loadingStep) {
				// StepNone completes immediately so that the first Update moves on to the server
				// config step.
				case LoadingStep.StepNone:
						StepComplete ();
						break;
				case LoadingStep.StepGetServerConfig:
						LoadServerConfig ();
						break;
				case LoadingStep.StepOpenLinkWebSocket:
						OpenLinkWebSocket ();
						break;
				case LoadingStep.StepConnectMessageServer:
						ConnectMessageServer ();
						break;
				case LoadingStep.StepInitLocalData:
						LocalDataInit ();
						break;
				case LoadingStep.StepLogin:
						UserLogin ();
						break;
				case LoadingStep.StepCheckPack:
						CheckPackUnlock ();
						break;
				case LoadingStep.StepGetRecordList:
						GetRecordList ();
						break;
				case LoadingStep.StepGetMyRankInfo:
						GetMyRankInfo ();
						break;
				case LoadingStep.StepGetFackbookLikeStatus:
						GetFackbookLikeStatus ();
						break;
				case LoadingStep.StepGetMail:
						GetMailList ();
						break;
				case LoadingStep.StepGetSurpriseFriendsList:
						GetSurpriseFriendsList ();
						break;
				case LoadingStep.StepGetSurpriseRevengeList:
						GetSurpriseRevengeList ();
						break;
				case LoadingStep.StepGetFostering:
						GetFostering ();
                        break;
                case LoadingStep.StepGetFosterageSlot:
                        GetFosterageSlot();
                        break;
				case LoadingStep.StepGetRecommendFriend:
						GetRecommendFriend ();
						break;
				case LoadingStep.StepGetFriendSummary:
						GetFriendSummary ();
						break;
				case LoadingStep.StepSkipOpenCG:

						// In non-production builds the prompt decides when the step ends.
						// Production builds complete the step at once.
						CheckOpenCGIsFinish ();
						// 美術專用
						if (!CommonConfig.IsProduction ()) {
								SkipOpenCGEvent ();
						} else {
								StepComplete ();
						}
						break;
				case LoadingStep.StepSkipGuide:
						// 美術專用
						if (!CommonConfig.IsProduction ()) {
								StepSkipGuide ();
						} else {
								StepComplete ();
						}

						break;
				case LoadingStep.StepInitGameScene:
						StepInitGameScene ();
						break;
				case LoadingStep.StepReplaceGameScene:
						ReplaceGameScene ();
						break;
				case LoadingStep.StepFinish:
						break;
				}


		}

		private void StepSkipGuide ()
		{
				bool alreadySkipGuide = Common.BoolFromUserDefaults ("SkipGuide");
				// 容錯判斷
				if (!DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.CheckAllGuideComplete()
						&& !alreadySkipGuide) {
						// Both buttons set the flag, so the prompt appears at most once per
						// device. Only confirm marks all guides complete.
						AlertWindow scr = new AlertWindow (
								null,
								"是否要跳过所有引导！\n ",
								AlertWindowStatus.Confirm,
			
					delegate() {
										Common.SetBoolToUserDefaults (true, "SkipGuide");
										DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.TestCompleteAllGuide ();
										StepComplete ();
								},
			
					delegate() {
										Common.SetBoolToUserDefaults (true, "SkipGuide");
										StepComplete ();
								}
						);

						DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (scr);
				} else {
						StepComplete ();
				}
		}



		/// <summary>
		/// When the local record says the opening CG is unfinished but guide 1 is complete on the
		/// user data, the finished state is sent to the server. This does not complete the step.
		/// </summary>
		void CheckOpenCGIsFinish ()
		{
				bool bIsFinished = DataHandler<CustomizeDataHandler, Dictionary<string, object>>.Instance.GetFinishOpenCG ();
				// 如果本地记录未看完就判断下是否后端数据状态完成了
				if (!bIsFinished) {
						GuideData guideData = DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.GetGuideInstanceData (1);
						if (guideData != null && guideData.UserData.Complete) {
								Dictionary<string, object> data = new Dictionary<string, object> ();
								data ["finishOpenCG"] = true;

								DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebFinishOpenCGNotChrysanthemumTurn (data);
						}
				}
		}

		/// 完成开场动画，是否是DEBUG状态跳过
		void SkipOpenCGEvent ()
		{
				bool alreadySkipOpenCG = Common.BoolFromUserDefaults ("SkipOpenCG");

				bool finishOpenCG = DataHandler<CustomizeDataHandler, Dictionary<string, object>>.Instance.GetUserData ("finishOpenCG").toBool (false);
				if (!finishOpenCG) {
						if (!alreadySkipOpenCG) {

								// Both buttons set the flag, so the prompt is shown only once.
								// Only confirm records the opening CG as finished, both locally
								// and on the server.
								AlertWindow scr = new AlertWindow (
										null,
										"是否要跳过开场动画！",
										AlertWindowStatus.Confirm,
				
						delegate() {
												Common.SetBoolToUserDefaults (true, "SkipOpenCG");
												Dictionary<string, object> data = new Dictionary<string, object> ();
												data ["finishOpenCG"] = true;
			
												DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebFinishOpenCGNotChrysanthemumTurn (data);
			
												DataHandler<CustomizeDataHandler, Dictionary<string, object>>.Instance.UpdateFinishOpenCG (true);
			
												StepComplete ();
										},
				
						delegate() {
												Common.SetBoolToUserDefaults (true, "SkipOpenCG");
												StepComplete ();
								
										}
								);

								DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (scr);
						} else {
								StepComplete ();
						}
				} else {
						StepComplete ();
				}
		}

		private void StepInitGameScene ()
		{
				StepComplete ();
		}

		/// <summary>
		/// Completes right after asking the socket to open. It does not wait for the connection.
		/// </summary>
		private void OpenLinkWebSocket ()
		{
				SingletonData<WebSocketManager>.Instance.LoginOpen ();
				StepComplete ();
		}

		private void ConnectMessageServer ()
		{
				StepComplete ();
		}

		private void LoadServerConfig ()
		{
				HTTPRequest request = new HTTPRequest ("system", "getAccessUrl", new OnResponse (GetAccessUrlHandler));

				request.IndicatorType = ActivityIndicatorType.None;

				request.RequestStart ();
		}

		private void GetAccessUrlHandler (HTTPRequest request, HTTPMessage response)
		{
				// On an error the step is never completed and loading stays waiting. The URLs are
				// stored before completing, because later steps run with CommonConfig already
				// filled in.
				if (response.ErrorCode == ServerErrorCode.NoError) {
						Dictionary<string, object> recordDictData = response.Data.toDictionary ();

						CommonConfig.ServerUrl = recordDictData.stringValue ("ServerUrl");
						CommonConfig.WebSocketUrl = recordDictData.stringValue ("WebSocketUrl");
						CommonConfig.AvatarUrl = recordDictData.stringValue ("AvatarUrl");


						if (_loadingStep == LoadingStep.StepGetServerConfig) {
								StepComplete ();
						}
				}
		}

		private void LocalDataInit ()
		{
				DatabaseManager.Instance.OpenDB ();

				StepComplete ();
		}

		/// <summary>
		/// Completion comes from UserLoginEndNotification. Non-production builds with a non-normal
		/// login type open a custom window instead.
		/// </summary>
		private void UserLogin ()
		{
				if (!CommonConfig.IsProduction ())
				{
                        if (DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.LoginType == UserLoginType.Normal) {
								DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.UserLoginStart ();
						} else {
								UserCustomMainWindow scr = new UserCustomMainWindow();
								DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (scr);
						}
				} else {
						DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.UserLoginStart ();
				}
		}

		/// <summary>
		/// Completes at once unless gift pack 4 is unlocked, has a config, is expired and the
		/// current progress has reached its sequence index. In that case it waits for
		/// GiftPackDataTakeEffectNotification after the sell request.
		/// </summary>
		private void CheckPackUnlock ()
		{
				// vip 礼包道具增加
				ItemData vip_item = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetItemData (ItemId.VIP);
				if (vip_item.EffectiveTimeStamp != 0) {
						DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.AddPopupOption (PopupNodeOption.PopupNodeOptionVIPGiftPack);
				}
				// 限时大礼包
				GiftPackData giftPackData = DataHandler<GiftPackDataHandler, Dictionary<string, object>>.Instance.GetGiftPackData (4);
				if (!giftPackData.Unlock) {
						StepComplete ();
						return;
				}

				// This must stay the same id as the one used in GetGiftPackData above.
				int giftPackId = 4;
				Dictionary<string, object> giftPackUnlockConfig = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.GetGiftPackUnlockConfig (giftPackId.toString (null));
				if (giftPackUnlockConfig == null) {
						StepComplete ();
						return;
				}
                // 判断进度
                int sequenceIndex = giftPackUnlockConfig.dictionaryValue("mode", null).intValue("sequenceIndex", 0);
                
                Dictionary<string, object> currentModeInfo = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentModeData();
                int currentSequenceIndex = currentModeInfo.intValue("sequenceIndex", 0);
                if (currentSequenceIndex >= sequenceIndex && giftPackData.IsExpire)
                {
                        List<object> giftPackIdList = new List<object>();
                        giftPackIdList.Add(giftPackId);
                        DataHandler<GiftPackDataHandler, Dictionary<string, object>>.Instance.WebSellGiftPack(giftPackIdList, false);
                }
                else
                {
                        StepComplete();
                }
		}

		/// <summary>
		/// The window is created once and reused. On later calls the buttons are reset, unless the
		/// window has already been disposed, in which case nothing happens.
		/// </summary>
		private void ShowLoginView (NotificationMessage msg)
		{
				if (_loginWindow == null) {
						_loginWindow = new LoginWindow ();
						DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (_loginWindow);
				} else if (_loginWindow.displayObject.isDisposed == false) {
						_loginWindow.ResetButtonStatus ();
				}
		}

		private void GetRecordList ()
		{
				DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.WebGetRecordList (false);
		}

		private void GetMyRankInfo ()
		{
				DataHandler<RankDataHandler, Dictionary<string, object>>.Instance.WebLoadGetRankInfo ();
		}

		private void GetFriendBossOfFriend ()
		{
				DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.BossOfFriends (false);
		}

		private void GetFostering ()
		{
				DataHandler<FosterageDataHandler, Dictionary<string, object>>.Instance.WebGetFostering (false, ErrorPopupType.Restart);
		}

        private void GetFosterageSlot()
        {
            DataHandler<FosterageDataHandler, Dictionary<string, object>>.Instance.WebGetFosterageSlot(false, ErrorPopupType.Restart);
        }

		private void GetRecommendFriend ()
		{
				DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.RecommendFriend ();
		}

		private void GetFriendSummary ()
		{
				// When no reload was started, no SummaryResult will arrive, so the step is
				// completed here.
				bool getSummary = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.ReloadSummary (false);
				if (getSummary == false) {
						StepComplete ();
				}
		}

		/// <summary>
		/// A web request, and a wait for UserLikeFacebookNotification, happens only when the reward
		/// is neither claimed nor finished and the local flag is set. Every other case completes at
		/// once.
		/// </summary>
		private void GetFackbookLikeStatus ()
		{
				FacebookLikeRewardStatus facebookLikeStatus = (FacebookLikeRewardStatus)DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetFacebookLikeRewardStatus ();
				if (facebookLikeStatus == FacebookLikeRewardStatus.GetReward
						|| facebookLikeStatus == FacebookLikeRewardStatus.Finish) {
						StepComplete ();
				} else {
						bool localSave = Common.BoolFromUserDefaults ("LocalSaveFacebookLikeStatus");
						if (localSave) {
								DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebChangeFacebookLikeRewardStatus (false);
						} else {
								StepComplete ();
						}
				}
		}

		private void GetMailList ()
		{
				DataHandler<EmailDataHandler, Dictionary<string, object>>.Instance.WebCheckMailBox (false);
		}

		private void GetSurpriseFriendsList ()
		{
				DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.WebGetFriendsList (false);
		}

		private void GetSurpriseRevengeList ()
		{
				DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.WebGetRevengeList (false);
		}

		private void ReplaceGameScene ()
		{
				// 是否跳过开场
				OpenCGEvent ();
		}


		/// <summary>
		/// Opens scene 1 when the opening CG is finished and scene 3 otherwise.
		/// </summary>
		void OpenCGEvent ()
		{
				bool _Result = DataHandler<CustomizeDataHandler, Dictionary<string, object>>.Instance.GetFinishOpenCG ();
				if (_Result) {
						GlobalController.Instance.LoadNewScene ((int)SceneManagerName.EduMain);
				} else {
						GlobalController.Instance.LoadNewScene ((int)SceneManagerName.OpenCG);
				}
		}

		/// <summary>
		/// Polled every frame while a fetch is running. As soon as the main expansion file appears,
		/// loading starts.
		/// </summary>
		void UpdateDownloading ()
		{
				if (!_downloading)
						return;

				string expPath = GooglePlayDownloader.GetExpansionFilePath ();
				string mainPath = GooglePlayDownloader.GetMainOBBPath (expPath);
				string patchPath = GooglePlayDownloader.GetPatchOBBPath (expPath);

				if (mainPath != null) {
						_downloading = false;
						InitLoading ();
				}
		}

		void Update ()
		{
				UpdateDownloading ();

				// Nothing runs until the UI exists, because the progress bar fields are set in
				// InitLoading.
				if (!_inited)
						return;

				// Each step runs once: Begin is moved to Waiting before the step starts, and the
				// step or its notification later sets Complete, which the next frame turns into
				// the next step. The Waiting status must be set before DoLoadingStep, because
				// synchronous steps call StepComplete inside it and that must win.
				if (_loadingStatus == LoadingStepStatus.LoadingStepComplete) {
						StepIn ();

				} else if (_loadingStatus == LoadingStepStatus.LoadingStepBegin) {
						SetLoadingStatus (LoadingStepStatus.LoadingStepWaiting);
						DoLoadingStep ();
				}


				float lastPercentage = _loadingPercentage;
				// The shown value rises at 250 points per second, about 4.2 per frame at 60 fps,
				// and never passes the current target or drops below 0.
				_loadingPercentage = Mathf.Max (Mathf.Min (_loadingPercentage + Time.deltaTime * 250, _currentPercentage), 0);

				// Once the bar has caught up with its target, the target itself is nudged forward,
				// so the bar keeps moving during slow network steps. The text and bar are only
				// redrawn on the frames where the shown value changed.
				if (Math.Abs (_loadingPercentage - lastPercentage) < float.Epsilon) {
						StepInWithoutStep ();
				} else {
						_progressTextField.text = string.Format ("{0}%", _loadingPercentage);
						_progressBar.value = _loadingPercentage;
				}
		}

		#endregion
}
