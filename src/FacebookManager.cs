/*
 * Keeps the Facebook side of the game: the SDK login, the player's profile and friends, friends
 * who can be invited, avatar textures, and app requests that are sent and received. Login and Init
 * end in PromptForLogin and OnLoginComplete, which start the FBGraph queries; the Set methods
 * store the parsed Graph lists. Friends and sent requests are saved under the "friends" and
 * "requests" user-data keys, and OnLoadUserData rebuilds them from there. A sent invite goes
 * AppRequest, AppRequestCallback, SyncRequest, AddRequest and AddRequestHandler. A received invite
 * goes CheckInviteRequests, CompleteRequest, CompleteRequestHandler and then a chain of
 * DeleteAppRequest and DeletedAppRequest calls.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using MiviZo;
using QuavoLin.NotificationCenter;

public class FacebookManager : DataHandler<FacebookManager, Dictionary<string, object>>
{
    /// <summary>
    /// Request type that CheckInviteRequests filters received requests on, and that
    /// AppRequestCallback passes to FailSocialPart when a send fails or is cancelled.
    /// </summary>
    public const string RequestTypeInvite = "invite";
    /// <summary>
    /// Largest number of unsynced friend ids that SyncFriends sends to the server in one call.
    /// </summary>
    public const int SyncFriendLimit = 100;

    public string Username = string.Empty;
    //Public profile
    public string Email = "unknown";
    public string PlayerImgUrl; // 登录时获取到的url

    /// <summary>
    /// IsNeedUploadUserPicture compares this with PlayerImgUrl; SaveUploadUserPictureUrl updates it
    /// and stores it under the "LocalSavePlayerImgUrl" key.
    /// </summary>
    public string LocalSavePlayerImgUrl; //保存到playfab上的照片url checkURL返回的url

    /// <summary>
    /// Keyed by Facebook id. Each entry is mirrored as its Data dictionary under the stored
    /// "friends" key, so the two must be updated together.
    /// </summary>
    public Dictionary<string, FacebookFriendData> _myFriends; //所有好友列表

    /// <summary>
    /// Kept only in memory and emptied on every successful login. Entries are looked up by Token,
    /// and their Invited flag hides them from the invite lists.
    /// </summary>
    public List<FacebookInvitableFriendData> _invitableFriends; //可邀请的朋友列表

    //头像贴图数据
    private Dictionary<string, Texture> _avatarTextures;

    /// <summary>
    /// Requests this player sent, keyed by RequestId and mirrored under the stored "requests" key;
    /// Synced marks the ones the server has accepted.
    /// </summary>
    public Dictionary<string, FacebookRequestData> _requestDatas;

    /// <summary>
    /// Requests received in the last SetAppRequests call. They are not saved, and they are keyed by
    /// the part of the Graph id before the first underscore.
    /// </summary>
    public Dictionary<string, FacebookRequestData> _receiveDatas;

    /// <summary>
    /// Not null while an FB.AppRequest dialog is open; AppRequest ignores new calls until the
    /// callback clears it.
    /// </summary>
    private FacebookRequestData _requestingData;

    /// <summary>
    /// Received request whose Graph deletion has been started. While it is set, DeleteAppRequest
    /// starts no other deletion, until DeletedAppRequest clears it.
    /// </summary>
    private FacebookRequestData _deletingData;

    /// <summary>
    /// The collections and _tableName are set up before ReloadUserData, so OnLoadUserData has
    /// collections to clear and fill.
    /// </summary>
    public FacebookManager()
    {
        _myFriends = new Dictionary<string, FacebookFriendData>();
        _invitableFriends = new List<FacebookInvitableFriendData>();
        _avatarTextures = new Dictionary<string, Texture>();

        _requestDatas = new Dictionary<string, FacebookRequestData>();
        _receiveDatas = new Dictionary<string, FacebookRequestData>();
        _tableName = "facebook";
        ReloadUserData();
    }

    /// <summary>
    /// Read permissions asked for by LogInWithReadPermissions when no login exists yet.
    /// </summary>
    private static readonly List<string> readPermissions = new List<string>() { "public_profile", "email", "user_friends" };
    private static readonly List<string> publishPermissions = new List<string>() { "publish_actions" };

    public static bool IsLoggedIn
    {
        get
        {
            return FB.IsLoggedIn;
        }
    }

    public static bool IsInitialized
    {
        get
        {
            return FB.IsInitialized;
        }
    }

    public static bool HavePublishActions
    {
        get
        {
            // The && stops the access token being read when the SDK is not logged in.
            return FB.IsLoggedIn && AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions") ? true : false;
        }
    }

    /// <summary>
    /// Replaces all stored Facebook data with an empty dictionary, saves it and reloads. After
    /// that, GetFriends and GetRequests create empty sections again.
    /// </summary>
    public void ClearFacebookUserData()
    {
        _userData = new Dictionary<string, object>();
        SaveUserData();
        ReloadUserData();
    }
    //载入数据
    protected override void OnLoadUserData()
    {
        // Clearing first lets a reload run again without Add failing on keys already present.
        // Entries inside one stored section must still have distinct ids.
        _myFriends.Clear();
        _requestDatas.Clear();

        Dictionary<string, object> friends = GetFriends();
        foreach (KeyValuePair<string, object> keyValuePair in friends)
        {
            Dictionary<string, object> friendData =
                ObjectConvert.toDictionary(keyValuePair.Value);
            FacebookFriendData vo = new FacebookFriendData();
            vo.Reload(friendData);
            _myFriends.Add(vo.Id, vo);
        }

        Dictionary<string, object> requests = GetRequests();
        foreach (KeyValuePair<string, object> keyValuePair in requests)
        {
            Dictionary<string, object> requestData =
                ObjectConvert.toDictionary(keyValuePair.Value);
            FacebookRequestData vo = new FacebookRequestData();
            vo.Reload(requestData);
            _requestDatas.Add(vo.RequestId, vo);
        }

        LocalSavePlayerImgUrl = GetUserDataString("LocalSavePlayerImgUrl");
        Common.Log("Facebook OnLoadUserData friendlists " + JsonParse.SerializeObject(friends));
    }

    //获取所有好友
    private Dictionary<string, object> GetFriends()
    {
        // Returns the "friends" section. If it is missing, it creates an empty one and stores it
        // first, so callers can always add entries and write it back.
        Dictionary<string, object> friends =
            DictionaryConvert.dictionaryValue<string, object>(_userData, "friends");
        if (friends == null)
        {
            friends = new Dictionary<string, object>();
            SetUserData("friends", friends);
        }

        return friends;
    }

    private Dictionary<string, object> GetRequests()
    {
        Dictionary<string, object> requests =
            DictionaryConvert.dictionaryValue<string, object>(_userData, "requests");
        if (requests == null)
        {
            requests = new Dictionary<string, object>();
            SetUserData("requests", requests);
        }

        return requests;
    }

    #region 登陆接口

    //初始化
    public void InitOrActivate()
    {
        // Only initializes and activates the app; it never asks for a login.
        if (IsInitialized)
        {
            // 如果已经初始化 激活app
            FB.ActivateApp();
        }
        else
        {
            // 去初始化
            FB.Init(() => {
                FB.ActivateApp();
            }, OnHideUnity);
        }
    }

    //退出
    public void Logout()
    {
        FB.LogOut();
    }

    //登陆
    public void Login()
    {
        // If the SDK is not ready, it initializes first and OnInitComplete continues to
        // PromptForLogin. Otherwise it prompts straight away.
        if (!IsInitialized)
        {
            FB.Init(OnInitComplete, OnHideUnity);
        }
        else
        {
            PromptForLogin();
        }
    }

    //初始化完成
    #region Callback Handling
    void OnInitComplete()
    {
        FB.ActivateApp();
        //持续性登录，如果之前已经授权登录过 便会直接登录 
        PromptForLogin();
    }

    /// <summary>
    /// Only logs the visibility change; the game does not pause or resume here.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        Common.Log(string.Format("Success Response: OnHideUnity Called {0}\n", isGameShown));
        Common.Log("Is game shown: " + isGameShown);
    }
    #endregion

    private void PromptForLogin()
    {
        //如果 FB已经登录 就跳过
        if (IsLoggedIn)
        {
            Common.Log("Facebook 已经登录了，处理登录");
            // Passing null works because OnLoginComplete decides by IsLoggedIn and never reads the
            // result.
            OnLoginComplete(null);
        }
        else
        {
            // 弹出登录授权
            Common.Log("申请授权登录");
            FB.LogInWithReadPermissions(readPermissions, OnLoginComplete);
        }
    }

    private void PromptForPublish()
    {
    }

    /// <summary>
    /// Success is judged only by IsLoggedIn, so a cancelled or failed dialog takes the failure
    /// branch. That branch also reports a null login to UserDataHandler.
    /// </summary>
    private void OnLoginComplete(ILoginResult result)
    {
        //授权完成之后（在oncomplete里） 获取不同的数据 
        //如果是在登陆时获取 上一次 授权直接到这一步 比如说一次授权 三天都有效 就不需要再次弹出验证窗口 可以直接到这一步
        if (IsLoggedIn)
        {
            Common.Log("登录成功 获取用户信息");
            // Cleared before the new query because SetInvitableFriends only appends tokens it has
            // not seen, so stale entries would otherwise stay.
            _invitableFriends.Clear();
            FBGraph.GetPlayerInfo();
            FBGraph.GetFriends();
            FBGraph.GetInvitableFriends();
            FBGraph.GetAppRequests();

            NotificationCenter.Default.Post("LoginSuccess", null, null, false);
        }
        else
        {
            Common.Log("登录失败");
            NotificationCenter.Default.Post("LoginFailed", null, null, false);
            UserDataHandler.Instance.FacebookLogin(null);
        }
    }

    /// <summary>
    /// A null profile is reported to UserDataHandler the same way as a failed login.
    /// </summary>
    public void SetPlayerInfo(Dictionary<string, object> userData)
    {
        if (userData != null)
        {
            Username = DictionaryConvert.stringValue(userData, "name");
            Email = DictionaryConvert.stringValue(userData, "email");
            PlayerImgUrl = GraphUtil.DeserializePictureURL(userData);
            UserDataHandler.Instance.FacebookLogin(userData);
        }
        else
        {
            UserDataHandler.Instance.FacebookLogin(null);
        }
    }

    //设置用户头像
    public void GetUserPicture(string platformKey, string platformId)
    {
        // Loads the avatar from PlayerImgUrl for the given platform key and id. Success is
        // reported only when the result's "texture" entry is a Texture2D.
        UserAvatarData userAvatarData = UserAvatarDataHander.Instance.LoadPlatformAvatarTexture(platformKey,
            platformId, PlayerImgUrl);
        userAvatarData.AutoDelete = true;
        userAvatarData.DoLoadAvatarTexture((Dictionary<string, object> results) =>
        {
            Texture2D texture = DictionaryConvert.objectValue(results, "texture") as Texture2D;

            UserAvatarDataHander.Instance.PlatformGetUserPicture(texture != null);
        });
    }

    #endregion

    #region Friends

    /// <summary>
    /// Adds only ids that are not known yet. Known friends keep their data and their Synced flag.
    /// For example, with A and B stored and A and C received, only C is added and the section is
    /// written back.
    /// </summary>
    public void SetFriends(List<object> datas)
    {
        Dictionary<string, object> friends = GetFriends();
        bool changed = false;
        for (int i = 0; i < datas.Count; i++)
        {
            Dictionary<string, object> cardData = ListConvert.dictionaryValue(datas, i);
            string id = DictionaryConvert.stringValue(cardData, "id");
            FacebookFriendData friendData = GetFriendData(id);

            if (friendData == null)
            {
                friendData = new FacebookFriendData();
                friendData.Reload(cardData);
                _myFriends.Add(friendData.Id, friendData);
                friends[friendData.Id] = friendData.Data;

                changed = true;
            }
        }

        if (changed)
            SetUserData("friends", friends);
    }

    //获取可邀请的朋友列表
    public List<FacebookInvitableFriendData> GetInvitableFriends(int limit)
    {
        // Keeps friends not yet invited, in list order, and cuts to the first limit. With 5
        // uninvited and a limit of 3 it returns 3; with a limit of 10 it returns all 5. The limit
        // must not be negative.
        List<FacebookInvitableFriendData> uninvitedFriends = _invitableFriends.FindAll((FacebookInvitableFriendData x) =>
        {
            return !x.Invited;
        });

        if (limit >= uninvitedFriends.Count)
            return uninvitedFriends;
        else
            return uninvitedFriends.GetRange(0, limit);
    }

    //获取可邀请的朋友搜索结果
    public List<FacebookInvitableFriendData> GetSearchResultOfInvitableFriends(string searchPattern, int limit)
    {
        List<FacebookInvitableFriendData> matchingFriends = _invitableFriends.FindAll((FacebookInvitableFriendData x) =>
        {
            // The prefix match is case-sensitive. An empty pattern matches every friend not yet
            // invited.
            return x.Name.StartsWith(searchPattern) && !x.Invited;
        });

        if (limit >= matchingFriends.Count)
            return matchingFriends;
        else
            return matchingFriends.GetRange(0, limit);
    }
    //获取用户invite data
    public FacebookInvitableFriendData GetInvitableFriendData(string token)
    {
        // Returns the first entry whose Token matches, or null.
        FacebookInvitableFriendData data = _invitableFriends.Find((FacebookInvitableFriendData x) => { return x.Token == token; });
        return data;
    }

    public Texture GetInvitableFriendAvatar(string token)
    {
        // Returns the texture cached under this key, or null if there is none.
        return DictionaryConvert.objectValue(_avatarTextures, token, null);
    }

    /// <summary>
    /// The incoming "id" is matched against the Token of existing entries. Only new tokens are
    /// added, so Invited flags already set are kept.
    /// </summary>
    public void SetInvitableFriends(List<object> datas)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            Dictionary<string, object> cardData = ListConvert.dictionaryValue(datas, i);
            FacebookInvitableFriendData friendData = GetInvitableFriendData(DictionaryConvert.stringValue(cardData, "id"));

            if (friendData == null)
            {
                friendData = new FacebookInvitableFriendData();
                friendData.Reload(cardData);
                _invitableFriends.Add(friendData);
            }
        }
    }

    /// <summary>
    /// A cached texture is passed to the callback at once. After a download, the texture is cached
    /// under its URL and then passed on. A null download is not cached and the callback is never
    /// called, so a later call tries again.
    /// </summary>
    public void LoadAvatarFromURL(string url, GetUserAvatarResult result)
    {
        Texture texture;
        if (_avatarTextures.TryGetValue(url, out texture))
        {
            result(texture);
        }
        else
        {
            GraphUtil.LoadImgFromURL(url, (Texture loadedTexture) =>
            {
                if (loadedTexture == null)
                {
                    return;
                }
                _avatarTextures[url] = loadedTexture;
                result(loadedTexture);
            });
        }
    }
    #endregion

    #region fb picture upload to playfab

    //返回是否要上传头像
    public bool IsNeedUploadUserPicture()
    {
        // No login picture means nothing to upload. A URL never saved, or one that differs from
        // the login URL, means an upload is needed. For example, saved "a" against current "b"
        // returns true.
        if (PlayerImgUrl == null)
        {
            return false;
        }

        if (LocalSavePlayerImgUrl == null)
        {
            return true;
        }

        if (!LocalSavePlayerImgUrl.Equals(PlayerImgUrl))
        {
            return true;
        }

        return false;
    }

    //保存下载的头像url 到本地
    public void SaveUploadUserPictureUrl()
    {
        // Records the current login picture URL as the saved one, so IsNeedUploadUserPicture
        // returns false until the URL changes.
        if (PlayerImgUrl == null)
        {
            return;
        }
        LocalSavePlayerImgUrl = PlayerImgUrl;
        SetUserData("LocalSavePlayerImgUrl", LocalSavePlayerImgUrl);
    }

    #endregion

    #region Requests

    /// <summary>
    /// Replaces all received requests with this list. The part before the first '_' becomes
    /// RequestId, so "123_456" is stored as "123"; DeleteAppRequest later joins it with ToId again.
    /// </summary>
    public void SetAppRequests(List<object> datas)
    {
        _receiveDatas.Clear();
        foreach (object rawRequest in datas)
        {
            Dictionary<string, object> request = ObjectConvert.toDictionary(rawRequest);
            Common.Log("SetAppRequests data " + JsonParse.SerializeObject(request));
            FacebookRequestData vo = new FacebookRequestData();

            vo.RequestId = DictionaryConvert.stringValue(request, "id").Split('_')[0];
            vo.FromId =
                DictionaryConvert.stringValue(DictionaryConvert.dictionaryValue(request, "from"), "id");
            vo.ToId =
                DictionaryConvert.stringValue(DictionaryConvert.dictionaryValue(request, "to"), "id");

            // The four digits after '+' are read by the ffff fraction field, so a "+0000" suffix
            // parses as zero fraction and not as a time zone. Text in any other shape throws
            // FormatException.
            System.DateTime timestamp = System.DateTime.ParseExact(
                DictionaryConvert.stringValue(request, "created_time"),
                "yyyy-MM-ddTHH:mm:ss+ffff",
                System.Globalization.CultureInfo.InvariantCulture);

            string cts = CommonSingleton.DateTimeToGreenwichTimestamp(timestamp, NTPManger.Instance.UnixDateTime);
            // The converted timestamp comes back as a string, is parsed as a double and then made
            // an int, with 0 as the fallback.
            vo.RequestTime = ObjectConvert.toInt(double.Parse(cts), 0);

            string dataString = DictionaryConvert.stringValue(request, "data");
            Common.Log("dataString " + dataString);
            // A request with no data payload has no type. It is marked Completed, so
            // GetReceiveRequests skips it, but GetCompletedRequest picks it up for deletion.
            if (string.IsNullOrEmpty(dataString))
            {
                vo.RequestType = null;
                vo.Completed = true;
            }
            else
            {
                Dictionary<string, object> dataDict =
                    JsonParse.DeserializeObject<Dictionary<string, object>>(dataString);
                vo.RequestType = DictionaryConvert.stringValue(dataDict, "requestType");
            }

            // Add throws if two Graph ids in one list share the same part before the underscore.
            _receiveDatas.Add(vo.RequestId, vo);
            Debug.LogFormat("receive request with id:{0}", vo.RequestId);
        }
    }

    // 获取接受的的邀请列表 过滤掉非指定类型的
    public List<FacebookRequestData> GetReceiveRequests(string requestType)
    {
        // Keeps requests that have a type, match the given type and are not yet completed.
        List<FacebookRequestData> requests = new List<FacebookRequestData>();
        foreach (KeyValuePair<string, FacebookRequestData> keyValuePair in _receiveDatas)
        {
            FacebookRequestData vo = keyValuePair.Value;
            if (string.IsNullOrEmpty(vo.RequestType))
            {
                continue;
            }
            if (!vo.RequestType.Equals(requestType))
            {
                continue;
            }
            if (vo.Completed)
            {
                continue;
            }
            requests.Add(vo);
        }
        return requests;
    }

    //检查邀请 登录 或者 connect成功的时候检查
    public void CheckRequests()
    {
        CheckInviteRequests();
    }

    /**
     * 检查邀请
     * ①.请求的列表的个数 暂时只处理个数为1的
     * ②.列表里的类型 暂时只处理指定类型里的内容
     * ③.是否绑定了 facebook
     */

    public void CheckInviteRequests()
    {
        // Does nothing unless the Facebook account is bound. It takes the first pending invite,
        // gathers every pending invite from the same sender, and completes them in one server
        // call.
        bool bind = UserDataHandler.Instance.CheckFacebookBindSocial();
        if (!bind)
        {
            Common.Log("没有绑定");
            return;
        }

        List<FacebookRequestData> requests =
            GetReceiveRequests(FacebookManager.RequestTypeInvite);
        if (requests.Count == 0)
        {
            Common.Log("没有请求");
            return;
        }

        //只有一个 invite
        FacebookRequestData request = ListConvert.objectValue<FacebookRequestData>(requests, 0);
        //检查 request id
        List<string> requestIds = new List<string>();
        for (int i = 0; i < requests.Count; i++)
        {
            FacebookRequestData subRequestData = ListConvert.objectValue<FacebookRequestData>(requests, i);
            if (!subRequestData.FromId.Equals(request.FromId))
            {
                continue;
            }
            if (subRequestData.Completed)
            {
                continue;
            }
            requestIds.Add(subRequestData.RequestId);
        }
        Common.Log("请求ids " + JsonParse.SerializeObject(requestIds));
        // The ids are joined into one string, which CompleteRequestHandler splits on commas. The
        // first request's recipient and type stand for the whole group.
        CompleteRequest(requestIds.ToCommaSeparateList(), request.FromId, request.ToId, request.RequestType);
    }

    public void CompleteRequest(string requestId, string fromId, string toId, string requestType)
    {
        // Runs in the background: no activity indicator and no error popup.
        WebSocketRequest webRequest = new WebSocketRequest("friend", "completeRequest", CompleteRequestHandler);
        webRequest.IndicatorType = ActivityIndicatorType.None;
        webRequest.PopupType = ErrorPopupType.None;
        webRequest.SetParams("platform", "facebook");
        webRequest.SetParams("requestId", requestId);
        webRequest.SetParams("requestType", requestType);
        webRequest.SetParams("fromId", fromId);
        webRequest.SetParams("toId", toId);
        webRequest.RequestStart();
    }

    private void CompleteRequestHandler(HTTPRequest request, HTTPMessage response)
    {
        // A user-not-found error counts as handled, so those requests are completed too. Any other
        // error leaves them pending for a later CheckRequests.
        if (response.ErrorCode != ServerErrorCode.NoError && response.ErrorCode != ServerErrorCode.GAME_ERR_USER_NOT_FOUND)
        {
            return;
        }
        string requestIds = DictionaryConvert.stringValue(request.Params, "requestId");
        string[] ids = requestIds.Split(',');
        for (int i = 0; i < ids.Length; i++)
        {
            string requestId = ids[i];
            // Each returned id must still be in _receiveDatas; the indexer throws if
            // SetAppRequests has replaced the dictionary meanwhile.
            FacebookRequestData requestData = _receiveDatas[requestId];
            requestData.Completed = true;
        }
        // The group just completed is no longer pending, so CheckRequests moves on to the next
        // sender. DeleteAppRequest then starts removing completed requests from Facebook.
        CheckRequests();
        DeleteAppRequest();
    }

    public FacebookRequestData GetCompletedRequest()
    {
        // Returns the first completed received request in enumeration order, or null.
        FacebookRequestData requestData = null;
        foreach (KeyValuePair<string, FacebookRequestData> keyValuePair in _receiveDatas)
        {
            FacebookRequestData vo = keyValuePair.Value;
            if (vo.Completed)
            {
                requestData = vo;
                break;
            }
        }

        return requestData;
    }

    public void DeleteAppRequest()
    {
        // Only one deletion runs at a time; a call made while one is running returns at once.
        if (_deletingData != null)
        {
            return;
        }

        _deletingData = GetCompletedRequest();
        if (_deletingData == null)
        {
            return;
        }
        // Builds the full Graph id again from the stored parts, so RequestId "123" with ToId "456"
        // becomes "123_456".
        string requestId = string.Format("{0}_{1}", _deletingData.RequestId, _deletingData.ToId);
        FBGraph.DeleteAppRequest(requestId);
    }

    /// <summary>
    /// Drops the request that was just deleted and starts the next one. The chain stops when
    /// GetCompletedRequest finds nothing more.
    /// </summary>
    public void DeletedAppRequest()
    {
        if (_deletingData != null)
        {
            _receiveDatas.Remove(_deletingData.RequestId);
            _deletingData = null;
        }
        DeleteAppRequest();
    }

    #endregion

    #region sync

    public FacebookFriendData GetFriendData(string facebookId)
    {
        // Returns null for an unknown id.
        return DictionaryConvert.objectValue<string, FacebookFriendData>(_myFriends, facebookId, null);
    }

    /// <summary>
    /// Collects friends not yet confirmed by the server, in dictionary order, and cuts the list to
    /// the limit.
    /// </summary>
    public List<string> GetUnSyncFriends(int limit)
    {
        List<string> unSyncIds = new List<string>();

        foreach (KeyValuePair<string, FacebookFriendData> keyValuePair in _myFriends)
        {
            FacebookFriendData vo = keyValuePair.Value;
            if (vo.Synced)
            {
                continue;
            }

            unSyncIds.Add(vo.Id);
        }

        if (limit >= unSyncIds.Count)
            return unSyncIds;
        else
            return unSyncIds.GetRange(0, limit);
    }

    /// <summary>
    /// Sends up to SyncFriendLimit ids as a JSON array. Before login finishes, the JSON is kept in
    /// FacebookFriendsJson. After login, it is sent only when the stored facebookId equals
    /// PlatformId; otherwise nothing is sent or kept.
    /// </summary>
    public void SyncFriends()
    {
        List<string> unSyncIds = GetUnSyncFriends(SyncFriendLimit);
        if (unSyncIds.Count > 0)
        {
            string friends = JsonParse.SerializeObject(unSyncIds);
            //判断是否绑定ok
            if (UserDataHandler.Instance.FinishLogin)
            {
                //去检查是否绑定
                string facebookId = UserDataHandler.Instance.GetUserDataString("facebookId");
                //绑定后并且确定是最新数据
                if (facebookId != null && facebookId.Equals(UserDataHandler.Instance.PlatformId))
                {
                    UserDataHandler.Instance.WebFindMyFriends(friends, "facebook");
                }
            }
            else
            {
                //登录之后再检查
                UserDataHandler.Instance.FacebookFriendsJson = friends;
            }
        }
    }

    //同步好友请求
    public void SyncFriendsHandler(string friendList)
    {
        // Every id in the list must be a known friend; an unknown id gives a null entry and
        // setting Synced on it throws. Each confirmed friend is written back to the "friends"
        // section.
        Common.Log("SyncFriendsHandler friendlist " + friendList);
        Dictionary<string, object> friends = GetFriends();
        List<object> friendIds = JsonParse.DeserializeObject<List<object>>(friendList);
        for (int i = 0; i < friendIds.Count; i++)
        {
            string id = ObjectConvert.toString(friendIds[i]);
            FacebookFriendData vo = GetFriendData(id);
            Common.Log("SyncFriendsHandler friendData " + vo);
            vo.Synced = true;
            friends[vo.Id] = vo.Data;
        }

        SetUserData("friends", friends);
    }

    public void AppRequest(string title, string message, List<string> toList, List<string> excludeIds, string requestType)
    {
        // Only one request dialog may be open; later calls are dropped until AppRequestCallback
        // clears _requestingData.
        if (_requestingData != null)
        {
            return;
        }
        _requestingData = new FacebookRequestData();
        _requestingData.FromId = UserDataHandler.Instance.PlatformId;
        _requestingData.RequestType = requestType;
        _requestingData.toTokens = toList;
        // The type goes into the request's data payload as {"requestType": type}, which
        // SetAppRequests reads back on the receiving side.
        Dictionary<string, object> data = new Dictionary<string, object> { { "requestType", requestType } };
        string dataString = JsonParse.SerializeObject(data);
        FB.AppRequest(
            message,
            toList,
            null,
            excludeIds,
            null,
            dataString,
            title,
            AppRequestCallback
        );
    }

    void AppRequestCallback(IAppRequestResult result)
    {
        Debug.Log("AppRequestCallback");
        // An error resets the pending request, fails the social part and posts a result with no
        // request data. Unlike the other paths, it returns before RemoveSocialPart.
        if (result.Error != null)
        {
            Debug.LogWarning(result.Error);
            _requestingData = null;
            SpaceShipDataHandler.Instance.FailSocialPart(RequestTypeInvite);
            NotificationCenter.Default.Post("AppRequestResult", null, null, false);
            return;
        }

        Debug.Log(result.RawResult);
        object obj;

        if (result.ResultDictionary.TryGetValue("cancelled", out obj))
        {
            Debug.Log("Request cancelled");
            _requestingData = null;
            SpaceShipDataHandler.Instance.FailSocialPart(RequestTypeInvite);
            NotificationCenter.Default.Post("AppRequestResult", null, null, false);
        }
        else if (result.ResultDictionary.TryGetValue("request", out obj))
        {
            Debug.Log("Request sent");
            // A "request" result without a RequestID records nothing, though the pending request
            // is still cleared.
            if (result.RequestID != null)
            {
                FacebookRequestData requestData = _requestingData;
                requestData.RequestTime = NTPManger.Instance.time;
                requestData.RequestId = result.RequestID;
                // The recipients are joined into one ToId string. Add throws if this RequestID is
                // already recorded.
                requestData.ToId = result.To.ToCommaSeparateList();
                _requestDatas.Add(requestData.RequestId, requestData);

                // Marks every invited token as Invited, so the invite lists stop offering those
                // friends.
                foreach (string token in requestData.toTokens)
                {
                    FacebookInvitableFriendData invitableFriendData = GetInvitableFriendData(token);
                    if (invitableFriendData != null)
                    {
                        invitableFriendData.Invited = true;
                    }
                }

                Dictionary<string, object> requests = GetRequests();
                requests[requestData.RequestId] = requestData.Data;
                SaveUserData();

                NotificationCenter.Default.Post("AppRequestResult", null, requestData, false);
                // Starts the server sync of the first unsynced sent request, which may be an older
                // one left from a failed sync.
                SyncRequest();
            }
            _requestingData = null;
        }

        SpaceShipDataHandler.Instance.RemoveSocialPart();
    }

    /// <summary>
    /// Returns the first sent request not yet accepted by the server, or null.
    /// </summary>
    public FacebookRequestData GetUnSyncRequestData()
    {
        FacebookRequestData requestData = null;
        foreach (KeyValuePair<string, FacebookRequestData> keyValuePair in _requestDatas)
        {
            FacebookRequestData vo = keyValuePair.Value;
            if (!vo.Synced)
            {
                requestData = vo;
                break;
            }
        }

        return requestData;
    }

    private FacebookRequestData GetRequestData(string requestId)
    {
        FacebookRequestData requestData = DictionaryConvert.objectValue<string, FacebookRequestData>(_requestDatas, requestId, null);
        return requestData;
    }

    //添加请求
    private void SyncRequest()
    {
        FacebookRequestData requestData = GetUnSyncRequestData();
        if (requestData == null)
        {
            return;
        }
        AddRequest(requestData);
    }

    private void AddRequest(FacebookRequestData requestData)
    {
        // The current social part id, when there is one, is sent with the request.
        SpaceShipPartData partData = SpaceShipDataHandler.Instance.SocialPartData;
        WebSocketRequest webRequest = new WebSocketRequest("friend", "addRequest", AddRequestHandler);
        webRequest.IndicatorType = ActivityIndicatorType.None;
        webRequest.SetParams("platform", "facebook");
        webRequest.SetParams("requestId", requestData.RequestId);
        webRequest.SetParams("requestType", requestData.RequestType);
        webRequest.SetParams("fromId", requestData.FromId);
        webRequest.SetParams("toId", requestData.ToId);
        webRequest.SetParams("addRequestTime", requestData.RequestTime);
        if (partData != null)
        {
            webRequest.SetParams("partId", partData.PartId);
        }
        webRequest.RequestStart();
    }

    /// <summary>
    /// On success it marks the request synced in memory and in the stored "requests" section,
    /// saves, applies any changeObject, then syncs the next one. An error stops the chain until
    /// SyncRequest runs again.
    /// </summary>
    private void AddRequestHandler(HTTPRequest request, HTTPMessage response)
    {
        if (response.ErrorCode == ServerErrorCode.NoError)
        {
            string requestId = DictionaryConvert.stringValue(request.Params, "requestId");
            FacebookRequestData requestData = GetRequestData(requestId);
            requestData.Synced = true;
            Dictionary<string, object> requests = GetRequests();
            Dictionary<string, object> requestTemp =
                DictionaryConvert.dictionaryValue(requests, requestId);
            // Only the stored flag is changed here; the other saved fields stay as
            // AppRequestCallback wrote them.
            requestTemp["synced"] = true;
            SaveUserData();

            Dictionary<string, object> data = ObjectConvert.toDictionary(response.Data);
            Dictionary<string, object> changeObject =
                DictionaryConvert.dictionaryValue(data, "changeObject");
            if (changeObject != null)
            {
                ObjectDataHandler.Instance.SetObjects(changeObject);
            }

            SyncRequest();
        }
    }

    /// <summary>
    /// Fetches the configured check URL and only logs the response text.
    /// </summary>
    public void CheckFBLink()
    {
        string url = CommonConfig.FacebookCheckURL;
        WWWGetJsonTextHelper.LoadJsonText(url, (obj) =>
        {
            string responseText = ObjectConvert.toString(obj);
            Common.Log(responseText);
        }
        );
    }
    #endregion
}

