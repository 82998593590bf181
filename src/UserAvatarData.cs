using System;
using System.Collections.Generic;
using UnityEngine;

public class UserAvatarData
{
	public string UserId;
	public string AvatarId;
    public string PlatformKey;
    public string PlatformId;
	public string URL;
	/// <summary>
	/// DoLoadAvatarTexture sets this and RemoveAvatarTexture clears it, so a download that finishes
	/// after removal delivers nothing.
	/// </summary>
	private GetAvatarTextureResult _resultCallBack;
	/// <summary>
	/// 唯一标示
	/// </summary>
	public string Token;
    /// <summary>
    /// 是否保存缓存
    /// </summary>
    public bool SaveCache;
	/// <summary>
	/// 是否保存文件本地
	/// </summary>
	public bool SaveFile;
	/// <summary>
	/// 加载完成后是否删除
	/// </summary>
	public bool AutoDelete;
	private void LoadUserAvatarTexture()
	{
        string savePath = GlobalController.Instance.GetUserAvatarPath(UserId);

        // The cache key is the local save path as a file URL; the same key is used when saving
        // after download.
        string saveUrl=string.Format("file://{0}", savePath);

        ZalvaRix.AvatarTextureCacheObject cacheObject = CacheManager.AddAvatarTexture(saveUrl);
		if (cacheObject.Texture != null)
		{
			Common.Log("LoadUserAvatarTexture 读取本地缓存图片");
			LoadUserAvatarTextureHandle(cacheObject.Texture);
		}
		else
		{
            Common.Log("LoadUserAvatarTexture URL:" + URL);
			WWWLoadTextureHelper.LoadTexture(URL, delegate(object loaded)
			{
				Texture2D texture = loaded as Texture2D;
				if (texture == null)
				{
                    Common.Log("LoadUserAvatarTexture 获取不到纹理 texture is null");
					LoadUserAvatarTextureHandle();
				}
                else if (texture.height == 8 && texture.width == 8 )
                {
                    Common.Log("LoadUserAvatarTexture 判断是问号图片");
                    Common.Log("LoadUserAvatarTexture 宽度 " + texture.width + " 高度 " + texture.height);
                    LoadUserAvatarTextureHandle();
                }
				else
				{
					if (SaveCache)
					{
						// The cache entry is fetched again under the same key before the texture
						// is stored in it.
						ZalvaRix.AvatarTextureCacheObject latestCacheObject = CacheManager.AddAvatarTexture(saveUrl);
						latestCacheObject.SaveTexture(texture);
					}
					
					if(SaveFile)
                    {
                        // The texture is encoded to PNG and written to the same path the cache key
                        // points at.
                        GlobalController.Instance.SaveAvatarImagePath(texture.EncodeToPNG(), savePath);
                    }
					LoadUserAvatarTextureHandle(texture);
				}
			});
		}
	}

    /// <summary>
    /// 添加平台头像
    /// </summary>
    private void LoadPlatformAvatarTexture()
    {
        string savePath = GlobalController.Instance.GetPlatformAvatarPath(this.PlatformKey, this.PlatformId);

        string saveUrl = string.Format("file://{0}", savePath);

        ZalvaRix.AvatarTextureCacheObject cacheObject = CacheManager.AddAvatarTexture(saveUrl);
        if (cacheObject.Texture != null)
        {
            Common.Log("LoadPlatformAvatarTexture 读取本地缓存图片");
            LoadPlatformAvatarTextureHandle(cacheObject.Texture);
        }
        else
        {
            Common.Log("LoadPlatformAvatarTexture URL:" + URL);
            WWWLoadTextureHelper.LoadTexture(URL, delegate(object loaded)
            {
                Texture2D texture = loaded as Texture2D;
                if (texture == null)
                {
                    Common.Log("LoadPlatformAvatarTexture 获取不到纹理 texture is null");
                    LoadPlatformAvatarTextureHandle();
                }
                else if (texture.height == 8 && texture.width == 8)
                {
                    Common.Log("LoadPlatformAvatarTexture 判断是问号图片");
                    Common.Log("LoadPlatformAvatarTexture 宽度 " + texture.width + " 高度 " + texture.height);
                    LoadPlatformAvatarTextureHandle();
                }
                else
                {
                    if (SaveCache)
                    {
                        ZalvaRix.AvatarTextureCacheObject latestCacheObject = CacheManager.AddAvatarTexture(saveUrl);
                        latestCacheObject.SaveTexture(texture);
                    }

                    if (SaveFile)
                    {
                        GlobalController.Instance.SaveAvatarImagePath(texture.EncodeToPNG(), savePath);
                    }
                    LoadPlatformAvatarTextureHandle(texture);
                }
            });
        }
    }

