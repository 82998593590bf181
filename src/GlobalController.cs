using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using FairyGUI;
using QuavoLin;
using Spine.Unity;
using QuavoLin.NotificationCenter;
using DG.Tweening;
using Desc_Base;
using Desc_EduMain;

public class GlobalController : MonoBehaviour {
    public const string AvatarJointKey = "0027Garrevik";
    
    private GuideNodeLayer _guideLayer;
    public bool DontTriggerGuide = false;
	
    private int _showHttpWindowCount = 0;
    private UI_HttpLoading _httpLoadNode;
    public UI_EduMainNode EduMainNode;

    protected void CreateAvatarDirectory() {
        _avatarImagePath = Application.persistentDataPath + "/ImageCache/";
        if(!System.IO.Directory.Exists(_avatarImagePath)) {
            try{
                System.IO.Directory.CreateDirectory(_avatarImagePath);
            }
            catch(Exception ex){
                Common.Log("创建头像文件夹失败  error " + ex);
            }
        }
    }
    
    private string _avatarImagePath;
    public string GetUserAvatarPath(string userId) {
		string joinString = string.Format ("{0}{1}", userId, AvatarJointKey);
		var path = string.Format("{0}{1}.png", _avatarImagePath, StringConvert.SHA1(joinString));
		return path;
	}
    
    public string GetUserAvatarServerPath(string userId) {
		string joinString = string.Format ("{0}{1}", userId, AvatarJointKey);
        var path = string.Format("{0}{1}.png", CommonConfig.AvatarUrl, StringConvert.SHA1(joinString));
		return path;
	}
	
	//根据社交平台的唯一key 和 id 计算字符串
	public string GetPlatformAvatarPath(string platformKey, string platformId){
		var joinString = platformKey + platformId + "avatar";
		var path = string.Format("{0}{1}.png", _avatarImagePath, StringConvert.SHA1(joinString));
		return path;
	}
    
    //修改本地头像的存储路径 ，是指，和当前游戏玩家ID 同步
    public void UpdateAvatarImagePath(string userId, string platformKey, string platformId){
		var sourcePath = GetPlatformAvatarPath(platformKey, platformId);
        var targetPath = GetUserAvatarPath(userId);
		if(!System.IO.File.Exists(sourcePath)){
            Common.Log("本地没有第3方头像 path " + sourcePath);
			return;
		}
        try{
        	System.IO.File.Move(sourcePath, targetPath);
        }
        catch(Exception ex){
            Common.Log("修改头像路径失败 error " + ex);
        }
    }
    
    //本地存储头像的数据到 文件上。
    public void SaveAvatarImagePath(byte [] data, string savePath){
        try{
            System.IO.File.WriteAllBytes(savePath, data);
        }
        catch(Exception ex){
            Common.Log("保存头像文件失败 error " + ex);
        }
    }
    
    //判断是否本地存在了头像 服务器上的。
    public bool CheckUserAvatarExists(string userId){
        var path = GetUserAvatarPath(userId);
        Common.Log("检查本地是否存在头像 path" + path);
        return  System.IO.File.Exists(path);
    }
    
    //判断是否本地存在了头像 包含社交平台的头像
    public bool CheckPlatformAvatarExists(string platformKey, string platformId){
		var path = GetPlatformAvatarPath(platformKey, platformId);
        Common.Log("检查本地是否存在社交平台头像 path" + path);
        return System.IO.File.Exists(path);
    }

    private static GlobalController _instance;
    
