/*
 * Keeps one ItemData per configured item, filled in turn from the config's initial data, the item
 * config and the player's saved record, and serves lookups, filters and selection queries over
 * them. Count changes and server item payloads write each item's data back into the "items"
 * section of user data and post ItemDataReloadNotification. Selection changes go through a
 * "setSelected" socket request, whose reply is handed to ObjectDataHandler before SelectItem is
 * posted. NEW badges come from MessageDataHandler view messages.
 */
using System;
using System.Collections.Generic;
using MiviZo;
using QuavoLin.NotificationCenter;

public class ItemNotification
{
	public const string ItemDataReloadNotification = "ItemDataReloadNotification";
	public const string SelectItem = "SelectItem";
}

internal sealed class ItemDataHandler : DataHandler<ItemDataHandler, Dictionary<string, object>>
{
	public const string WebSocketModuleItem = "item";
	public const string ItemTypeItem = "item";
	public const string ItemTypeSlogan = "item.slogan";
	public const string ItemTypeSpaceShip = "item.spaceShip";
	public const string ItemTypeVIP = "item.VIP";

	/// <summary>
	/// Keyed by the item id written as a string, matching the keys of the config and of the saved
	/// "items" section.
	/// </summary>
	Dictionary<string, ItemData> _itemDatas;

	public ItemDataHandler()
		: base()
	{
		_itemDatas = new Dictionary<string, ItemData>();


		_configRelativeURL = "item.json";
		_tableName = WebSocketModuleItem;
		LoadConfig();
	}

	#region DataHandlerBase函数
	protected override void OnLoadUserData()
	{
		base.OnLoadUserData();

		_itemDatas.Clear();

		Dictionary<string, object> items = DictionaryConvert.dictionaryValue<string, object>(_config, "config", null);
		Dictionary<string, object> initData = DictionaryConvert.dictionaryValue<string, object>(
													DictionaryConvert.dictionaryValue<string, object>(_config, "initData", null), "items", null);
		Dictionary<string, object> userItems = GetItems();
		// Only keys present in the config become entries; saved records without a config entry are
		// skipped.
		foreach (KeyValuePair<string, object> item in items)
		{
			var data = new ItemData();
			// 初始物品数据设置
			object obj = null;
			if (initData.TryGetValue(item.Key, out obj))
			{
				data.InitData = ObjectConvert.toDictionary(initData[item.Key], null);    
			}

			// 配置更新
			data.ReloadConfig(ObjectConvert.toDictionary(item.Value, null));
			// 玩家数据更新
			if (DictionaryConvert.containsKey<string, object>(userItems, item.Key))
			{
				data.ReloadData(ObjectConvert.toDictionary(userItems[item.Key], null));
			}
			_itemDatas.Add(item.Key, data);
		}
	}
	#endregion

	#region 公开是否有新物品函数
	/// <summary>
	/// Returns true when no enabled item of this type is selected while some enabled item of the
	/// type exists. Otherwise it returns true only if an enabled item of the type has no "viewed"
	/// message. For example, nothing selected with two enabled items gives true without reading any
	/// messages.
	/// </summary>
	public bool GetHasNewItem(string itemType)
	{
		ItemData data = null;
		var selectedItemId = GetSelectedItem(itemType);
		if (selectedItemId != ItemId.None)
		{
			data = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetItemData(selectedItemId);
		}

		var itemList = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetEnabledItemDatas(itemType);
		if (data == null && itemList.Count > 0)
		{
			return true;
		}

		bool result = false;
		foreach (ItemData item in itemList)
		{
			Dictionary<string, object> msg = DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.GetMessageData("item", "" + item.ItemId + "", true);
			bool hasViewed = DictionaryConvert.boolValue<string, object>(msg, "viewed", false);
			if (!hasViewed)
			{
				result = true;
				break;
			}
		}
		return result;
	}
	#endregion