/// <summary>
/// Holds one app request. Data and Reload convert it to and from the dictionary kept in user data.
/// Completed and toTokens are not part of that dictionary, so they are never saved or restored.
/// </summary>
public class FacebookRequestData
{
    private string _requestId;
    private string _fromId;
    private string _requestType;
    private int _requestTime;
    private string _toId;
    private bool _synced;
    private bool _completed;
    /// <summary>
    /// Tokens the request was sent to; AppRequestCallback uses them to mark invitable friends as
    /// invited.
    /// </summary>
    public List<string> toTokens;

    public FacebookRequestData()
    {

    }

    public string RequestId
    {
        get
        {
            return _requestId;
        }
        set
        {
            _requestId = value;
        }
    }

    public string FromId
    {
        get
        {
            return _fromId;
        }
        set
        {
            _fromId = value;
        }
    }

    public string RequestType
    {
        get
        {
            return _requestType;
        }
        set
        {
            _requestType = value;
        }
    }

    public int RequestTime
    {
        get
        {
            return _requestTime;
        }
        set
        {
            _requestTime = value;
        }
    }

    public string ToId
    {
        get
        {
            return _toId;
        }
        set
        {
            _toId = value;
        }
    }

    public bool Synced
    {
        get
        {
            return _synced;
        }
        set
        {
            _synced = value;
        }
    }

