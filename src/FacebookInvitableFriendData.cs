/*
 * Holds an invitable friend's token, name and picture URL read from one Graph entry, plus an
 * invited flag that Reload leaves untouched, and passes loaded avatar textures to subscribed
 * handlers.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FacebookInvitableFriendData
{
	public event GetUserAvatarResult OnGetAvatar;

	public FacebookInvitableFriendData()
	{
	}

	public String Token
	{
		get
		{
			return _token;
		}
	}

	public String Name
	{
		get
		{
			return _name;
		}		
	}

	public String Url
	{
		get
		{
			return _url;
		}
	}

	public bool Invited
	{
		get
		{
			return _invited;
		}

		set
		{
			_invited = value;
		}
	}

	public void Reload(Dictionary<String, object> data)
	{
		// 由于Invitable的userId比较特殊,所以貌似不能转为正常的userId.
		// 所以我们这里再记录到token字段中.
		_token = DictionaryConvert.stringValue(data, "id");
		_name = DictionaryConvert.stringValue(data, "name");
		_url = GraphUtil.DeserializePictureURL(data);
	}

	public void AddAvatarCallback(GetUserAvatarResult result)
	{
		// Every call starts a new load from _url, and each finished load invokes every handler
		// subscribed at that moment, so an early handler can receive two textures; a throwing
		// handler is logged and the handlers after it are skipped.
		OnGetAvatar += result;

		// Local.
		FacebookManager.Instance.LoadAvatarFromURL(_url, delegate(Texture texture) 
		{
			if (OnGetAvatar != null)
			{
				try
				{
					OnGetAvatar(texture);
				}
				catch
				{
					Common.Log("错误");
				}
			}
		});
	}

	public void RemoveAvatarCallback(GetUserAvatarResult result)
	{
		OnGetAvatar -= result;
	}

	private String _token;
	private String _name;
	private String _url;
	private bool _invited;
}