	#region 获取已选中的物品数据/类型函数
	public ItemData GetSelectedItemData(string mode)
	{
		Dictionary<string, object> dict = DictionaryConvert.dictionaryValue<string, object>(_userData, "selected", null);
		if (mode == null)
		{
			return null;
		}
		// Reads selected[mode].itemId from user data; a missing mode or field yields the default 0
		// before the cast.
		ItemId itemId = (ItemId)DictionaryConvert.intValue<string, object>(DictionaryConvert.dictionaryValue<string, object>(dict, mode, null), "itemId", 0);

		if (itemId == ItemId.None)
		{
			return null;
		}
		ItemData data = GetItemData(itemId);
		return data;
	}

	/// <summary>
	/// A selected item that is no longer enabled is reported as ItemId.None.
	/// </summary>
	public ItemId GetSelectedItem(string mode)
	{
		ItemData data = GetSelectedItemData(mode);
		if (data == null)
		{
			return ItemId.None;
		}

		if (data.IsEnabled)
		{
			return (ItemId)(data.ItemId);
		}
		return ItemId.None;
	}
	#endregion

	#region 公开获取物品数据函数
	/**
	 * 获取玩家拥有的物品列表
	 */
	Dictionary<string, object> GetItems()
	{
		Dictionary<string, object> items = DictionaryConvert.dictionaryValue<string, object>(_userData, "items", null);
		if (items == null)
		{
			items = new Dictionary<string, object>();
			_userData["items"] = items;
		}
		return items;
	}

	public ItemData GetItemData(ItemId itemId)
	{
		// The item must be configured; the dictionary indexer throws KeyNotFoundException for any
		// other id.
		ItemData data = _itemDatas[ObjectConvert.toString((int)itemId, null)];
		return data;
	}

	/// <summary>
	/// Null or empty filters match everything; for example, itemType "item.slogan" with no category
	/// returns every enabled slogan item.
	/// </summary>
	public List<ItemData> GetEnabledItemDatas(string itemType = null, string itemCategory = null)
	{
		List<ItemData> enabledItems = new List<ItemData>();
		foreach (ItemData item in _itemDatas.Values)
		{
			if (!item.IsEnabled)
			{
				continue;
			}

			bool match = true;
			if (!string.IsNullOrEmpty(itemType))
			{
				match = match && item.ItemType.Equals(itemType);
			}
			if (!string.IsNullOrEmpty(itemCategory))
			{
				match = match && item.ItemCategory.Equals(itemCategory);
			}

			if (match)
			{
				enabledItems.Add(item);
			}
		}
		return enabledItems;
	}
	#endregion

	#region 获取经验恢复物品数据函数
	public List<ItemData> GetHeroExpItemList()
	{
		List<ItemData> ownedSalves = new List<ItemData>();
		// Steps the enum by one, so every integer value from HeroExpSalve1 through HeroExpSalve5
		// is looked up; only items with a positive count are returned.
		for (ItemId itemId = ItemId.HeroExpSalve1; itemId <= ItemId.HeroExpSalve5; itemId = itemId + 1)
		{
			ItemData data = GetItemData(itemId);
			if (data.Count > 0)
			{
				ownedSalves.Add(data);
			}
		}
		return ownedSalves;
	}
	#endregion

	public bool CheckEnough(string itemId, int cost)
	{
		ItemData data = GetItemData((ItemId)ObjectConvert.toInt(itemId, 0));
		return data.CheckEnough(cost);
	}

	public void ChangeItems(List<Dictionary<string, object>> changes)
	{
		foreach (Dictionary<string, object> item in changes)
		{
			// Each change entry gives itemId and count; missing fields default to 0.
			ChangeItem((ItemId)DictionaryConvert.intValue<string, object>(item, "itemId", 0), DictionaryConvert.intValue<string, object>(item, "count", 0));
		}
	}

	public void ChangeItem(ItemId itemId, int change)
	{
		ChangeItem(itemId, change, true);
	}

	public void ChangeItem(ItemId itemId, int change, Boolean checkLimit)
	{
		ChangeItem(itemId, change, checkLimit, true);
	}

	/// <summary>
	/// Changes the count, saves the item's data into user data at once, and posts the reload
	/// notification with the item id string, so each change sends one post.
	/// </summary>
	public void ChangeItem(ItemId itemId, int change, Boolean checkLimit, Boolean reloadNow)
	{
		ItemData data = GetItemData(itemId);
		data.ChangeCount(change, checkLimit);
		SetUserDataById(ObjectConvert.toString((int)itemId, null), data.Data);
		NotificationCenter.Default.Post(ItemNotification.ItemDataReloadNotification, null, ObjectConvert.toString((int)itemId, null), false);
	}