    void FGUISetting(){
        UIConfig.defaultFont = "res/Fonts/" + Common.GetDefaultFontName();
        UIConfig.modalLayerColor = new Color(0, 0, 0, 0);
        UIConfig.bringWindowToFrontOnClick = false;
        UIConfig.popupMenu = "ui://Desc_SplitUI/PopupMenu";
        AudioClip clip = SingletonData<FileUtils>.Instance.LoadFromFile<AudioClip>("TouchButton.mp3");
        UIConfig.buttonSound = clip;
        
        Desc_Base.Desc_BaseBinder.BindAll();
        Desc_SplitUI.Desc_SplitUIBinder.BindAll();
        Desc_Loading.Desc_LoadingBinder.BindAll();
        Desc_AreaMap.Desc_AreaMapBinder.BindAll();
        Desc_BattlePrepare.Desc_BattlePrepareBinder.BindAll();
        Desc_Common.Desc_CommonBinder.BindAll();
        Desc_EduHeroMonster.Desc_EduHeroMonsterBinder.BindAll();
        Desc_EduMain.Desc_EduMainBinder.BindAll();
        Desc_Friend.Desc_FriendBinder.BindAll();
        Desc_Icon.Desc_IconBinder.BindAll();
        Desc_SpaceShip.Desc_SpaceShipBinder.BindAll();
        Desc_SpaceShipAttire.Desc_SpaceShipAttireBinder.BindAll();
        Desc_TestUI.Desc_TestUIBinder.BindAll();
        Desc_SpaceShipBattle.Desc_SpaceShipBattleBinder.BindAll();
        Desc_PvpBattleMainPrepare.Desc_PvpBattleMainPrepareBinder.BindAll();
        Desc_GameOver.Desc_GameOverBinder.BindAll();
        Desc_BattleRevenge.Desc_BattleRevengeBinder.BindAll();
        Desc_Reward.Desc_RewardBinder.BindAll();
        Desc_Login.Desc_LoginBinder.BindAll();
        Desc_Shop.Desc_ShopBinder.BindAll();
        Desc_EmotionUI.Desc_EmotionUIBinder.BindAll();
        Desc_EmailUI.Desc_EmailUIBinder.BindAll();
        Desc_Fosterage.Desc_FosterageBinder.BindAll();
        Desc_OpenCG.Desc_OpenCGBinder.BindAll();
        Desc_UserSetName.Desc_UserSetNameBinder.BindAll();
        Desc_GiftPack.Desc_GiftPackBinder.BindAll();
        Desc_FriendRequest.Desc_FriendRequestBinder.BindAll();
        Desc_Rate.Desc_RateBinder.BindAll();
        Desc_EnergyPackage.Desc_EnergyPackageBinder.BindAll();
        Desc_RegisterNotification.Desc_RegisterNotificationBinder.BindAll();
        Desc_FacebookGift.Desc_FacebookGiftBinder.BindAll();
        Desc_CommonFriend.Desc_CommonFriendBinder.BindAll();
        Desc_AddFriendReward.Desc_AddFriendRewardBinder.BindAll();
        Desc_HeroUpMain.Desc_HeroUpMainBinder.BindAll();
        Desc_FreeUpgradePart.Desc_FreeUpgradePartBinder.BindAll();
        Desc_HeroRelay.Desc_HeroRelayBinder.BindAll();
        Desc_InfoView.Desc_InfoViewBinder.BindAll();
        Desc_ShipDash.Desc_ShipDashBinder.BindAll();
        Desc_Ads.Desc_AdsBinder.BindAll();
        Desc_Rank.Desc_RankBinder.BindAll();
        Desc_FacebookInvite.Desc_FacebookInviteBinder.BindAll();
        Desc_CommonDashAndFriend.Desc_CommonDashAndFriendBinder.BindAll();
        Desc_FriendBoss.Desc_FriendBossBinder.BindAll();
        AttackUI.AttackUIBinder.BindAll();
        Desc_FacebookShare.Desc_FacebookShareBinder.BindAll();
        DailyReward.DailyRewardBinder.BindAll();
        Sensitivity.SensitivityBinder.BindAll();
        Desc_UpgradeShipStory.Desc_UpgradeShipStoryBinder.BindAll();
        AreaMapUI.AreaMapUIBinder.BindAll();
        FlightShootUI.FlightShootUIBinder.BindAll();
        
        CacheManager.AddConstPackage("Resource_Base");
        CacheManager.AddConstPackage("Resource_HttpLoading");
        CacheManager.AddConstPackage("Resource_NewIcon");
        CacheManager.AddConstPackage("Resource_NewLabelIcon");
        CacheManager.AddConstPackage("Resource_SplitUI");
        CacheManager.AddConstPackage("Desc_Base");
        CacheManager.AddConstPackage("Desc_SplitUI");

    }
    public GuideNodeLayer GuideLayer{
        get{
            return _guideLayer;
        }
    }
    public void GuideLog(GuideData guideData, string message){
    }
    public void CreateGuideLayerNode(){
        if(!HadGuideLayer()){
			GuideLog(null, "GuideLayer InitGuideLayerNode");
            _guideLayer = UIPackage.CreateObject("Desc_Base", "GuideNodeLayer") as GuideNodeLayer;
            GRoot.inst.AddChild(_guideLayer);
            _guideLayer.sortingOrder = 10000;
            _guideLayer.MakeFullScreen();
        }
        ResetGuideLayer();
    }
    public void RemoveGuideLayerNode(){
		GuideLog(null, "GuideLayer RemoveGuideLayerNode");
        if(HadGuideLayer()){
            GRoot.inst.RemoveChild(_guideLayer, true);
            _guideLayer = null;
        }
    }
    public bool HadGuideLayer(){
        return _guideLayer != null;
    }
    
