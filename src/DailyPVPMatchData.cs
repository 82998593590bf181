/*
 * Holds a user's id, name, avatar and VIP flag for a daily PVP match, set only through ReloadData
 * from the keys userId, userName, userAvatar and hadVIP.
 */
using System.Collections.Generic;

public class DailyPVPMatchData
{
	private int _userId;

	private string _name;

	private int _avatar;

	private bool _hadVIP;

	public int UserId
	{
		get
		{
			return _userId;
		}
	}

	public string Name
	{
		get
		{
			return _name;
		}
	}

	public int Avatar
	{
		get
		{
			return _avatar;
		}
	}

	public bool HadVIP
	{
		get
		{
			return _hadVIP;
		}
	}

	public void ReloadData(Dictionary<string, object> data)
	{
		_userId = DictionaryConvert.intValue(data, "userId");
		_name = DictionaryConvert.stringValue(data, "userName");
		_avatar = DictionaryConvert.intValue(data, "userAvatar");
		_hadVIP = DictionaryConvert.boolValue(data, "hadVIP");
	}
}
