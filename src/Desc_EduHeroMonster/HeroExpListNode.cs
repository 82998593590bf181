/*
 * Shows the hero's experience items as a virtual list with one cell per owned unit, so an item
 * held three times gives three cells. The player taps up to a cap of cells. Each tap recomputes
 * the total experience and gold cost, asks HeroDataHandler for the projected level, and posts the
 * result for other views. The upgrade button groups the selection by item id and sends it through
 * WebUsedItemAddExp. When "HeroUseItemEndNotification" arrives, a detail window opens, but only if
 * the request was expected to raise the level. Error text goes to the parent HeroFeatureNode, so
 * this node must sit inside one.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using DG.Tweening;
using QuavoLin.NotificationCenter;

namespace Desc_EduHeroMonster
{
	public class HeroExpListNode : UI_HeroExpListNode
	{
		/// <summary>
		/// The hero being shown. It is set by ReloadData, which must run before any tap, render or
		/// upgrade, because those methods read it.
		/// </summary>
		private EduHeroData _heroData;
		private List<ItemData> _heroExpList;
		/// <summary>
		/// Total units across all item stacks. This is the virtual list's cell count.
		/// </summary>
		private int _maxHeroExpCount;
		/// <summary>
		/// Selected cells, each the cell's own data dictionary holding "index", "cost" and "data".
		/// Lookups match by flat cell index, so a cell is in this list at most once.
		/// </summary>
		private List<Dictionary<string, object>> _selectList;
		/// <summary>
		/// True when the hero is at max level or the current selection would reach it.
		/// CheckSelectHeroExp sets it, and ClickHeroExpItem reads it to block further picks.
		/// </summary>
		private bool _isMaxLevel;
		private int _selectExpItemCount;
		/// <summary>
		/// When true, unselected cells render as "inactive".
		/// </summary>
		private bool _showErrorTips;
		/// <summary>
		/// Level-up details kept until the server reply notification arrives. The dictionary is
		/// empty when no level gain was projected.
		/// </summary>
		private Dictionary<string, object> _updataData;
		private HeroMonsterResourceButton _upgradeButton;
		
		private bool ShowErrorTips
		{
			get
			{
				return _showErrorTips;
			}
			set
			{
				_showErrorTips = value;
				// Reloading resets numItems, which makes the virtual list re-render every visible
				// cell. Without this, cells already on screen would keep their old inactive or
				// unselected look.
				ReloadHeroExpData();
			}
		}
		
		public override void Dispose()
		{
			// Drops the "HeroUseItemEndNotification" handler registered in ConstructFromResource.
			NotificationCenter.Default.RemoveRegister(this);
			base.Dispose();
		}
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			
			_updataData = new Dictionary<string, object>();
			
			m_itemListNode.itemRenderer = RenderHeroExpListItem;
			// SetVirtual makes the list reuse cells. Selection state is therefore stored in
			// _selectList by index, not on the cell objects.
			m_itemListNode.SetVirtual();
			m_itemListNode.onClickItem.Add(ClickHeroExpItem);
			
			_upgradeButton = this.m_upgradeButton as HeroMonsterResourceButton;
			_upgradeButton.Status = HeroMonsterResourceButton.ResourceStatus;
			_upgradeButton.ResourceType = "resourceGold";
			_upgradeButton.Count = 0;
			_upgradeButton.onClick.Add(UpgradButtonEvent);
			
			_maxHeroExpCount = 0;
			_selectList = new List<Dictionary<string, object>>();
			_selectExpItemCount = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.SelectExpItemCount;
			
			NotificationCenter.Default.Register("HeroUseItemEndNotification", this, (msg) =>
				{
					ShowUpgradeDetail(msg);
				});
		}
		
		public void ReloadData(EduHeroData heroData)
		{
			_heroData = heroData;
			
			_selectList.Clear();
			// Sets the field directly to skip the property's reload, since ReloadHeroExpData runs
			// on the next line anyway.
			_showErrorTips = false;
			
			ReloadHeroExpData();
			// Run once to post a projection for the empty selection and set the button cost to 0.
			CheckSelectHeroExp();
			
			if (_heroData.isMaxLevel)
			{
				this.m_status.selectedPage = "maxLevel";
				_upgradeButton.Status = HeroMonsterResourceButton.MaxStatus;
				_upgradeButton.enabled = false;
				m_itemListNode.touchable = false;
			}
			else
			{
				this.m_status.selectedPage = "level";
				_upgradeButton.Status = HeroMonsterResourceButton.ResourceStatus;
				_upgradeButton.enabled = true;
				m_itemListNode.touchable = true;
			}
		}
		
		private void ReloadHeroExpData()
		{
			_heroExpList = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetHeroExpItemList();
			_maxHeroExpCount = 0;
			foreach (var expItem in _heroExpList)
			{
				// Counts units, not item kinds. For example, stacks of 3 and 2 give 5 cells.
				_maxHeroExpCount = _maxHeroExpCount + expItem.Count;
			}
			this.m_itemListNode.numItems = _maxHeroExpCount;
			
			if (_heroData.isMaxLevel)
			{
				this.m_tipsGround.visible = false;
			}
			else
			{
				// The "no items" tip shows only when nothing is owned and the hero can still
				// level.
				this.m_tipsGround.visible = (_maxHeroExpCount == 0);
			}
		}
		
		/// <summary>
		/// Maps a flat cell index to its stack by walking the running totals. With counts [3, 2],
		/// indices 0–2 return the first item, 3–4 the second, and 5 or more return null.
		/// </summary>
		private ItemData GetHeroExpData(int index)
		{
			int startIndex = 0;
			foreach (var expItem in this._heroExpList)
			{
				if (index < startIndex + expItem.Count)
				{
					return expItem;
				}
				
				startIndex = startIndex + expItem.Count;
			}
			
			return null;
		}
		
		private bool GetHeroExpDataIsSelect(int index)
		{
			int i = _selectList.FindIndex((s) => DictionaryConvert.intValue(s, "index") == index);
			return (i != IC.NotFound);
		}
		
		private void RenderHeroExpListItem(int index, GObject obj)
		{
			UI_HeroItemNode itemNode = obj as UI_HeroItemNode;
			ItemData itemData = GetHeroExpData(index);
			
			Dictionary<string, object> itemUIData = DataHandler<ObjectDataHandler , Dictionary<string , object>>.Instance.GetObjectUIConfig("item", ObjectConvert.toString(itemData.ItemId));
			string icon_url = DictionaryConvert.stringValue(itemUIData, "url");
			Dictionary<string, object> cost = DictionaryConvert.dictionaryValue(itemData.Config, "cost");
			int costCount = DictionaryConvert.intValue(cost, "count");
			
			if (itemData != null)
			{
				itemNode.data = new Dictionary<string, object>()
				{
					{"index", index},
					{"cost", costCount},
					{"data", itemData}
				};
				
				itemNode.m_icon.url = icon_url;
				bool isSelect = GetHeroExpDataIsSelect(index);
				// Once the cap or max level is hit, unselected cells are dimmed, while selected
				// ones stay marked as selected.
				if (ShowErrorTips && !isSelect)
				{
					itemNode.m_status.selectedPage = "inactive";
				}
				else
				{
					itemNode.m_status.selectedPage = isSelect ? "selected" : "unSelect";
				}
			}
		}
		
		private void ClickHeroExpItem(EventContext context)
		{
			UI_HeroItemNode itemNode = context.data as UI_HeroItemNode;
			Dictionary<string, object> itemData = ObjectConvert.toDictionary(itemNode.data);
			int index = DictionaryConvert.intValue(itemData, "index");
			
			// A tap toggles the cell. Tapping a selected cell removes it and clears the dimming.
			int i = _selectList.FindIndex((s) => DictionaryConvert.intValue(s, "index") == index);
			if (i != IC.NotFound)
			{
				_selectList.RemoveAt(i);
				ShowErrorTips = false;
				itemNode.m_status.selectedPage = "unSelect";
			}
			else
			{
				// The cap check runs before the max-level check. A full selection therefore shows
				// the count message, formatted with _selectExpItemCount, even at max level.
				if (_selectList.Count >= _selectExpItemCount)
				{
					string errorTips = Common.LocalizedStringForKey("一次只能吃{0}个");
					string errorTipsString = String.Format(errorTips, _selectExpItemCount);
					ShowErrorTips = true;
					HeroFeatureNode featureNode = parent as HeroFeatureNode;
					featureNode.ShowErrorTips(errorTipsString);
					return;
				}
				
				if (_isMaxLevel)
				{
					string errorTipsString = Common.LocalizedStringForKey("等级已满，再吃就浪费了！");
					ShowErrorTips = true;
					HeroFeatureNode featureNode = parent as HeroFeatureNode;
					featureNode.ShowErrorTips(errorTipsString);
					return;
				}
				
				_selectList.Add(itemData);
				itemNode.m_status.selectedPage = "selected";
				// When this pick fills the cap, the rest of the cells are dimmed right away.
				if (_selectList.Count >= _selectExpItemCount)
				{
					ShowErrorTips = true;
				}
			}
			
			CheckSelectHeroExp();
			// Posted after every accepted toggle so the guide can advance. Rejected taps return
			// before this line and post nothing.
			NotificationCenter.Default.Post("GuideStepInSelectHeroExpItemNotification",null,null);
		}
		
		/// <summary>
		/// Sums the "addExp" effect values and the "cost" entries of the selection, then shows the
		/// cost on the button. It asks DataBaseAddExpStatus for the hero's state after gaining that
		/// experience. If the projected level equals maxLevel, further picks are refused.
		/// </summary>
		private void CheckSelectHeroExp()
		{
			_isMaxLevel = _heroData.isMaxLevel;
			int expSum = 0;
			int cost = 0;
			
			foreach (var expItemData in _selectList)
			{
				ItemData itemData = expItemData["data"] as ItemData;
				ItemEffectData expData = itemData.GetEffectData("addExp");
				expSum = expSum + ObjectConvert.toInt(expData.Value);
				cost = cost + DictionaryConvert.intValue(expItemData, "cost");
			}
			
			_upgradeButton.Count = cost;
			
			Dictionary<string, object> heroInfo = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.DataBaseAddExpStatus(_heroData.heroId, expSum);
			int level = DictionaryConvert.intValue(heroInfo, "level");
			_isMaxLevel = (level == _heroData.maxLevel);
			
			// Posts the projected hero info so other views can preview the upgrade.
			NotificationCenter.Default.Post(HeroMonsterMainUINotificationName.SelectHeroExpReload, null, heroInfo);
			
			if (_isMaxLevel)
			{
				ShowErrorTips = true;
			}
		}
		
		/// <summary>
		/// Repeats the sums from CheckSelectHeroExp and builds one entry per item id with a count.
		/// For example, two cells of item 101 and one of item 102 become {101, count 2} and {102,
		/// count 1}. It validates that something is selected and that gold is enough. It then
		/// stores level-up data and sends the request.
		/// </summary>
		private void UpgradButtonEvent()
		{
			int expSum = 0;
			int cost = 0;
			List<Dictionary<string, object>> heroInfo = new List<Dictionary<string, object>>();
			
			foreach (var expItemData in _selectList)
			{
				ItemData itemData = expItemData["data"] as ItemData;
				ItemEffectData expData = itemData.GetEffectData("addExp");
				expSum = expSum + ObjectConvert.toInt(expData.Value);
				cost = cost + DictionaryConvert.intValue(expItemData, "cost");
				
				Dictionary<string, object> expConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectConfig("item", ObjectConvert.toString(itemData.ItemId));
				string itemName = DictionaryConvert.stringValue(expConfig, "name");
				
				int index = heroInfo.FindIndex((s) => DictionaryConvert.intValue(s, "itemId") == itemData.ItemId);
                if (index == IC.NotFound)
                {
                	heroInfo.Add(new Dictionary<string, object>()
                		{
                			{"itemId", itemData.ItemId},
                			{"count", 1},
                			{"key", itemName}
                		});
                }
                else
                {
                	Dictionary<string, object> heroData = ObjectConvert.toDictionary(heroInfo[index]);
                	int count = DictionaryConvert.intValue(heroData, "count");
                	count++;
                	// heroData is the same dictionary that is stored in heroInfo, so this updates
                	// the entry in place.
                	heroData["count"] = count;
                }
			}
			
			if (heroInfo.Count == 0)
			{
				string errorTipsString = Common.LocalizedStringForKey("请选择经验药膏");
				HeroFeatureNode featureNode = parent as HeroFeatureNode;
				featureNode.ShowErrorTips(errorTipsString);
				return;
			}
			
			if (!_upgradeButton.ResourceEnough)
			{
				string errorTipsString = Common.LocalizedStringForKey("金币不足");
				HeroFeatureNode featureNode = parent as HeroFeatureNode;
				featureNode.ShowErrorTips(errorTipsString);
				return;
			}
			// Cleared so that a request without a level gain doesn't reuse an earlier request's
			// details.
			_updataData.Clear();
			Dictionary<string, object> heroPowerInfo = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.DataBaseAddExpStatus(_heroData.heroId, expSum);
			int level = DictionaryConvert.intValue(heroPowerInfo, "level");
			// Detail data is kept only for a real level gain. Otherwise the guide is told the
			// upgrade step is over.
			if (level > _heroData.level)
			{
				_updataData = heroPowerInfo;
				_updataData.Add("curLevel", _heroData.level);
				_updataData.Add("heroId", _heroData.heroId);
				_updataData.Add("type", "heroUpgradeLevel");
			}
			else
			{
				NotificationCenter.Default.Post("GuideEndUpgradeUseHeroExpGuideNotification",null,null);
			}

			DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.WebUsedItemAddExp(_heroData.heroId, heroInfo);
			
			ShowErrorTips = false;
			// Blocks repeat taps after the request has been sent.
			_upgradeButton.touchable = false;
		}
		
		private void ShowUpgradeDetail(NotificationMessage msg)
		{
			// No window opens when the last request was not projected to raise the level.
			if (_updataData.Count != 0)
			{
				var map = new UpgradeDetailMainWindow(_updataData); 
				DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(map);
			}
		}
		
		public UI_HeroItemNode GetHeroItemNode()
		{
			// This is the first rendered child, which is not necessarily cell index 0 once the
			// list has scrolled.
			UI_HeroItemNode itemNode = m_itemListNode.GetChildAt(0) as UI_HeroItemNode;
			return itemNode;
		}
		
		/// <summary>
		/// For the tutorial guide: returns the next cell to tap, or null when the cap is reached,
		/// no cell is left, or CheckSelectExpCanUseForGuide returns false.
		/// </summary>
		public UI_HeroItemNode CanGetHeroItemNode()
		{
			if (_selectList.Count >= _selectExpItemCount)
			{
				return null;
			}
			
			// numChildren counts only the rendered cells of the virtual list, not
			// _maxHeroExpCount.
			int itemCount = m_itemListNode.numChildren;
			int selectCount = this._selectList.Count;
			if (selectCount >= itemCount)
			{
				return null;
			}
			
			if (!CheckSelectExpCanUseForGuide())
			{
				return null;
			}
			
			// The guide walks the rendered cells in order, so the next target is the child at the
			// number already selected.
			UI_HeroItemNode itemNode = m_itemListNode.GetChildAt(selectCount) as UI_HeroItemNode;
			return itemNode;
		}
		
		/// <summary>
		/// True when the gold held covers the selection plus the next cell. A false result makes
		/// CanGetHeroItemNode return null.
		/// </summary>
		private bool CheckSelectExpCanUseForGuide()
		{
			int selectCount = this._selectList.Count;
			UI_HeroItemNode itemNode = m_itemListNode.GetChildAt(selectCount) as UI_HeroItemNode;
			Dictionary<string, object> itemData = ObjectConvert.toDictionary(itemNode.data);

			int cost = 0;
			foreach (var expItemData in _selectList)
			{
				cost = cost + DictionaryConvert.intValue(expItemData, "cost");
			}
			
			// For example, with two cells of cost 100 already picked, a next cell of cost 100 and
			// 250 gold held, the total is 300. That is more than 250, so the method returns false.
			cost = cost + DictionaryConvert.intValue(itemData, "cost");
			
			int count = DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.GetResourceCount("gold");
			if (count >= cost)
			{
				return true;
			}
			
			return false;
		}
	}
}
