/*
 * Drives a timer-based sequence that switches the logged-in user's avatar to the picture from
 * their linked platform account, and serves avatar, frame and national flag entries from the
 * userHead.json config. Setting UpdateUserAvatar to true starts a repeating timer, and each tick
 * of UpdateUserAvatarStatus evaluates the current check step and moves Step forward. Entering a Do
 * step in the Step setter starts a download, upload or server update, and its completion callback
 * advances the sequence through CheckComplete. Failures and HanderCompleteStep set
 * UpdateUserAvatar to false, which removes the timer and resets Step to None. UserAvatarData
 * objects made by the Add methods stay in _userAvatarDatas until a Remove method or CleanCacheData
 * releases them.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using System;
public class UserAvatarDataHander : DataHandler<UserAvatarDataHander, Dictionary<string, object>>
{
    /// <summary>
    /// Avatar id that CheckCanUpdateAvatarStep compares against, and on which
    /// LoadUserAvatarTexture(GLoader, ...) loads the user's own picture instead of a headList
    /// entry.
    /// </summary>
    public const string PlatformAvatarId = "0";
    /// <summary>
    /// Backing field for UpdateUserAvatar; true while the sequence runs.
    /// </summary>
    private bool _updateUserAvatar;
    private UpdateUserAvatarStep _step;
    /// <summary>
    /// Number of entries into the load steps, compared against _retryCount.
    /// </summary>
    private int _currentCount;
    /// <summary>
    /// Upper bound on load attempts before the sequence finishes without a texture.
    /// </summary>
    private int _retryCount = 3;
    /// <summary>
    /// UserAvatarData objects handed out by the Add methods, kept so the Remove methods or
    /// CleanCacheData can release them.
    /// </summary>
    private List<UserAvatarData> _userAvatarDatas;
    public UserAvatarDataHander()
    {
        // Config path read by LoadConfig; GetHeadList and the other list getters read the loaded
        // _config.
        _configRelativeURL = "userHead.json";
        this.UpdateUserAvatar = false;
        this.Step = UpdateUserAvatarStep.None;
        this.LoadConfig();
        _userAvatarDatas = new List<UserAvatarData>();
    }


    #region 属性

    public bool UpdateUserAvatar
    {
        get { return _updateUserAvatar; }
        set
        {
            // Setting the same value is ignored, so the timer is never added twice and a running
            // sequence is not restarted.
            if (this._updateUserAvatar == value)
            {
                return;
            }
            this._updateUserAvatar = value;
            if (this._updateUserAvatar)
            {
                // FairyGUI timer with a 1-second interval; repeat -1 keeps it running until
                // removed, and each tick re-evaluates the check steps.
                Timers.inst.Add(1, -1, UpdateUserAvatarStatus);
                this.Step = UpdateUserAvatarStep.CheckPlatformUserPictureStep;
                // Runs the first check at once instead of waiting for the first tick.
                this.UpdateUserAvatarStatus();
            }
            else
            {
                // With the step back at None, later completion callbacks no longer match a waiting
                // step and are ignored.
                RemoveTimer();
                this.Step = UpdateUserAvatarStep.None;
            }
        }
    }

    /// <summary>
    /// 步骤
    /// None  未做处理
    /// CheckPlatformUserPictureStep 检查第三方用户图像 读取第三方的缓存， 如果没有就下载第三方头像， 转到第二步
    /// CheckUserPictureUploadStep 检查用户图像更新， 需要上传时转到上传图片， 否则转到检查头像数据
    /// CheckCanUpdateAvatarStep 检查头像数据 当前头像不是第三方头像时， 转到更新头像， 否则加载图片
    /// DoPlatformDownUserPictureStep 下载第三方头像， 
    /// DoUserPictureUploadStep 网上传图片
    /// DoUpdateAvatarStep 更新头像
    /// LoadUserPictureStep 加载图片
    /// RetryLoadUserPictureStep 重新加载图片
    /// HanderCompleteStep 完成
    /// </summary>
    /// <value>The step.</value>
    private UpdateUserAvatarStep Step
    {
        get { return _step; }
        set
        {
            // Side effects below run only when the step actually changes, which is why a retry
            // alternates between LoadUserPictureStep and RetryLoadUserPictureStep instead of
            // setting the same value again.
            if (this._step == value)
            {
                return;
            }
            this._step = value;
            if (this._step == UpdateUserAvatarStep.DoPlatformDownUserPictureStep)
            {
                // Only the facebook key has a download path; any other key stops the whole
                // sequence. The result arrives through PlatformGetUserPicture.
                if (UserDataHandler.Instance.PlatformKey == "facebook")
                {
                    FacebookManager.Instance.GetUserPicture(
                        UserDataHandler.Instance.PlatformKey,
                        UserDataHandler.Instance.PlatformId
                    );

                }
                else
                {
                    this.UpdateUserAvatar = false;
                }
            }
            else if (this._step == UpdateUserAvatarStep.DoUserPictureUploadStep)
            {
                // Reads the platform picture through the cache from its local path, encodes it as
                // PNG and sends it as base64; the server's answer comes back through
                // WebUploadAvatarComplete.
                string pictureURL = GlobalController.Instance.GetPlatformAvatarPath(UserDataHandler.Instance.PlatformKey,UserDataHandler.Instance.PlatformId);
                string url = string.Format("file://{0}", pictureURL);    //加载方式
                Common.Log("UpdateUserAvatarStatus DoUserPictureUploadStep 社交头像路径 " + url);
                ZalvaRix.AvatarTextureCacheObject cacheObject = CacheManager.AddAvatarTexture(url);
                // Without a cache object there is nothing to upload, so the sequence stops.
                if (cacheObject == null)
                {
                    Common.Log("UpdateUserAvatarStatus 没有缓存");
                    this.UpdateUserAvatar = false;
                    return;
                }
                byte[] imageBytes = cacheObject.Texture.EncodeToPNG();
                string base64Str = System.Convert.ToBase64String(imageBytes);
                Common.Log("UpdateUserAvatarStatus 重新更新到服务器");
                UserDataHandler.Instance.WebUploadAvatar(base64Str);
            }
            else if (this._step == UpdateUserAvatarStep.DoUpdateAvatarStep)
            {
                // Asks the server to switch the avatar; WebUpdateAvatarComplete continues the
                // sequence.
                UserDataHandler.Instance.WebUpgradeAvatar(0);
            }
            else if (this._step == UpdateUserAvatarStep.LoadUserPictureStep || this._step == UpdateUserAvatarStep.RetryLoadUserPictureStep)
            {
                // Counts each entry into a load step. Starting from 0: the first load makes it 1,
                // a miss moves to Retry (2), another miss back to Load (3), and a third miss finds
                // 3 < 3 false and completes.
                _currentCount++;
                Common.Log("UpdateUserAvatarStatus 重新加载头像");
                int userId = UserDataHandler.Instance.GetUserId();
                string avatar = UserDataHandler.Instance.GetAvatar();
                UserAvatarData data = LoadUserAvatarTexture(userId.ToString(), avatar);
                data.AutoDelete = true;
                data.DoLoadAvatarTexture((Dictionary<string, object> results)=>
                {
                    Texture2D texture = DictionaryConvert.objectValue(results, "texture") as Texture2D;
                    if (texture != null)
                    {
                        this.Step = UpdateUserAvatarStep.HanderCompleteStep;
                    }
                    else
                    {
                        if (_currentCount < _retryCount)
                        {
                            // Reads _step when the callback runs and picks the other load step, so
                            // the setter sees a change and loads again.
                            this.Step = (this._step == UpdateUserAvatarStep.LoadUserPictureStep) ? UpdateUserAvatarStep.RetryLoadUserPictureStep : UpdateUserAvatarStep.LoadUserPictureStep;
                        }
                        else
                        {
                            // Retries used up: the sequence ends even though no texture was
                            // loaded.
                            this.Step = UpdateUserAvatarStep.HanderCompleteStep;
                        }
                    }
                });

            }
            else if (this._step == UpdateUserAvatarStep.HanderCompleteStep)
            {
                // Ending through the UpdateUserAvatar setter also removes the timer and sets Step
                // back to None.
                this.UpdateUserAvatar = false;
            }
        }
    }
    #endregion

    #region 属性方法
    ~UserAvatarDataHander()
    {
        this.RemoveTimer();
    }
    /// <summary>
    /// Result of the platform picture download; heeded only in DoPlatformDownUserPictureStep, so a
    /// late or unrelated call changes nothing. Success moves on to the upload check, failure stops
    /// the sequence.
    /// </summary>
    public void PlatformGetUserPicture(bool isComplete)
    {
        if (_step == UpdateUserAvatarStep.DoPlatformDownUserPictureStep)
        {
            if (isComplete)
            {
                this.CheckComplete();
            }
            else
            {
                this.UpdateUserAvatar = false;
            }
        }
    }
    /// <summary>
    /// Result of the upload; heeded only in DoUserPictureUploadStep. Success moves to
    /// CheckCanUpdateAvatarStep, failure stops the sequence.
    /// </summary>
    public void WebUploadAvatarComplete(bool isComplete)
    {
        if (_step == UpdateUserAvatarStep.DoUserPictureUploadStep)
        {
            if (isComplete)
            {
                this.CheckComplete();
            }
            else
            {
                this.UpdateUserAvatar = false;
            }
        }
    }
    /// <summary>
    /// Result of the server avatar switch; heeded only in DoUpdateAvatarStep. Success moves to
    /// loading the picture; on failure isComplete is false, so the sequence stops.
    /// </summary>
    public void WebUpdateAvatarComplete(bool isComplete)
    {
        if (_step == UpdateUserAvatarStep.DoUpdateAvatarStep)
        {
            if (isComplete)
            {
                this.CheckComplete();
            }
            else
            {
                this.UpdateUserAvatar = isComplete;
            }
        }
    }

    /// <summary>
    /// Moves from a finished Do step to its follow-up. A following check step is then handled by
    /// the next timer tick, while LoadUserPictureStep starts loading at once in the Step setter.
    /// Does nothing when no sequence runs or the step is not a Do step.
    /// </summary>
    public void CheckComplete()
    {
        if (!this.UpdateUserAvatar)
        {
            return;
        }
        if (this._step == UpdateUserAvatarStep.DoPlatformDownUserPictureStep)
        {
            this.Step = UpdateUserAvatarStep.CheckUserPictureUploadStep;
        }
        else if (this._step == UpdateUserAvatarStep.DoUserPictureUploadStep)
        {
            this.Step = UpdateUserAvatarStep.CheckCanUpdateAvatarStep;
        }
        else if (this._step == UpdateUserAvatarStep.DoUpdateAvatarStep)
        {
            this.Step = UpdateUserAvatarStep.LoadUserPictureStep;
        }
    }

    /// <summary>
    /// Releases every tracked avatar texture and then forgets all entries.
    /// </summary>
    public void CleanCacheData()
    {
        foreach (UserAvatarData data in _userAvatarDatas)
        {
            data.RemoveAvatarTexture();
        }
        _userAvatarDatas.Clear();
    }
    #endregion

    #region 属性监听
    private void RemoveTimer()
    {
        Timers.inst.Remove(UpdateUserAvatarStatus);
    }
    /// <summary>
    /// Timer tick handler, also called directly when the sequence starts. Only the three Check
    /// steps are acted on here; while a Do or load step waits for its callback, a tick just
    /// re-checks the preconditions and logs.
    /// </summary>
    private void UpdateUserAvatarStatus(object param = null)
    {
        if (!this.UpdateUserAvatar)
        {
            return;
        }
        // A user id of 0 or a missing platform key means there is nothing to sync, so the sequence
        // stops.
        if (UserDataHandler.Instance.GetUserId() == 0)
        {
            Common.Log("UpdateUserAvatarStatus 没有用户id");
            this.UpdateUserAvatar = false;
            return;
        }

        if (UserDataHandler.Instance.PlatformKey == null)
        {
            Common.Log("UpdateUserAvatarStatus 没有绑定");
            this.UpdateUserAvatar = false;
            return;
        }
        Common.Log("UpdateUserAvatarStatus this.Step " + Step);
        if (this.Step == UpdateUserAvatarStep.CheckPlatformUserPictureStep)
        {
            string pictureURL = GlobalController.Instance.GetPlatformAvatarPath(UserDataHandler.Instance.PlatformKey, UserDataHandler.Instance.PlatformId);
            Common.Log("UpdateUserAvatarStatus 社交头像路径 " + pictureURL);
            ZalvaRix.AvatarTextureCacheObject cacheObject = CacheManager.AddAvatarTexture(pictureURL);
            // A null texture means the platform picture is not cached yet, so it is downloaded
            // first.
            if (cacheObject.Texture == null)
            {
                Common.Log("UpdateUserAvatarStatus 第三方没加载缓存， 正在加载第三方缓存");
                this.Step = UpdateUserAvatarStep.DoPlatformDownUserPictureStep;
            }
            else
            {
                this.Step = UpdateUserAvatarStep.CheckUserPictureUploadStep;
            }
        }
        else if (this.Step == UpdateUserAvatarStep.CheckUserPictureUploadStep)
        {
            // Upload is needed when facebook reports so, or when no local avatar file exists for
            // the user id; for other platform keys only the file check applies.
            bool IsNeedUploadUserPicture = false;
            if (UserDataHandler.Instance.PlatformKey == "facebook")
            {
                IsNeedUploadUserPicture = FacebookManager.Instance.IsNeedUploadUserPicture();
            }
            if (!IsNeedUploadUserPicture)
            {
                bool exists = GlobalController.Instance.CheckUserAvatarExists(UserDataHandler.Instance.GetUserId().ToString());
                if (!exists)
                {
                    IsNeedUploadUserPicture = true;
                    Common.Log("UpdateUserAvatarStatus 本地头像不存在");
                }
            }
            if (IsNeedUploadUserPicture)
            {
                Common.Log("UpdateUserAvatarStatus 上传头像");
                this.Step = UpdateUserAvatarStep.DoUserPictureUploadStep;
            }
            else
            {
                this.Step = UpdateUserAvatarStep.CheckCanUpdateAvatarStep;
            }
        }
        else if (this.Step == UpdateUserAvatarStep.CheckCanUpdateAvatarStep)
        {
            string Avatar = UserDataHandler.Instance.GetAvatar();
            Common.Log("UpdateUserAvatarStatus 当前头像是 " + Avatar);
            // Any avatar other than "0" is switched on the server first; when it already is "0"
            // the picture is loaded directly.
            if (Avatar != UserAvatarDataHander.PlatformAvatarId)
            {
                Common.Log("UpdateUserAvatarStatus 头像修改为第三方头像");
                this.Step = UpdateUserAvatarStep.DoUpdateAvatarStep;
            }
            else
            {
                this.Step = UpdateUserAvatarStep.LoadUserPictureStep;
            }
        }
    }

    #endregion
    /// <summary>
    /// Returns the headList entries sorted ascending by "order", a missing order counting as 0; the
    /// returned list is sorted in place. List.Sort is not stable, so entries with equal order may
    /// not keep their config order.
    /// </summary>
    public List<object> GetHeadList()
    {
        List<object> headLists = DictionaryConvert.listValue(this._config, "headList");
        headLists.Sort((object x, object y) =>{
            Dictionary<string,object> tX = ObjectConvert.toDictionary(x);
            Dictionary<string,object> tY = ObjectConvert.toDictionary(y);
            int xOrder = DictionaryConvert.intValue(tX, "order", 0);
            int yOrder = DictionaryConvert.intValue(tY, "order", 0);
            return xOrder.CompareTo(yOrder);
        }
        );
        return headLists;
    }

    /// <summary>
    /// Same ordering as GetHeadList, applied to avatarFrameList.
    /// </summary>
    public List<object> GetAvatarFrameList()
    {
        List<object> headLists = DictionaryConvert.listValue(this._config, "avatarFrameList");

        headLists.Sort((object x, object y) =>{
            Dictionary<string,object> tX = ObjectConvert.toDictionary(x);
            Dictionary<string,object> tY = ObjectConvert.toDictionary(y);
            int xOrder = DictionaryConvert.intValue(tX, "order", 0);
            int yOrder = DictionaryConvert.intValue(tY, "order", 0);
            return xOrder.CompareTo(yOrder);
        }
        );
        return headLists;
    }

    public List<object> GetNationalFlagList()
    {
        List<object> headLists = DictionaryConvert.listValue(this._config, "nationalFlag");
        headLists.Sort((object x, object y) =>{
            Dictionary<string,object> tX = ObjectConvert.toDictionary(x);
            Dictionary<string,object> tY = ObjectConvert.toDictionary(y);
            int xOrder = DictionaryConvert.intValue(tX, "order", 0);
            int yOrder = DictionaryConvert.intValue(tY, "order", 0);
            // Three-way comparison giving the same order as CompareTo: orders 3 and 1 return 1, so
            // the entry with 1 comes first.
            if (xOrder > yOrder)
            {
                return 1;
            }
            else if (xOrder < yOrder)
            {
                return -1;
            }
            else 
            {
                return 0;
            }
        }
        );
        return headLists;
    }

    /// <summary>
    /// Linear search for the first nationalFlag entry whose "id" string equals id; null when none
    /// matches.
    /// </summary>
    public Dictionary<string, object> GetNationalFlagListData(string id)
    {

        List<object> headLists = DictionaryConvert.listValue(this._config, "nationalFlag");
        object result = headLists.Find((object entry) =>{
            Dictionary<string, object> scObject = ObjectConvert.toDictionary(entry);
            string itemId = DictionaryConvert.stringValue(scObject, "id");
            return itemId == id;
        }
        );
        if (result == null)
        {
            return null;
        }
        return ObjectConvert.toDictionary(result);
    }

    /// <summary>
    /// Same lookup as GetNationalFlagListData, over avatarFrameList.
    /// </summary>
    public Dictionary<string, object> GetAvatarFrameListData(string id)
    {

        List<object> headLists = DictionaryConvert.listValue(this._config, "avatarFrameList");
        object result = headLists.Find((object entry) =>{
            Dictionary<string, object> scObject = ObjectConvert.toDictionary(entry);
            string itemId = DictionaryConvert.stringValue(scObject, "id");
            return itemId == id;
        }
        );
        if (result == null)
        {
            return null;
        }
        return ObjectConvert.toDictionary(result);
    }

    /// <summary>
    /// Same lookup as GetNationalFlagListData, over headList.
    /// </summary>
    public Dictionary<string, object> GetHeadListData(string id)
    {

        List<object> headLists = DictionaryConvert.listValue(this._config, "headList");
        object result = headLists.Find((object entry) =>{
            Dictionary<string, object> scObject = ObjectConvert.toDictionary(entry);
            string itemId = DictionaryConvert.stringValue(scObject, "id");
            return itemId == id;
        }
        );
        if (result == null)
        {
            return null;
        }
        return ObjectConvert.toDictionary(result);
    }

    /// <summary>
    /// For avatar "0", returns a tracked UserAvatarData for the user's own picture and leaves icon
    /// untouched, so the caller must apply that texture. Any other id is looked up in headList and
    /// its full url set on icon, returning null; an unknown id leaves icon unchanged and also
    /// returns null.
    /// </summary>
    public UserAvatarData LoadUserAvatarTexture(GLoader icon, string userId, string avatarId)
    {
        if (avatarId == PlatformAvatarId)
        {
            return LoadUserAvatarTexture(userId, avatarId);
        }
        Dictionary<string, object> data = GetHeadListData(avatarId);
        if (data != null)
        {
            string url = DictionaryConvert.stringValue(data, "url");
            icon.url = SingletonData<FileUtils>.Instance.GetFullPath(url);
        }
        return null;
    }

    public UserAvatarData LoadUserAvatarTexture(string userId, string avatarId)
    {
        string url = GlobalController.Instance.GetUserAvatarPath(userId);
        string imgPath = string.Empty;
        if (!System.IO.File.Exists(url))
        {
            Common.Log("本地没有图片 网上拉取 url " + imgPath);
            imgPath = GlobalController.Instance.GetUserAvatarServerPath(userId);
            return AddUserAvatarTexture(userId, avatarId, imgPath, true, true);
        }
        else
        {
            Common.Log("本地有图片 读取本地图片");
            imgPath = string.Format("file://{0}", url);    //加载方式
            return AddUserAvatarTexture(userId, avatarId, imgPath, true, false);
        }
    }


    /// <summary>
    /// Loads a platform picture from url with cache and file saving on.
    /// </summary>
    public UserAvatarData LoadPlatformAvatarTexture(string platformKey, string platformId, string url)
    {
        return AddPlatformAvatarTexture(platformKey, platformId, url, true, true);
    }


    /// <summary>
    /// Uses the local platform avatar path as url.
    /// </summary>
    public UserAvatarData LoadPlatformAvatarTexture(string platformKey, string platformId)
    {
        string url = GlobalController.Instance.GetPlatformAvatarPath(platformKey, platformId);
        return LoadPlatformAvatarTexture(platformKey, platformId, url);
    }
    /// <summary>
    /// Creates a UserAvatarData, passes the request to it and tracks it, so the caller and the
    /// Remove methods share the same object.
    /// </summary>
    public UserAvatarData AddUserAvatarTexture(string userId, string avatarId, string url, bool saveCache = false, bool saveFile = false)
    {
        UserAvatarData data = new UserAvatarData();
        data.AddUserAvatarTexture(userId, avatarId, url, saveCache, saveFile);
        _userAvatarDatas.Add(data);
        return data;
    }
    public UserAvatarData AddPlatformAvatarTexture(string platformKey, string platformId, string url, bool saveCache = false, bool saveFile = false)
    {
        UserAvatarData data = new UserAvatarData();
        data.AddPlatformAvatarTexture(platformKey, platformId, url, saveCache, saveFile);
        _userAvatarDatas.Add(data);
        return data;
    }
    public void RemoveUserAvatarTexture(string userId, string avatarId)
    {
        // The token joins the two ids without a separator, e.g. user "12" with avatar "0" gives
        // "120"; each tracked entry whose Token equals it is released.
        string token = string.Format("{0}{1}", userId, avatarId);
        // FindAll returns a separate list, so removing from _userAvatarDatas inside the loop does
        // not alter the list being enumerated.
        List<UserAvatarData> datas = _userAvatarDatas.FindAll((UserAvatarData x) =>
        {
            return x.Token == token;
        });
        if (datas != null)
        {
            foreach (UserAvatarData data in datas)
            {
                RemoveAvatarTextureCallBack(data);
            }

        }
    }
    public void RemovePlatformAvatarTexture(string platformKey, string platformId)
    {
        // Same as RemoveUserAvatarTexture, keyed by platform key plus platform id, e.g. "facebook"
        // and "42" give "facebook42".
        string token = string.Format("{0}{1}", platformKey, platformId);
        List<UserAvatarData> datas = _userAvatarDatas.FindAll((UserAvatarData x) =>
        {
            return x.Token == token;
        });
        if (datas != null)
        {
            foreach (UserAvatarData data in datas)
            {
                RemoveAvatarTextureCallBack(data);
            }

        }
    }
    /// <summary>
    /// Releases the entry's texture and stops tracking it.
    /// </summary>
    public void RemoveAvatarTextureCallBack(UserAvatarData data)
    {
        data.RemoveAvatarTexture();
        _userAvatarDatas.Remove(data);
    }
}
