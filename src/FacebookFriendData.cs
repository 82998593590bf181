/*
 * Holds one friend's id, name and synced flag, and converts them to and from a dictionary with the
 * same three keys.
 */
using System;
using System.Collections.Generic;

public class FacebookFriendData
{
	public FacebookFriendData()
	{
	}

	public String Id
	{
		get
		{
			return _id;
		}

		set
		{
			_id = value;
		}
	}

	public String Name
	{
		get
		{
			return _name;
		}

		set
		{
			_name = value;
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

	/// <summary>
	/// Builds a new dictionary on every read, so edits to it never reach this object; Reload reads
	/// these same keys back.
	/// </summary>
	public Dictionary<String, Object> Data
	{
		get
		{
			Dictionary<String, Object> data = new Dictionary<String, Object>();

			data.Add("id", _id);
			data.Add("name", _name);
			data["synced"] = _synced;

			return data;
		}
	}

	public void Reload(Dictionary<String, Object> data)
	{
		_id = DictionaryConvert.stringValue(data, "id");
		_name = DictionaryConvert.stringValue(data, "name");
		_synced = DictionaryConvert.boolValue(data, "synced");
	}

	private String _id;
	private String _name;
	private bool _synced;
}