    public void HideGesture(){
        _guideLayer.GesturesNode.HadEffect = false;
        _guideLayer.GesturesNode.HadGestures = false;
    }
    
    public void SetTouchStatus(GuideNodeLayerTouchStatus status){
		GuideLog(null, "GuideLayer SetTouchStatus " + status);
        _guideLayer.TouchStatus = status;
    }
    public void ResetGuideLayer(){
		if(_guideLayer == null){
			GuideLog(null, "GuideLayer ResetGuideLayer");
			return;
		}
        _guideLayer.ResetGuideLayer();
    }
    
    public void UpdateGuideStatus(){
        DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.UpdateGuideStepStatus();
    }
    
    private void OnSceneUnloadedGuideHandler(UnityEngine.SceneManagement.Scene scene){
        
        var sceneIndex = (SceneManagerName)scene.buildIndex;
        DontTriggerGuide = true;
    }
    
    private void OnSceneLoadedGuideHandler(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode){
        var sceneIndex = (SceneManagerName)scene.buildIndex;
        DontTriggerGuide = false;
        if(sceneIndex == SceneManagerName.Game || sceneIndex == SceneManagerName.Null){
            if(DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.IsGuiding){
                DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.CurrentGuideData.EndGuide();
            }
        }
    }
    ////HttpLoadNode
    
    public UI_HttpLoading HttpLoadNode{
        get{ return _httpLoadNode;}
    }
    
    public void CreatHttpLoadNode(){
		if(_httpLoadNode == null){
			_httpLoadNode = UIPackage.CreateObject("Desc_Base", "HttpLoading") as UI_HttpLoading;
			GRoot.inst.AddChild(_httpLoadNode);
			_httpLoadNode.sortingOrder = 100001;
			_httpLoadNode.MakeFullScreen();
			_httpLoadNode.visible = false;
        }
        
    }
    
    void HttpLoadingHandler(NotificationMessage msg){
		var CallShowMess = ObjectConvert.toBool (msg.UserInfo, false);
		if(CallShowMess){
			_showHttpWindowCount += 1;
		}
		else{
			_showHttpWindowCount -= 1;
		}

		_httpLoadNode.visible = _showHttpWindowCount <= 0 ? false : true;
	}

    public void GetIpInfo() {
        WWWGetJsonTextHelper.LoadJsonText(CommonConfig.GetIPInfoURL, (obj) => {
            var jsonString = ObjectConvert.toString(obj, null);
            GetIpInfoHandler(jsonString);
        });
    }
    private void GetIpInfoHandler(string jsonString) {
        Common.Log("jsonString " + jsonString);

        if(jsonString != null && jsonString != string.Empty) {
            Dictionary<string, object> response = JsonParse.DeserializeObject<Dictionary<string, object>>(jsonString);
            if(response != null){
                Dictionary<string, object> ipInfo = new Dictionary<string, object>();
                String ip = DictionaryConvert.stringValue(response, "ip", "unknown");
                String country = DictionaryConvert.stringValue(response, "country_code", "unknown");
                ipInfo.Add("ip", ip);
                ipInfo.Add("ipcountry", country);
                DataHandler <UserDataHandler, Dictionary<string, object>>.Instance.WebUploadIpInfo(JsonParse.SerializeObject(ipInfo));
            }
        }
    }
    
    void WeixinCallbackSendAuthSuccess(string code){
        DataHandler<WeiXinManager, Dictionary<string, object>>.Instance.SetCode(code);
    }
    
