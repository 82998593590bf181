/*
 * Shows the item currently selected for one item type as a clickable slot, with its icon, title
 * and either a countdown or a remaining count. Setting ItemType or receiving
 * "ItemDataReloadNotification" runs Reload, which fetches the selected item and redraws the slot.
 * For a timed item that has not yet expired, Reload starts a one-second countdown. When that
 * countdown reaches zero, it calls Reload again. Clicking opens the item-selection window for the
 * type. The new-item badge is refreshed on every Reload and then by a repeating timer.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using System;


namespace Desc_SpaceShipAttire
{
	public class SpaceShipAttireNode : UI_SpaceShipAttireNode
	{
		private string _itemType;

		/// <summary>
		/// Null when nothing is selected for the type (the handler returns id 0).
		/// </summary>
		private ItemData _itemData;

		public SpaceShipAttireNode ()
		{
		}

		public string ItemType{
			get{ return _itemType; }
			set{ 
				_itemType = value;
				Reload ();
			}
		}

		public ItemData ItemData{
			get{ return _itemData; }
		}

		public override void Dispose ()
		{
			Timers.inst.Remove (ReloadNew);
			Timers.inst.Remove (OnUpdating);
			NotificationCenter.Default.RemoveRegister (this);

			base.Dispose ();
		}

		public override void ConstructFromResource ()
		{
			base.ConstructFromResource ();
			onClick.Add (ButtonEvent);

			NotificationCenter.Default.Register ("ItemDataReloadNotification", this, msg => {
				ItemDataReload(msg);
			});

		}

		private void ItemDataReload(NotificationMessage msg){
			// Ignores reload broadcasts that arrive before ItemType has been set.
			if(_itemType == null){
				return;
			}

			Reload ();
		}

		private void ButtonEvent(){
			if(_itemType == null){
				return;
			}

			SpaceShipSelectItemWindow window = new SpaceShipSelectItemWindow (_itemType);
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (window);
		}

		private void Reload(){
			ItemId itemId = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetSelectedItem (_itemType);
			if(itemId == 0){
				_itemData = null;
			}
			else{
				_itemData = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetItemData (itemId);
			}

			// Removing first keeps repeated Reloads from stacking several countdown callbacks.
			Timers.inst.Remove (OnUpdating);

			if(_itemData == null){
				m_status.selectedPage = "none";
			}
			else{
				m_status.selectedPage = "item";

				if (_itemData.IsContinuous) {
					// A timed item whose timestamp is 0 writes nothing here, so m_timeLabel keeps
					// its previous text.
					if(_itemData.EffectiveTimeStamp > 0){
						// An item already past its end time shows 00-style zero time and gets no
						// timer.
						if(_itemData.EffectiveTimeStamp > NTPManger.Instance.time){
							Timers.inst.Add (1.0f, -1, OnUpdating);
							OnUpdating (null);
						} else {
							m_timeLabel.text = Common.RemainingTimeHMS(0);
						}
					}
				} else {
					// Non-timed items show their count in place of a time.
					m_timeLabel.text = string.Format (Common.LocalizedStringForKey("[color=#FFFFFF]REMAIN:[/color]{0}"), _itemData.Count);
				}

				Dictionary<string , object> UIConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig("item", _itemData.ItemId.ToString("D"));
				m_icon.url = DictionaryConvert.stringValue(UIConfig, "url");

				// Only these two types set a title; any other type leaves m_title as it was.
				switch(_itemData.ItemType){
				case "item.slogan":
					m_title.text = Common.LocalizedStringForKey ("个性标语");
					break;
				case "item.spaceShip":
					m_title.text = Common.LocalizedStringForKey ("偷袭道具");
					break;
				default:
					break;
				}
			}

			ReloadNew (null);

			// Removed before re-adding so each Reload leaves a single badge-refresh timer.
			Timers.inst.Remove (ReloadNew);
			Timers.inst.Add (1.0f, 0, ReloadNew);
		}

		private void ReloadNew(object param){
			bool hasNew = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetHasNewItem (_itemType);
			m_hasNew.selectedPage = hasNew ? "YES" : "NO";
		}


		private void OnUpdating(object param){
			if(_itemData == null){
				return;
			}

			int currentTimestamp = NTPManger.Instance.time;

			int remainingTimeStamp = Mathf.Max (0, _itemData.EffectiveTimeStamp - currentTimestamp);
			string remainingTime = Common.RemainingTimeHMS(remainingTimeStamp);

			m_timeLabel.text = remainingTime;

			// At zero, Reload runs again and finds the timestamp no longer ahead of NTP time, so
			// it shows zero and does not restart the timer. For example, with an end of 1000 and a
			// current time of 1000, the countdown stops.
			if (remainingTimeStamp == 0) {
				Reload ();
			}
		}
	}
}
