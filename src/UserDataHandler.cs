/*
 * Manages the player account: login and registration, third-party account binding, and the
 * account-related server requests. A login starts from UserLoginStart, which calls ClearOutData to
 * reset session state and work out whether local user data exists. It then shows the login UI,
 * hands off to a platform manager, or sends a login request. Register and login go over
 * HTTPRequest; later calls use WebSocketRequest, and each call has a handler that applies the
 * returned change objects and posts a notification. The successful register and login paths both
 * end in UserLoginEnd, which sets _finishLogin. From then on, platform callbacks send bind
 * requests instead of login requests. Player summaries are cached by user id until the next
 * ClearOutData.
 */
#pragma warning disable 0109

using System;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using UnityEngine;
using MiviZo;
using QuavoLin.DataBase;

/// <summary>
/// The single instance is reached through the inherited static Instance, written both as
/// UserDataHandler.Instance and as DataHandler&lt;UserDataHandler, Dictionary&lt;string,
/// object&gt;&gt;.Instance. Stored user fields are read with GetUserData/GetUserDataString and
/// written with SetUserData.
/// </summary>
sealed class UserDataHandler : DataHandler<UserDataHandler, Dictionary<string, object>>
{
    /// <summary>
    /// Values for the "bindScene" parameter of bindThirdId. BindSceneDefault is used when BindScene
    /// is null or empty. BindSceneUpgradePart is also the prefix of the composed scene string built
    /// when a spaceship social part is pending.
    /// </summary>
    public const string BindSceneDefault = "default";
    public const string BindSceneFreeEnergy = "freeEnergy";
    public const string BindSceneInviteFriend = "inviteFriend";
    public const string BindSceneUpgradePart = "upgradePart";
    
    /// <summary>
    /// Values for the InviteScene property, which only stores and returns whatever callers assign.
    /// </summary>
    public const string InviteSceneInviteFriend = "inviteFriend";
    public const string InviteSceneFreeEnergy = "freeEnergy";
    public const string InviteSceneUpgradePart = "upgradePart";

    
    /// <summary>
    /// Values for the AddFriendScene field.
    /// </summary>
    public const string AddFriendSceneFosterage = "fosterage";
    public const string AddFriendSceneAddFriendReward = "addFriendReward";
    public const string AddFriendSceneBossInvite = "bossInvite";
    public const string AddFriendSceneAddFriend = "addFriend";


    /// <summary>
    /// Module name for every request in this class except the statistic calls. It is also the table
    /// name set in the constructor, and the key of the user section inside "userGameData" and
    /// inside visit responses.
    /// </summary>
    public const string WebSocketModuleUser = "user";
    
    
    /// <summary>
    /// Statistic keys passed to WebStatisticAdd or WebHttpStatisticAdd as "statisticKey".
    /// </summary>
    public const string Statistic_OpenShopCount = "Statistic_OpenShopCount";
    public const string Statistic_ShopProductBuyClickCount = "Statistic_ShopProductBuyClickCount";
    public const string Statistic_ShopProductInfoClickCount = "Statistic_ShopProductInfoClickCount";
    public const string Statistic_OnClickIconGiftPackStatus = "Statistic_OnClickIconGiftPackStatus";
    public const string Statistic_OnClickBuyGiftPackStatus = "Statistic_OnClickBuyGiftPackStatus";
    
    /// <summary>
    /// StatisticAddHandler compares against this key, "openCgScene", to record which CG steps have
    /// been reported.
    /// </summary>
    public const string Statistic_OpenCGSceneStatus = "openCgScene";
    public const string Statistic_InviteFriendSceneStatus = "Statistic_InviteFriendScene";
    public const string Statistic_ClickFacebookBindButtonCount = "Statistic_ClickFacebookBindButtonCount";
    
    public const string Statistic_InviteFacebookFriendScene = "inviteFacebookScene";
    public const string Statistic_AddFriendScene = "addFriendScene";
    
    /// <summary>
    /// Backing fields for BindScene and InviteScene; only _bindScene is read here, by
    /// WebUserBindThirdId.
    /// </summary>
    private string _bindScene;
    private string _inviteScene;

    public string AddFriendScene;

    // 平台帐号
    public const string FacebookIdKey = "facebookId";
    /// <summary>
    /// Each platform has a pair of constants. The *Key value names the platform: it goes in
    /// _platformKey and in the "type" parameter of bindThirdId. The *IdKey value names the
    /// user-data field holding the bound id and the request parameter that carries that id in login
    /// and register.
    /// </summary>
    public const string FacebookKey = "facebook";
    
    public const string AlipayIdKey = "alipayId";
    public const string AlipayKey = "alipay";
    
    public const string WeixinIdkey = "weixinId";
    public const string Weixinkey = "weixin";
    
    public const string GameCenterIdKey = "gameCenterId";
    public const string GameCenterKey = "gameCenter";
    
    
    /// <summary>
    /// Method name sent by WebUserRegister on the "user" module.
    /// </summary>
    public const string UserInfoMethodRegister = "register";
    public const string UserInfoMethodUpdate = "update";
    
    /// <summary>
    /// Config keys whose int values GetBindFacebookRewardId and GetFacebookShareRewardId read from
    /// _config.
    /// </summary>
    public const string RegistrationFacebookReward = "registrationFacebookReward";
    public const string BindFacebookReward = "bindFacebookReward";
    public const string ShipBindFacebookReward = "shipBindFacebookReward";
    /// <summary>
    /// Facebook公众号点赞奖励ID
    /// </summary>
    public const string FacebookLikeRewardId = "facebookLikeRewardId";
    /// <summary>
    /// Facebook公众号分享奖励ID
    /// </summary>
    public const string FacebookShareRewardId = "facebookShareRewardId";
    
    public const string LocalSaveFacebookLikeStatus = "LocalSaveFacebookLikeStatus";
    public const string LoackSaveFacebookLikeCloseStatus = "LoackSaveFacebookLikeCloseStatus";


    /// <summary>
    /// Game Center identity from GameCenterLogin, cleared in ClearOutData. UserLoginEnd binds
    /// _gameCenterId when no gameCenterId is stored yet.
    /// </summary>
    public string _gameCenterName;
    public string _gameCenterId;

    /// <summary>
    /// Current platform identity, set by FacebookLogin, WeiXinLogin and _UserLoginStart.
    /// ClearOutData resets _platformKey, _platformUserName and _platformAvatarPath but leaves
    /// _platformId unchanged.
    /// </summary>
    public string _platformId;
    public string _platformKey;
    public string _platformUserName;
    public string _platformAvatarPath;

    /// <summary>
    /// False from ClearOutData until UserLoginEnd. While false, a platform callback sends a login
    /// request. Once true, the same callback sends a bind request if the account has no id stored
    /// for that platform.
    /// </summary>
    private bool _finishLogin;

    /// <summary>
    /// 离线模式
    /// </summary>
    public Dictionary<string, object> OfflineReward;
    
    /// <summary>
    /// 被攻打奖励
    /// </summary>
    private List<object> _attackedReward;
    

    /// <summary>
    /// Reset to Normal in the constructor and in ClearOutData; nothing in this class assigns
    /// another value.
    /// </summary>
    public UserLoginType LoginType = UserLoginType.Normal;

    public string GameCenterFriendsJson;
    /// <summary>
    /// FacebookFriendsJson is sent to findMyFriends in UserLoginEnd, only when the current platform
    /// is Facebook and the stored facebookId equals _platformId.
    /// </summary>
    public string FacebookFriendsJson;

    /// <summary>
    /// Summary cache keyed by the user id as a string, e.g. 57 is stored under "57". Filled by
    /// SummaryHandler and ReloadSummaryUsers, and replaced by a new empty dictionary in
    /// ClearOutData.
    /// </summary>
    private Dictionary<string, FriendData> _userSummaryDatas;
    /// <summary>
    /// Starts true, is recomputed in ClearOutData from whether _userData has any entries, and
    /// becomes false in UserLoginEnd. It decides between the login UI and an automatic login, and
    /// whether a platform login also sends the local userId.
    /// </summary>
    private bool _isNullData = true;