    void WeiXinCheckAccessToken(NotificationMessage msg){
        DataHandler<WeiXinManager, Dictionary<string, object>>.Instance.GetUserInfo();
    }
    int _enterPaintingModeId = 1200;
    public int EnterPaintingModeId{
        get {
            _enterPaintingModeId = _enterPaintingModeId + 2;
            return _enterPaintingModeId;
        }
    }
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static GlobalController Instance {
		get {
            lock(syncRoot) {
                if (_instance == null) {
                    GameObject go = new GameObject("Global");
                    go.hideFlags = HideFlags.HideInHierarchy;
                    go.SetActive(true);
                    DontDestroyOnLoad(go);

                    _instance = go.AddComponent<GlobalController>();
                }
            }

			return _instance;
		}
	}
    static System.Object syncRoot = new System.Object();
    
    bool _pauseStatus = false;
    private int _onPauseTime = 0;
    private int _reloadTime = 60;
    public bool PauseStatus {
        get { return _pauseStatus;}
        set {
            var prePauseStatus = _pauseStatus;
            _pauseStatus = value;
            if(_pauseStatus){
                WillResignActive(null);
            }
            if(prePauseStatus && !_pauseStatus){
                WillEnterForeground(null);
            }
        }
    }
    public float FullScreenSaScale = 1f;
    public void SetFullScreenSaScale(){
        Common.Log("GRoot.inst.width " + GRoot.inst.width);
        Common.Log("GRoot.inst.height " + GRoot.inst.height);
        if(GRoot.inst.width > 2668){
            FullScreenSaScale = (GRoot.inst.width) / 2668;
        }
        else{
            FullScreenSaScale = 1;
        }
    }
    
    private void Init()
    {
		CommonConfig.InitServerUrl ();
        Common.Log(string.Format("Application.version {0}",Application.version));
        CreateAvatarDirectory();
        if(CommonConfig.IsProduction()) {
            DOTween.Init(true, true, LogBehaviour.ErrorsOnly).SetCapacity(3000, 200);
            Debug.logger.logEnabled = true;
            Debug.logger.filterLogType = LogType.Error;
            BestHTTP.HTTPManager.Logger.Level = BestHTTP.Logger.Loglevels.None;
        }
        else {
            DOTween.Init(true, false, LogBehaviour.Verbose).SetCapacity(3000, 200);
            Debug.logger.logEnabled = true;
            BestHTTP.HTTPManager.Logger.Level = BestHTTP.Logger.Loglevels.All;
        }
        DataHandler<LocalizableDataHandler, Dictionary<string, object>>.Instance.ReloadFairyLocalizable();
        FGUISetting();
        var keyArray = new string[]{DataUtils.PlistSpineAnime, DataUtils.PlistBossActivateLocus,DataUtils.PlistBossCommunity, 
        DataUtils.PlistBossOrbit, DataUtils.PlistBoomAnime ,"BulletDeleteAnimate" };
        foreach(var key in keyArray) {
            var data = SingletonData<DataUtils>.Instance.getPlistData(key);
            if(data is List<object>) {
                var list = ObjectConvert.toList(data, null);
                foreach(Dictionary<string, object> dict in list) {
                    var animeName = DictionaryConvert.stringValue(dict, "key");
                    var scale = DictionaryConvert.floatValue(dict, "scale", 0.5f);
                    CacheManager.AddSkeletonDataAsset(animeName, scale);
                }
            }
            else if(data is Dictionary<string, object>) {
                var list = DictionaryConvert.getValuesList(data as Dictionary<string, object>);
                foreach(Dictionary<string, object> dict in list) {
                    var animeName = DictionaryConvert.stringValue(dict, "key");          
                    var scale = DictionaryConvert.floatValue(dict, "scale", 0.5f);
                    CacheManager.AddSkeletonDataAsset(animeName, scale);
                }
            }
        }
#if UNITY_ANDROID
        CommonConfig.Device = "ANDROID";
        using(AndroidJavaClass loc_class = new AndroidJavaClass("java.util.Locale"))
        using(AndroidJavaObject loc_object = loc_class.CallStatic<AndroidJavaObject>("getDefault"))
        {
            string ctycode = loc_object.Call<string>("getISO3Country");
            if(!string.IsNullOrEmpty(ctycode))
            {
                CommonConfig.MobileRegionJson = JsonParse.SerializeObject(new List<string> { ctycode });
            }
            Debug.Log("默认语言代码: " + loc_object.Call<string>("getLanguage"));
            Debug.Log("默认地区代码: " + loc_object.Call<string>("getCountry"));
            Debug.Log("---------------------------------------");
            Debug.Log("默认语言描述: " + loc_object.Call<string>("getDisplayLanguage"));
            Debug.Log("默认地区描述: " + loc_object.Call<string>("getDisplayCountry"));
            Debug.Log("默认语言,地区描述: " + loc_object.Call<string>("getDisplayName"));
            Debug.Log("---------------------------------------");
            Debug.Log("语言环境三字母缩写: " + loc_object.Call<string>("getISO3Language"));
            Debug.Log("国家环境三字母缩写: " + loc_object.Call<string>("getISO3Country"));
            Debug.Log("---------------------------------------");
        }
        using(AndroidJavaClass androidJavaClass = new AndroidJavaClass("java.util.TimeZone"))
        using(AndroidJavaObject timeZone = androidJavaClass.CallStatic<AndroidJavaObject>("getDefault"))
        {
            int timeOffset = timeZone.Call<int>("getRawOffset");
            Debug.Log("current timeOffset = " + timeOffset);
            CommonConfig.TimeZone = timeOffset / (1000 * 60 * 60 );
            string getDisplayName = timeZone.Call<string>("getDisplayName");
            Debug.Log("current getDisplayName " + getDisplayName);
        }
#endif
        Debug.LogFormat("time zone:{0}", CommonConfig.TimeZone);
		Common.Log("mobileRegionJson:" + CommonConfig.MobileRegionJson);
        DataHandler<FacebookManager, Dictionary<string, object>>.Instance.InitOrActivate();
        
        var iapManager = SingletonData<BraleTro.IAPManager>.Instance;
        Debug.Log("iapManager init"+iapManager);
        AdsManager adsManager = SingletonData<AdsManager>.Instance;
        Debug.Log("adsManager init"+adsManager);
        SingletonData<NotificationDataHandler>.Instance.StartInitialize();

    }
    
