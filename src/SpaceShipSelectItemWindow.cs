/*
 * Lists the enabled items of one type and switches the status page between the with-item and empty
 * pages for "item.slogan" or "item.spaceShip". A per-frame timer and the item reload notification
 * both re-query the items. The list is rebuilt only when the count changes. The go button opens
 * the honour shop window.
 */
using System;

using System.Collections.Generic;

using UnityEngine;

using FairyGUI;

using QuavoLin.NotificationCenter;

public class SpaceShipSelectItemWindow : PopupWindow
{

	SpaceShipAttireUISource _uiSource;

	public SpaceShipSelectItemWindow(string itemType)
	{
		_uiSource = new SpaceShipAttireUISource ();

		this.AddUISource (_uiSource);

		_itemType = itemType;

		this.HadTopUI = false;

		this.PackageName = "Desc_SpaceShipAttire";
		this.ResourceName = "SpaceShipSelectItemNode";
	}

	/// <summary>
	/// The per-frame OnUpdating registered in OnInit is stopped here, before the packages are
	/// released.
	/// </summary>
	public override void Dispose ()
	{
		Timers.inst.Remove (OnUpdating);

		_uiSource.RemovePackage ();

		base.Dispose ();
	}

	Desc_SpaceShipAttire.UI_SpaceShipSelectItemNode _mainNode;

	string _itemType;

	protected override void OnInit ()
	{
		base.OnInit ();

		_mainNode = this.contentPane as Desc_SpaceShipAttire.UI_SpaceShipSelectItemNode;

		_mainNode.m_upsetIcon.url = SingletonData<FileUtils>.Instance.GetFullPath("ItemIcon8.png");

		_itemDatas = ItemDataHandler.Instance.GetEnabledItemDatas (_itemType);

		this.ReloadList ();

		_mainNode.m_goButton.onClick.Add (GoButtonEvent);

		Timers.inst.AddUpdate (OnUpdating);

		NotificationCenter.Default.Register ("ItemDataReloadNotification", this,  (NotificationMessage a)=>{

			this.ItemDataReload();

		});
	}

	void ItemDataReload()
	{
		this.OnUpdating (null);
	}

	/// <summary>
	/// Other item types leave the status page unchanged. Cells go back to the pool before one is
	/// added per item, so repeated calls do not duplicate them.
	/// </summary>
	void ReloadList()
	{
		if (_itemDatas.Count > 0) 
		{
			if (_itemType.Equals ("item.slogan")) 
			{
				_mainNode.m_status.selectedPage = "HasSlogan";

			} 
			else if (_itemType.Equals ("item.spaceShip")) 
			{
				_mainNode.m_status.selectedPage = "HasItem";
			}

			_mainNode.m_list.RemoveChildrenToPool ();

			for (int i = 0; i < _itemDatas.Count; i++) 
			{
				Desc_SpaceShipAttire.SelectItemCellNode cellNode = _mainNode.m_list.AddItemFromPool () as Desc_SpaceShipAttire.SelectItemCellNode;

				cellNode.ItemData = ListConvert.objectValue (_itemDatas, i);

			}

		} 
		else 
		{
			
			if (_itemType.Equals ("item.slogan")) {
				_mainNode.m_status.selectedPage = "NoSlogan";

			} else if (_itemType.Equals ("item.spaceShip")) {
				_mainNode.m_status.selectedPage = "NoItem";
			}
		}
	}

	void GoButtonEvent()
	{

		if (_itemType.Equals ("item.slogan")) 
		{
			var window = new HonourShopWindow ("Honour","normal");
			PopupDataHandler.Instance.ShowWindow (window);
		} 
		else 
		{
			var window = new HonourShopWindow ("Honour","normal");
			PopupDataHandler.Instance.ShowWindow (window);
		}

	}

	List<ItemData> _itemDatas;

	/// <summary>
	/// Only a change in count triggers a rebuild, so a list with the same count but different items
	/// stays as shown. ItemDataReload calls this with null.
	/// </summary>
	void OnUpdating(object param)
	{
		var itemDatas = ItemDataHandler.Instance.GetEnabledItemDatas (_itemType);

		if (itemDatas.Count != _itemDatas.Count) 
		{
			_itemDatas = itemDatas;
			ReloadList ();
		}
	}
}
