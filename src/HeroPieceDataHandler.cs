/*
 * Holds one piece record per entry in the piece config, filled with the player's saved data and
 * sorted by each record's config order. AddHeroPiece changes one piece and saves at once.
 * SetHeroPiece writes every entry without saving and saves once at the end. Both post the piece
 * reload notification.
 */
using System;
using System.Collections.Generic;

using MiviZo;
using QuavoLin.NotificationCenter;

public class HeroPieceDataNotification
{
	public const string HeroPieceDataReloadNotification = "HeroPieceDataReloadNotification";
}

sealed class HeroPieceDataHandler : DataHandler<HeroPieceDataHandler, Dictionary<string, object>>
{
	private List<HeroPieceData> _heroPieceDatas;

	public HeroPieceDataHandler()
	{
		_tableName = "heroPiece";
		_configRelativeURL = "heroPiece.json";

		_heroPieceDatas = new List<HeroPieceData>();

		LoadConfig();
	}

	protected override void OnLoadUserData()
	{
		_heroPieceDatas.Clear();

		Dictionary<string, object> piecesConfig = _config.dictionaryValue("config");
		Dictionary<string, object> userDict =  GetUserData("list").toDictionary();

		foreach (KeyValuePair<string, object> kv in piecesConfig)
		{
			HeroPieceData data = new HeroPieceData();
			data.ReloadConfig(kv.Value.toDictionary());
			// A configured piece with no saved entry gets an empty dictionary, so every config
			// entry still yields a record.
			data.ReloadData(userDict.dictionaryValue(data.heroPieceId.toString()) ?? new Dictionary<string, object>());

			_heroPieceDatas.Add(data);
		}

		_heroPieceDatas.Sort(delegate(HeroPieceData x, HeroPieceData y)
          {
              return x.order.CompareTo(y.order);
          });
	}

	public List<HeroPieceData> GetHeroPieceList()
	{
		return _heroPieceDatas;
	}

	public HeroPieceData GetHeroPieceData(int heroPieceId)
	{
		foreach (HeroPieceData data in _heroPieceDatas)
		{
			if (data.heroPieceId == heroPieceId)
			{
				return data;
			}
		}

		return null;
	}

	/// <summary>
	/// Passes count straight to SetCount, saves immediately, and alone also posts
	/// CheckHeroStatusNotification.
	/// </summary>
	public void AddHeroPiece(int heroPieceId, int count)
	{
		HeroPieceData data = GetHeroPieceData(heroPieceId);
		data.SetCount(count);
		SetUserDataById(heroPieceId.toString(), data.userData);

		NotificationCenter.Default.Post(HeroPieceDataNotification.HeroPieceDataReloadNotification);
		NotificationCenter.Default.Post("CheckHeroStatusNotification");
	}

	public void SetHeroPiece(Dictionary<string, object> dict)
	{
		Dictionary<string, object> dictList = dict.dictionaryValue("list");
		// A missing or empty "list" returns with no save and no notification.
		if (dictList == null || dictList.Count == 0)
		{
			return;
		}

		foreach (KeyValuePair<string, object> kv in dictList)
		{
			Dictionary<string, object> value = kv.Value.toDictionary();
			int heroPieceId = value.intValue("heroPieceId");

			SetUserDataById(heroPieceId.toString(), value, false);

			HeroPieceData data = GetHeroPieceData(heroPieceId);
			data.ReloadData(value);
		}
		SaveUserData();

		NotificationCenter.Default.Post(HeroPieceDataNotification.HeroPieceDataReloadNotification);
	}

	private void SetUserDataById(string heroPieceId, Dictionary<string, object> data)
	{
		SetUserDataById(heroPieceId, data, true);
	}

	/// <summary>
	/// Adds or replaces the entry under "list" keyed by the id string; a false saveData defers
	/// saving so a batch can save once.
	/// </summary>
	private void SetUserDataById(string heroPieceId, Dictionary<string, object> data, bool saveData)
	{
		Dictionary<string, object> userDataDict =  _userData.toDictionary();
		Dictionary<string, object> listDict = userDataDict.dictionaryValue("list");
		if (listDict.ContainsKey(heroPieceId))
		{
			listDict[heroPieceId] = data;
		}
		else
		{
			listDict.Add(heroPieceId, data);
		}

		SetUserData("list", listDict, saveData);
	}
}