    void Awake()
    {
        UnityEngine.SceneManagement.SceneManager.sceneUnloaded += OnSceneUnloadedGuideHandler;
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoadedGuideHandler;
        Init();
        Screen.orientation = UnityEngine.ScreenOrientation.LandscapeRight;
        NotificationCenter.Default.Register(WeiXinNotification.WeiXinCheckAccessTokenCompleteNotification, this, msg => WeiXinCheckAccessToken(msg));
        NotificationCenter.Default.Register(WeiXinNotification.WeiXinRefreshTokenCompleteNotification, this, msg => WeiXinCheckAccessToken(msg));
        NotificationCenter.Default.Register(WeiXinNotification.WeiXinGetAccessTokenCompleteNotification, this, msg => WeiXinCheckAccessToken(msg));
	    NotificationCenter.Default.Register(NotificationConfig.HttpLoading, this, msg => HttpLoadingHandler(msg));
    }

    void Start() {

        Screen.sleepTimeout = -1;
        Screen.orientation = UnityEngine.ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;  
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;  
        Screen.autorotateToPortraitUpsideDown = false;

        Application.lowMemory += OnLowMemory;
        InitBuglySDK();
    }
    
    public void SetMultiTouchEnabled(bool multiTouchEnabled){
    }

    private static bool isAdjustSDKStarted = false;
    
    private const string AdjustTokenForiOS = "YOUR_ADJUST_IOS_APP_TOKEN";
    private const string AdjustTokenForAndroid = "YOUR_ADJUST_ANDROID_APP_TOKEN";
    public void InitAdjustSDK() {
        if(isAdjustSDKStarted) return;
        string adjustToken = string.Empty;
        #if UNITY_IOS
            adjustToken = AdjustTokenForiOS;
        #else
            adjustToken = AdjustTokenForAndroid;
        #endif
        com.adjust.sdk.AdjustEnvironment environment = CommonConfig.IsProduction() ? com.adjust.sdk.AdjustEnvironment.Production : com.adjust.sdk.AdjustEnvironment.Sandbox; 
        com.adjust.sdk.AdjustConfig config = new com.adjust.sdk.AdjustConfig(adjustToken, environment, true);
        
        config.setSendInBackground(true);
        config.setLogLevel(com.adjust.sdk.AdjustLogLevel.Verbose);

        com.adjust.sdk.Adjust.start(config);
        
        isAdjustSDKStarted = true;
    }
    private const string BuglyAppIDForiOS = "YOUR_BUGLY_IOS_APP_ID";
    private const string BuglyAppIDForAndroid = "YOUR_BUGLY_ANDROID_APP_ID";
    private void InitBuglySDK(){
        if(CommonConfig.IsProduction()){
             BuglyAgent.ConfigDebugMode(false);
        }
        else{
             BuglyAgent.ConfigDebugMode(true);
        }
        BuglyAgent.ConfigDefault(CommonConfig.GetChannel(), Application.version, null, 0);
    #if UNITY_IOS
        BuglyAgent.InitWithAppId(BuglyAppIDForiOS);
    #else
        BuglyAgent.InitWithAppId(BuglyAppIDForAndroid);
    #endif
        BuglyAgent.EnableExceptionHandler();
        BuglyAgent.PrintLog(LogSeverity.LogInfo, "Init the bugly sdk");
    }
    public static void ArgumentException() {
        try{
            NullArgument(null);
        }
        catch (Exception ex) {
            throw new ArgumentException("ArgumentException," + ex.Message);
        }
    }
    public static void NullArgument(string arg)
    {
        Console.Write("There is null argument exception");
        if (arg == null)
        {
            throw new ArgumentNullException();
        }
    }
    private void OnLowMemory(){
        Debug.Log("OnLowMemory");
        Resources.UnloadUnusedAssets();
    }