	/**
	 * 物品数据设置
	 */
	public void SetItem(Dictionary<string, object> dict)
	{
		var items = DictionaryConvert.dictionaryValue<string, object>(dict, "items", null);
		if (items != null && items.Count > 0)
		{
			foreach (KeyValuePair<string, object> item in items)
			{
				var itemData = ObjectConvert.toDictionary(item.Value, null);
				ItemId itemId = (ItemId)DictionaryConvert.intValue<string, object>(itemData, "itemId", 0);
				ItemData data = GetItemData(itemId);
				// 获取原先的时间戳
				int timestamp = data.EffectiveTimeStamp;
				data.ReloadData(itemData);
				SetUserDataById(ObjectConvert.toString((int)itemId, null), data.Data, false);
				if (timestamp < NTPManger.Instance.time && data.EffectiveTimeStamp > NTPManger.Instance.time)
				{
					// 添加新消息
					DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.AddViewMessage("item", itemId.ToString("D"));
				}
                // An enabled VIP item clears the GiftPackVIPShowPopup flag in user defaults.
                if (data.ItemId == (int)ItemId.VIP && data.IsEnabled)
                {
                    Common.SetBoolToUserDefaults(false, "GiftPackVIPShowPopup");
                }
			}	
		}

		var selected = DictionaryConvert.dictionaryValue<string, object>(dict, "selected", null);
		if (selected != null)
		{
			// 设置已选中的item数据
			var userSelected = DictionaryConvert.dictionaryValue<string, object>(_userData, "selected", null);
			// New selections are merged over existing ones, so modes not in the payload keep their
			// earlier choice.
			if (userSelected == null)
			{
				userSelected = new Dictionary<string, object>();
			}
			DictionaryConvert.addEntriesFromDictionary(userSelected, selected);
			SetUserData("selected", userSelected, false);
		}
		// Records above are stored without saving; one save and one reload notification with no
		// item id cover the whole payload.
		SaveUserData();
		NotificationCenter.Default.Post(ItemNotification.ItemDataReloadNotification, null, null, false);
	}

	void SetUserDataById(string itemId, Dictionary<string, object> data)
	{
		SetUserDataById(itemId, data, true);
	}

	/// <summary>
	/// Replaces or adds the record under its id, then writes the whole "items" dictionary back,
	/// saving only when saveData is true.
	/// </summary>
	void SetUserDataById(string itemId, Dictionary<string, object> data, Boolean saveData)
	{
		var items = GetItems();
		if (items.ContainsKey(itemId))
		{
			items[itemId] = data;
		}
		else
		{
			items.Add(itemId, data);
		}
		SetUserData("items", items, saveData);
	}

	// 设置已选中物品
	/**
	 * mode: 物品类型
	 * itemId: 物品编号
	 */
	public void SetSelected(string itemType, int itemId, bool chrysanthemumTurn = true)
	{
		var request = new WebSocketRequest(WebSocketModuleItem, "setSelected", SetSelectedHander);
		request.SetParams("mode", itemType);
		request.SetParams("itemId", itemId);
		// chrysanthemumTurn chooses between an always-shown activity indicator and none.
		request.IndicatorType = chrysanthemumTurn ? ActivityIndicatorType.Always : ActivityIndicatorType.None;
		request.RequestStart();
	}

	public void SetSelectedHander(HTTPRequest request, HTTPMessage response)
	{
		if (response.ErrorCode == ServerErrorCode.NoError)
		{
			var responseData = ObjectConvert.toDictionary(response.Data, null);
			var changeObject = DictionaryConvert.dictionaryValue<string, object>(responseData, "changeObject", null);
			if (changeObject != null)
			{
				// 数据统一设置
				DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
			}
		}
		// SelectItem is posted on failure too and carries the mode sent with the request, so
		// listeners get it whether or not the change was applied.
		var itemType = DictionaryConvert.stringValue<string, object>(request.Params, "mode", null);
		NotificationCenter.Default.Post(ItemNotification.SelectItem, null, itemType, false);
	}
}
