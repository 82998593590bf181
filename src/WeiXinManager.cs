using UnityEngine;
using System.Collections.Generic;
using BestHTTP;
using System;
using QuavoLin.NotificationCenter;

public class WeiXinManager : DataHandler<WeiXinManager,Dictionary<string,object>>
{
	//此地方为微信秘钥
	static string WeiXinSecret = "YOUR_WEIXIN_APP_SECRET";
	static string WeiXinID = "YOUR_WEIXIN_APP_ID";

	private string _accessToken;
	private string _refreshToken;
	private string _openId;
	private string _code;
	private int _accessTokenOverdueTime;

	private string _playerImgUrl;
	public string LocalSavePlayerImgUrl;

	public WeiXinManager(){
		_tableName = "weixin";
		ReloadUserData();
	}

	private string PlayerImgUrl{
		get{
			return _playerImgUrl;
		}
		set{
			string url = value.Replace("http://", "https://");
			_playerImgUrl = url;
		}
	}




	protected override void OnLoadUserData (){
		_accessToken = userData.stringValue ("access_token");
		_refreshToken = userData.stringValue ("refresh_token");
		_openId = userData.stringValue("openid");
		_code = userData.stringValue("code");
		_accessTokenOverdueTime = userData.intValue ("accessTokenOverdueTime");
		LocalSavePlayerImgUrl = userData.stringValue ("LocalSavePlayerImgUrl");
	} 

	public bool WXAppInstalled(){
		bool tempbool = false;
		return tempbool;
	}

	public bool WXAppSupportApi(){
		bool tempbool = false;
		return tempbool;
	}

	public void WeiXinInit(){
		if (_accessToken == null || _openId == null) {
			Common.Log ("开始授权");
			WeixinSendAuth ();
		} else if (_refreshToken != null && _accessTokenOverdueTime <= NTPManger.Instance.time) {
			Common.Log (" accessToken 过期了");
			WebRefreshToken (_refreshToken);
		} else {
			Common.Log ("检查 是否过期");
			WebCheckAccessTokenValid (_accessToken, _openId);
		}
	}

	public void SetCode(string code){

		if (code.Equals("error")) {
			AlertWindow tempWindow = new AlertWindow (Common.LocalizedStringForKey ("微信授权"), Common.LocalizedStringForKey ("授权失败，请重新授权"), AlertWindowStatus.OnlyOkBtn, delegate {
				WeixinSendAuth ();
			});
			
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (tempWindow);

		} else {
			
			SetUserData ("code", code, true);
			_code = code;
			WebGetAccessToken (_code);
		}
	}
     
	public void GetUserInfo(){
		if (_accessToken != null && _openId != null && _accessTokenOverdueTime > NTPManger.Instance.time) {
			WebGetUserInfo (_accessToken, _openId);
		} else {
			WeiXinInit ();
		}
	}

	void WeixinSendAuth(){
	}

	void WebGetAccessToken(string code){
		string req = string.Format ("https://api.weixin.qq.com/sns/oauth2/access_token?appid={0}&secret={1}&code={2}&grant_type=authorization_code", WeiXinID, WeiXinSecret, code);
		HTTPRequest request = new HTTPRequest(new Uri(req),HTTPMethods.Get,WebGetAccessTokenRequestFinished); 
		
		#if UNITY_WEBGL || UNITY_WP8
		request.IsKeepAlive = false;
		#endif
		
		request.Send (); 
	}