    void Update() {
        UpdateGuideStatus();
    }

    void FixedUpdate() {

    }
    public void LoadNewScene(int sceneIndex) {
        StartCoroutine(LoadNewSceneAsync(sceneIndex));
    }
    IEnumerator LoadNewSceneAsync(int sceneIndex) {
        yield return new WaitForSeconds(0.1f);
        Debug.Log("Loading sceneIndex:" + (SceneManagerName)sceneIndex);
        var async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneIndex);
        while (!async.isDone) {
            yield return null;
        }
    }
    public void UnloadUnusedAssets(Action callback) {
        StartCoroutine(UnloadUnusedAssetsAsync(callback));
    }
    IEnumerator UnloadUnusedAssetsAsync(Action callback) {
        Debug.Log("Resources.UnloadUnusedAssets");
        var async = Resources.UnloadUnusedAssets();
        while (!async.isDone) {
            yield return null;
        }
        callback();
    }
    void OnDestroy() {
        UnityEngine.SceneManagement.SceneManager.sceneUnloaded -= OnSceneUnloadedGuideHandler;
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoadedGuideHandler;
        NotificationCenter.Default.RemoveRegister(this);
    }
    
    protected void OnApplicationPause(bool pauseStatus) {

        if(pauseStatus) {
            Common.Log("游戏暂停");
            _onPauseTime = NTPManger.Instance.time;
        }
        else {
            Common.Log("游戏回复");
            if(PauseStatus) {
                int currentTime = NTPManger.Instance.time;
                int timegap = currentTime - _onPauseTime; //返回前台的时候应该去请求一下
                bool requestPhoTime = timegap >= _reloadTime;
                ReloadGame(requestPhoTime);
                var facebookLikeRewardStatus = DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.GetFacebookLikeRewardStatus();
                if(facebookLikeRewardStatus != (int)FacebookLikeRewardStatus.GetReward && facebookLikeRewardStatus != (int)FacebookLikeRewardStatus.Finish) {
                    var hadSaveFacebookLikeStatus = Common.BoolFromUserDefaults("LocalSaveFacebookLikeStatus");
                    if(hadSaveFacebookLikeStatus) {
                        DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebChangeFacebookLikeRewardStatus(true);
                    }
                }
            }
            DataHandler<FacebookManager, Dictionary<string, object>>.Instance.InitOrActivate();
        }
        this.PauseStatus = pauseStatus;
    }
    void WillResignActive(string param) {
    }
    void DidEnterBackground(string param) {
    }
    void WillEnterForeground(string param) {
    }
    public void ReloadGame(bool reload){
        if(reload){
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadLoadingScene();
            return;
        }
        SingletonData<MiviZo.WebSocketManager>.Instance.HeartBeat();
        SingletonData<ServerInterface>.Instance.SyncData();
    }
    void DidBecomeActive(string param) {
        Common.Log("游戏回复");

        DataHandler<FacebookManager, Dictionary<string, object>>.Instance.InitOrActivate();
    }

    public bool IsEduScene() {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == (int)(SceneManagerName.EduMain);
    }
    
    public bool CheckInEduScene() {
        if(GlobalController.Instance.EduMainNode == null) {
           return false;
        }
        return IsEduScene();
    }
    
}
