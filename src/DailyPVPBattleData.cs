/*
 * Holds one user's daily PVP battle record, filled from a dictionary by ReloadData and turned back
 * into one by GetData. The two use different keys for the avatar, userAvatar in and avatar out.
 * Rank is only set through its property, and SelectedItem is read but never written back.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyPVPBattleData
{
	private int _userId;

	/// <summary>
	/// -1 marks no score; ReloadData(null) restores it.
	/// </summary>
	private int _score = -1;

	private int _rank;

	private string _name;

	private int _avatar;

	private ItemId _selectedItem;

	private int _cup;

	private Dictionary<string, object> _battleTeam;

	private bool _hadVIP;

	public int UserId
	{
		get
		{
			return _userId;
		}
		set
		{
			_userId = value;
		}
	}

	public int Score
	{
		get
		{
			return _score;
		}
		set
		{
			_score = value;
		}
	}

	public string Name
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

	public int Avatar
	{
		get
		{
			return _avatar;
		}
		set
		{
			_avatar = value;
		}
	}

	public int Rank
	{
		get
		{
			return _rank;
		}
		set
		{
			_rank = value;
		}
	}

	public ItemId SelectedItem
	{
		get
		{
			return _selectedItem;
		}
	}

	public int Cup
	{
		get
		{
			return _cup;
		}
	}

	public Dictionary<string, object> BattleTeam
	{
		get
		{
			return _battleTeam;
		}
	}

	public bool HadVIP
	{
		get
		{
			return _hadVIP;
		}
		set
		{
			_hadVIP = value;
		}
	}

	public Dictionary<string, object> GetData()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("userId", _userId);
		data.Add("userName", _name);
		data.Add("avatar", _avatar);
		// Turns the -1 placeholder into 0 so no negative score is written out.
		data.Add("score", Mathf.Max(0, _score));
		data.Add("rank", _rank);
		data.Add("cup", _cup);
		data.Add("hadVIP", _hadVIP);
		if (_battleTeam != null)
		{
			data.Add("battleTeam", _battleTeam);
		}
		return data;
	}

	public void ReloadData(Dictionary<string, object> data)
	{
		// Null resets every field to its default except Rank, which neither path touches.
		if (data == null)
		{
			_userId = DictionaryConvert.intValue(data, "userId");
			_score = -1;
			_name = string.Empty;
			_avatar = 1;
			_selectedItem = ItemId.None;
			_cup = 0;
			_battleTeam = null;
			_hadVIP = false;
			return;
		}
		_userId = DictionaryConvert.intValue(data, "userId");
		_score = DictionaryConvert.intValue(data, "score");
		_name = DictionaryConvert.stringValue(data, "userName");
		_avatar = DictionaryConvert.intValue(data, "userAvatar");
		// item.slogan is one key, not a path: the id sits at data[selected][item.slogan][itemId].
		_selectedItem = (ItemId)DictionaryConvert.intValue(DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(data, "selected"), "item.slogan"), "itemId");
		_cup = DictionaryConvert.intValue(data, "cup");
		_hadVIP = DictionaryConvert.boolValue(data, "hadVIP");
		object value;
		// A missing battleTeam becomes null, which makes GetData leave that key out.
		if (data.TryGetValue("battleTeam", out value))
		{
			_battleTeam = ObjectConvert.toDictionary(value);
		}
		else
		{
			_battleTeam = null;
		}
	}

	public override string ToString()
	{
		return string.Format("[DailyPVPBattleData: UserId={0}, Score={1}, Name={2}, Avatar={3}, Rank={4}, SelectedItem={5}, Cup={6}, BattleTeam={7}]", UserId, Score, Name, Avatar, Rank, SelectedItem, Cup, BattleTeam);
	}
}