	public void AddUserAvatarTexture(string userId, string avatarId, string url, bool saveCache=false,bool saveFile = false)
	{
		this.UserId = userId;
		this.AvatarId = avatarId;
		this.URL = url;
		this.SaveCache = saveCache;
		this.SaveFile = saveFile;
		// The ids are joined with no separator, so ("12","3") and ("1","23") both give "123".
		this.Token = string.Format("{0}{1}", this.UserId , this.AvatarId);
	}

    /// <summary>
    /// 添加平台头像 
    /// </summary>
    public void AddPlatformAvatarTexture(string platformKey, string platformId, string url, bool saveCache = false, bool saveFile = false)
    {
        this.PlatformKey = platformKey;
        this.PlatformId = platformId;
        this.URL = url;
        this.SaveCache = saveCache;
        this.SaveFile = saveFile;
        // Platform tokens are built the same way, from key and id.
        this.Token = string.Format("{0}{1}", platformKey , platformId);
    }

	public void DoLoadAvatarTexture(GetAvatarTextureResult callback)
	{
		_resultCallBack = callback;

        // The user path is chosen whenever UserId is non-null. AddPlatformAvatarTexture does not
        // clear UserId, so an object that once had a user request keeps taking the user path.
        if (this.UserId != null)
        {
            LoadUserAvatarTexture();
        }
        else
            LoadPlatformAvatarTexture();
	}

    public void RemoveAvatarTexture()
    {
		_resultCallBack = null;
    }

    private void LoadUserAvatarTextureHandle(Texture2D texture = null)
    {
		Dictionary<string,object> result = new Dictionary<string, object>();
		result["userId"] = this.UserId;
		
		if(texture != null)
		{
			result["texture"] = texture;
		}
		
		if (_resultCallBack!=null)
		{
			// Exceptions from the callback are caught and logged, so the AutoDelete removal below
			// still runs.
			try
			{
				_resultCallBack(result);
			}
			catch(Exception ex)
			{
				Common.Log("执行失败 error " + ObjectConvert.toString(ex));
			}
		}

		if (AutoDelete)
		{
			DataHandler<UserAvatarDataHander, Dictionary<string, object>>.Instance.RemoveAvatarTextureCallBack(this);
		}
	}

    /// <summary>
    /// 消息处理
    /// </summary>
    private void LoadPlatformAvatarTextureHandle(Texture2D texture = null)
    {
		Dictionary<string,object> result = new Dictionary<string, object>();
		// Platform results carry the key and id in place of "userId".
		result["platformKey"] = this.PlatformKey;
		result["platformId"] = this.PlatformId;

		if(texture != null)
		{
			result["texture"] = texture;
		}

        if (_resultCallBack!=null)
		{
			try
			{
				_resultCallBack(result);
			}
			catch(Exception ex)
			{
				Common.Log("执行失败 error " + ObjectConvert.toString(ex));
			}
		}
		
		if (AutoDelete)
		{
			DataHandler<UserAvatarDataHander, Dictionary<string, object>>.Instance.RemoveAvatarTextureCallBack(this);
		}
    }
}
