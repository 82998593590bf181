/*
 * Sends Graph API requests through FB.API and passes each parsed result to
 * FacebookManager.Instance through a private callback that logs, stops on an error, and forwards
 * the data list or dictionary. Friend results come page by page: GetPagingResult sends a request
 * for each next-page URL with the same callback, and SyncFriends runs only after the last page.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using Facebook.Unity;

public static class FBGraph 
{
	/// <summary>
	/// The SDK invokes the callback when the response arrives, so callers never get a result
	/// directly from this method.
	/// </summary>
	public static void GetQueryResult(string nextQuery, FacebookDelegate<IGraphResult> callback)
	{
		FB.API(nextQuery, HttpMethod.GET, callback);
	}

	/// <summary>
	/// Returns true once a request for the next-page URL is sent with the same callback, so a
	/// callback that passes itself runs once per page; returns false when GraphUtil finds no next
	/// URL.
	/// </summary>
	public static bool GetPagingResult(object data, FacebookDelegate<IGraphResult> callback)
	{
		string nextURL = GraphUtil.DeserializeNextURL(data);
		if (nextURL == null)
		{
			return false;
		}

		GetQueryResult(nextURL, callback);
		return true;
	}

	//玩家资料.
	public static void GetPlayerInfo()
	{
		var query = "/me?fields=id,name,email,picture.width(100).height(100)";
		GetQueryResult (query, GetPlayerInfoCallback);
	}

	static void GetPlayerInfoCallback(IGraphResult result) 
	{
		Debug.Log("GetPlayerInfoCallback");

		if (result.Error != null)
		{
			Debug.LogWarning(result.Error);
			return;
		}

		Debug.Log(result.RawResult);

		string playername;
		// The manager gets the whole result dictionary only when a name entry is present, and null
		// otherwise; the as cast also yields null if ResultDictionary is not a Dictionary<string,
		// object>.
		if (result.ResultDictionary.TryGetValue("name", out playername))
		{
			FacebookManager.Instance.SetPlayerInfo(result.ResultDictionary as Dictionary<string, object>);
		}
		else
		{            
			FacebookManager.Instance.SetPlayerInfo(null);
		}
	}


	//玩家头像.
	public static void GetPlayerPicture()
	{
		/**
		 * /{user-id}/picture?type=normal                 50x50
		 *  type.lookup(<large,normal,small,square>)
		 * /{user-id}/picture?width=200&height=200       custom size
		 */
		GetQueryResult(GraphUtil.GetPictureQuery("me", 100, 100), delegate(IGraphResult result) 
		{
			Debug.Log("PlayerPictureCallback");

			if (result.Error != null)
			{
				Debug.LogWarning(result.Error);
				return;
			}

			if (result.Texture == null)
			{
				Debug.Log("PlayerPictureCallback: No Texture returned");
				return;
			}
		});
	}

	//FacebookFriendData
	public static void GetFriends()
	{
		/**
		 * OS affects the list returned:
		 * iOS: each user has friended your app
		 * Android: Available friends will be friends who have installed the same app.
		 */

		// friend query
		var query = "/me/friends?fields=id,name&limit=100";
		GetQueryResult(query, GetFriendsCallback);
	}
	static void GetFriendsCallback(IGraphResult result) 
	{
		Debug.Log("GetFriendsCallback");

		// An error on any page stops here, so later pages are not requested and SyncFriends is not
		// called.
		if (result.Error != null)
		{
			Debug.LogWarning(result.Error);				
			return;
		}

		Debug.Log(result.RawResult);

		object data;
		// Each page that carries data goes to SetFriends separately, so three pages mean three
		// SetFriends calls before the sync; the direct cast throws if data is not a List<object>.
		if (result.ResultDictionary.TryGetValue("data", out data))
		{
			List<System.Object> resultlist = (List<System.Object>)data;
			FacebookManager.Instance.SetFriends(resultlist);
		}

		// 后面还有数据..?
		if (!GetPagingResult(result.ResultDictionary, GetFriendsCallback))			
		{
			// 同步数据
			FacebookManager.Instance.SyncFriends();
		}
	}


	//FacebookInvitableFriend
	public static void GetInvitableFriends()
	{
		var query = "/me/invitable_friends?fields=id,name,picture.width(100).height(100)&limit=100";
		GetQueryResult(query, GetInvitableFriendsCallback);
	}
	static void GetInvitableFriendsCallback(IGraphResult result) 
	{
		Debug.Log("GetInvitableFriendsCallback");

		if (result.Error != null)
		{
			Debug.LogWarning(result.Error);					
			return;
		}

		Debug.Log(result.RawResult);

		object data;
		// Only the first page of up to 100 entries is read, because this callback does not follow
		// the next-page URL.
		if (result.ResultDictionary.TryGetValue("data", out data))
		{
			List<System.Object> resultlist = (List<System.Object>)data;
			FacebookManager.Instance.SetInvitableFriends(resultlist);
		}
	}	

	/// <summary>
	/// Invokes callback only on success; on an error or a missing texture it just logs, so a caller
	/// waiting on it gets nothing.
	/// </summary>
	static void LoadFriendImgFromID(String userID, System.Action<Texture> callback)
	{
		/**
		 * /{user-id}/picture?type=normal                 50x50
		 *  type.lookup(<large,normal,small,square>)
		 * /{user-id}/picture?width=200&height=200       custom size
		 */
		GetQueryResult(GraphUtil.GetPictureQuery(userID, 128, 128), delegate(IGraphResult result) 
		{
			if (result.Error != null)
			{
				Debug.LogWarning(result.Error + ": for friend " + userID);
				return;
			}

			if (result.Texture == null)
			{
				Debug.Log("LoadFriendImg: No Texture returned");
				return;
			}

			callback(result.Texture);
		});
	}

	//AppRequest.邀請函.
	public static void GetAppRequests()
	{
		string query = "/me/apprequests";
		GetQueryResult(query, GetAppRequestsCallback);
	}
	static void GetAppRequestsCallback(IGraphResult result)
	{
		Debug.Log("GetAppRequestsCallback");

		if (result.Error != null)
		{
			Debug.LogWarning(result.Error);
			return;
		}

		Debug.Log(result.RawResult);

		object data;
		if (result.ResultDictionary.TryGetValue("data", out data))
		{
			List<System.Object> resultlist = (List<System.Object>)data;
			FacebookManager.Instance.SetAppRequests(resultlist);
		}
	}	

	//AppRequest.
	public static void DeleteAppRequest(String requestId)
	{
		// The request id itself is the Graph path for the DELETE, and the manager is told only
		// when no error comes back.
		FB.API(requestId, HttpMethod.DELETE, DeleteAppRequestsCallback);
	}
	static void DeleteAppRequestsCallback(IGraphResult result) 
	{
		Debug.Log ("DeleteAppRequestsCallback");

		if (result.Error != null)
		{
			Debug.LogWarning(result.Error);
			return;
		}

		Debug.Log(result.RawResult);

		FacebookManager.Instance.DeletedAppRequest();
	}
}