    public bool Completed
    {
        get
        {
            return _completed;
        }
        set
        {
            _completed = value;
        }
    }

    /// <summary>
    /// Builds a new dictionary on each call. Null strings are left out, while requestTime and
    /// synced are always written.
    /// </summary>
    public Dictionary<string, object> Data
    {
        get
        {
            Dictionary<string, object> data = new Dictionary<string, object>();

            if (_requestId != null)
                data["requestId"] = _requestId;

            if (_requestType != null)
                data["requestType"] = _requestType;

            data["requestTime"] = _requestTime;

            if (_fromId != null)
                data["fromId"] = _fromId;

            if (_toId != null)
                data["toId"] = _toId;

            data["synced"] = _synced;

            return data;
        }
    }

    /// <summary>
    /// Reads the same keys that Data writes. Missing keys get DictionaryConvert's defaults, and
    /// Completed and toTokens are left unchanged.
    /// </summary>
    public void Reload(Dictionary<string, object> data)
    {
        _requestId = DictionaryConvert.stringValue(data, "requestId");
        _requestType = DictionaryConvert.stringValue(data, "requestType");
        _requestTime = DictionaryConvert.intValue(data, "requestTime");
        _fromId = DictionaryConvert.stringValue(data, "fromId");
        _toId = DictionaryConvert.stringValue(data, "toId");
        _synced = DictionaryConvert.boolValue(data, "synced");
    }
}