	void WebGetAccessTokenRequestFinished(HTTPRequest request, HTTPResponse response) {
		if (request.State == HTTPRequestStates.Finished) { 
			if (response.StatusCode == 200) {
				Dictionary<string, object> dic = JsonParse.DeserializeObject<Dictionary<string, object>> (response.DataAsText);
				if(dic != null){
					int errcode = dic.intValue("errcode");
					if(errcode == 0){
						string accessToken = dic.stringValue("access_token");
						string refreshToken = dic.stringValue("refresh_token");
						string openId = dic.stringValue("openid");
						string unionid = dic.stringValue ("unionid");
						int expires_in = dic.intValue("expires_in");
						int accessTokenOverdueTime = NTPManger.Instance.time + expires_in;
						
						SetUserData("access_token", accessToken, false);
						SetUserData("refresh_token", refreshToken, false);
						SetUserData("openid", openId, false);
						SetUserData("unionid", unionid, false);
						SetUserData("accessTokenOverdueTime", accessTokenOverdueTime, false);
						SaveUserData();
						ReloadUserData();
						NotificationCenter.Default.Post(WeiXinNotification.WeiXinGetAccessTokenCompleteNotification);
						return;
					}
				}
			} else if (request.Exception != null && request.Exception.Message != null) {
				Common.Log("error:"+request.Exception.Message);
			}
		} else if (request.Exception != null && request.Exception.Message != null) {
			Common.Log("error:"+request.Exception.Message);
		}
		WeixinSendAuth();
	}

	void WebGetUserInfo(string accessToken, string openId){
		string req = string.Format ("https://api.weixin.qq.com/sns/userinfo?access_token={0}&openid={1}", accessToken, openId);
		HTTPRequest request = new HTTPRequest(new Uri(req),HTTPMethods.Get,WebGetUserInfoRequestFinished); 
		
		#if UNITY_WEBGL || UNITY_WP8
		request.IsKeepAlive = false;
		#endif
		
		request.Send (); 
	}

	void WebGetUserInfoRequestFinished(HTTPRequest request, HTTPResponse response) {
		if (request.State == HTTPRequestStates.Finished) { 
			if (response.StatusCode == 200) {
				Dictionary<string, object> dic = JsonParse.DeserializeObject<Dictionary<string, object>> (response.DataAsText);
				if(dic != null){
					int errcode = dic.intValue("errcode");
					if(errcode == 0){
						string nickname  = dic.stringValue("nickname");
						string openId = dic.stringValue("openid");
						PlayerImgUrl     = dic.stringValue("headimgurl");
						
						SetUserData("openid", openId, false);
						SetUserData("nickname", nickname, false);
						SaveUserData();
						ReloadUserData();
						DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WeiXinLogin(dic);
						return;
					}
				}
			} else if (request.Exception != null && request.Exception.Message != null) {
				Common.Log("error:"+request.Exception.Message);
			}
		} else if (request.Exception != null && request.Exception.Message != null) {
			Common.Log("error:"+request.Exception.Message);
		}
		WeixinSendAuth();
	}

	void WebCheckAccessTokenValid(string accessToken, string openId){
		string req = string.Format ("https://api.weixin.qq.com/sns/auth?access_token={0}&openid={1}", accessToken, openId);
		HTTPRequest request = new HTTPRequest(new Uri(req),HTTPMethods.Get,WebCheckAccessTokenValidRequestFinished); 
		
		#if UNITY_WEBGL || UNITY_WP8
		request.IsKeepAlive = false;
		#endif
		
		request.Send (); 
	}

	void WebCheckAccessTokenValidRequestFinished(HTTPRequest request, HTTPResponse response) {
		if (request.State == HTTPRequestStates.Finished) { 
			if (response.StatusCode == 200) {
				Dictionary<string, object> dic = JsonParse.DeserializeObject<Dictionary<string, object>> (response.DataAsText);
				if(dic != null){
					int errcode = dic.intValue("errcode");
					if(errcode == 0){
						NotificationCenter.Default.Post(WeiXinNotification.WeiXinCheckAccessTokenCompleteNotification);
						return;
					}else if(_refreshToken != null){
						//AccessToken不合理，刷新AccessToken
						WebRefreshToken(_refreshToken);
					} else {
						_accessTokenOverdueTime = 0;
					}
				}
			} else if (request.Exception != null && request.Exception.Message != null) {
				Common.Log("error:"+request.Exception.Message);
			}
		} else if (request.Exception != null && request.Exception.Message != null) {
			Common.Log("error:"+request.Exception.Message);
		}
		WeixinSendAuth();
	}

