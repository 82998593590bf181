/*
 * Keeps the game's shop state: product, shop and slot models are built from the "shop.json" config
 * merged with user data, and honour-shop bought counts and the normal honour product list are
 * cached in user defaults. OnLoadConfig lowercases IAP identifiers on Google Play. OnLoadUserData
 * builds products first, then shops, then slots and counts, because the count step looks products
 * up. RefreshShops or WebGetHonourSelling fetch honour selling data over the "shop" websocket
 * module, and the response handler rewrites both caches, rebuilds slots and counts, and posts
 * reload notifications. Buy and unlock calls check resources locally before sending, and their
 * handlers pass any "changeObject" to ObjectDataHandler.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using QuavoLin;
using QuavoLin.NotificationCenter;
using MiviZo;

internal sealed class ShopDataHandler : DataHandler<ShopDataHandler,Dictionary<string,object>>
{
	/// <summary>
	/// Used as the websocket module of every request, the table name, the key of each area's
	/// product map in config, and the category of view messages.
	/// </summary>
	public const string	WebSocketModuleShop = "shop";

	/// <summary>
	/// User-defaults key for the JSON list of normal honour products taken from the last non-empty
	/// getHonourSelling response; ReloadSoltData reads it back.
	/// </summary>
	public const string LocalSaveNormalHonourProductKey = "MyNormalHonourProductKey";

	/// <summary>
	/// User-defaults key for the bought-count JSON shaped like the sample in ReloadBuyCount;
	/// GetBoughtCountHandler writes it and CleanBuyCountData sets it to "{}".
	/// </summary>
	public const string LocalSaveBuyProductCout = "LocalSaveBuyProductCout";

	/// <summary>
	/// Set once getHonourSelling is sent, cleared by its response (error or success) and by
	/// OnLoadUserData; while it is true RefreshShops returns at once without sending.
	/// </summary>
	private bool _isRefreshing;

	private Dictionary<string, ShopData> _shopDatas;

	/// <summary>
	/// Keyed by the product key used in each area's shop map, not by numeric product id;
	/// GetProductData scans the values to find an id.
	/// </summary>
	private Dictionary<string, ShopProductData> _productDatas;

	/// <summary>
	/// Keyed by slot id converted to string; ReloadSoltData rebuilds it from scratch each time.
	/// </summary>
	private Dictionary<string, ShopSlotData> _soltDatas;

	/// <summary>
	/// Raw deserialized entries handed to every slot's UpdateShopSlotsCount; when empty,
	/// CheckHonourShopRefreshTime and GetHadHonourNewView report that a refresh is due.
	/// </summary>
	private List<object> _normalHonourProducts;

	/// <summary>
	/// Server times compared with NTPManger.Instance.time; a value at or before that time counts as
	/// due.
	/// </summary>
	private int _normalRefreshTime;

	private int _uniqueRefreshTime;

	/// <summary>
	/// All collections exist before LoadConfig is called, so they are non-null whatever that call
	/// goes on to do.
	/// </summary>
	public ShopDataHandler()
	{
		this._tableName = ShopDataHandler.WebSocketModuleShop;
		this._configRelativeURL = "shop.json";
		this._shopDatas = new Dictionary<string, ShopData>();
		this._productDatas = new Dictionary<string, ShopProductData>();
		this._soltDatas = new Dictionary<string, ShopSlotData>();
		_normalHonourProducts = new List<object>();
		LoadConfig();
	}

	public Dictionary<string, ShopData> ShopDatas
	{
		get
		{
			return _shopDatas;
		}
	}

	public Dictionary<string, ShopProductData> ProductDatas
	{
		get
		{
			return _productDatas;
		}
	}

	public Dictionary<string, ShopSlotData> SoltDatas
	{
		get
		{
			return _soltDatas;
		}
	}

	public List<object> NormalHonourProducts
	{
		get
		{
			return _normalHonourProducts;
		}
	}

	/// <summary>
	/// Builds a new list on every read: each config product with a non-empty productIdentifier,
	/// sorted ascending by "order", so orders 3, 1, 2 come back as 1, 2, 3. List.Sort is unstable,
	/// so entries with equal order may come back in any order.
	/// </summary>
	public List<Dictionary<string, object>> IAPProductConfigs
	{
		get
		{
			// 排序
			Dictionary<string, object> products = DictionaryConvert.dictionaryValue(this._config, "products");
			List<Dictionary<string, object>> sortedItems = new List<Dictionary<string, object>>();
			foreach (var kvp in products)
			{
				var item = ObjectConvert.toDictionary(kvp.Value);
                string curPID = DictionaryConvert.stringValue(item, "productIdentifier");
                if (string.IsNullOrEmpty(curPID))
                {
                    continue;
                }
                sortedItems.Add(item);
			}
			sortedItems.Sort((Dictionary<string, object> x, Dictionary<string,object> y) =>
			{
				return DictionaryConvert.intValue(x, "order").CompareTo(DictionaryConvert.intValue(y, "order"));
			});

            return sortedItems;
		}
	}

	public int NormalRefreshTime
	{
		get
		{
			return _normalRefreshTime;
		}
	}

	public int UniqueRefreshTime
	{
		get
		{
			return _uniqueRefreshTime;
		}
	}



	/// <summary>
	/// Rebuilds every model from the current config and user data, then posts both reload
	/// notifications so views redraw.
	/// </summary>
	private void DataReload(NotificationMessage msg)
	{
        OnLoadUserData();
		NotificationCenter.Default.Post("ReloadNotification");
		NotificationCenter.Default.Post("ReloadMainTopUIHonourButtonViewNotification");
	}

    protected override void OnLoadConfig()
	{
        base.OnLoadConfig();
        // The lowered identifier is written back into the entry returned by toDictionary, for
        // example "Gem.Pack1" becomes "gem.pack1"; entries without an identifier are left alone.
        if (BraleTro.IAPManager.IsGooglePlayStoreSelected()) //安卓环境productIdentifier 字母强制转为小写
        {
            Dictionary<string, object> products = DictionaryConvert.dictionaryValue(this._config, "products");
            foreach (var kvp in products)
            {
                var item = ObjectConvert.toDictionary(kvp.Value);
                string curPID = DictionaryConvert.stringValue(item, "productIdentifier");
                if (string.IsNullOrEmpty(curPID))
                {
                    continue;
                }
                item["productIdentifier"] = curPID.ToLower();
            }
        }
	}

	/// <summary>
	/// A product can appear in several areas. The first area that lists it creates the model, with
	/// that area's limit, refresh time and the user's saved state. Each later area lowers AreaId to
	/// the smallest id seen, and overrides limit and refresh time only if it is the player's
	/// current area. If the product is never listed in the current area, it keeps the values of the
	/// first area iterated.
	/// </summary>
	protected override void OnLoadUserData()
	{
		// A user-data reload drops any pending refresh state.
		_isRefreshing = false;
		Dictionary<string, object> config = DictionaryConvert.dictionaryValue(this._config, "config");
		Dictionary<string, object> conProduct = DictionaryConvert.dictionaryValue(this._config, "products");
		Dictionary<string, object> userProducts = DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(this._userData, "shops"), "products");
		// With no saved "shops.products", products are still built, from config values only.
		if (userProducts == null)
		{
			userProducts = new Dictionary<string, object>();
		}
		Dictionary<string, object> conAreas = DictionaryConvert.dictionaryValue(this._config, "areas");
		this._productDatas.Clear();

		int currAreaId = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.AreaId;
		foreach (var itemArea in conAreas)
		{
			Dictionary<string, object> area = ObjectConvert.toDictionary(itemArea.Value);
			int areaId = DictionaryConvert.intValue(area, "areaId");
			Dictionary<string, object> shopProducts = DictionaryConvert.dictionaryValue(area, WebSocketModuleShop);
			foreach (var itemShopProduct in shopProducts)
			{
				Dictionary<string, object> shopProduct = ObjectConvert.toDictionary(itemShopProduct.Value);
				ShopProductData productData;
				if (!this._productDatas.TryGetValue(itemShopProduct.Key, out productData))
				{
					productData = new ShopProductData();
					productData.ReloadConfig(DictionaryConvert.dictionaryValue(conProduct, itemShopProduct.Key));
					this._productDatas.Add(itemShopProduct.Key, productData);
					productData.AreaId = areaId;
					productData.Limit = DictionaryConvert.intValue(shopProduct, "limit");
					productData.RefreshTime = DictionaryConvert.intValue(shopProduct, "refreshTime");
					object userProduct;
					// Saved user state is applied only when the model is created, never on a later
					// area's duplicate entry.
					if (userProducts.TryGetValue(itemShopProduct.Key, out userProduct))
					{
						productData.ReloadData(ObjectConvert.toDictionary(userProduct));
					}
				}
				else
				{
					// Example: seen first in area 2 with limit 5, then in area 1 while the current
					// area is 1, the product ends with AreaId 1 and limit 3.
					productData.AreaId = Mathf.Min(productData.AreaId, areaId);
					if (areaId == currAreaId)
					{
						productData.Limit = DictionaryConvert.intValue(shopProduct, "limit");
						productData.RefreshTime = DictionaryConvert.intValue(shopProduct, "refreshTime");
					}
				}
			}
		}

		// One model per key of the "config" section; GetShopData finds it by the ShopId's integer
		// value as a string, for example 2 becomes "2".
		this._shopDatas.Clear();
		foreach (var itemShop in config)
		{
			string shopId = itemShop.Key;
			ShopData data = new ShopData();
			data.ReloadConfig(ObjectConvert.toDictionary(itemShop.Value));
			this._shopDatas.Add(shopId, data);
		}
		// Must run after _productDatas is filled, since HandlerReloadCount finds products through
		// GetProductData and GetShopProducts.
		ReloadSoltData();
		ReloadBuyCount();
    }

	private void ReloadBuyCount()
	{
		// 赋值集市商品购买情况
		// 存储 购买的类型和数量: {"normalHonourBoughtCount": {"1": 0}, "uniqueHonourBoughtCount": {"304": 0}}
		string boughtCountJson = Common.StringFromUserDefaults(LocalSaveBuyProductCout);
		if (boughtCountJson != null)
		{
			Dictionary<string, object> boughtCountData = JsonParse.DeserializeObject<Dictionary<string, object>>(boughtCountJson);
			this.HandlerReloadCount(boughtCountData);

		}
	}

	/// <summary>
	/// Only the stored string changes: after this, ReloadBuyCount applies nothing, because
	/// HandlerReloadCount returns on an empty map, and CheckHonourShopRefreshTime reports a
	/// refresh. Counts already held in memory stay as they are.
	/// </summary>
	public void CleanBuyCountData()
	{
		string emptyJsonStr = "{}";
		Common.SetStringToUserDefaults(emptyJsonStr, LocalSaveBuyProductCout);
	}

	/// <summary>
	/// Handles each of the two sections the same way. A missing section is ignored. An empty
	/// section resets boughtCount to 0 on every visible Honour-shop product of that type ("normal"
	/// or "unique"). Otherwise each id-to-count pair is applied, so {"normalHonourBoughtCount":
	/// {"1": 2}} sets product 1 to 2 and leaves unique products alone. Any non-empty input ends
	/// with a post of the honour button notification.
	/// </summary>
	private void HandlerReloadCount(Dictionary<string, object> boughtCountData)
	{
		if (boughtCountData == null || boughtCountData.Count == 0)
		{
			return;
		}
		Dictionary<string, object> normalCountData = DictionaryConvert.dictionaryValue(boughtCountData, "normalHonourBoughtCount");
		if (normalCountData != null)
		{
			if (normalCountData.Count == 0) //情况存储的超时数据
			{
				List<ShopProductData> normalProducts = Instance.GetShopProducts(ShopId.Honour);
				foreach (var product in normalProducts)
				{
					if (product.Type.Equals("normal"))
					{
						product.ReloadData(new Dictionary<string, object>() { { "boughtCount", 0 } });
					}
				}
			}
			else
			{
				foreach (var normalItem in normalCountData)
				{
					// GetProductData returns null for an unknown id, so a saved or server key with
					// no matching product is skipped here.
					ShopProductData product = GetProductData(ObjectConvert.toInt(normalItem.Key));
					if (product == null)
					{
						continue;
					}
					product.ReloadData(new Dictionary<string, object>() { { "boughtCount", ObjectConvert.toInt(normalItem.Value) } });
				}
			}

		}

		Dictionary<string, object> uniqueCountData = DictionaryConvert.dictionaryValue(boughtCountData, "uniqueHonourBoughtCount");
		if (uniqueCountData != null)
		{
			if (uniqueCountData.Count == 0)
			{
				List<ShopProductData> uniqueProducts = Instance.GetShopProducts(ShopId.Honour);
				foreach (var product in uniqueProducts)
				{
					if (product.Type.Equals("unique"))
					{
						product.ReloadData(new Dictionary<string, object>() { { "boughtCount", 0 } });
					}
				}
			}
			else
			{
				foreach (var uniqueItem in uniqueCountData)
				{
					ShopProductData product = GetProductData(ObjectConvert.toInt(uniqueItem.Key));
					if (product == null)
					{
						continue;
					}
					product.ReloadData(new Dictionary<string, object>() { { "boughtCount", ObjectConvert.toInt(uniqueItem.Value) } });
				}
			}

		}
		NotificationCenter.Default.Post("ReloadMainTopUIHonourButtonViewNotification");
	}

	/// <summary>
	/// Rebuilds the slot models from the "shopSlots.list" config, giving each one the user's
	/// shopSlotsCount and the cached normal product list, and then reads both refresh times from
	/// user data. A repeated slotId in config makes Dictionary.Add throw.
	/// </summary>
	private void ReloadSoltData()
	{
		_soltDatas.Clear();
		_normalHonourProducts.Clear();
		string normalHonourProductJson = Common.StringFromUserDefaults(LocalSaveNormalHonourProductKey);
		if (normalHonourProductJson != null)
		{
			// This replaces the field with a new list, so a caller that kept an earlier
			// NormalHonourProducts reference still holds the list cleared above.
			this._normalHonourProducts = JsonParse.DeserializeObject< List<object>>(normalHonourProductJson);
			if (this._normalHonourProducts == null)
			{
				this._normalHonourProducts = new List<object>();
			}
		}
		int count = DictionaryConvert.intValue(_userData, "shopSlotsCount");
		Dictionary<string, object> shopSlots = DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(_config, "shopSlots"), "list");
		foreach (var kvp in shopSlots)
		{
			Dictionary<string, object> item = ObjectConvert.toDictionary(kvp.Value);
			ShopSlotData shopSlot = new ShopSlotData();
			shopSlot.ReloadConfig(item);
			shopSlot.UpdateShopSlotsCount(count,_normalHonourProducts);
			_soltDatas.Add(ObjectConvert.toString(shopSlot.slotId), shopSlot);
		}
		_normalRefreshTime = DictionaryConvert.intValue(_userData,"normalRefreshTime");
		_uniqueRefreshTime = DictionaryConvert.intValue(_userData,"uniqueRefreshTime");
	}

	/// <summary>
	/// Returns true if any of these holds: the normal refresh time has been reached, the unique
	/// refresh time has been reached, no normal products are cached, or the bought-count cache is
	/// missing, unparsable to a map, or empty. For example, normalRefreshTime 1000 with an NTP time
	/// of 1200 gives true.
	/// </summary>
	public bool CheckHonourShopRefreshTime()
	{
		bool needRefresh = false;
		string boughtCountJson = Common.StringFromUserDefaults(LocalSaveBuyProductCout);
		Dictionary<string, object> boughtCountData = null;
		if(boughtCountJson != null)
		{
			boughtCountData = JsonParse.DeserializeObject<Dictionary<string, object>>(boughtCountJson);
		}
		if(_normalRefreshTime <= NTPManger.Instance.time)
		{
			needRefresh = true;
		}
		if (_uniqueRefreshTime <= NTPManger.Instance.time)
		{
			needRefresh = true;
		}
		if (_normalHonourProducts.Count == 0)
		{
			needRefresh = true;
		}
		if (boughtCountData == null || boughtCountData.Count == 0) // 没有缓存数据
		{
			needRefresh = true;
		}
		return needRefresh;
	}

	/// <summary>
	/// Posts the honour button notification only when a refresh is due; otherwise nothing happens.
	/// </summary>
	public void UpdateTopButtonUI()
	{
		bool needRefresh = this.CheckHonourShopRefreshTime();
		if (needRefresh)
		{
			NotificationCenter.Default.Post("ReloadMainTopUIHonourButtonViewNotification");
		}
	}



	/// <summary>
	/// Returns true at once, without sending, if a refresh is already pending. Otherwise it sends
	/// getHonourSelling when any product's NeedRefresh is true or, failing that, when
	/// CheckHonourShopRefreshTime is true, and returns whether a request is now pending. The
	/// default here is false, so by default the request shows no indicator and no error popup.
	/// </summary>
	public bool RefreshShops(bool chrysanthemumTurn = false)
	{
		if (_isRefreshing)
			return _isRefreshing;

		bool needRefresh = false;
		foreach (KeyValuePair<string, ShopProductData> kvp in _productDatas)
		{
			ShopProductData shopProduct = kvp.Value;
			if (shopProduct.NeedRefresh())
			{
				needRefresh = true;
				break;
			}
		}

		if (needRefresh)
		{
			WebGetHonourSelling(chrysanthemumTurn);
		}
		else
		{
			needRefresh = this.CheckHonourShopRefreshTime();
			if (needRefresh)
			{
				WebGetHonourSelling(chrysanthemumTurn);
			}
		}
		return _isRefreshing;
	}

	/// <summary>
	/// Scans the visible Honour-shop products of type "unique" and returns 2 as soon as one has no
	/// "viewed" flag in MessageDataHandler. Failing that, it returns 1 if either refresh time is 0
	/// or has passed, or if no normal products are cached, and 0 otherwise. GetShopData throws
	/// KeyNotFoundException if no Honour shop is loaded.
	/// </summary>
	public int GetHadHonourNewView()
	{
		// 0 不显示     1 显示绿色的新     2 显示红色new  
		ShopData shopData = Instance.GetShopData(ShopId.Honour);
		List<object> soltProduct = shopData.Products;
		List<ShopProductData> shopProducts = Instance.GetShopProducts(shopData.ShopId);
		bool isNewView = false;
		foreach (var item in shopProducts)
		{
			if (item.Type.Equals("unique"))
			{
				Dictionary<string, object> viewMessage = DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.GetMessageData(ShopDataHandler.WebSocketModuleShop, ObjectConvert.toString(item.ProductId));
				bool viewed = DictionaryConvert.boolValue(viewMessage, "viewed");
				if (!viewed)
				{
					isNewView = true;
					break;
				}
			}
		}

		if (isNewView)
		{
			return 2;
		}

		if (this._uniqueRefreshTime == 0 || this._uniqueRefreshTime <= NTPManger.Instance.time)
		{
			return 1;
		}
		if (this._normalRefreshTime == 0 || this._normalRefreshTime <= NTPManger.Instance.time)
		{
			return 1;
		}
		if (this._normalHonourProducts.Count == 0)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Looks for the first area, in config iteration order rather than by id, whose id is above the
	/// current area and whose shop map has an entry with a matching "productId", and writes that
	/// entry's refreshTime, limit and areaId into the refs. If nothing matches, the refs keep the
	/// values passed in. For example, with current area 2 and the product listed in areas 1, 3 and
	/// 4 in that order, the result is area 3.
	/// </summary>
	public void GetNextLimit(int productId,ref int area,ref int limit,ref int refreshTime)
	{
		int currAreaId = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.AreaId;
		Dictionary<string, object> conAreas = DictionaryConvert.dictionaryValue(this._config, "areas");
		foreach (var itemArea in conAreas)
		{
			Dictionary<string, object> areaData = ObjectConvert.toDictionary(itemArea.Value);
			int areaId = DictionaryConvert.intValue(areaData, "areaId");
			if(areaId <= currAreaId)
			{
				continue;
			}
			Dictionary<string, object> shopProducts = DictionaryConvert.dictionaryValue(areaData, WebSocketModuleShop);
			foreach (var itemShopProduct in shopProducts)
			{
				Dictionary<string, object> shopProduct = ObjectConvert.toDictionary(itemShopProduct.Value);
				int pid = DictionaryConvert.intValue(shopProduct, "productId");
				if(pid == productId)
				{
					refreshTime = DictionaryConvert.intValue(shopProduct, "refreshTime");
					limit = DictionaryConvert.intValue(shopProduct, "limit");
					area = areaId;
					return;
				}
			}
		}
	}

	/// <summary>
	/// Uses the Dictionary indexer, so an id with no loaded shop throws KeyNotFoundException rather
	/// than returning null.
	/// </summary>
	public ShopData GetShopData(ShopId shopId)
	{
		return this._shopDatas[ObjectConvert.toString(ObjectConvert.toInt(shopId))];
	}

	/// <summary>
	/// Linear scan over every product; returns the first model with this id, or null if none has
	/// it.
	/// </summary>
	public ShopProductData GetProductData(int productId)
	{
		foreach (KeyValuePair<string, ShopProductData> kvp in _productDatas)
		{
			ShopProductData productData = kvp.Value;
			if (productData.ProductId == productId)
			{
				return productData;
			}
		}
		return null;
	}

	/// <summary>
	/// Linear scan like GetProductData; returns null for an unknown slot id.
	/// </summary>
	public ShopSlotData GetShopSlotData(int soltId)
	{
		foreach (KeyValuePair<string, ShopSlotData> kvp in _soltDatas)
		{
			ShopSlotData shopSlotData = kvp.Value;
			if (shopSlotData.slotId == soltId)
			{
				return shopSlotData;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the visible, unlocked products of one shop, sorted ascending by Order; equal orders
	/// may come back in any order.
	/// </summary>
	public List<ShopProductData> GetUnlockProducts(ShopId shopId)
	{
		List<ShopProductData> sortedShopProducts = new List<ShopProductData>();
		foreach (var product in ProductDatas)
		{
			//筛出可见的物品
			if (!product.Value.Visible)
			{
				continue;
			}
			//筛出解锁的物品
			if (!product.Value.Unlock)
			{
				continue;
			}
			//筛出符合条件的物品
			if (product.Value.ShopId == shopId)
			{
				sortedShopProducts.Add(product.Value);
			}
		}
		//排序
		sortedShopProducts.Sort((ShopProductData x, ShopProductData y) => {
			return x.Order.CompareTo(y.Order);
		});
		return sortedShopProducts;
	}

	/// <summary>
	/// Same as GetUnlockProducts but keeps locked products, so locked items can be listed too.
	/// </summary>
	public List<ShopProductData> GetShopProducts(ShopId shopId)
	{
		List<ShopProductData> sortedShopProducts = new List<ShopProductData>();
		foreach (var product in ProductDatas)
		{
			//筛出可见的物品
			if (!product.Value.Visible)
			{
				continue;
			}
			//筛出符合条件的物品
			if (product.Value.ShopId == shopId)
			{
				sortedShopProducts.Add(product.Value);
			}
		}
		//排序
		sortedShopProducts.Sort((ShopProductData x, ShopProductData y) => {
			return x.Order.CompareTo(y.Order);
		});
		return sortedShopProducts;
	}

	/// <summary>
	/// Returns every slot, with no filtering, sorted ascending by order.
	/// </summary>
	public List<ShopSlotData> GetShopSlotProducts()
	{
		List<ShopSlotData> sortedShopSlotProducts = new List<ShopSlotData>();
		foreach (var slotProduct in SoltDatas)
		{
			sortedShopSlotProducts.Add(slotProduct.Value);
		}
		// 排序
		sortedShopSlotProducts.Sort((ShopSlotData x, ShopSlotData y) =>
		{
			return x.order.CompareTo(y.order);
		});
		return sortedShopSlotProducts;
	}

	/// <summary>
	/// The candidates are visible products that have a ProductIdentifier and whose object config
	/// has type "resource" and fid "gem". Sorted by Count, the first one with Count strictly above
	/// lackGem is returned; if none qualifies, the largest is returned, and null if there are no
	/// candidates. With counts 60, 300 and 980, lackGem 300 gives 980, and so does lackGem 5000.
	/// </summary>
	public ShopProductData GetIAPProductData(int lackGem)
	{
		List<ShopProductData> sortedIAPProduct = new List<ShopProductData>();
		foreach (var product in ProductDatas)
		{
			ShopProductData shopProduct = product.Value;
			//筛出可见的物品
			if (!shopProduct.Visible)
			{
				continue;
			}
			if (shopProduct.ProductIdentifier == null)
			{
				continue;
			}
			//筛出兑换钻石的物品
			Dictionary<string, object> conData = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectConfig(shopProduct.Key);
			string AType = DictionaryConvert.stringValue(conData, "type");
			string AfId = DictionaryConvert.stringValue(conData, "fid");
			if (!AType.Equals("resource") || !AfId.Equals("gem"))
			{
				continue;
			}
			sortedIAPProduct.Add(shopProduct);
		}
		//排序
		sortedIAPProduct.Sort((ShopProductData x, ShopProductData y) => {
			return x.Count.CompareTo(y.Count);
		});
        // 如果没有发现满足lackGem的商品，则返回数量最大的钻石物品
		ShopProductData selectProduct = null;
		for(int i = 0; i < sortedIAPProduct.Count; i++)
		{
			ShopProductData product = ListConvert.objectValue<ShopProductData>(sortedIAPProduct, i);
			if (product.Count > lackGem)
			{
				selectProduct = product;
				break;
			}
			selectProduct = product;
		}
		return selectProduct;
	}

	/// <summary>
	/// With chrysanthemumTurn set, the request shows an always-on indicator and a restart popup on
	/// error; without it, it shows neither. The flag is set after RequestStart, so RefreshShops
	/// turns away later calls until GetHonourSellingHandler clears it.
	/// </summary>
	public void WebGetHonourSelling(bool chrysanthemumTurn = true)
	{
		WebSocketRequest request = new WebSocketRequest(
			ShopDataHandler.WebSocketModuleShop,
			"getHonourSelling",
			new OnResponse(GetHonourSellingHandler)
		);
		request.IndicatorType = chrysanthemumTurn ? ActivityIndicatorType.Always : ActivityIndicatorType.None;
		request.PopupType = ErrorPopupType.Restart;
		if (!chrysanthemumTurn)
			request.PopupType = ErrorPopupType.None;
		request.RequestStart();
		_isRefreshing = true;
	}

	/// <summary>
	/// On success it caches the product list only if it is non-empty, so an empty reply keeps the
	/// previous list. GetBoughtCountHandler must run before ReloadBuyCount, because ReloadBuyCount
	/// reads back the cache that GetBoughtCountHandler writes. Slots are then rebuilt from the
	/// cached list and the notifications posted. The refreshing flag is cleared on both the error
	/// and the success path.
	/// </summary>
	private void GetHonourSellingHandler(HTTPRequest request, HTTPMessage response)
	{
		if (response.ErrorCode != ServerErrorCode.NoError)
		{
			_isRefreshing = false;
			return;
		}
		Dictionary<string, object> data = ObjectConvert.toDictionary(response.Data);
		List<object> produts = DictionaryConvert.listValue(data, "product");
		if(produts != null && produts.Count > 0) // 普调集市商品顺序进行缓存
		{
			string soltJsonString = JsonParse.SerializeObject(produts);
			Common.SetStringToUserDefaults(soltJsonString, ShopDataHandler.LocalSaveNormalHonourProductKey);
		}
		GetBoughtCountHandler(data);
		Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue(data, "changeObject");
		if (changeObject != null)
		{
			DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
		}
		ReloadSoltData();
		ReloadBuyCount();
		NotificationCenter.Default.Post("ReloadMainTopUIHonourButtonViewNotification");
		NotificationCenter.Default.Post("ReloadNotification");
		_isRefreshing = false;
	}

	/// <summary>
	/// Takes the "boughtCount" section of a response, applies it to the models and only then saves
	/// it as the cache. A missing or empty section leaves both the models and the cache untouched.
	/// </summary>
	private void GetBoughtCountHandler(Dictionary<string, object> data)
	{
		//"normalHonourBoughtCount": {"1": 0}, "uniqueHonourBoughtCount": {"304": 0}
		if (data == null || data.Count == 0)
		{
			return;
		}
		Dictionary<string, object> boughtCount = DictionaryConvert.dictionaryValue(data, "boughtCount");
		if (boughtCount == null || boughtCount.Count == 0)
		{
			return;
		}
		HandlerReloadCount(boughtCount);
		string boughtCountJson = JsonParse.SerializeObject(boughtCount);
		Common.SetStringToUserDefaults(boughtCountJson, ShopDataHandler.LocalSaveBuyProductCout);
	}

	/// <summary>
	/// The product id must match a loaded product, and honour purchases need a non-null
	/// shopSubName: "normal" sends buyHonourProduct, any other value sends buyUniqueHonourProduct.
	/// A shop id that is neither Honour nor Normal sends nothing. A returned NoError means only
	/// that the request was sent; the outcome comes later through BuyProductNotification.
	/// </summary>
	public ServerErrorCode BuyProduct(ShopId shopId, int productId, string shopSubName = null)
	{
		ShopProductData productData = GetProductData(productId);
		ServerErrorCode errorCode = productData.CheckResourceEnough;
		if (errorCode != ServerErrorCode.NoError)
		{
			return errorCode;
		}

		if (shopId == ShopId.Honour)
		{
			
			if (shopSubName.Equals("normal"))
			{
				WebSocketRequest request = new WebSocketRequest(
					ShopDataHandler.WebSocketModuleShop,
					"buyHonourProduct",
					new OnResponse(BuyHonourProductHandler)
				);
				request.SetParams("productId", productId);
				request.RequestStart();
			}
			else
			{
				WebSocketRequest request = new WebSocketRequest(
					ShopDataHandler.WebSocketModuleShop,
					"buyUniqueHonourProduct",
					new OnResponse(BuyHonourProductHandler)
				);
				request.SetParams("productId", productId);
				request.RequestStart();
			}
		}
		else if (shopId == ShopId.Normal)
		{
			WebSocketRequest request = new WebSocketRequest(
				ShopDataHandler.WebSocketModuleShop,
				"buyProduct",
				new OnResponse(BuyProductHandler)
			);
			request.SetParams("productId", productId);
			request.RequestStart();
		}
		return ServerErrorCode.NoError;
	}

	/// <summary>
	/// On error nothing is posted. On success, change objects and bought counts are applied, and
	/// the product is looked up from the request's own "productId" param, which may be null for an
	/// unknown id.
	/// </summary>
	private void BuyHonourProductHandler(HTTPRequest request, HTTPMessage response)
	{
		if (response.ErrorCode != ServerErrorCode.NoError)
		{
			return;
		}
		Dictionary<string, object> data = ObjectConvert.toDictionary(response.Data);
		Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue(data, "changeObject");
		if (changeObject != null)
		{
			DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
		}
		GetBoughtCountHandler(data);
		int productId = DictionaryConvert.intValue(request.Params, "productId");
		ShopProductData productData = GetProductData(productId);
		NotificationCenter.Default.Post("BuyProductNotification", null, productData);
	}

	/// <summary>
	/// Unlike the honour path, this reloads the product model from the whole response data and does
	/// not touch bought counts.
	/// </summary>
	private void BuyProductHandler(HTTPRequest request, HTTPMessage response)
	{
		if (response.ErrorCode != ServerErrorCode.NoError)
		{
			return;
		}
		Dictionary<string, object> data = ObjectConvert.toDictionary(response.Data);
		Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue(data, "changeObject");
		if (changeObject != null)
		{
			DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
		}
		int productId = DictionaryConvert.intValue(request.Params, "productId");
		ShopProductData productData = GetProductData(productId);
		productData.ReloadData(data);
		NotificationCenter.Default.Post("BuyProductNotification", null, productData);
	}

	/// <summary>
	/// Merges a pushed user-data update. Refresh times and shopSlotsCount are stored only when
	/// above 0, so a 0 cannot clear them. Pushed products are merged into the user products map
	/// read above and reloaded into their models, and a product that goes from locked to unlocked
	/// gets a view message. If anything changed, the data is saved, slots are rebuilt and views are
	/// notified; cached bought counts are not reapplied here.
	/// </summary>
	public	void SetShop(Dictionary<string,object> data)
	{
		bool changed = false;
		Dictionary<string, object> products = DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(_userData, "shops"), "products");
		// A missing products map is created and stored, which alone counts as a change and
		// triggers a save.
		if (products == null)
		{
			products = new Dictionary<string, object>();
			SetUserData("shops", new Dictionary<string, object>() { { "products", products } }, false);
			changed = true;
		}

		Dictionary<string, object> honourShop = DictionaryConvert.dictionaryValue(data, "honourShop");
		if (honourShop != null)
		{
			SetUserData("honourShop", honourShop, false);
			changed = true;
		}

		int count = DictionaryConvert.intValue(data, "shopSlotsCount");
		if (count > 0)
		{
			SetUserData("shopSlotsCount", count, false);
			changed = true;
		}

		int normalRefreshTime = DictionaryConvert.intValue(data, "normalRefreshTime");
		if (normalRefreshTime > 0)
		{
			SetUserData("normalRefreshTime", normalRefreshTime, false);
			changed = true;
		}

		int uniqueRefreshTime = DictionaryConvert.intValue(data, "uniqueRefreshTime");
		if (uniqueRefreshTime > 0)
		{
			SetUserData("uniqueRefreshTime", uniqueRefreshTime, false);
			changed = true;
		}

		Dictionary<string, object> products2 = DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(data, "shops"), "products");
		if (products2 != null)
		{
			DictionaryConvert.addEntriesFromDictionary(products, products2);
			foreach (var product in products2)
			{
				Dictionary<string, object> p = ObjectConvert.toDictionary(product.Value);
				int productId = DictionaryConvert.intValue(p, "productId");
				ShopProductData productData = GetProductData(productId);
				if (productData != null)
				{
					bool oldUnlock = productData.Unlock;
					productData.ReloadData(p);
					if (!oldUnlock && productData.Unlock)
					{
						DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.AddViewMessage(ShopDataHandler.WebSocketModuleShop, ObjectConvert.toString(productData.ProductId));
					}
				}
			}
			changed = true;
		}
		if (changed)
		{
			SaveUserData();
			ReloadSoltData();
			NotificationCenter.Default.Post("ReloadNotification");
			NotificationCenter.Default.Post("ReloadMainTopUIHonourButtonViewNotification");
		}
	}

	/// <summary>
	/// The slot id must exist, since its resource check runs before any request. On a failed check
	/// the error code is returned and nothing is sent.
	/// </summary>
	public ServerErrorCode WebUnlockHonourSlot(int slotId)
	{
		ShopSlotData slotData = GetShopSlotData(slotId);
		ServerErrorCode errorCode = slotData.CheckResourceEnough;
		if (errorCode != ServerErrorCode.NoError)
		{
			return errorCode;
		}

		WebSocketRequest request = new WebSocketRequest(
			ShopDataHandler.WebSocketModuleShop,
			"unlockHonourSlot",
			new OnResponse(UnlockHonourSlotHandler)
		);
		request.SetParams("slot", slotId);
		request.RequestStart();
		return ServerErrorCode.NoError;
	}

	/// <summary>
	/// UnlockSlotNotification is posted before changeObject is applied. The slot models are not
	/// rebuilt here; that waits for the next ReloadSoltData.
	/// </summary>
	private void UnlockHonourSlotHandler(HTTPRequest request, HTTPMessage response)
	{
		if (response.ErrorCode != ServerErrorCode.NoError)
		{
			return;
		}
		NotificationCenter.Default.Post("UnlockSlotNotification");
		Dictionary<string, object> data = ObjectConvert.toDictionary(response.Data);
		Dictionary<string, object> changeObject = DictionaryConvert.dictionaryValue(data, "changeObject");
		if (changeObject != null)
		{
			DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.SetObjects(changeObject);
		}
		NotificationCenter.Default.Post("ReloadMainTopUIHonourButtonViewNotification");
	}
}
