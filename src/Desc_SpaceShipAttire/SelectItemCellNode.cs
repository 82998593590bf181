/*
 * Shows one owned item as a selectable list cell, with its name, description, remaining time or
 * count, and a select toggle. Setting ItemData runs Reload. Reload fills the labels from the
 * item's UI config and compares the item with the currently selected item of its type. It then
 * refreshes the time status and the new-marker, and finally calls ViewMessage on the item's
 * message. ConstructFromResource starts a one-second OnUpdating timer and subscribes to
 * "SelectItem"; Dispose removes both. A select click disables the button until that notification
 * arrives and reloads the cell.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using System;
using Desc_Common;

namespace Desc_SpaceShipAttire
{
	public class SelectItemCellNode : UI_SelectItemCellNode
	{
		/// <summary>
		/// The inner cell, cast from m_node in ConstructFromResource; m_node must be an
		/// ItemCellNode2 or every Reload will fail on it.
		/// </summary>
		private ItemCellNode2 _itemCellNode;

		/// <summary>
		/// Once true, ReloadHasNew stops reading message data, so the marker stays on until
		/// RemoveNew clears this flag.
		/// </summary>
		private bool _hasNew;

		private ItemData _itemData;

		public SelectItemCellNode ()
		{
		}

		public bool HasNew{
			get{ return _hasNew; }
			set{ _hasNew = value; }
		}

		public ItemData ItemData{
			get{ return _itemData; }
			set{ 
				_itemData = value;
				// Reload returns at once for null, so assigning null leaves the previous labels on
				// screen.
				Reload ();
			}
		}

		public override void Dispose ()
		{
			Timers.inst.Remove (OnUpdating);
			NotificationCenter.Default.RemoveRegister (this);

			base.Dispose ();
		}

		public override void ConstructFromResource ()
		{
			base.ConstructFromResource ();
			// Ticks OnUpdating once a second for a timed item's countdown; Dispose removes it by
			// the same callback.
			Timers.inst.Add (1.0f, -1, OnUpdating);
			_itemCellNode = m_node as ItemCellNode2;

			m_selectButton.onClick.Add (SelectBtnEvent);
			m_infoBtn.onClick.Add (InfoBtnEvent);
			_itemCellNode.m_productIcon.onClick.Add (InfoBtnEvent);

			// The reply to SetSelected arrives here; it re-enables the select button and redraws
			// the selected/unselected state.
			NotificationCenter.Default.Register ("SelectItem", this, msg => {
				SelectItemResult(msg);
			});
		}

		private void Reload(){
			if(_itemData == null){
				return;
			}

			// The item id in "D" (decimal) form is the key into the item UI config.
			Dictionary<string , object> UIConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig("item", _itemData.ItemId.ToString("D"));
			string title = DictionaryConvert.stringValue(UIConfig, "name");
			string desc = DictionaryConvert.stringValue(UIConfig, "desc", string.Empty);

			string background = DictionaryConvert.stringValue(UIConfig, "background", string.Empty);

			_itemCellNode.ObjectName = title;
			_itemCellNode.Desc = Common.LocalizedStringForKey (desc);

			_itemCellNode.Background = background;

			ItemId selectedItemId = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetSelectedItem(_itemData.ItemType);
			// A failed conversion yields 0, so the cell shows "unselected" unless this item's own
			// id equals 0.
			m_selectButton.m_status.selectedPage = ObjectConvert.toInt(selectedItemId, 0) == _itemData.ItemId ? "selected" : "unselected";

			//时效道具
			if(_itemData.IsContinuous){
				m_itemStatus.selectedPage = "time";
				// For timed items, shows the item's total effective duration rather than the live
				// countdown.
				m_effectValueLabel.text = Common.RemainingTimeWDH(_itemData.EffectiveTime);
			}
			else{
				m_itemStatus.selectedPage = "count";
				m_currentLabel.text = string.Format("{0} [color=#7051af]{1}[/color]", Common.LocalizedStringForKey("已拥有"), _itemData.Count);
			}

			// Slogan items use their own layout page; every other type uses the text page.
			if(_itemData.ItemType.Equals("item.slogan")){
				m_effectXYStatus.selectedPage = "slogan";
			}
			else{
				m_effectXYStatus.selectedPage = "text";
			}

			// Runs the tick once now so the status page is correct before the first timer tick.
			OnUpdating (null);

			// Reads the "viewed" flag before ViewMessage is called on the same message below.
			ReloadHasNew ();

			string uid = _itemData.ItemId.ToString("D");
			DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.ViewMessage("item", uid);
		}

		private void ReloadHasNew(){
			if(_hasNew){
				return;
			}

			string ItemId = _itemData.ItemId.ToString ("D");
			Dictionary<string,object> msgData = DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.GetMessageData ("item", ItemId);
			// A missing or false "viewed" entry counts as new.
			_hasNew = !DictionaryConvert.boolValue (msgData, "viewed");

			_itemCellNode.HasNew = _hasNew;
		}

		private void OnUpdating(object param){
			if(_itemData == null  ||   !_itemData.IsContinuous){
				// Non-timed items, or a cell with no data yet, show no status.
				m_status.selectedPage = "None";
				return;
			}

			if(_itemData.IsActive){
				int currentTimestamp = NTPManger.Instance.time;

				// Clamped so an expired item shows zero rather than a negative time.
				int remainingTimeStamp = Mathf.Max (0, _itemData.EffectiveTimeStamp - currentTimestamp);
				string remainingTime = string.Empty;
				// Under one day (86400 s) the time shows as H:M:S, otherwise as D:H:M; for
				// example, 5000 s goes to HMS and 90000 s goes to DHM.
				if(remainingTimeStamp < 3600 * 24){
					remainingTime = Common.RemainingTimeHMS (remainingTimeStamp);
				}
				else{
					remainingTime = Common.RemainingTimeDHM (remainingTimeStamp);
				}

				m_remainTime.text = remainingTime;

				m_status.selectedPage = "InUse";
			}
			else{
				m_status.selectedPage = "Enable";
			}
		}


		private void RemoveNew(){
			// Clearing the flag first lets ReloadHasNew recompute it; the marker stays on if the
			// message data still lacks "viewed".
			HasNew = false;
			ReloadHasNew ();
		}


		private void InfoBtnEvent(){
			// Reads the "title" key here, while Reload takes the cell name from "name".
			Dictionary<string , object> UIConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig("item", ObjectConvert.toString(_itemData.ItemId, null));
			string title = DictionaryConvert.stringValue(UIConfig, "title", string.Empty);
			string desc = DictionaryConvert.stringValue(UIConfig, "desc", string.Empty);

			AlertWindow window = new AlertWindow(Common.LocalizedStringForKey(title), Common.LocalizedStringForKey(desc), AlertWindowStatus.OnlyOkBtn, null, null);

			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);

			RemoveNew ();


		}

		private void SelectBtnEvent(){
			// Blocked until SelectItemResult re-enables it, so repeated taps can't send
			// overlapping selection requests.
			m_selectButton.touchable = false;
			// Acts as a toggle: an unselected item becomes the selection for its type, and a
			// selected one is cleared by passing -1.
			if(m_selectButton.m_status.selectedPage.Equals("unselected")){
				DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.SetSelected(_itemData.ItemType, _itemData.ItemId);
			}
			else{
				DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.SetSelected(_itemData.ItemType, -1);
			}

			RemoveNew ();
		}

		private void SelectItemResult(NotificationMessage msg){
			m_selectButton.touchable = true;
			Reload ();
		}

	}
}