	void WebRefreshToken(string refreshToken){
		string req = string.Format ("https://api.weixin.qq.com/sns/oauth2/refresh_token?appid={0}&grant_type=refresh_token&refresh_token={1}", WeiXinID, refreshToken);
		HTTPRequest request = new HTTPRequest(new Uri(req),HTTPMethods.Get,WebRefreshTokenRequestFinished); 
		
		#if UNITY_WEBGL || UNITY_WP8
		request.IsKeepAlive = false;
		#endif
		
		request.Send (); 
	}

	void WebRefreshTokenRequestFinished(HTTPRequest request, HTTPResponse response) {
		if (request.State == HTTPRequestStates.Finished) { 
			if (response.StatusCode == 200) {
				Dictionary<string, object> dic = JsonParse.DeserializeObject<Dictionary<string, object>> (response.DataAsText);
				if(dic != null){
					int errcode = dic.intValue("errcode");
					if(errcode == 0){
						string accessToken = dic.stringValue("access_token");
						string refreshToken = dic.stringValue("refresh_token");
						string openId = dic.stringValue("openid");
						string unionid = dic.stringValue ("unionid");
						int expires_in = dic.intValue("expires_in");
						int accessTokenOverdueTime = NTPManger.Instance.time + expires_in;
						
						SetUserData("access_token", accessToken, false);
						SetUserData("refresh_token", refreshToken, false);
						SetUserData("openid", openId, false);
						SetUserData("unionid", unionid, false);
						SetUserData("accessTokenOverdueTime", accessTokenOverdueTime, false);
						SaveUserData();
						ReloadUserData();
						NotificationCenter.Default.Post(WeiXinNotification.WeiXinRefreshTokenCompleteNotification);
						return;
					}
				}
			} else if (request.Exception != null && request.Exception.Message != null) {
				Common.Log("error:"+request.Exception.Message);
			}
		} else if (request.Exception != null && request.Exception.Message != null) {
			Common.Log("error:"+request.Exception.Message);
		}
		if (DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.FinishLogin) {
			WeixinSendAuth ();
		} else {
			NotificationCenter.Default.Post("UserShowLoginNotification");
		}
	}

	public bool IsNeedUploadUserPicture(){
		if (PlayerImgUrl == null) {
			return false;
		}
		if (LocalSavePlayerImgUrl == null) {
			return true;
		}
		if (!LocalSavePlayerImgUrl.Equals (PlayerImgUrl)) {
			return true;
		}
		return false;
	}

	public void SaveUploadUserPictureUrl(){
		if (PlayerImgUrl == null) {
			return;
		}
		LocalSavePlayerImgUrl = PlayerImgUrl;
		SetUserData ("LocalSavePlayerImgUrl", LocalSavePlayerImgUrl, true);
	}

	public void GetUserPicture(string platformKey ,string platformId){
		string tempUrl = PlayerImgUrl.Substring (0, PlayerImgUrl.Length - 1);
		       tempUrl = string.Format ("{0}{1}", tempUrl, "96");
		UserAvatarData ImgData = DataHandler<UserAvatarDataHander, Dictionary<string, object>>.Instance.LoadPlatformAvatarTexture(platformKey ,platformId, PlayerImgUrl);
		ImgData.AutoDelete = true;
		ImgData.DoLoadAvatarTexture (resultBlock);
	}

	void resultBlock(Dictionary<string, object> results) {
		Texture2D texture = results.objectValue("texture") as Texture2D;
		DataHandler<UserAvatarDataHander, Dictionary<string, object>>.Instance.PlatformGetUserPicture(texture != null);
	}
}
