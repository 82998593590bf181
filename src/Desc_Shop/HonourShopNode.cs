/*
 * Runs the honour shop panel with two tabs. The tab whose type is "normal" is filled from shop
 * slot data, and any other tab from the shop products whose type matches it. Setting ShopData
 * titles the tabs and loads the products, after which ReloadTab selects a tab through TabBtn and
 * Reload, which sets the list count and refreshes the new-item badges. A timer keeps the refresh
 * countdown current and asks for a shop refresh once that time has passed, and a buy notification
 * reloads the current tab. Positions in _tabs must match entry positions in ShopData.Products.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
using QuavoLin.NotificationCenter;
using Desc_Common;
using Desc_Base;

namespace Desc_Shop
{
	public class HonourShopNode : UI_HonourShopNode
	{
		/// <summary>
		/// Holds m_tab1 then m_tab2, in the same order as the entries of ShopData.Products.
		/// </summary>
		private List<UI_NormalTabButton2> _tabs;
		/// <summary>
		/// Index of the current tab in both _tabs and ShopData.Products; Reload sets it, and
		/// UpdateRefreshTime, RenderListItem and ReloadHasNew read it.
		/// </summary>
		private int _tabIndex;
		private ShopData _shopData;
		private List<ShopProductData> _productDatas;
		/// <summary>
		/// _slotList backs the list on the normal-type tab and _showProductDatas backs it on any
		/// other tab; RenderListItem indexes one of them by row.
		/// </summary>
		private List<ShopSlotData> _slotList;
		private List<ShopProductData> _showProductDatas;
		

		public HonourShopNode()
		{
		}
		
		public string TabName
		{
			get
			{
				var tabs = _shopData.Products;
				var tab = ListConvert.dictionaryValue(tabs, _tabIndex);
				string tabType = DictionaryConvert.stringValue(tab, "type");
				return tabType;
			}
		}
		
		public ShopData ShopData
		{
			get
			{
				return _shopData;
			}
			set
			{
				// The setter does not fill the list. ReloadTab must follow so that a tab is
				// selected and Reload runs against the products loaded here.
				_shopData = value;
				ReloadTabs();
				_productDatas = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.GetShopProducts(_shopData.ShopId);
			}
		}

		public override void Dispose()
		{
			// The timer and the notification registration are removed before the base dispose, so
			// neither callback runs on a disposed node.
			Timers.inst.Remove(UpdateRefreshTime);
			NotificationCenter.Default.RemoveRegister(this);
			base.Dispose();
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			_tabs = new List<UI_NormalTabButton2>();
			_productDatas = new List<ShopProductData>();
			_slotList = new List<ShopSlotData>();
			_showProductDatas = new List<ShopProductData>();
			
			// m_tab1 gets the honour icon and m_tab2 the unique honour icon; the two are added to
			// _tabs in that order.
			var normalTabBtn = m_tab1 as UI_NormalTabButton2;
			var normalTabNewIcon = normalTabBtn.m_newIcon as NewIconNode;
			normalTabNewIcon.PlayUI1();
			normalTabBtn.m_icon.url = UIPackage.NormalizeURL("ui://Resource_Icon/HonourIcon");
			
			var uniqueTabBth = m_tab2 as UI_NormalTabButton2;
			uniqueTabBth.m_icon.url = UIPackage.NormalizeURL("ui://Resource_Icon/UniqueHonourIcon");
			
			var uniqueTabNewIcon = uniqueTabBth.m_newIcon as NewIconNode;
			uniqueTabNewIcon.PlayUI1();
			
			_tabs.Add(normalTabBtn);
			_tabs.Add(uniqueTabBth);
			
			normalTabBtn.onClick.Add(TabBtnEvent);
			uniqueTabBth.onClick.Add(TabBtnEvent);
			
			m_list.itemRenderer = RenderListItem;
			
			NotificationCenter.Default.Register("BuyProductNotification", this, msg => { BuyProduct(msg); });
			
			// Runs UpdateRefreshTime at a 1-second interval until Dispose removes it.
			Timers.inst.Add(1, -1, UpdateRefreshTime);
			
		}
		
		private void UpdateRefreshTime(object param)
		{
			// Tab 0 reads the normal refresh time and any other tab reads the unique one;
			// subtracting NTPManger's current time gives seconds left. For example, 5000 is under
			// 86400, so it shows hours, minutes and seconds, while 100000 uses days, hours and
			// minutes. Zero or less shows "0" followed by a localized unit.
			int refreshTime = 0;
			if(_tabIndex == 0)
			{
				refreshTime = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.NormalRefreshTime;
			}
			else
			{
				refreshTime = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.UniqueRefreshTime;
			}
			int remainTime = refreshTime - NTPManger.Instance.time;
			string remainTimeStr = string.Empty;
			if (remainTime <= 0)
            {
                remainTimeStr = "0" + Common.LocalizedStringForKey("秒");
            }
            else if (remainTime < 24 * 3600)
            {
                remainTimeStr = Common.RemainingTimeHMS(remainTime, 3);
            }
            else
            {
                remainTimeStr = Common.RemainingTimeDHM(remainTime, 3);
            }
			m_refreshTimeLabel.text = remainTimeStr;
			//刷新？
			if(remainTime < 0)
			{
				// A refresh is asked for only once remainTime is below zero; at exactly 0 the
				// label already reads zero but no refresh is requested. The request repeats on
				// each tick until the returned refresh time moves forward.
				DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.RefreshShops();
			}
		}

		/// <summary>
		/// Titles each tab button with the localized text for the "tab" key of the Products entry
		/// at the same index.
		/// </summary>
		private void ReloadTabs()
		{
			var tabs = _shopData.Products;
			for(int index = 0; index < _tabs.Count; index++)
			{
				var tabBtn = ListConvert.objectValue<UI_NormalTabButton2>(_tabs, index);
				var tabConfig = ListConvert.dictionaryValue(tabs, index);
				tabBtn.m_title.text = Common.LocalizedStringForKey(DictionaryConvert.stringValue(tabConfig, "tab"));
			}
		}

		public void ReloadTab(string tabName)
		{
			// Selects the tab whose type equals tabName; a name that matches no entry falls back
			// to index 0.
			int tabIndex = 0;
			var tabs = _shopData.Products;
			for(int index = 0; index < tabs.Count; index++)
			{
				var tab = ListConvert.dictionaryValue(tabs, index);
				string tabType = DictionaryConvert.stringValue(tab, "type");
				if(tabName.Equals(tabType))
				{
					tabIndex = index;
					break;
				}
			}
			var tabBtn = ListConvert.objectValue<UI_NormalTabButton2>(_tabs, tabIndex);
			TabBtn(tabBtn);
		}

		private void Reload(int index = 0)
		{	
			_tabIndex = index;
			var tabs = _shopData.Products;
			var tab = ListConvert.dictionaryValue(tabs, _tabIndex);
			string tabType = DictionaryConvert.stringValue(tab, "type");
			// The normal-type tab shows the slot list from ShopDataHandler, and a null result
			// becomes an empty list, so numItems is 0. Any other type shows the loaded products
			// whose Type equals the tab type, in loaded order.
			if(tabType.Equals("normal"))
			{
				_slotList.Clear();
				_slotList = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.GetShopSlotProducts();
				if(_slotList == null)
				{
					_slotList = new List<ShopSlotData>();
				}
				m_list.numItems = _slotList.Count;
			}
			else
			{
				_showProductDatas.Clear();
				foreach(ShopProductData productData in _productDatas)
				{
					if(productData.Type.Equals(tabType))
					{
						_showProductDatas.Add(productData);
					}
				}
				m_list.numItems = _showProductDatas.Count;
			}
			
			ReloadHasNew();
		}
		
		/// <summary>
		/// A tab gets the YES badge when any product of its type has a shop message that is not
		/// marked viewed. The current tab is always set to NO, so with tab 1 selected only tab 0
		/// can show YES.
		/// </summary>
		public void ReloadHasNew()
		{
			var tabs = _shopData.Products;
			for(int index = 0; index < tabs.Count; index++)
			{
				var tab = ListConvert.dictionaryValue(tabs, index);
				string tabType = DictionaryConvert.stringValue(tab, "type");
				bool hasNew = false;
				foreach(ShopProductData productData in _productDatas)
				{
					if(productData.Type.Equals(tabType))
					{
						var message = DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.GetMessageData("shop", ObjectConvert.toString(productData.ProductId), false);
						if (!DictionaryConvert.boolValue(message, "viewed"))
                        {
                            hasNew = true;
                            break;
                        }
					}
				}
				var tabBtn = ListConvert.objectValue<UI_NormalTabButton2>(_tabs, index);
				tabBtn.m_hasNew.selectedPage = "NO";
				if(index != _tabIndex)
				{
					tabBtn.m_hasNew.selectedPage = hasNew ? "YES" : "NO";
				}
			}
		}

		private void TabBtnEvent(EventContext context)
		{
			// This guide notification is posted on every tab click, before the switch, whichever
			// tab was pressed.
			NotificationCenter.Default.Post("GuideStepInTouchHonourShopUniqueTabNotification");
			var tabBtn = context.sender as UI_NormalTabButton2;
			TabBtn(tabBtn);
		}

		private void TabBtn(UI_NormalTabButton2 btn)
		{
			// Keeps the selected tab highest in child order among the tabs. For example, with tabs
			// at child indices 3 and 4, pressing the one at 3 gives topIndex 4: that tab is
			// selected, the button at 4 is deselected, and the two swap. Pressing the top tab
			// skips the swap but still reloads.
			int topIndex = 0;
			for(int index = 0; index < _tabs.Count; index++)
			{
				var tabBtn = _tabs[index];
				topIndex = Mathf.Max(topIndex, GetChildIndex(tabBtn));
			}
			if(topIndex != GetChildIndex(btn))
			{
				btn.selected = true;
				var prevSelectedButton = GetChildAt(topIndex).asButton;
				prevSelectedButton.selected = false;
				SwapChildren(btn, prevSelectedButton);
			}
			
			Reload(_tabs.IndexOf(btn));
			// Posted after every tab selection, including those made through ReloadTab.
			NotificationCenter.Default.Post("ReloadMainTopUIHonourButtonViewNotification");
		}

		/// <summary>
		/// Ignores messages whose payload is not a ShopProductData; otherwise it rebuilds the
		/// current tab, whichever product was bought.
		/// </summary>
		private void BuyProduct(NotificationMessage msg)
        {
            var product = msg.UserInfo as ShopProductData;
            if(product == null)
            {
                return;
            }
			Reload(_tabIndex);
        }

		private void RenderListItem(int index, GObject obj)
        {
            ShopCellNode2 resource = obj as ShopCellNode2;
            var tabs = _shopData.Products;
            var tab = ListConvert.dictionaryValue(tabs, _tabIndex);
            string tabType = DictionaryConvert.stringValue(tab, "type");
            // Each cell gets exactly one data source, a slot on the normal tab or a product on any
            // other tab, with the other set to null. GetShopCellItem relies on this to tell the
            // two kinds of cell apart.
            if(tabType.Equals("normal"))
            {
                resource.HasNew = false;
                resource.ShopName = "Honour";
                resource.ShopSubName = "normal";
                resource.ShopNode = this;
                resource.ShopData = _shopData;
                resource.ProductData = null;
                resource.ShopSlotData = _slotList[index];
            }
            else
            {
                resource.HasNew = false;
                resource.ShopName = "Honour";
                resource.ShopSubName = "unique";
                resource.ShopNode = this;
                resource.ShopData = _shopData;
				resource.ShopSlotData = null;
                resource.ProductData = _showProductDatas[index];
            }
        }
		
		/// <summary>
		/// Scrolls to the cell whose product's first reward key equals objectName and returns that
		/// cell, or null if no cell in the list matches. A subTabType of normal searches the slots
		/// and skips empty ones (productId 0); anything else searches the filtered products. With
		/// no match, the target index stays 0.
		/// </summary>
		public ShopCellNode2 GetShopCellItem(string objectName, string subTabType)
		{
			if(subTabType.Equals("normal"))
            {
				int targetIndex = 0;
                for (int i = 0; i < _slotList.Count; i++)
				{
					var slot = _slotList[i];
					if (slot.productId != 0)
					{
						var productData = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.GetProductData(slot.productId);
						var productRewardData = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(productData.RewardId);
						var productRewardList = DictionaryConvert.listValue(productRewardData, "list");
						var productReward = ListConvert.dictionaryValue(productRewardList, 0);
						string rewardKey = DictionaryConvert.stringValue(productReward, "key");

						if (rewardKey.Equals(objectName))
						{
							targetIndex = i;
							break;
						}
					}
				}
				var firstChild = m_list.GetChildAt(0) as ShopCellNode2;
                // The position is the first child's width times the index, plus 26 for each index
                // past the first. For example, width 200 at index 3 gives 600 + 2 × 26 = 652.
                float endPos = firstChild.actualWidth * targetIndex + (targetIndex - 1) * 26f;
                m_list.scrollPane.SetPosX(endPos, false, true);
				// Makes the list settle its layout after the jump, so the children scanned below
				// reflect the new scroll position.
				m_list.EnsureBoundsCorrect();
				var childCount = m_list.numChildren;
				for(int i = 0; i < childCount; i++)
				{
					var node = m_list.GetChildAt(i) as ShopCellNode2;
					if(node.ShopSlotData != null && node.ShopSlotData.productId != 0)
                    {
						var productData = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.GetProductData(node.ShopSlotData.productId);
						var productRewardData = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(productData.RewardId);
						var productRewardList = DictionaryConvert.listValue(productRewardData, "list");
						var productReward = ListConvert.dictionaryValue(productRewardList, 0);
						string rewardKey = DictionaryConvert.stringValue(productReward, "key");
                        if (rewardKey.Equals(objectName))
                        {
                            return node;
                        }
                    }
				}
				return null;
            }
			else
            {
				int normalIndex = 0;
                for (int i = 0; i < _showProductDatas.Count; i++)
                {
					var productData = _showProductDatas[i];
					var productRewardData = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(productData.RewardId);
					var productRewardList = DictionaryConvert.listValue(productRewardData, "list");
					var productReward = ListConvert.dictionaryValue(productRewardList, 0);
					string rewardKey = DictionaryConvert.stringValue(productReward, "key");

					if (rewardKey.Equals(objectName))
					{
						normalIndex = i;
						break;
					}
                }
                var firstChild = m_list.GetChildAt(0) as ShopCellNode2;
                // Same offset rule as the normal branch: width 180 at index 2 gives 360 + 26 =
                // 386.
                float endPos = firstChild.actualWidth * normalIndex + (normalIndex - 1) * 26f;
                m_list.scrollPane.SetPosX(endPos, false, true);
				m_list.EnsureBoundsCorrect();
				var childCount = m_list.numChildren;
				for(int i = 0; i < childCount; i++)
				{
					var node = m_list.GetChildAt(i) as ShopCellNode2;
					// Cells bound to slots have null ProductData and are skipped.
					if(node.ProductData != null)
                    {
                        var productData = node.ProductData;
						var productRewardData = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(productData.RewardId);
						var productRewardList = DictionaryConvert.listValue(productRewardData, "list");
						var productReward = ListConvert.dictionaryValue(productRewardList, 0);
						string rewardKey = DictionaryConvert.stringValue(productReward, "key");
                        if (rewardKey.Equals(objectName))
                        {
                            return node;
                        }
                    }
				}
				return null;

                
            }
		}
	}
}
