/*
 * Schedules the game's local reminders and binds the signed-in user's push token on the server,
 * working through the UTNotifications manager. StartInitialize connects the manager's callbacks.
 * When a registration id arrives, every reminder kind is rescheduled, and the id is sent to the
 * server at once or held until login finishes. Clicks and ids that arrive before login are kept in
 * fields, and LoginHandleNotification replays them. The login, energy, event and spaceship
 * reminders cancel their own id before scheduling again, and a received notification reschedules
 * the kind that fired.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using QuavoLin;
using MiviZo;
using QuavoLin.NotificationCenter;

public sealed class NotificationDataHandler : SingletonData<NotificationDataHandler> {

	/// <summary>
	/// Prefix of the per-user user-defaults key that HasRegisterRemoteNotificationKey builds.
	/// </summary>
	const  string  RegisterRemoteNotificationKey = "RegisterRemoteNotificationKey";

	/// <summary>
	/// Localization keys used as notification text; CreateScheduledNotifications resolves them.
	/// </summary>
	const string LocalNotificationContentLogin = "LocalNotificationContentLogin";
	const string LocalNotificationContentEventFreeEnergy = "LocalNotificationContentEventFreeEnergy";
	const string LocalNotificationContentEnergyRecover = "LocalNotificationContentEnergyRecover";
	const string LocalNotificationContentSpaceShipProduction = "LocalNotificationContentSpaceShipProduction";
	const string LocalNotificationContentFriendBossOpen = "LocalNotificationContentFriendBossOpen";
	/// <summary>
	/// Horizon in days for event free-energy reminders; it is divided by the number of daily reward
	/// times to get the number of days covered.
	/// </summary>
	const int LocalNotificationMaxDay = 20;

	public const string GameOverShowRegisterAlertNode = "GameOverShowRegisterAlertNode";
	public const string AreaMapShowRegisterAlertNode = "AreaMapShowRegisterAlertNode";
	public const string SecondSurpriseAlertNode = "SecondSurpriseAlertNode";

	/// <summary>
	/// A notification clicked before login; LoginHandleNotification replays it and clears it.
	/// </summary>
	UTNotifications.ReceivedNotification _clickedNotification;
	/// <summary>
	/// A push registration id received before login finished; LoginHandleNotification sends it and
	/// clears it.
	/// </summary>
	string _registrationId;

	/// <summary>
	/// Does no setup, so nothing is attached to the manager until StartInitialize runs.
	/// </summary>
	protected override void OnInit() {

	}

	/// <summary>
	/// Returns the MD5 of the input as 32 lowercase hex characters (16 bytes, two digits each). An
	/// empty input returns an empty string rather than a hash.
	/// </summary>
	static string GetMd5Hash(string input) {
		if (input == string.Empty) {
			return string.Empty;
		}
		
		MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
		
		// UnicodeEncoding.Default resolves to the inherited Encoding.Default, so the hashed bytes
		// follow the platform default encoding, not UTF-16.
		byte[] data = md5Hasher.ComputeHash(UnicodeEncoding.Default.GetBytes(input));
		
		StringBuilder sBuilder = new StringBuilder();
		
		for (int i = 0; i < data.Length; i++) {
			sBuilder.Append(data[i].ToString("x2"));
		}
		
		return sBuilder.ToString();
	}

	/// <summary>
	/// Builds an Android device id and hashes it. It tries the telephony device id first. If that
	/// call throws, it uses the secure-settings Android id. If the result is still empty, it reads
	/// the wlan0 MAC address and strips the colons, and if that file cannot be read it uses a fixed
	/// default. Any exception from the Java bridge falls back to hashing the default.
	/// </summary>
	static string GenerateDeviceUniqueIdentifier()
	{
		try
		{
			string identifier = string.Empty;
			
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaClass context = new AndroidJavaClass("android.content.Context");
			string TELEPHONY_SERVICE = context.GetStatic<string>("TELEPHONY_SERVICE");
			AndroidJavaObject telephonyService = currentActivity.Call<AndroidJavaObject>("getSystemService", TELEPHONY_SERVICE);
			
			bool error = false;
			
			try {
				identifier = telephonyService.Call<string>("getDeviceId");
			}
			catch {
				error = true;
			}
			
			// A null result without an exception leaves error false, so the Android id step is
			// skipped and the MAC fallback below handles the empty value.
			if (identifier == null) {
				identifier = string.Empty;
			}
			
			if (error) {
				AndroidJavaClass settingsSecure = new AndroidJavaClass("android.provider.Settings$Secure");
				string ANDROID_ID = settingsSecure.GetStatic<string>("ANDROID_ID");
				AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
				identifier = settingsSecure.CallStatic<string>("getString", contentResolver, ANDROID_ID);
				
				if (identifier == null) {
					identifier = string.Empty;
				}
			}
			
			if (identifier == string.Empty) {
				string _default = "00000000000000000000000000000000";
				string value = _default;
				try {
					System.IO.StreamReader sr = new System.IO.StreamReader("/sys/class/net/wlan0/address");
					value = sr.ReadLine();
					sr.Close();
					
				} catch(Exception e) {
					Debug.LogWarning(e);
				}
				
				// If ReadLine returns null, this call throws and the outer catch returns the
				// default hash. For example, "aa:bb:cc:dd:ee:ff" becomes "aabbccddeeff".
				identifier = value.Replace(":", string.Empty);
			}
			
			return GetMd5Hash(identifier);
		} catch (Exception e) {
			Debug.LogWarning(e);
		}
		
		return GetMd5Hash("00000000000000000000000000000000");
	}

	/// <summary>
	/// Each call subscribes the three manager callbacks again. The manager is initialized and
	/// pending notifications are cleared only when the OS already allows notifications. Otherwise
	/// initialization waits for RegisterNotifications from the alert.
	/// </summary>
	public void StartInitialize() {
		var center = UTNotifications.Manager.Instance;

		center.OnSendRegistrationId += SendRegistrationId;
		center.OnNotificationClicked += OnNotificationClicked;
		center.OnNotificationsReceived += OnNotificationsReceived;


		if (GetNotificationsAllowed()) {
			Initialize();
			CancelAllNotifications();
		}
	}
		
	/// <summary>
	/// Passes fixed arguments to the manager's Initialize and resets the badge only when it reports
	/// success.
	/// </summary>
	void Initialize() {
		var center = UTNotifications.Manager.Instance;

		bool success = center.Initialize(true, 0, false);

		Debug.Log("UTNotifications Initialize: " + success);

		if (success) {
			SetBadge(0);
		}
	}

	void SetBadge(int count) {
	}

	public bool GetNotificationsAllowed() {
		return UTNotifications.Manager.Instance.NotificationsAllowed();
	}

	/// <summary>
	/// The manager calls this with the push registration id. It reschedules every local reminder.
	/// It then binds the id at once if login has finished, or stores it for
	/// LoginHandleNotification.
	/// </summary>
	void SendRegistrationId(string providerName, string registrationId) {
		string identifier = NotificationDataHandler.GenerateDeviceUniqueIdentifier();
		Debug.Log("Identifier " + identifier + " providerName " + providerName + " registrationId " + registrationId);

		OnDidRegisterLocalNotification();

		if (DataHandler<UserDataHandler, Dictionary<string,object>>.Instance.FinishLogin) {
			OnDidRegisterForRemoteNotification(registrationId);
		}
		else {
			_registrationId = registrationId;
		}
	}

	/// <summary>
	/// Only records the click; acting on it waits for LoginHandleNotification.
	/// </summary>
	void OnNotificationClicked(UTNotifications.ReceivedNotification notification) {
		_clickedNotification = notification;
	}

	void OnNotificationsReceived(IList<UTNotifications.ReceivedNotification> receivedNotifications) {
		if (receivedNotifications.Count > 0) {
			UTNotifications.ReceivedNotification notification = receivedNotifications[0];  // Only display/act on the first received notification
			ReceiveNotification(notification);
		}
	}

	/// <summary>
	/// Disables notifications in the manager and removes the stored flag under the bare key name.
	/// </summary>
	public void UnregistersNotification() {
		UTNotifications.Manager.Instance.SetNotificationsEnabled(false);

		Common.RemoveObjectFromUserDefaults(RegisterRemoteNotificationKey);
	}

	/// <summary>
	/// 取消全部本地通知
	/// 在启动的时候执行
	/// </summary>
	public void CancelAllNotifications() {
		UTNotifications.Manager.Instance.CancelAllNotifications();
		SetBadge(0);
	}

	/// <summary>
	/// Does nothing when notifications are not allowed. The enum value is the same id given to the
	/// manager when scheduling.
	/// </summary>
	public void CancelNotification(LocalNotificationId id) {

		if (!GetNotificationsAllowed()) {
			return;
		}
		UTNotifications.Manager.Instance.CancelNotification((int)id);
	}

	/// <summary>
	/// Shows the registration prompt unless notifications are allowed and the push token is already
	/// bound, and returns whether the prompt was shown. content is a localization key. Both buttons
	/// trigger the map option and post GameOverRegisterNotification, and accepting also initializes
	/// the manager first.
	/// </summary>
	public bool ShowRegisterAlertNode(string content = null) {
		if (HasRegisterNotification()) {
			return false;
		}
		
		if (content == null) {
			content = "注册个通知吧";
		}

		var window = new RegisterNotificationMainWindow(Common.LocalizedStringForKey(content, true), 
		                           delegate() {
		                               RegisterNotifications();
		                               CheckMapOption();
		                               NotificationCenter.Default.Post("GameOverRegisterNotification", null, null, false);
		                           },
		                           delegate() {
		                               CheckMapOption();
		                               NotificationCenter.Default.Post("GameOverRegisterNotification", null, null, false);
		                           }
		);

		DataHandler<PopupDataHandler, Dictionary<string,object>>.Instance.ShowWindow(window) ;
		
		return true;
	}

	void RegisterNotifications() {
		Initialize();
	}

	void CheckMapOption() {
		DataHandler<PopupDataHandler, Dictionary<string,object>>.Instance.TriggerMapOption();
	}

	/// <summary>
	/// Runs after login: it reschedules reminders, handles a click stored before login and binds a
	/// stored push id. When notifications are not allowed it returns first, and the stored values
	/// are kept for a later call.
	/// </summary>
	public void LoginHandleNotification() {

		if (!GetNotificationsAllowed()) {
			return;
		}

		// rare case: local notifications registering response arrives after login flow
		// should normally arrive at same time
		OnDidRegisterLocalNotification();

		if (_clickedNotification != null) {
			ReceiveNotification(_clickedNotification);
			_clickedNotification = null;
		}

		if (_registrationId != null) {
			OnDidRegisterForRemoteNotification(_registrationId);
			_registrationId = null;
		}
	}

	/// <summary>
	/// time is a delay in seconds from now, as the Schedule methods compute it. The title argument
	/// is replaced by the localized AppName, and text is a localization key, so callers pass empty
	/// titles.
	/// </summary>
	public void CreateScheduledNotifications(int time, string title, string text, LocalNotificationId id) {


		if (!GetNotificationsAllowed()) {
			return;
		}

		title = Common.LocalizedStringForKey("AppName", true);

		UTNotifications.Manager.Instance.ScheduleNotification(time, title, Common.LocalizedStringForKey(text, true), (int)id, null,
		                                                      "default", 1, null);

	}

	// 注册登陆通知
	public void ScheduleLogin() {
		CancelNotification(LocalNotificationId.LocalNotificationNameLogin);

		// One day: 24 * 3600 = 86400 seconds after this call.
		int interval = 24*3600;

		string title = string.Empty;
		CreateScheduledNotifications(interval, title, LocalNotificationContentLogin, LocalNotificationId.LocalNotificationNameLogin);
	}

	// 通知体力
	public void ScheduleEnergyRecover() {
		ResourceData data = DataHandler<ResourceDataHandler, Dictionary<string,object>>.Instance.GetResourceData("energy");
		// With no energy data nothing changes, because the cancel below is never reached and the
		// earlier reminder stays.
		if (data == null) {
			return;
		}	
		CancelNotification(LocalNotificationId.LocalNotificationNameEnergyRecover);

		// Seconds until energy is full by server time. For example, FullTime 5000 and time 4400
		// give 600. Zero or less means energy is already full, so only the cancel takes effect.
		int energyTime = data.FullTime - NTPManger.Instance.time;
		
		if (energyTime > 0) {
			CreateScheduledNotifications(energyTime, string.Empty, LocalNotificationContentEnergyRecover, LocalNotificationId.LocalNotificationNameEnergyRecover);
		}
	}

	// 通知事件免费体力
	public void ScheduleEventFreeEnergy() {

		CancelNotification(LocalNotificationId.LocalNotificationNameEventFreeEnergy);

		// 加载事件配置表
		TextAsset asset = SingletonData<FileUtils>.Instance.LoadFromFile<TextAsset>("event.json");		
		string fileContent = asset.text;
		// Reads config "1" from event.json. When its processing flag is false, the cancelled
		// reminders are not recreated.
		Dictionary<string,object> jsonData = JsonParse.DeserializeObject<Dictionary<string,object>>(fileContent);
		Dictionary<string,object> eventFreeConfig = DictionaryConvert.dictionaryValue(jsonData, "config");
		Dictionary<string,object> allEvent = DictionaryConvert.dictionaryValue(eventFreeConfig, "1");
		bool processing = DictionaryConvert.boolValue(allEvent, "processing");
		if (!processing) {
			return;
		}
		List<object> rewardAtTime = DictionaryConvert.listValue(allEvent, "rewardAtTime");
		int notificationMaxDay = LocalNotificationMaxDay;

		DateTime now = DateTime.Now;
		// Midnight of the local day, built by formatting the date and parsing it back.
		DateTime nowDayStartTime = DateTime.Parse(now.ToString("yyyy-MM-dd") + " 00:00:00");
		// Days covered. For example, 20 days with rewardAtTime [12, 18] gives 10 days, and with
		// three entries integer division gives 6.
		int count = notificationMaxDay / rewardAtTime.Count;

		for (int i = 0; i < count; i++) { 

			for (int j = 0; j < rewardAtTime.Count; j++) {
				int rewardTime = ListConvert.intValue(rewardAtTime, j);

				// Reward times are hours after midnight. For example, day i = 2 with rewardTime 18
				// gives midnight + 2*86400 + 18*3600 seconds.
				DateTime notificationTime = nowDayStartTime.AddSeconds
					(
						i * 24 * 60 * 60 + 
						rewardTime * 60 * 60
				    );

				// Slots at or before the current local time are skipped.
				if (notificationTime.CompareTo(now) != 1) {
					continue;
				}

				// Converts the local slot to a timestamp through the NTP reference, parsing the
				// returned string as a double, so it can be compared with server time.
				int time = ObjectConvert.toInt(
						double.Parse(
								CommonSingleton.DateTimeToGreenwichTimestamp(
										notificationTime, 
										NTPManger.Instance.UnixDateTime
								)
						)
				);
				
				// The delay is the slot timestamp minus server time, and slots not after server
				// time are dropped. Every slot uses the same notification id.
				if (time > NTPManger.Instance.time) {
					CreateScheduledNotifications(time - NTPManger.Instance.time, string.Empty, LocalNotificationContentEventFreeEnergy, LocalNotificationId.LocalNotificationNameEventFreeEnergy);
				}
			}
		}
	}

	// 飞船自动生产时间
	public void ScheduleSpaceShipProduction() {

		SpaceShipProductionData data = DataHandler<SpaceShipDataHandler, Dictionary<string,object>>.Instance.ProductionData;

		if(data == null) {
			return;
		}

		CancelNotification(LocalNotificationId.LocalNotificationNameSpaceShipProduction);

		// Same seconds-until-full calculation as energy recovery, using the production data's
		// FullTime.
		int energyTime = data.FullTime - NTPManger.Instance.time;
		
		if (energyTime > 0) {
			CreateScheduledNotifications(energyTime, string.Empty, LocalNotificationContentSpaceShipProduction, LocalNotificationId.LocalNotificationNameSpaceShipProduction);
		}
	}

	public void ScheduleFriendBossOpen() {
	}

	/// <summary>
	/// Reschedules the reminder kind whose id fired, so recurring reminders keep going; ids not
	/// listed here are ignored.
	/// </summary>
	public void ReceiveNotification(UTNotifications.ReceivedNotification notification) {
		if (notification.id == (int)LocalNotificationId.LocalNotificationNameLogin) {
			ScheduleLogin();
		}else if (notification.id == (int)LocalNotificationId.LocalNotificationNameEnergyRecover) {
			ScheduleEnergyRecover();
		}else if (notification.id == (int)LocalNotificationId.LocalNotificationNameEventFreeEnergy ) {
			ScheduleEventFreeEnergy();
		}else if (notification.id == (int)LocalNotificationId.LocalNotificationNameSpaceShipProduction) {
			ScheduleSpaceShipProduction();
		}else if (notification.id == (int)LocalNotificationId.LocalNotificationNameFriendBossOpen) {
			ScheduleFriendBossOpen();
		}
	}

	// we only know whether device can receive notifications after awake
	public void OnDidRegisterLocalNotification() {
		ScheduleLogin();
		
		ScheduleEnergyRecover();
		
		ScheduleEventFreeEnergy();
        
		ScheduleSpaceShipProduction();
        
		ScheduleFriendBossOpen();
	}

	/// <summary>
	/// No request is made when the token is null or empty or the user id is 0. The token and bundle
	/// id go over the websocket with no activity indicator, and BindPushTokenHander records the
	/// result.
	/// </summary>
	public void OnDidRegisterForRemoteNotification(string token) {

		if (string.IsNullOrEmpty(token)) {
			return;
		}
		
		int userId = DataHandler<UserDataHandler, Dictionary<string,object>>.Instance.GetUserId();

		if (userId == 0) {
			return;
		}

		WebSocketRequest request = new WebSocketRequest ("user", "bindPushToken", BindPushTokenHander);
		request.IndicatorType = ActivityIndicatorType.None;
		request.SetParams("token", token);
		request.SetParams("bundleId", CommonConfig.BundleId);
		request.RequestStart();
	}

	/// <summary>
	/// Only a NoError response sets the per-user flag that HasRegisterRemoteNotification reads. On
	/// failure the flag stays unset, so the prompt can be shown again.
	/// </summary>
	public void BindPushTokenHander(HTTPRequest request, HTTPMessage response) {		
		if (response.ErrorCode == ServerErrorCode.NoError) {
			Common.SetBoolToUserDefaults(true, HasRegisterRemoteNotificationKey());
		}
	}


	public bool HasRegisterNotification () {

		return GetNotificationsAllowed() && HasRegisterRemoteNotification () ;
	}

	public bool HasRegisterRemoteNotification () {
		return Common.BoolFromUserDefaults(HasRegisterRemoteNotificationKey());
	}

	/// <summary>
	/// Per-user key: user id 42 gives "RegisterRemoteNotificationKey+42", so each account keeps its
	/// own bound flag.
	/// </summary>
	public string HasRegisterRemoteNotificationKey() {
		string key = String.Format ("{0}+{1}", RegisterRemoteNotificationKey, DataHandler<UserDataHandler,Dictionary<string,object>>.Instance.GetUserId() );
		return key;
	}


}