    /// <summary>
    /// Set true after a Facebook or Weixin bind succeeds in BindThirdIdHandler; reset by
    /// ClearOutData.
    /// </summary>
    public bool LoginedBindPlatform;
    
   
    /// <summary>
    /// _isNullData keeps its initial value true here; it is first recomputed from _userData when
    /// ClearOutData runs.
    /// </summary>
    public UserDataHandler ()
    {
        LoginType = UserLoginType.Normal;
        _configRelativeURL = "user.json";
        _tableName = WebSocketModuleUser;

        _userSummaryDatas = new Dictionary<string, FriendData>();
        LoadConfig();
        ReloadUserData();
    }

	/// <summary>
	/// The name falls back from the argument to _platformUserName and then to "Raider". Avatar and
	/// flag come from GetAvatar and GetNationalFlag, which both default to "1". For example, with
	/// _platformKey "facebook" and _platformId "123", data gets platformId "123" and platformIdKey
	/// "facebookId", so WebUserRegister sends facebookId=123.
	/// </summary>
	public void UserRegister(string userName = null)
	{
        if (userName == null)
        {
            userName = _platformUserName;
        }
        if (userName == null)
        {
            userName = "Raider";
        }


        // The country is the first entry of the mobile region JSON list, or "none" when that list
        // has no first string.
        List<object> mobileRegion = JsonParse.DeserializeObject<List<object>>(CommonConfig.MobileRegionJson);
        string country = ListConvert.stringValue(mobileRegion, 0);
        if (country == null)
        {
            country = "none";
        }


        string avatar = UserDataHandler.Instance.GetAvatar();
        string nationalFlag = UserDataHandler.Instance.GetNationalFlag();


        Dictionary<string, object> data = new Dictionary<string, object>()
        {
            { "userName", userName },
            { "country", country },
            { "avatar", avatar },
            { "nationalFlag", nationalFlag }
        };

        // Only Weixin and Facebook get a platformIdKey. With any other key, platformId is added
        // alone, and WebUserRegister only sends the id when both values are present.
        if (_platformId != null)
        {
            data.Add("platformId", _platformId);
        }
        if (_platformKey != null)
        {
            if (_platformKey.Equals(Weixinkey))
            {
                data.Add("platformIdKey", WeixinIdkey);
            }
            else if (_platformKey.Equals(FacebookKey))
            {
                data.Add("platformIdKey", FacebookIdKey);
            }
        }
        
        UserDataHandler.Instance.WebUserRegister(data);
	}

    /// <summary>
    /// The raw userInfo is posted before success is checked, so listeners also see failed logins.
    /// bool.Parse throws if "success" is not "True" or "False" in any letter case, and the indexer
    /// throws if a key is missing.
    /// </summary>
    public void GameCenterLogin(Dictionary<string, object> userInfo)
    {
        NotificationCenter.Default.Post(NotificationConfig.GameCenterLogin, null, userInfo);
        
        bool success = bool.Parse(userInfo["success"].ToString());
        if (success)
        {
            _gameCenterName = userInfo["gameCenterName"].ToString();
            _gameCenterId = userInfo[GameCenterIdKey].ToString();

            // The bind is only sent here after login has finished. Before that, UserLoginEnd sends
            // it using the _gameCenterId stored above.
            string gameCenterIdData = GetUserDataString(GameCenterIdKey);
            if (string.IsNullOrEmpty(gameCenterIdData) && _finishLogin && !string.IsNullOrEmpty(_gameCenterId))
            {
                WebUserBindThirdId(GameCenterKey, _gameCenterId, false);
            }
        }
    }

	/// <summary>
	/// A null userInfo means the Facebook login failed. After login this shows an alert and fails
	/// the pending "bind" social part; before login it brings the login UI back. A non-null
	/// userInfo is recorded as the current platform identity before either branch runs.
	/// </summary>
	public void FacebookLogin(Dictionary<string, object> userInfo = null)
	{
        if (userInfo == null)
        {
            if (_finishLogin)
            {
                var prompt = new AlertWindow(null, Common.LocalizedStringForKey("FaceBook 登录失败"),AlertWindowStatus.OkTitle,null,null);
                
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(prompt);
                DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.FailSocialPart("bind");
            }
            else
            {
                NotificationCenter.Default.Post("UserShowLoginNotification");
            }
            return;
        }

        string id = DictionaryConvert.stringValue(userInfo, "id");
        _platformId = id;
        _platformKey = FacebookKey;
        _platformUserName = DictionaryConvert.stringValue(userInfo, "name");
        _platformAvatarPath = GlobalController.Instance.GetPlatformAvatarPath(_platformKey, _platformId);

        // After login, a Facebook id is bound only when the account has none stored, so an
        // existing binding is never replaced from here.
        if (_finishLogin)
        {
            string idData = GetUserDataString(FacebookIdKey);
            if (string.IsNullOrEmpty(idData) && !string.IsNullOrEmpty(_platformKey) && !string.IsNullOrEmpty(_platformId))
            {
                WebUserBindThirdId(_platformKey, _platformId, false);
            }
        }
        else
        {
            // Before login, the request logs in by Facebook id. The local userId is added only
            // when stored data exists and its stored facebookId equals the new id. For example,
            // stored facebookId "123" and login id "123" sends both; login id "456" sends only
            // facebookId=456.
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("platformIdKey", FacebookIdKey);
            data.Add("platformId", _platformId);
            bool chrysanthemum = false;
            if (!_isNullData)
            {
                string idData = UserDataHandler.Instance.GetUserDataString(FacebookIdKey);
                if (idData != null && idData.Equals(_platformId))
                {
                    data.Add("userId", GetUserId());
                }
                // chrysanthemum is false on both paths, so this login never shows the activity
                // indicator.
                chrysanthemum = false;
            }
            WebUserLogin(data, chrysanthemum);
        }
    }

