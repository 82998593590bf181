/*
 * Shows the gift packs a player can buy right now as tabs, with the selected pack's rewards,
 * prices and countdown, and handles buying it. The constructor sets the package and resource
 * names. OnInit binds the FairyGUI lists and buttons, builds the pack list, renders the tabs and
 * rewards, fills the price labels and starts a one-second timer. Every refresh (first load, tab
 * click, purchase success) rebuilds _giftPackList and _giftPackData, then reloads tabs, rewards
 * and prices in that order. Purchase results arrive as NotificationCenter messages, and when no
 * pack is left the window closes itself.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using Desc_GiftPack;
using QuavoLin.NotificationCenter;
using BraleTro;
using UnityEngine.Purchasing;

public class GiftPackMainWindow : PopupWindow 
{
	/// <summary>
	/// Added as a UI source in UIInitViewData; its package is removed in Dispose.
	/// </summary>
	private GiftPackUISource _uiSource = null;
	//UI阶段
	private UI_GiftPackMainNode _mainNode = null;
	private UI_GiftPackNode _node = null;
	//数据阶段
	private GiftPackData _giftPackData = null;
	/// <summary>
	/// Reward dictionaries read by RenderListItem through the keys "key", "count" and optionally
	/// "type"; m_list.numItems is set from this count.
	/// </summary>
	private List<object> _rewards = null;

	/// <summary>
	/// A gift pack id, not a list position. When the id is not in the built list, the selection
	/// falls back to the first pack after sorting.
	/// </summary>
	private int _tabIndexId = 0;
	private List<GiftPackData> _giftPackList = null;

	/// <summary>
	/// Counts HttpLoading indicators posted with true by BuyEvent that no success or failure
	/// handler has yet hidden; reset to zero in OnInit.
	/// </summary>
	private int _webLoadingIndex;

	/// <summary>
	/// giftPackId picks the tab selected on opening. The default 0 matches none of the ids 1–4 used
	/// here, so the highest-Order pack is selected.
	/// </summary>
	public GiftPackMainWindow(int giftPackId = 0) 
	{
		_tabIndexId = giftPackId;
		UIInitViewData();
	}

	public UI_GiftPackMainNode MainNode
	{
		get{
			return _mainNode;
		}
	}

	private void UIInitViewData()
	{
		_uiSource = new GiftPackUISource ();
		AddUISource (_uiSource);

		HadGaussianBlur = true;
		HadTopUI = false;

		PackageName = "Desc_GiftPack";
		ResourceName = "GiftPackMainNode";

		_rewards = new List<object> ();
		_giftPackList = new List<GiftPackData>();
	}

	public override void Dispose()
	{
		// Both timers call methods that touch this window's nodes, so they are removed before the
		// base disposal.
		Timers.inst.Remove (UpdateTime);
		Timers.inst.Remove (CloseMainEvent);

		_uiSource.RemovePackage ();

		base.Dispose ();
	}

	//MARK: - 初始化UI
	protected override void OnInit()
	{
		base.OnInit ();

		_webLoadingIndex = 0;

		// The content pane must be a UI_GiftPackMainNode, since _node and every list below are
		// reached through it.
		_mainNode = contentPane as UI_GiftPackMainNode;
		_node = _mainNode.m_node;

		//TabListItem
		_mainNode.m_tabList.itemRenderer = RenderTabListItem;
		_mainNode.m_tabList.onClickItem.Add (TabEvent);

		//点击“购买”按钮
		_node.m_buyButton.onClick.Add (BuyEvent);

		//Item
		_node.m_list.itemRenderer = RenderListItem;

		//检查并初始化GiftPack数据
		CheckGiftPackList();
		// CheckGiftPackList must run first, because both reload methods read _giftPackList and
		// _giftPackData, which it sets.
		ReloadTabView ();
		ReloadRewardView ();

		//设置价格显示
		PurchaseInitialized ();

		//定时器(倒计时)
		Timers.inst.Add (1f, -1, UpdateTime);
		// Called once directly so the countdown label is filled before the first timer tick, one
		// second later.
		UpdateTime();

		//购买成功
		NotificationCenter.Default.Register("PurchaseInitialized", this, (msg) => {
			this.PurchaseInitialized();
		});
		// BuyProductNotification carries the ShopProductData in UserInfo, while PurchaseFailed
		// carries it in Source, which is why the two handlers read different fields.
		NotificationCenter.Default.Register("BuyProductNotification", this, (msg) => {
			this.PurchaseSucceed(msg);
		});
		NotificationCenter.Default.Register("PurchaseFailed", this, (msg) => {
			this.PurchaseFailed(msg);
		});
		NotificationCenter.Default.Register("ItemDataReloadNotification", this, (msg) => {
			// Only the VIP pack (id 4) reloads here, because its reward view shows remaining days
			// read from the VIP item data.
			if(_giftPackData != null && _giftPackData.GiftPackId ==  4){
				this.ReloadRewardView();
			}
		});


		// A change in resources can change whether a resource cost is affordable, which
		// PurchaseInitialized shows through the cost label color.
		NotificationCenter.Default.Register("ResourcesDataReloadNotification", this, (msg) => {
			this.PurchaseInitialized();
		});

	}

	/// <summary>
	/// Candidates are the four fixed pack ids. The VIP pack (4) needs only Unlock. Packs 1–3 also
	/// need IsTakeEffect and must be neither bought nor expired.
	/// </summary>
	private void CheckGiftPackList()
	{
		_giftPackList.Clear ();

		GiftPackData newbieGiftPackData = DataHandler<GiftPackDataHandler,Dictionary<string,object>>.Instance.GetGiftPackData (1);
		GiftPackData revengeGiftPackData = DataHandler<GiftPackDataHandler,Dictionary<string,object>>.Instance.GetGiftPackData (2);
		GiftPackData superRevengeGiftPackData = DataHandler<GiftPackDataHandler,Dictionary<string,object>>.Instance.GetGiftPackData (3);
		GiftPackData vipGiftPackData = DataHandler<GiftPackDataHandler,Dictionary<string,object>>.Instance.GetGiftPackData (4);


		if (vipGiftPackData.Unlock) {
			_giftPackList.Add (vipGiftPackData);
		}


		if (newbieGiftPackData.Unlock && newbieGiftPackData.IsTakeEffect && !newbieGiftPackData.IsBought && !newbieGiftPackData.IsExpire) {
			_giftPackList.Add (newbieGiftPackData);
		} 

		if (revengeGiftPackData.Unlock && revengeGiftPackData.IsTakeEffect && !revengeGiftPackData.IsBought && !revengeGiftPackData.IsExpire) {
			_giftPackList.Add (revengeGiftPackData);
		}	

		if (superRevengeGiftPackData.Unlock && superRevengeGiftPackData.IsTakeEffect && !superRevengeGiftPackData.IsBought && !superRevengeGiftPackData.IsExpire) {
			_giftPackList.Add (superRevengeGiftPackData);
		}


		// With nothing to show, closing is deferred by a one-shot timer of 1/30 second rather than
		// done inside OnInit.
		if (_giftPackList.Count == 0) {
			//添加当前页面关闭事件
			Timers.inst.Add (1f / 30, 1, CloseMainEvent);
		} else {
			// Sorts by Order, highest first: Orders 1, 3, 2 become 3, 2, 1. So the first tab and
			// the fallback selection are the highest-Order pack.
			_giftPackList.Sort ((GiftPackData x, GiftPackData y) => {
				if (x.Order > y.Order)
				{
					return -1;
				}
				else if (x.Order < y.Order)
				{
					return 1;
				}
				return 0;
			});

			bool hasTabIndex = false;
			// The loop does not stop at a match, so if two packs share an id the last one is
			// selected.
			foreach (GiftPackData data in _giftPackList) 
			{
				if(data.GiftPackId == _tabIndexId)
				{
					_giftPackData = data;
					hasTabIndex = true;
				}
			}

			if(hasTabIndex == false)
			{
				_giftPackData = _giftPackList[0];
				_tabIndexId = _giftPackData.GiftPackId;
			}
		}
	}

	/// <summary>
	/// Re-fetches each pack already listed by its id and keeps only those not bought. Packs are
	/// never added here, and unlock, effect and expiry are not re-checked. Sorting and selection
	/// then work as in CheckGiftPackList.
	/// </summary>
	private void UpdateGiftPackList()
	{
		List<GiftPackData> arr = new List<GiftPackData> ();
		for (int i = 0; i < _giftPackList.Count; i++) {
			GiftPackData data = _giftPackList [i];
			// The fresh object is used so IsBought reflects a purchase that has just completed.
			data = DataHandler<GiftPackDataHandler,Dictionary<string,object>>.Instance.GetGiftPackData (data.GiftPackId);
			if (!data.IsBought) {
				arr.Add (data);
			}
		}

		if (arr.Count > 0) {
			_giftPackList = arr;
		} else {
			_giftPackList.Clear ();
		}

		if (_giftPackList.Count == 0) {
			//添加当前页面关闭事件
			Timers.inst.Add (1f / 30, 1, CloseMainEvent);
		} else {
			_giftPackList.Sort ((GiftPackData x, GiftPackData y) => {
				if (x.Order > y.Order)
				{
					return -1;
				}
				else if (x.Order < y.Order)
				{
					return 1;
				}
				return 0;
			});

			bool hasTabIndex = false;
			foreach (GiftPackData data in _giftPackList) 
			{
				if(data.GiftPackId == _tabIndexId)
				{
					_giftPackData = data;
					hasTabIndex = true;
				}
			}

			if(hasTabIndex == false)
			{
				_giftPackData = _giftPackList[0];
				_tabIndexId = _giftPackData.GiftPackId;
			}
		}
	}

	private void ReloadTabView()
	{
		// With no packs, the whole main node is hidden and the tab count is left as it was.
		if (_giftPackList.Count == 0) {
			_mainNode.visible = false;
		}
		else
		{
			// Setting numItems makes FairyGUI call RenderTabListItem once for each index.
			_mainNode.m_tabList.numItems = _giftPackList.Count;
		}
	}

	/// <summary>
	/// Follows a chain from pack to product, to reward config, to its "list" entry. A null at any
	/// step leaves _rewards empty, so the reward list renders no items.
	/// </summary>
	private void ReloadRewardView()
	{
		_rewards.Clear();

		if (_giftPackData != null) {
			//Reward
			ShopProductData productData = DataHandler<ShopDataHandler,Dictionary<string,object>>.Instance.GetProductData(_giftPackData.ProductId);
			if(productData != null){
				Dictionary<string,object> rewardConfig = DataHandler<RewardDataHandler,Dictionary<string,object>>.Instance.GetRewardConfig(productData.RewardId);
				if(rewardConfig != null){
					List<object> rewardList = rewardConfig.listValue("list");
					if(rewardList != null){
						_rewards = ListConvert.copy(rewardList);
						// The VIP pack gets one extra entry of 10 resourceEnergy typed "daily".
						// RenderListItem marks it with the small label and the "DAILY ENERGY"
						// title.
						if ( _giftPackData.GiftPackId == 4 ) 
						{
							//玩家获得的“每日精力”
							Dictionary<string,object> dailyEnergy = new Dictionary<string, object>() {{"key", "resourceEnergy"}, {"count" , 10}, {"type", "daily"}};
							_rewards.Add(dailyEnergy);
						}

					}
				}

				//Buy Button
				float save = DictionaryConvert.floatValue(_giftPackData.Config,"save");
				// save is a fraction, so 0.6 shows as "60%".
				int saveValue = Mathf.RoundToInt (save * 100);
				_node.m_saveLabel2.text = saveValue + "%";

				float price =  DictionaryConvert.floatValue(_giftPackData.Config,"price");
				// These price labels are overwritten by PurchaseInitialized, which every refresh
				// path calls right after this method.
				_node.m_buyButton.m_priceLabel.text = "$" + price;

				// The pre-discount price is worked back from the sale price. For example, a price
				// of 2 with a save of 0.5 gives 2 / 0.5 = 4.
				float salePrice = price / (1 - save);

				_node.m_buyButton.m_saleLabel.text = "$" + System.Math.Round(salePrice, 2);
			}

			//Status
			if (_giftPackData.GiftPackId == 1) 
			{
				// Page by pack id: 1 newbie, 2 revenge, 3 superRevenge, 4 vip. Any other id keeps
				// the previous page.
				_node.m_status.selectedPage = "newbie";
			}
			else if (_giftPackData.GiftPackId == 2) 
			{
				_node.m_status.selectedPage = "revenge";
			}
			else if (_giftPackData.GiftPackId == 3) 
			{
				_node.m_status.selectedPage = "superRevenge";
			}
			else if (_giftPackData.GiftPackId == 4) 
			{
				_node.m_status.selectedPage = "vip";

				ItemData data = DataHandler<ItemDataHandler,Dictionary<string,object>>.Instance.GetItemData(ItemId.VIP);
				if(data.IsEnabled){
					int interval = data.EffectiveTimeStamp - NTPManger.Instance.time;
					// Remaining days round up. An interval of 90000 s is 1.04 days and shows 2,
					// while exactly 86400 s shows 1.
					int day = Mathf.CeilToInt(interval / (60f * 60 * 24));
					_node.m_dayLabel.text = day.ToString();	
				}else{
					_node.m_dayLabel.text = "0";	
				}

			}
		}

		// Set after all the guards, so the list shrinks to zero items when no reward data was
		// found.
		_node.m_list.numItems = _rewards.Count;
	}

	/// <summary>
	/// The optional param lets this method be used as a Timers callback.
	/// </summary>
	private void CloseMainEvent(object param = null)
	{
		this.CloseBtnEvent ();
	}

	/// <summary>
	/// Every way of closing (close button, the empty-list timer, a purchase that empties the list)
	/// passes here, so the VIP gift pack popup option is always removed.
	/// </summary>
	public override void CloseBtnEvent()
	{
		//popup界面状态，是否还显示该界面
		DataHandler<PopupDataHandler,Dictionary<string,object>>.Instance.RemovePopupOption(PopupNodeOption.PopupNodeOptionVIPGiftPack);
		base.CloseBtnEvent ();
	}

	//MARK: - Purchase
	private void PurchaseSucceed(NotificationMessage msg)
	{
		// Hides one loading indicator for each purchase still pending. The > 0 guard keeps the
		// count from going negative and skips the hide when this window posted no show.
		if (_webLoadingIndex > 0) {
			_webLoadingIndex--;
			NotificationCenter.Default.Post (NotificationConfig.HttpLoading, null, false);
		}

		// The counter is decremented before this check, so even a message without product data
		// hides the indicator.
		ShopProductData productData = msg.UserInfo as ShopProductData;
		if (productData == null)
		{
			return;
		}

		// Re-enables the buttons that BuyEvent locked while the purchase was pending.
		_node.m_buyButton.touchable = true;
		_mainNode.m_closeButton.touchable = true;


		UpdateGiftPackList ();
		ReloadTabView ();
		ReloadRewardView ();

		//设置价格显示
		PurchaseInitialized ();

		// The reward window below is still shown after this close.
		if (_giftPackList.Count == 0) {
			//添加当前页面关闭事件
			CloseBtnEvent();
		}

		Dictionary<string,object> rewardConfig = DataHandler<RewardDataHandler,Dictionary<string,object>>.Instance.GetRewardConfig(productData.RewardId);
		List<object> rewardList = rewardConfig.listValue("list");

		Dictionary<string, object> rewardData = new Dictionary<string, object>();
		rewardData.Add("title", Common.LocalizedStringForKey("获得"));
		rewardData.Add("rewards", rewardList);
		// Shows the purchased product's reward list under the localized "获得" title.
		RewardWindow win = new RewardWindow(new List<object>{ rewardData });
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(win);
	}

	private void PurchaseFailed(NotificationMessage msg)
	{
		ShopProductData productData = msg.Source as ShopProductData;
		if (productData == null)
		{
			return;
		}

		if (_webLoadingIndex > 0) {
			_webLoadingIndex--;
			NotificationCenter.Default.Post (NotificationConfig.HttpLoading, null, false);
		}

		_node.m_buyButton.touchable = true;
		_mainNode.m_closeButton.touchable = true;


		Dictionary<string,object> error = msg.UserInfo.toDictionary();
		//只需提示平台错误提示，网络等错误不提示
		//https://docs.unity3d.com/ScriptReference/Purchasing.PurchaseFailureReason.html
		PurchaseFailureReason platformError = (PurchaseFailureReason)error.intValue("apiErrorCode");
		// A cancelled purchase, or purchasing being unavailable, produces no alert. Every other
		// reason shows the same store-connection message.
		if (platformError != PurchaseFailureReason.PurchasingUnavailable && platformError != PurchaseFailureReason.UserCancelled) {
			AlertWindow win = new AlertWindow(string.Empty, Common.LocalizedStringForKey("Cannot connect to iTunes Store, please try it later."), AlertWindowStatus.OkTitle);
			DataHandler<PopupDataHandler,Dictionary<string,object>>.Instance.ShowWindow(win);
		}

		// A server error code is only logged and is not shown to the player.
		ServerErrorCode serverError = (ServerErrorCode)error.intValue("serverErrorCode");
		if (serverError != ServerErrorCode.NoError) {
			Debug.Log ("serverErrorCode:" + serverError);
		}
	}

	//MARK: - 倒计时
	private void UpdateTime(object param = null)  {
		if (_giftPackData == null) {
			return;
		}

		int remain = _giftPackData.ExpireTime - NTPManger.Instance.time;
		string remainFormat = string.Empty;
		// Formats by remaining seconds: 0 or less shows zero seconds and stops the timer, under
		// 86400 (one day) uses hours-minutes-seconds, and anything longer (such as 90000) uses
		// days-hours-minutes.
		if (remain <= 0) {
			remainFormat = "0" + Common.LocalizedStringForKey("秒");
			Timers.inst.Remove (UpdateTime);
		} else if(remain < 86400){
			remainFormat = Common.RemainingTimeHMS (remain, 3);
		}else {
			remainFormat = Common.RemainingTimeDHM (remain, 3);
		}

		_node.m_timeValueLabel.text = remainFormat;
	}

	//MARK: - RenderListItems
	private void RenderTabListItem(int index, GObject obj)
	{
		// The pack is stored on the button so TabEvent can read it back from the clicked item.
		GiftPackData data = _giftPackList [index];
		UI_GiftTabButton button = obj as UI_GiftTabButton;
		button.data = data;

		// Default states are set before the per-tab ones, so no item keeps settings from an index
		// it rendered earlier. The selected tab uses page "2".
		button.m_status.selectedPage = "1";
		button.m_titleColor.selectedPage = "white";

		if (data.GiftPackId == _tabIndexId) {
			button.m_status.selectedPage = "2";
		}

		// TextFormat is read, changed and assigned back. The VIP tab then gets size 100 and the
		// yellow title.
		TextFormat format = button.m_title.textFormat;
		format.size = 55;
		button.m_title.textFormat = format;

		if (data.GiftPackId == 4) {
			format.size = 100;
			button.m_title.textFormat = format;
			button.m_titleColor.selectedPage = "yellow";
		}

		string tabTitle = data.Config.stringValue ("subtitle");
		button.m_title.text = Common.LocalizedStringForKey(tabTitle);
	}

	private void RenderListItem(int index, GObject obj)
	{
		UI_ItemNode node = obj as UI_ItemNode;

		Dictionary<string,object> reward = ListConvert.dictionaryValue (_rewards, index);

		string itemKey = reward.stringValue ("key");

		int count = reward.intValue ("count");
		Dictionary<string,object> itemUIConfig = DataHandler<ObjectDataHandler,Dictionary<string,object>>.Instance.GetObjectUIConfig(itemKey);

		node.m_title.text = Common.LocalizedStringForKey(itemUIConfig.stringValue ("title"));
		node.m_smallLabelNode.visible = false;
		node.m_icon.visible = true;
		node.m_icon2.visible = false;
		node.m_countLabel.text = "+" + count.ToString ();

		// The icon and count text depend on the item key. itemShield shows "Max" instead of a
		// count, and itemVIP swaps to the second icon with a "VIP ONLY" label.
		if (itemKey.Equals ("resourceEnergy")) {
			node.m_icon.url = UIPackage.NormalizeURL ("ui://Resource_Icon/EnergyItem");
		} else if (itemKey.Equals ("itemRevenge")) {
			node.m_icon.url = UIPackage.NormalizeURL ("ui://Resource_Icon/RevengeItem");
		} else if (itemKey.Equals ("itemShield")) {
			node.m_icon.url = UIPackage.NormalizeURL ("ui://Resource_GiftPack/ShieldItem");
			node.m_countLabel.text = Common.LocalizedStringForKey ("Max");
		} else if (itemKey.Equals("itemPowerSurprise"))
		{
			node.m_icon.url = itemUIConfig.stringValue ("url");
		} else if (itemKey.Equals ("itemVIP")) {
			node.m_title.text = Common.LocalizedStringForKey("avatar border");
			node.m_icon2.visible = true;
			node.m_icon.visible = false;
			node.m_countLabel.text = Common.LocalizedStringForKey("VIP ONLY");
		}


		// This runs after the key-based branches. On pack 1 the UI-config url replaces any icon
		// url set above, whatever the key.
		if (_tabIndexId == 1) {
			node.m_backgroundColor.selectedPage = "purple";
			node.m_icon.url = itemUIConfig.stringValue ("url");
		} else if (_tabIndexId == 4) 
		{
			node.m_backgroundColor.selectedPage = "blue";
			string type = reward.stringValue ("type");
			// Only the entry added by ReloadRewardView for the VIP pack has type "daily".
			if (type != null && type.Equals ("daily")) {
				node.m_smallLabelNode.visible = true;

				node.m_title.text = Common.LocalizedStringForKey("DAILY ENERGY");
			}


		} else 
		{
			node.m_backgroundColor.selectedPage = "brown";
		}
	}

	/// <summary>
	/// Fills the buy button from the product's "cost" list. A "money" cost shows prices, using the
	/// store product's localized price when IAPManager returns one. Any other key shows a resource
	/// cost, colored by whether the player has enough.
	/// </summary>
	private void PurchaseInitialized()
	{
		if (_giftPackData == null) {
			return;
		}

		ShopProductData productData =  DataHandler<ShopDataHandler,Dictionary<string,object>>.Instance.GetProductData(_giftPackData.ProductId);
		if(productData == null){
			return;
		}

		float save =  DictionaryConvert.floatValue(_giftPackData.Config,"save");

		string normalPrice =  DictionaryConvert.stringValue(_giftPackData.Config,"price");

		List<object> costArr = productData.Config.listValue ("cost");

		Product iapProduct = null;
		if(productData.ProductIdentifier != null){
			iapProduct = IAPManager.Instance.GetProduct (productData.ProductIdentifier);
		}

		// Each cost entry writes the same labels, so with several entries the last one decides
		// what is shown.
		foreach (object cost in costArr) {
			Dictionary<string,object> costDic = cost.toDictionary ();
			string costFid = DictionaryConvert.stringValue (costDic, "key");
			float costCount = DictionaryConvert.floatValue (costDic, "count");
			if (costFid.Equals ("money")) {

				_node.m_buyButton.m_status.selectedPage = "price";

				if (iapProduct == null) {
					_node.m_buyButton.m_priceLabel.text = "$" +  costCount;

					float salePrice = costCount / (1 - save);
					_node.m_buyButton.m_saleLabel.text = "$" + System.Math.Round (salePrice, 2);
				} else {
					// Same derivation as in ReloadRewardView, but from the store's localized
					// price, so the sale label matches the store currency.
					float salePrice = ObjectConvert.toFloat (iapProduct.metadata.localizedPrice) / (1 - save);

					string symbol = DataHandler<LocalizableDataHandler,Dictionary<string,object>>.Instance.GetCurrencySymbol(iapProduct.metadata.isoCurrencyCode);
					if (symbol == null) {
						// Currency codes with no known symbol fall back to "$".
						symbol = "$";
					}
					_node.m_buyButton.m_saleLabel.text = symbol + System.Math.Round (salePrice, 2);
					_node.m_buyButton.m_priceLabel.text = iapProduct.metadata.localizedPriceString;
				}

			} else {
				_node.m_buyButton.m_status.selectedPage = "resource";

				Dictionary<string,object> objectUIConfig = DataHandler<ObjectDataHandler,Dictionary<string,object>>.Instance.GetObjectUIConfig(costFid);

				// Affordability is checked against the "fid" from the UI config, not against the
				// cost key itself.
				string fid = objectUIConfig.stringValue ("fid");

				bool cost_enough = DataHandler<ResourceDataHandler,Dictionary<string,object>>.Instance.CheckEnough (fid, costCount.toInt());

				_node.m_buyButton.m_costLabel.text = costCount.ToString ();
				_node.m_buyButton.m_costLabel1.text = normalPrice;

				if (cost_enough) {
					_node.m_buyButton.m_costLabel.color = Color.white;
				} else {
					// Shown in this tinted color instead of white when the resource is not enough.
					_node.m_buyButton.m_costLabel.color = new Color(1, 67f/255, 30f/255);
				}
			}
		}
	}


	/// <summary>
	/// A "gem" pack is bought at once through ShopDataHandler. Any other type starts a store
	/// purchase. In both cases the buy and close buttons stay locked until a result arrives.
	/// </summary>
	private void BuyEvent()
	{
		if (_giftPackData == null) {
			return;
		}

		ShopProductData productData =  DataHandler<ShopDataHandler,Dictionary<string,object>>.Instance.GetProductData(_giftPackData.ProductId);
		if(productData == null){
			return;
		}

		string type =  DictionaryConvert.stringValue(_giftPackData.Config,"type");
		if(type.Equals("gem")){
			ServerErrorCode errorCode = DataHandler<ShopDataHandler,Dictionary<string,object>>.Instance.BuyProduct(ShopId.Normal, productData.ProductId, "item");
			if (errorCode == ServerErrorCode.NoError) {
				_node.m_buyButton.touchable = false;
				_mainNode.m_closeButton.touchable = false;
			}else if(errorCode == ServerErrorCode.GEM_NOT_ENOUGH){
				// When gems run short, IAPAlertWindow gets the count of the first cost entry and a
				// callback that retries BuyEvent.
				Dictionary<string,object> moneyCost = productData.Config.listValue ("cost").dictionaryValue (0);
				IAPAlertWindow win = new IAPAlertWindow (moneyCost.intValue ("count"), () => { BuyEvent(); }, null);
				DataHandler<PopupDataHandler,Dictionary<string,object>>.Instance.ShowWindow(win);
			}else{
				AlertWindow win = new AlertWindow(string.Empty, Common.LocalizedStringForKey((errorCode).ToString()), AlertWindowStatus.OkTitle);
				DataHandler<PopupDataHandler,Dictionary<string,object>>.Instance.ShowWindow(win);
			}
		}else{
			bool purchaseProductSucceed = IAPManager.Instance.PurchaseProduct (productData.ProductIdentifier);
			if (purchaseProductSucceed) {
				_node.m_buyButton.touchable = false;
				_mainNode.m_closeButton.touchable = false;


				// Each loading indicator shown here is matched by one decrement and hide in
				// PurchaseSucceed or PurchaseFailed.
				NotificationCenter.Default.Post(NotificationConfig.HttpLoading, null, true);
				_webLoadingIndex++;
			}
		}

		// Recorded on every click that gets past the two guards, whatever the purchase outcome.
		DataHandler<UserDataHandler,Dictionary<string,object>>.Instance.WebStatisticAdd ("Statistic_OnClickBuyGiftPackStatus", new Dictionary<string, object>(){
			{"giftPackId" , _giftPackData.GiftPackId}
		});
	}

	//MARK: - Event
	private void TabEvent( EventContext context )
	{
		GButton button = context.data as GButton;
		// Reads back the pack that RenderTabListItem stored in button.data.
		GiftPackData data = button.data as GiftPackData;
		if (data == null) {
			return;
		}

		//刷新
		_giftPackData = data;
		_tabIndexId = _giftPackData.GiftPackId;

		// The clicked id stays selected if the pack is still listed. If it was bought meanwhile,
		// selection falls back to the first pack.
		UpdateGiftPackList ();

		ReloadTabView ();
		ReloadRewardView ();

		//设置价格显示
		PurchaseInitialized ();

		//网页统计
		DataHandler<UserDataHandler,Dictionary<string,object>>.Instance.WebStatisticAdd ("Statistic_OnClickIconGiftPackStatus", new Dictionary<string, object>(){
			{"giftPackId" , data.GiftPackId}
		});
	}


}