    /// <summary>
    /// Follows the same steps as FacebookLogin, using "openid" and "nickname" and the Weixin keys,
    /// but has no failure branch for a null userInfo.
    /// </summary>
    public void WeiXinLogin(Dictionary<string, object> userInfo)
    {
        string openid = DictionaryConvert.stringValue(userInfo, "openid");
        _platformId = openid;
        _platformKey = Weixinkey;
        _platformUserName = DictionaryConvert.stringValue(userInfo, "nickname");
        _platformAvatarPath = GlobalController.Instance.GetPlatformAvatarPath(_platformKey, _platformId);

        if (_finishLogin)
        {
            string idData = GetUserDataString(WeixinIdkey);
            if (string.IsNullOrEmpty(idData) && !string.IsNullOrEmpty(_platformKey) && !string.IsNullOrEmpty(_platformId))
            {
                WebUserBindThirdId(_platformKey, _platformId, false);
            }
        }
        else
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("platformIdKey", WeixinIdkey);
            data.Add("platformId", _platformId);
            bool chrysanthemum = false;
            if (!_isNullData)
            {
                string idData = UserDataHandler.Instance.GetUserDataString(WeixinIdkey);
                if (idData != null && idData.Equals(_platformId))
                {
                    data.Add("userId", GetUserId());
                }
                chrysanthemum = false;
            }
            WebUserLogin(data, chrysanthemum);
        }
    }


    /// <summary>
    /// Registers when no local user data exists and logs in otherwise, passing the same data
    /// dictionary to either request.
    /// </summary>
    private void WebUserRegisterOrLogin(Dictionary<string, object> data)
    {
        if (_isNullData)
        {
            WebUserRegister(data);
        }
        else
        {
            WebUserLogin(data);
        }
    }

    /// <summary>
    /// The local database is dropped before the server data is imported, so the new account starts
    /// only from what the server returned. The socket token is read from userData before the import
    /// and checked only after UserLoginEnd has run.
    /// </summary>
    public void UserRegisterHandler(Dictionary<string, object> userData)
    {
        Common.Log("注册先清空本地数据 重新写入");
        NotificationCenter.Default.Post("UserRegisterEndNotification");
        
        DatabaseManager.Instance.Drop();
        
        string socketToken = DictionaryConvert.stringValue(userData, "socketToken");
        ModuleDataHandler.Instance.ImportServerData(userData);

        UserLoginEnd();

        
        WebSocketManager.Instance.CheckToken(socketToken);
    }

    /// <summary>
    /// The server env is read from userData.userGameData.user.env. Both it and the local env
    /// default to the test value when empty. A null userData or differing envs discards this login
    /// and starts UserRegister, so a client whose stored env differs from the server's gets a new
    /// account.
    /// </summary>
    public void UserLoginHandler(Dictionary<string, object> userData)
    {
        string userEnv = DictionaryConvert.stringValue(DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(userData, "userGameData"), WebSocketModuleUser), "env");
        if (string.IsNullOrEmpty(userEnv))
        {
            userEnv = ClientEnv.test.ToString();
        }
        string localEnv = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetUserEnv();
        
        if (userData == null || !localEnv.Equals(userEnv))
        {
            UserRegister();
            return;
        }
        
        
        Common.Log("Users the login handler. 登录成功");
        // Offline reward is only kept and queued as a popup when non-empty. An empty or missing
        // list leaves OfflineReward as ClearOutData set it.
        Dictionary<string, object> offlineReward = DictionaryConvert.dictionaryValue(userData, "offlineReward");
        if (offlineReward != null && offlineReward.Count > 0)
        {
            this.OfflineReward = offlineReward;
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.AddPopupOption(PopupNodeOption.PopupNodeOptionOfflineReward);
        }

         // Only a non-empty list replaces AttackedReward. An empty or missing list leaves the
         // previous value, which ClearOutData has already set to null.
         List<object> attackedReward = DictionaryConvert.listValue(userData, "attackedReward");
        if (attackedReward != null && attackedReward.Count > 0)
        {
            DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.AttackedReward = attackedReward;
        }
        
        //每日签到
        bool isSignUp = DictionaryConvert.boolValue(userData, "isSignUp");
        DataHandler<DailyDataHandler, Dictionary<string, object>>.Instance.TodayIsClaimed = isSignUp;

        // Notifications are posted before ImportServerData and UserLoginEnd, so their listeners
        // run before the server data is imported.
        NotificationCenter.Default.Post("UserLoginSuccessfulNotification",null,userData);
        NotificationCenter.Default.Post("UserHideLoginNotification");
        
        string socketToken = DictionaryConvert.stringValue(userData, "socketToken");
        ModuleDataHandler.Instance.ImportServerData(userData);
        UserLoginEnd();
        
        
        WebSocketManager.Instance.CheckToken(socketToken);
    }

    /// <summary>
    /// Only raises the UpdateUserAvatar flag on the avatar handler; the avatar is loaded elsewhere.
    /// </summary>
    public void LoadLocalAvatar()
    {
        DataHandler<UserAvatarDataHander, Dictionary<string, object>>.Instance.UpdateUserAvatar = true;
    }

    /// <summary>
    /// An IP lookup runs only while no "ipInfo" is stored. UploadIpInfoHandler stores it once the
    /// server accepts an upload, which ends later lookups.
    /// </summary>
    public void CheckIpInfo()
    {
        string info = GetUserDataString("ipInfo");
        if (info == null)
        {
            GlobalController.Instance.GetIpInfo();
        }
    }


    /// <summary>
    /// Read by WebUserBindThirdId, which sends BindSceneDefault when this is null or empty.
    /// </summary>
    public string BindScene
    {
        get
        {
            return _bindScene;
        }
        set
        {
            _bindScene = value;
        }
    }
    public string InviteScene
    {
        get
        {
            return _inviteScene;
        }
        set
        {
            _inviteScene = value;
        }
    }

    //--------------   WEB SOCKET  开始   ----------------
    public void WebUserRegister(Dictionary<string, object> data)
    {
        // Values are read back from the dictionary built by UserRegister or another caller;
        // missing keys come back as whatever DictionaryConvert.stringValue returns for them.
        string userName = DictionaryConvert.stringValue(data, "userName");
        string country = DictionaryConvert.stringValue(data, "country");
        string avatar = DictionaryConvert.stringValue(data, "avatar");
        string nationalFlag = DictionaryConvert.stringValue(data, "nationalFlag");


        string platformIdKey = DictionaryConvert.stringValue(data, "platformIdKey");
        string platformId = DictionaryConvert.stringValue(data, "platformId");

        
        string systemVer = SystemInfo.operatingSystem;
        string phoneDevice = SystemInfo.deviceModel;
        
        // SystemInfo values are replaced with "unknown" when null so the request always carries
        // both fields.
        if (systemVer == null)
        {
            systemVer = "unknown";
        }
        if (phoneDevice == null)
        {
            phoneDevice = "unknown";
        }


        // The email is only taken from FacebookManager when registering with a Facebook id and
        // that email is non-empty; otherwise "unknown" is sent.
        string email = "unknown";

        if (platformIdKey != null && platformIdKey.Equals(FacebookIdKey) && !string.IsNullOrEmpty(FacebookManager.Instance.Email))
        {
            email = FacebookManager.Instance.Email;
        }

        
        // Registration uses HTTPRequest with no indicator and no automatic popup;
        // WebUserRegisterHandler handles every error code itself.
        HTTPRequest request = new HTTPRequest(WebSocketModuleUser, UserInfoMethodRegister, WebUserRegisterHandler);
        request.IndicatorType = ActivityIndicatorType.None;
        request.PopupType = ErrorPopupType.None;
        request.SetParams("name", userName);
        request.SetParams("country", country);
        request.SetParams("systemLanguage", Application.systemLanguage.ToString ());
        request.SetParams("avatar", avatar);
        request.SetParams("nationalFlag", nationalFlag);
        request.SetParams("phoneDevice", phoneDevice);
        request.SetParams("phoneSystemVer", systemVer);
        request.SetParams("email", email);
        request.SetParams("timeZone", CommonConfig.TimeZone);
        //平台登录
        if (platformIdKey != null && platformId != null)
        {
            // The parameter name is the id key itself, so a Facebook registration sends
            // facebookId=<id> and a Weixin one sends weixinId=<id>.
            request.SetParams(platformIdKey, platformId);
        }
        request.RequestStart();
    }
    
    /// <summary>
    /// USER_NOT_FOUND goes to UserLoginHandler(null), which calls UserRegister and sends a new
    /// register request using the platform fields still held. Any other error shows a window of the
    /// Reload type.
    /// </summary>
    private void WebUserRegisterHandler(HTTPRequest request, HTTPMessage response)
    {
        if (response.ErrorCode == ServerErrorCode.NoError)
        {
            UserRegisterHandler(ObjectConvert.toDictionary(response.Data));
        }
        else if (response.ErrorCode == ServerErrorCode.GAME_ERR_USER_NOT_FOUND)
        {
            UserLoginHandler(null);
        }
        else
        {
            request.ShowErrorWindow(response.ErrorCode, ErrorPopupType.Reload);
        }
    }
    
    
    /// <summary>
    /// Only timeZone is always sent. userId and the platform id pair are added only when present in
    /// data, so {"userId": 12} gives a login with timeZone and userId=12 and no platform id.
    /// </summary>
    public void WebUserLogin(Dictionary<string, object> data, bool chrysanthemumTurn = false)
    {
        string userId = DictionaryConvert.stringValue(data, "userId");
        
        string platformIdKey = DictionaryConvert.stringValue(data, "platformIdKey");
        string platformId = DictionaryConvert.stringValue(data, "platformId");
        
        HTTPRequest request = new HTTPRequest(WebSocketModuleUser, "login", WebUserLoginHandler);
        request.IndicatorType = chrysanthemumTurn ? ActivityIndicatorType.Always : ActivityIndicatorType.None;
        request.PopupType = ErrorPopupType.None;
        
        request.SetParams("timeZone", CommonConfig.TimeZone);

        //平台登录
        if (userId != null)
        {
            request.SetParams("userId", userId);
        }
        if (platformIdKey != null && platformId != null)
        {
            request.SetParams(platformIdKey, platformId);
        }

        request.RequestStart();
    }
    
    /// <summary>
    /// USER_NOT_FOUND becomes UserLoginHandler(null), which turns an unknown account into a fresh
    /// registration carrying the current platform identity.
    /// </summary>
    private void WebUserLoginHandler(HTTPRequest request, HTTPMessage response)
    {
        if (response.ErrorCode == ServerErrorCode.NoError)
        {
            UserLoginHandler(ObjectConvert.toDictionary(response.Data));
        }
        else if (response.ErrorCode == ServerErrorCode.GAME_ERR_USER_NOT_FOUND)
        {
            UserLoginHandler(null);
        }
        else
        {
            request.ShowErrorWindow(response.ErrorCode, ErrorPopupType.Reload);
        }
    }

    
    /// <summary>
    /// The base64 image stays in the request parameters, which is where WebUploadAvatarHandler
    /// reads it back after the response.
    /// </summary>
    public void WebUploadAvatar(string base64)
    {
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleUser, "uploadAvatar", WebUploadAvatarHandler);
        request.IndicatorType = ActivityIndicatorType.None;
        request.PopupType = ErrorPopupType.None;
        
        request.SetParams("image", base64);
        request.RequestStart();
    }
    
    /// <summary>
    /// On success the decoded image is saved to the avatar path for the current user id, and the
    /// platform manager matching PlatformKey records the upload. WebUploadAvatarComplete is called
    /// on both paths, with false when the server returned an error.
    /// </summary>
    public void WebUploadAvatarHandler(HTTPRequest request, HTTPMessage response)
    {
        string imageValue = DictionaryConvert.stringValue(request.Params, "image");
        bool success = false;
        if (response.ErrorCode == ServerErrorCode.NoError)
        {
            string userId = ObjectConvert.toString(GetUserId());
            string darkAvatarPath = GlobalController.Instance.GetUserAvatarPath(userId);
            
            
            byte[] imageBytes = System.Convert.FromBase64String(imageValue);
            GlobalController.Instance.SaveAvatarImagePath(imageBytes, darkAvatarPath);
            
            if (DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.PlatformKey.Equals(UserDataHandler.FacebookKey))
            {
                DataHandler<FacebookManager, Dictionary<string, object>>.Instance.SaveUploadUserPictureUrl();
            }
            else if (DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.PlatformKey.Equals(UserDataHandler.Weixinkey))
            {
                DataHandler<WeiXinManager, Dictionary<string, object>>.Instance.SaveUploadUserPictureUrl();
            }

            NotificationCenter.Default.Post(GlobalNotification.GlobalUpdateAvatarCompleteNotification);

            success = true;
        }

        DataHandler<UserAvatarDataHander, Dictionary<string, object>>.Instance.WebUploadAvatarComplete(success);
    }
    
    
    /// <summary>
    /// When the spaceship handler has social part data, the scene is composed instead of taken from
    /// BindScene. Ship 3, part 7, level 2 gives "upgradePart-Ship3-Part7-Level2". partId is added
    /// only when the pending social action is "bind". Errors use the Confirm popup.
    /// </summary>
    public void WebUserBindThirdId(string type, string thirdId, bool chrysanthemumTurn)
    {
        SpaceShipPartData socialPartData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.SocialPartData;
        
        string bindScene = _bindScene;
        if (string.IsNullOrEmpty(bindScene))
        {
            bindScene = BindSceneDefault;
        }
        
        
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleUser, "bindThirdId", BindThirdIdHandler);
        request.IndicatorType = chrysanthemumTurn ? ActivityIndicatorType.Always : ActivityIndicatorType.None;
        request.PopupType = ErrorPopupType.Confirm;
        
        request.SetParams("type", type);
        request.SetParams("thirdId", thirdId);
        
        if (socialPartData != null)
        {
            if (DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.SocialAction.Equals("bind"))
            {
                request.SetParams("partId", socialPartData.PartId);
            }
            
            SpaceShipData ssData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
            
            
            request.SetParams("bindScene", string.Format("{0}-Ship{1}-Part{2}-Level{3}", BindSceneUpgradePart, ssData.SpaceShipId, socialPartData.PartId, socialPartData.Level));
        }
        else
        {
            request.SetParams("bindScene", bindScene);
        }
        
        request.RequestStart();
    }
    
    /// <summary>
    /// type and thirdId are read back from the request parameters. On success the id is stored
    /// under the matching *IdKey: type "facebook" with thirdId "42" stores facebookId "42", which
    /// makes CheckFacebookBindSocial true and stops later FacebookLogin calls from binding again.
    /// </summary>
    public void BindThirdIdHandler(HTTPRequest request, HTTPMessage response)
    {
        string type = DictionaryConvert.stringValue(request.Params, "type");
        string thirdId = DictionaryConvert.stringValue(request.Params, "thirdId");

        if (response.ErrorCode == ServerErrorCode.NoError)
        {
            Dictionary<string, object> responseDataObject = (Dictionary<string,object>)ObjectConvert.toDictionary(response.Data);
            Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue(responseDataObject, "changeObject");
            if (changeObject != null)
            {
                DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
            }
            
            if (type.Equals(UserDataHandler.Weixinkey))
            {
                SetUserData(WeixinIdkey, thirdId);
            }
            else if (type.Equals(UserDataHandler.FacebookKey))
            {
                SetUserData(FacebookIdKey, thirdId);
            }
            else if (type.Equals(UserDataHandler.AlipayKey))
            {
                SetUserData(AlipayIdKey, thirdId);
            }
            else if (type.Equals(UserDataHandler.GameCenterKey))
            {
                SetUserData(GameCenterIdKey, thirdId);
            }

            NotificationCenter.Default.Post("UserBindThirdIdCompleteNotification");


            // Only Facebook and Weixin binds mark LoginedBindPlatform and reload the avatar;
            // Facebook binds also post the confirm notification and check pending requests.
            if (type.Equals(UserDataHandler.Weixinkey) || type.Equals(UserDataHandler.FacebookKey))
            {
                LoginedBindPlatform = true;
                LoadLocalAvatar();

                if (type.Equals(UserDataHandler.FacebookKey))
                {
                    Debug.Log("Bind success");
                    NotificationCenter.Default.Post("UserBindThirdIdConfirmNotification");

                    FacebookManager.Instance.CheckRequests();
                }
            }
        }

        // This is outside the success check, so a Facebook social part is removed after any
        // response, success or error.
        if (type.Equals(UserDataHandler.FacebookKey))
        {
            DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.RemoveSocialPart();
        }
    }
    
    
    /// <summary>
    /// The friend id string is sent as-is as "friendThirdId" and read back from the request in
    /// FindMyFriendsHandler.
    /// </summary>
    public void WebFindMyFriends(string friends, string type)
    {
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleUser, "findMyFriends", FindMyFriendsHandler);
        request.IndicatorType = ActivityIndicatorType.None;
        request.PopupType = ErrorPopupType.None;
        
        request.SetParams("type", type);
        request.SetParams("friendThirdId", friends);
        request.RequestStart();
    }
    /// <summary>
    /// The same string is handed back to FacebookManager only when the call succeeded and the
    /// current platform is Facebook.
    /// </summary>
    public void FindMyFriendsHandler(HTTPRequest request, HTTPMessage response)
    {
        string friendIds = DictionaryConvert.stringValue(request.Params, "friendThirdId");
        if (response.ErrorCode == ServerErrorCode.NoError)
        {
            if (this._platformKey != null && this._platformKey == FacebookKey && friendIds != null)
            {
                FacebookManager.Instance.SyncFriendsHandler(friendIds);
            }
        }
    }



    /// <summary>
    /// No indicator or popup type is set, so this request uses the request's own defaults.
    /// </summary>
    public void WebVisit(int userId)
    {
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleUser, "visit", VisitHandler);
        request.SetParams("playerId", userId);
        request.RequestStart();
    }
    /// <summary>
    /// The "user" section of the response gives the user id. Any matching entry in the friend,
    /// request and pending lists is reloaded, first from the user section and then from the whole
    /// response. VisitResult is posted on success even when no user section is present.
    /// </summary>
    private void VisitHandler(HTTPRequest request, HTTPMessage response)
    {
        if (response.ErrorCode != ServerErrorCode.NoError)
        {
            return;
        }
        
        var responseDataObject = ObjectConvert.toDictionary(response.Data);
        
        object userData;
        if (responseDataObject != null && responseDataObject.TryGetValue(UserDataHandler.WebSocketModuleUser, out userData))
        {
            var userDataObject = ObjectConvert.toDictionary(userData);            
            
            int userId = DictionaryConvert.intValue(userDataObject, "userId");
            FriendData friend = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.GetFriendById(userId);
            if (friend != null)
            {
                friend.ReloadData(userDataObject);
                friend.ReloadData(responseDataObject);
            }

            friend = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.GetRequestById(userId);
            if (friend != null)
            {
                friend.ReloadData(userDataObject);
                friend.ReloadData(responseDataObject);
            }
            
            friend = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.GetPendingById(userId);
            if (friend != null)
            {
                friend.ReloadData(userDataObject);
                friend.ReloadData(responseDataObject);
            }
        }

        NotificationCenter.Default.Post("VisitResult", null, response);
    }
    
    
    /// <summary>
    /// Ids already in the summary cache are skipped. For example, [5, 8] with 5 cached sends
    /// playerId "[8]". When every id is cached, SummaryResult is posted at once with no response
    /// object.
    /// </summary>
    public void WebSummary(List<int> playerIds, bool chrysanthemumTurn = true)
    {
        List<int> playerIdArray = new List<int>();
        for (int i = 0; i < playerIds.Count; i++)
        {
            int playerId = ListConvert.intValue(playerIds, i);
            if (GetUserSummaryData(playerId) == null)
            {
                playerIdArray.Add(playerId);
            }
        }

        if (playerIdArray.Count > 0)
        {
            WebSocketRequest request = new WebSocketRequest (WebSocketModuleUser, "summary", SummaryHandler);
            request.IndicatorType = chrysanthemumTurn ? ActivityIndicatorType.Always : ActivityIndicatorType.None;
            request.SetParams ("playerId", JsonParse.SerializeObject (playerIdArray));
            request.RequestStart ();
        } else
        {
            NotificationCenter.Default.Post("SummaryResult");
        }
    }
    
    /// <summary>
    /// Each returned user either updates its cached entry or gets a new FriendData under its string
    /// id. Looking up before adding means a repeated id in one response reloads the first entry
    /// instead of being added twice.
    /// </summary>
    private void SummaryHandler(HTTPRequest request, HTTPMessage response)
    {
        if (response.ErrorCode != ServerErrorCode.NoError)
        {
            return;
        }
        
        List<object> responseDataObject = ObjectConvert.toList(response.Data);
        
        for (int i = 0; i < responseDataObject.Count; i++)
        {
            Dictionary<string, object> userData = ListConvert.dictionaryValue(responseDataObject, i);
            
            int userId = DictionaryConvert.intValue(userData, "userId");
            string userIdString = ObjectConvert.toString(userId);
			FriendData user = GetUserSummaryData(userId);
            if (user == null)
            {
                user = new FriendData();
                _userSummaryDatas.Add(userIdString, user);
            }
            user.ReloadData(userData);
        }
        NotificationCenter.Default.Post("SummaryResult", null, response);
    }

    /// <summary>
    /// Existing entries are updated in place through ReloadFriendData; unknown keys store the
    /// caller's FriendData object itself in the cache.
    /// </summary>
    public void ReloadSummaryUsers(Dictionary<string, FriendData> datas)
    {
        foreach (var item in datas)
        {
            FriendData friend;
            //如果数据中有改个用户
            if (_userSummaryDatas.TryGetValue(item.Key, out friend))
            {
                friend.ReloadFriendData(item.Value);
            }
            else
            {
                _userSummaryDatas.Add(item.Key, item.Value);
            }
        }
    }

    /// <summary>
    /// Returns the live cache, not a copy, and ClearOutData swaps it for a new dictionary.
    /// </summary>
    public Dictionary<string, FriendData> UserSummaryDatas
    {
        get
        {
            return _userSummaryDatas;
        }
    }
    /// <summary>
    /// Returns null when the user id has no cached summary.
    /// </summary>
    public FriendData GetUserSummaryData(int userId)
    {
        var data = DictionaryConvert.objectValue(_userSummaryDatas, ObjectConvert.toString(userId), null);
        return data;
    }


    /// <summary>
    /// keys is a list of string lists, serialized to JSON as the "key" parameter and parsed again
    /// from the request in SyncServerDataHandler.
    /// </summary>
    public void WebSyncServerData(List<List<string>> keys)
    {
        WebSocketRequest request = new WebSocketRequest (WebSocketModuleUser, "syncData", SyncServerDataHandler);
        request.IndicatorType = ActivityIndicatorType.None;
        request.SetParams ("key", JsonParse.SerializeObject (keys));
        request.RequestStart ();
    }
    
    /// <summary>
    /// Every returned change object is applied before any notification. Then SyncDataResult is
    /// posted once per requested key with that key's first element, so [["a","x"],["b"]] posts "a"
    /// and then "b".
    /// </summary>
    private void SyncServerDataHandler(HTTPRequest request, HTTPMessage response)
    {
        if (response.ErrorCode != ServerErrorCode.NoError)
        {
            return;
        }
        
        
        List<object> responseDataObject = ObjectConvert.toList(response.Data);
        List<object> keys = JsonParse.DeserializeObject<List<object>>(DictionaryConvert.stringValue(request.Params, "key"));
        

        if (responseDataObject != null)
        {
            for (int i = 0; i < responseDataObject.Count; i++)
            {
                Dictionary<string, object> changeObject = ListConvert.dictionaryValue(responseDataObject, i);
                DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
            }
        }
        for (int i = 0; i < keys.Count; i++)
        {
            List<object> keyParts = ObjectConvert.toList(ListConvert.objectValue(keys, i));
            string socket = ListConvert.stringValue(keyParts, 0);
            NotificationCenter.Default.Post("SyncDataResult", null, socket);
        }
    }
    
    
    /// <summary>
    /// Sends the current avatar, name and national flag, plus otherData as JSON when given, using
    /// the request's default indicator and popup.
    /// </summary>
    public void WebFinishOpenCG(Dictionary<string, object> otherData = null)
    {
        string avatar = GetAvatar();
        string name = GetUserName();
        string nationalFlag = GetNationalFlag();

        WebSocketRequest request = new WebSocketRequest (WebSocketModuleUser, "finishOpenCG", WebHandlerFinishOpenCG);
        request.SetParams("avatar", avatar);
        request.SetParams("name", name);
        request.SetParams("nationalFlag", nationalFlag);
        
        if (otherData != null)
        {
            request.SetParams("data", JsonParse.SerializeObject(otherData));
        }

        request.RequestStart ();
    }

    /// <summary>
    /// Same request as WebFinishOpenCG, but with the activity indicator turned off.
    /// </summary>
    public void WebFinishOpenCGNotChrysanthemumTurn(Dictionary<string, object> otherData = null)
    {
        string avatar = GetAvatar();
        string name = GetUserName();
        string nationalFlag = GetNationalFlag();

        WebSocketRequest request = new WebSocketRequest(WebSocketModuleUser, "finishOpenCG", WebHandlerFinishOpenCG);
        request.IndicatorType = ActivityIndicatorType.None;
        request.SetParams("avatar", avatar);
        request.SetParams("name", name);
        request.SetParams("nationalFlag", nationalFlag);

        if (otherData != null)
        {
            request.SetParams("data", JsonParse.SerializeObject(otherData));
        }

        request.RequestStart();
    }
    
    /// <summary>
    /// On success the CG is marked finished in the customize handler, and avatar, reload and name
    /// notifications are posted. Errors return without any notification.
    /// </summary>
    private void WebHandlerFinishOpenCG(HTTPRequest request, HTTPMessage response)
    {
        if (response.ErrorCode != ServerErrorCode.NoError)
        {
            return;
        }
        
        DataHandler<CustomizeDataHandler, Dictionary<string, object>>.Instance.UpdateFinishOpenCG(true);
        
        NotificationCenter.Default.Post(GlobalNotification.GlobalUpdateAvatarCompleteNotification);
        NotificationCenter.Default.Post("ReloadData");
        NotificationCenter.Default.Post("UserUpdateNameNotification");
    }

    /// <summary>
    /// 升级头像
    /// </summary>
    /// <param name="avatar">Avatar.</param>
    public void WebUpgradeAvatar(int avatar)
    {
        // Reuses the "finishOpenCG" method with only the avatar and an empty "{}" data object, but
        // routes the reply to WebHandlerUpgradeAvatar. For example, avatar 4 sends avatar=4 and
        // data={}.
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleUser, "finishOpenCG", WebHandlerUpgradeAvatar);
        request.IndicatorType = ActivityIndicatorType.None;
        request.PopupType = ErrorPopupType.None;

        request.SetParams("avatar", avatar);
        request.SetParams("data", "{}");

        request.RequestStart();
    }
    
    /// <summary>
    /// The avatar is read back from the request parameters as a string and stored in user data.
    /// WebUpdateAvatarComplete is always called, with false on error.
    /// </summary>
    private void WebHandlerUpgradeAvatar(HTTPRequest request, HTTPMessage response)
    {
        bool success = false;
        if (response.ErrorCode == ServerErrorCode.NoError)
        {

            string avatar = DictionaryConvert.stringValue(request.Params,"avatar");
            if (avatar != null)
            {
                DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.SetUserData("avatar", avatar);
            }
            
            NotificationCenter.Default.Post(GlobalNotification.GlobalUpdateAvatarCompleteNotification);
            NotificationCenter.Default.Post("ReloadData");

            success = true;
        }

        DataHandler<UserAvatarDataHander, Dictionary<string, object>>.Instance.WebUpdateAvatarComplete(success);
    }
    
    public void WebAcceptOfflineReward()
    {
        WebSocketRequest request = new WebSocketRequest (WebSocketModuleUser, "acceptOfflineReward", WebHandlerAcceptOfflineReward);
        request.RequestStart ();
    }

    /// <summary>
    /// Applies the returned change object and notifies. The OfflineReward field keeps its value;
    /// only ClearOutData resets it.
    /// </summary>
    public void WebHandlerAcceptOfflineReward(HTTPRequest request, HTTPMessage response)
    {
        if (response.ErrorCode != ServerErrorCode.NoError)
        {
            return;
        }
        
        Dictionary<string, object> responseDataObject = (Dictionary<string, object>)ObjectConvert.toDictionary(response.Data);
        Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue(responseDataObject, "changeObject");
        
        DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
        
        NotificationCenter.Default.Post("UserAcceptOfflineRewardNotification");
    }
    
    
    
    /// <summary>
    /// 领取被打劫奖励 request
    /// </summary>
    public void WebAcceptAttackedReward()
    {
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleUser, "acceptAttackedReward", WebHandlerAcceptAttackedReward);
        request.RequestStart();
    }
    
    
    /// <summary>
    /// 领取被打劫奖励 回復
    /// </summary>
    /// <param name="request">Request.</param>
    /// <param name="response">Response.</param>
    public void WebHandlerAcceptAttackedReward(HTTPRequest request, HTTPMessage response)
    {
        // After applying the change object, AttackedReward is set to null through its property, so
        // UpdateAcceptAttackedRewardNotification is also posted with null.
        if (response.ErrorCode != ServerErrorCode.NoError)
        {
            return;
        }


        Dictionary<string, object> responseDataObject = (Dictionary<string, object>)ObjectConvert.toDictionary(response.Data);
        Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue(responseDataObject, "changeObject");
        
        
        DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);


        NotificationCenter.Default.Post("UserAcceptAttackedRewardNotification");


        DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.AttackedReward = null;
    }
    
    
    public string PlatformId
    {
        get
        {
            return _platformId;
        }
        set
        {
            _platformId = value;
        }
    }

    public string PlatformKey
    {
        get
        {
            return _platformKey;
        }
        set
        {
            _platformKey = value;
        }
    }

    /// <summary>
    /// Read-only outside the class; only ClearOutData and UserLoginEnd change it.
    /// </summary>
    public bool IsNullData
    {
        get
        {
            return _isNullData;
        }
    }

    public bool FinishLogin
    {
        get
        {
            return _finishLogin;
        }
    }

    /// <summary>
    /// Every assignment, null included, logs the list as JSON and posts
    /// UpdateAcceptAttackedRewardNotification carrying the new value.
    /// </summary>
    public List<object> AttackedReward 
    {
        get 
        {
            return _attackedReward;
        }
        set
        {
            _attackedReward = value;
            Common.Log("attackedReward " + JsonParse.SerializeObject(_attackedReward));
            NotificationCenter.Default.Post("UpdateAcceptAttackedRewardNotification", null, _attackedReward);
        }
    }                  

    
    
    /// <summary>
    /// Statistics go to the "Statistic" module with no popup and no indicator, and param is
    /// serialized to JSON only when given.
    /// </summary>
    public void WebStatisticAdd(string key, Dictionary<string, object> param = null)
    {
        WebSocketRequest request = new WebSocketRequest("Statistic", "add", StatisticAddHandler);
        request.PopupType = ErrorPopupType.None;
        request.IndicatorType = ActivityIndicatorType.None;
        
        request.SetParams("statisticKey", key);
        if (param != null)
        {
            request.SetParams("param", JsonParse.SerializeObject(param));
        }
        request.RequestStart();
    }
    
    
    
    /// <summary>
    /// Same statistic request as WebStatisticAdd but over HTTPRequest, with userId fixed at 0.
    /// StatisticOpenCGSceneStep uses it only for the first CG step.
    /// </summary>
    public void WebHttpStatisticAdd(string key, Dictionary<string, object> param = null)
    {
        HTTPRequest request = new HTTPRequest("Statistic", "add", StatisticAddHandler);
        request.PopupType = ErrorPopupType.None;
        request.IndicatorType = ActivityIndicatorType.None;
        
        request.SetParams("statisticKey", key);
        request.SetParams("userId", 0);
        if (param != null)
        {
            request.SetParams("param", JsonParse.SerializeObject(param));
        }
        request.RequestStart();
    }
    
    
    
    /// <summary>
    /// The error branch only logs a warning and falls through to the key check. For openCgScene
    /// with a non-zero sceneId, the user default named after that StatisticOpenCGScene value is set
    /// to 1; a sceneId of 0 records nothing.
    /// </summary>
    public void StatisticAddHandler(HTTPRequest request, HTTPMessage response)
    {
        if (response.ErrorCode != ServerErrorCode.NoError)
        {
            Debug.LogWarningFormat("Statistic.add error, ret={0}, key={1}", response.ErrorCode, DictionaryConvert.stringValue(request.Params, "statisticKey"));
        }
        
        string key = DictionaryConvert.stringValue(request.Params, "statisticKey");
        if (key.Equals(Statistic_OpenCGSceneStatus))
        {
            string param = DictionaryConvert.stringValue(request.Params, "param");
            if (param != null)
            {
                var paramObject = JsonParse.DeserializeObject<Dictionary<string, object>>(param);
                int step = DictionaryConvert.intValue(paramObject,"sceneId");
                if (step != 0)
                {
                    StatisticOpenCGScene openCGStep = (StatisticOpenCGScene)step;
                    Common.SetIntegerToUserDefaults(1, ObjectConvert.toString(openCGStep));
                }
            }
        }
    }
    
    /// <summary>
    /// A step is sent only while its user-default flag is 0. StatisticAddHandler sets the flag when
    /// the response arrives, so the step can be sent again if it is called before then.
    /// </summary>
    public void StatisticOpenCGSceneStep(StatisticOpenCGScene step)
    {
        int localOpen = Common.IntegerFromUserDefaults(ObjectConvert.toString(step));
        if (localOpen == 0)
        {
            if (step == StatisticOpenCGScene.OpenCGSceneStep1)
            {
                DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebHttpStatisticAdd(Statistic_OpenCGSceneStatus, new Dictionary<string, object> {
                    { "sceneId", (int)step }
                });
            }
            else
            {
                DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebStatisticAdd(Statistic_OpenCGSceneStatus, new Dictionary<string, object> {
                    { "sceneId", (int)step }
                });
            }
        }
    }
    
    /// <summary>
    /// 领取绑定Facebook奖励
    /// </summary>
    public void WebAcceptBindThirdIdReward()
    {
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleUser, "acceptBindThirdIdReward", WebHandlerAcceptBindThirdIdReward);
        request.RequestStart();
    }
    /// <summary>
    /// 领取绑定Facebook奖励 回复
    /// </summary>
    /// <param name="request"></param>
    /// <param name="response"></param>
    public void WebHandlerAcceptBindThirdIdReward(HTTPRequest request, HTTPMessage response)
    {
        if (response.ErrorCode != ServerErrorCode.NoError)
        {
            return;
        }
        
        
        Dictionary<string, object> responseDataObject = (Dictionary<string, object>)ObjectConvert.toDictionary(response.Data);
        Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue(responseDataObject, "changeObject");
        
        
        DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);

        NotificationCenter.Default.Post("UserAcceptBindThirdIdRewardNotification");
    }
    
    /// <summary>
    /// The status is the stored "bindRewardStatus" converted with ObjectConvert.toInt.
    /// </summary>
    public int GetBindFacebookRewardStatus()
    {
        return ObjectConvert.toInt(GetUserData("bindRewardStatus"));
    }


    /// <summary>
    /// The status is the stored "facebookLikeReward" converted with ObjectConvert.toInt.
    /// </summary>
    public int GetFacebookLikeRewardStatus()
    {
        return ObjectConvert.toInt(GetUserData("facebookLikeReward"));
    }
    /// <summary>
    /// 改变facebook点赞后的领取状态
    /// </summary>
    public void WebChangeFacebookLikeRewardStatus(bool chrysanthemumTurn = true)
    {
        // The indicator is shown by default; pass false to hide it.
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleUser, "changeFacebookLikeRewardStatus", WebHandlerChangeFacebookLikeRewardStatus);
        request.IndicatorType = chrysanthemumTurn ? ActivityIndicatorType.Always : ActivityIndicatorType.None;
        request.RequestStart();
    }
    /// <summary>
    /// Applies the returned change object and posts UserLikeFacebookNotification; errors return
    /// silently.
    /// </summary>
    public void WebHandlerChangeFacebookLikeRewardStatus(HTTPRequest request, HTTPMessage response)
    {
        if (response.ErrorCode != ServerErrorCode.NoError)
        {
            return;
        }

        Dictionary<string, object> responseDataObject = (Dictionary<string, object>)ObjectConvert.toDictionary(response.Data);
        Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue(responseDataObject, "changeObject");



        DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);

        NotificationCenter.Default.Post("UserLikeFacebookNotification");
    }
    /// <summary>
    /// 客户端对方法 claimFacebookLikeReward 请求 领取Facebook公众号点赞后领取
    /// </summary>
    public void WebClaimFacebookLikeReward()
    {
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleUser, "claimFacebookLikeReward", WebHandlerClaimFacebookLikeReward);
        request.RequestStart();
    }
    /// <summary>
    /// Applies the returned change object and posts UserGetLikeFacebookRewardNotification; errors
    /// return silently.
    /// </summary>
    public void WebHandlerClaimFacebookLikeReward(HTTPRequest request, HTTPMessage response)
    {
        if (response.ErrorCode != ServerErrorCode.NoError)
        {
            return;
        }

        Dictionary<string, object> responseDataObject = (Dictionary<string, object>)ObjectConvert.toDictionary(response.Data);
        Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue(responseDataObject, "changeObject");

        DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);

        NotificationCenter.Default.Post("UserGetLikeFacebookRewardNotification");
    }

    /// <summary>
    /// 跟新玩家ip地址
    /// </summary>
    /// <param name="jsonString"></param>
    public void WebUploadIpInfo(string jsonString)
    {
        WebSocketRequest request = new WebSocketRequest(WebSocketModuleUser, "updateIpInfo", UploadIpInfoHandler);
        request.PopupType = ErrorPopupType.None;
        request.IndicatorType = ActivityIndicatorType.None;
        request.SetParams("ipInfo", jsonString);
        request.RequestStart();
    }
    /// <summary>
    /// The uploaded JSON is read back from the request parameters and stored only on success, after
    /// which CheckIpInfo stops fetching IP info.
    /// </summary>
    public void UploadIpInfoHandler(HTTPRequest request, HTTPMessage response)
    {
        if (response.ErrorCode != ServerErrorCode.NoError)
        {
            return;
        }

        string ipInfo = DictionaryConvert.stringValue(request.Params,"ipInfo");
        SetUserData("ipInfo", ipInfo);
    }
    //--------------   WEB SOCKET  结束   ----------------

    
    /// <summary>
    /// 获取绑定Facebook发的奖励ID
    /// </summary>
    public int GetBindFacebookRewardId(string key)
    {
        // Both this and GetFacebookShareRewardId read an int from the loaded config by the given
        // key, such as BindFacebookReward or FacebookShareRewardId.
        return DictionaryConvert.intValue(_config, key);
    }
    
    
    /// <summary>
    /// 获取分享Facebook发的奖励ID
    /// </summary>
    public int GetFacebookShareRewardId(string key)
    {
        return DictionaryConvert.intValue(_config, key);
    }
    
    /// <summary>
    /// Resets session state before a login. _isNullData is recomputed here from the stored
    /// _userData, so UserLoginStart must call this before _UserLoginStart. Setting AttackedReward
    /// goes through the property and posts its notification. The summary cache is replaced rather
    /// than cleared, so references taken from UserSummaryDatas earlier keep the old entries.
    /// </summary>
    public override void ClearOutData()
    {
        _finishLogin = false;
        if (_userData == null || _userData.Count == 0)
        {
            _isNullData = true;
        }
        else
        {
            _isNullData = false;
        }

        LoginType = UserLoginType.Normal;

        LoginedBindPlatform = false;


        GameCenterFriendsJson = null;
        FacebookFriendsJson = null;
        
        _gameCenterName = null;
        _gameCenterId = null;
        
        _platformKey = null;
        _platformAvatarPath = null;
        _platformUserName = null;

        OfflineReward = null;
        AttackedReward = null;
        
        _userSummaryDatas = new Dictionary<string, FriendData>();
    }
    

    
    /// <summary>
    /// The stored "id" string is converted with ObjectConvert.toInt.
    /// </summary>
    public int GetUserId()
    {
        int val =ObjectConvert.toInt(GetUserDataString("id"));
        return val;
    }

    public string GetUserName()
    {
        string val = ObjectConvert.toString(GetUserDataString("name"));
        return val;
    }

    /// <summary>
    /// An empty or missing "env" counts as the test environment, matching the default used for the
    /// server value in UserLoginHandler.
    /// </summary>
    public string GetUserEnv()
    {
        string val = ObjectConvert.toString(GetUserDataString("env"));
        if (string.IsNullOrEmpty(val))
        {
            val = ClientEnv.test.ToString();
        }
        
        return val;
    }

    /// <summary>
    /// A missing avatar defaults to "1".
    /// </summary>
    public string GetAvatar()
    {
        var val = ObjectConvert.toString(GetUserDataString("avatar"));
        if (val == null)
        {
            val = "1";
        }
        return val;
    }

    public int GetTimeZone()
    {
        int val = ObjectConvert.toInt(GetUserDataString("timeZone"));
        return val;
    }
    

    /// <summary>
    /// Reads "OpenCG" with GetUserData rather than GetUserDataString and converts it with
    /// ObjectConvert.toBool.
    /// </summary>
    public bool GetOpenCG()
    {
        bool val = ObjectConvert.toBool(GetUserData("OpenCG"));
        return val;
    }
    
    /// <summary>
    /// Each key is set with the third argument false, and SaveUserData is called once after the
    /// loop; an empty dictionary still reaches SaveUserData.
    /// </summary>
    public void UpdateUserData(Dictionary<string, object> userChanges)
    {
        var enume = userChanges.GetEnumerator();
        
        while (enume.MoveNext())
        {
            string key = enume.Current.Key;
            object value = enume.Current.Value;

            this.SetUserData(key, value, false);
        }
        
        SaveUserData();
    }
    

    /// <summary>
    /// VIP is true only when the VIP item exists and is enabled.
    /// </summary>
    public bool GetVIP()
    {
        ItemData itemData = ItemDataHandler.Instance.GetItemData(ItemId.VIP);
        
        bool vip = false;
        
        if (itemData != null && itemData.IsEnabled)
        {
            vip = true;
        }

        return vip;
    }
    
    /// <summary>
    /// Without a stored flag, the flag list is matched against the mobile regions by name or code.
    /// The break only leaves the inner loop, so the last matching flag in the list wins: if items A
    /// and then B both contain region "X", B's id is returned. No match gives "1".
    /// </summary>
    public string GetNationalFlag()
    {
        string val = ObjectConvert.toString(GetUserDataString("nationalFlag"));
        
        if (val == null)
        {
            List<object> mobileRegion = JsonParse.DeserializeObject<List<object>>(CommonConfig.MobileRegionJson);

            List<object> items = DataHandler<UserAvatarDataHander, Dictionary<string, object>>.Instance.GetNationalFlagList();
            for (int i = 0; i < items.Count; i++)
            {
                Dictionary<string, object> itemDic = ObjectConvert.toDictionary(items[i]);
                string imgId = DictionaryConvert.stringValue(itemDic, "id");
                string name = DictionaryConvert.stringValue(itemDic, "name");
                string code = DictionaryConvert.stringValue(itemDic, "code");
                
                for (int j = 0; j < mobileRegion.Count; j++)
                {
                    string region = ObjectConvert.toString(mobileRegion[j]);
                    if (name.Contains(region) || code.Contains(region))
                    {
                        val = imgId;
                        break;
                    }
                }
            }
        }
        if(val==null)
            val = "1";
       
        
        
        
        return val;
    }

    /// <summary>
    /// True when a non-empty facebookId is stored, which is what BindThirdIdHandler writes after a
    /// Facebook bind.
    /// </summary>
    public bool CheckFacebookBindSocial()
    {
        string platformId = GetUserDataString(FacebookIdKey);
        return !string.IsNullOrEmpty(platformId);
    }
    

    /// <summary>
    /// Clears session state and logs in with the given user id alone, skipping the platform checks
    /// in _UserLoginStart.
    /// </summary>
    public void UserCustomLogin(int userId)
    {
        ClearOutData();
        
        var data = new Dictionary<string, object>
        {
            {
                "userId", userId
            }
        };

        WebUserLogin(data);
    }

    /// <summary>
    /// ClearOutData must run first because it computes _isNullData, which _UserLoginStart branches
    /// on.
    /// </summary>
    public void UserLoginStart()
    {
        ClearOutData();

        _UserLoginStart();
    }

    /// <summary>
    /// With no local data the login UI is shown. Otherwise a stored Facebook id is checked first,
    /// then Alipay, then Weixin. The Facebook and Weixin branches set the platform fields and hand
    /// off to their managers. A plain userId login is sent only when none of the three ids is
    /// stored.
    /// </summary>
    private void _UserLoginStart()
    {
        if (_isNullData)
        {
            NotificationCenter.Default.Post("UserShowLoginNotification");
        }
        else
        {
            string fbPlatformId = GetUserDataString(FacebookIdKey);
            string alipayPlatformId = GetUserDataString(AlipayIdKey);
            string wxPlatformId = GetUserDataString(WeixinIdkey);
            
            if (!string.IsNullOrEmpty(fbPlatformId))
            {
                _platformId = fbPlatformId;
                _platformKey = FacebookKey;
                _platformAvatarPath = GlobalController.Instance.GetPlatformAvatarPath(_platformKey, _platformId);
                FacebookManager.Instance.Login();
            }
            else if (!string.IsNullOrEmpty(alipayPlatformId))
            {
            }
            else if (!string.IsNullOrEmpty(wxPlatformId))
            {
                _platformId = wxPlatformId;
                _platformKey = Weixinkey;
                _platformAvatarPath = GlobalController.Instance.GetPlatformAvatarPath(_platformKey, _platformId);
                WeiXinManager.Instance.WeiXinInit();
            }
            else
            {
                int userId = GetUserId();
                var data = new Dictionary<string, object>
                {
                    {
                        "userId", userId
                    }
                };

                WebUserLogin(data);
            }
        }
    }
    
    /// <summary>
    /// _isNullData is cleared before module data loads, and _finishLogin is set before
    /// UserLoginEndNotification, so listeners already see login as finished. A Game Center id
    /// received before login is bound here if none is stored. Facebook friends are looked up only
    /// when the stored facebookId matches _platformId.
    /// </summary>
    public void UserLoginEnd()
    {
        _isNullData = false;
        
        ModuleDataHandler.Instance.GameLoadData();
        
        _finishLogin = true;
        NotificationCenter.Default.Post("UserLoginEndNotification");

        LoadLocalAvatar();




        string gameCenterIdData = GetUserDataString(GameCenterIdKey);
        if (string.IsNullOrEmpty(gameCenterIdData) && !string.IsNullOrEmpty(_gameCenterId))
        {
            WebUserBindThirdId(GameCenterKey, _gameCenterId, false);
        }

        if (_platformKey != null && _platformKey.Equals(FacebookKey))
        {
            string idData = UserDataHandler.Instance.GetUserDataString(FacebookIdKey);
            if (idData != null && idData.Equals(_platformId))
            {
                if (FacebookFriendsJson != null)
                {
                    WebFindMyFriends(FacebookFriendsJson, FacebookKey);
                }
            }
        }
        
        
        // Follow-up work then runs in a fixed order: lend team set, Facebook requests, login
        // notification handling, the BuglyAgent user id, and the IP info check.
        DataHandler<BattlePrepareDataHandler, Dictionary<string, object>>.Instance.WebLendTeamSet();
        FacebookManager.Instance.CheckRequests();

        SingletonData<NotificationDataHandler>.Instance.LoginHandleNotification();
        

        BuglyAgent.SetUserId(ObjectConvert.toString(GetUserId()));
        
        CheckIpInfo();
    }
    
    /// <summary>
    /// Only a non-empty "attackedReward" list replaces the current value; a missing or empty list
    /// leaves it as it was.
    /// </summary>
    public void SettleAttackedRewardMessage(Dictionary<string, object> moduleData)
    {
        List<object> attackedReward = DictionaryConvert.listValue(moduleData, "attackedReward");
        
        
        
        if (attackedReward != null && attackedReward.Count > 0)
        {
            this.AttackedReward = attackedReward;
        }
    }
}
