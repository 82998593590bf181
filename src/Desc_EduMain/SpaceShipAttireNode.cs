/*
 * Shows the selected item of one item type as a clickable slot with a countdown or count badge.
 * Setting ItemType loads the selected ItemData and refreshes the status page, icon, title and a
 * per-frame timer. Clicking an empty or not-enabled slot opens the attire window; clicking an
 * enabled one toggles the badge and posts ShowEffectTime with itself, so other nodes hide their
 * badge. When the countdown reaches zero, another enabled item of the same type and category is
 * selected if one is found. Dispose removes the timer and the notification registrations.
 */
using System.Collections.Generic;
using System;
using FairyGUI;
using QuavoLin.NotificationCenter;
using Desc_Icon;

namespace Desc_EduMain {
    public class SpaceShipAttireNode : UI_SpaceShipAttireNode {
		/// <summary>
		/// Notification name shared by all instances; its UserInfo is the node whose badge just
		/// changed.
		/// </summary>
		public const string ShowEffectTime = "ShowEffectTime";
		private string _itemType = null;
		private ItemData _itemData = null;
		private bool _showTime = false;
		/// <summary>
		/// The setter reloads at once, so data and UI follow every assignment.
		/// </summary>
		public string ItemType {
			get {
				return this._itemType;
			}
			set {
				this._itemType = value;
                this.Reload();
			}
		}
		public ItemData ItemData {
			get {
				return this._itemData;
			}
		}
        /// <summary>
        /// True shows the "time" page for continuous items, or the "count" page with the item's
        /// count otherwise; false shows "none". Setting true reads _itemData, so it needs a loaded
        /// item.
        /// </summary>
        protected bool ShowTime {
            get {
				return _showTime;
			}
			set {
				this._showTime = value;
				if(this._showTime)
				{
                    m_itemStatus.selectedPage = this._itemData.IsContinuous ? "time" : "count";
                    if (!this._itemData.IsContinuous) {
                        m_count.text = this._itemData.Count.ToString();
                    }
                }
                else
				{
                    m_itemStatus.selectedPage = "none";
				}
			}
        }

		override public void Dispose () {
            Timers.inst.Remove(this.OnUpdating);
            NotificationCenter.Default.RemoveRegister(this);
			base.Dispose ();
		}

		override public void ConstructFromResource () {
			base.ConstructFromResource ();
			this.onClick.Add (this.ButtonEvent);

			NotificationCenter.Default.Register(
				"ItemDataReloadNotification",
				this, 
				(msg) => {
					this.ItemDataReload(msg);
				}
			);
			
            NotificationCenter.Default.Register(
                ShowEffectTime,
                this,
                (msg) => {
                    this.ReloadShowTime(msg);
                }
            );
		}

		private void ItemDataReload(NotificationMessage msg)
		{
			// Nodes with no assigned type ignore item reloads.
			if(this._itemType == null)
			{
				return;
			}
			this.Reload ();
		}

		private void ReloadShowTime(NotificationMessage msg)
		{
			SpaceShipAttireNode node = msg.UserInfo as SpaceShipAttireNode;
			// The posting node ignores its own notification.
			if(node == this)
			{
				return;
			}
			// Only a sender that just turned its badge on hides this one, so opening one badge
			// closes the others.
			if(node.ShowTime)
			{
				this.ShowTime = false;
			}
		}
		
		private void ButtonEvent () {
			if(this._itemData == null || !this._itemData.IsEnabled)
			{
				SpaceShipAttireWindow spaceShipAttireWindow = new SpaceShipAttireWindow ();
				DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(spaceShipAttireWindow);
			}
			else
			{
				// Toggled before posting so receivers read the new ShowTime value.
				this.ShowTime = !this.ShowTime;
            	NotificationCenter.Default.Post(ShowEffectTime, null, this);
			}
		}

		private void Reload()
		{
			this._itemData = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetSelectedItemData(this._itemType);
			this.ShowTime = false;
			// Any timer from the previous item is stopped before the new state decides whether to
			// start one.
			Timers.inst.Remove(this.OnUpdating);
            if(this._itemData == null)
			{
                m_status.selectedPage = "none";
            }
            else if(!this._itemData.IsEnabled)
			{
                m_status.selectedPage = "none";
				if(this._itemData.IsContinuous)
				{
					// A disabled continuous item gets one update to fill the time label, with no
					// timer added.
					this.OnUpdating();
				}
            }
			else
			{
                m_status.selectedPage = "item";
				// The timer runs only for a positive effective timestamp; OnUpdating also runs
				// once so the label is correct before the first tick.
				if(this._itemData.EffectiveTimeStamp > 0)
				{
            		Timers.inst.AddUpdate(this.OnUpdating);
					this.OnUpdating();
				}
				
                Dictionary<string, object> attireConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig("item", _itemData.ItemId.ToString("D"));
                m_icon.url = DictionaryConvert.stringValue(attireConfig, "url");
                switch(this._itemData.ItemType) {
                    case "item.slogan" :
                        m_title.text = Common.LocalizedStringForKey("个性标语"); //签名"个性标语"
                        break;
                    case "item.spaceShip" :
                        m_title.text = Common.LocalizedStringForKey("偷袭道具");//飞船装饰"偷袭道具"
                        break;
                }
			}
		}

		/// <summary>
		/// Remaining seconds are max(0, EffectiveTimeStamp − NTP time), e.g. 3700 − 100 shows 3600
		/// via RemainingTimeHMS; a past timestamp clamps to 0 and triggers the expiry branch.
		/// </summary>
		private void OnUpdating (object param = null) {
			
			if(this._itemData == null)
			{
				return;
			}
			int time = Math.Max(0, this._itemData.EffectiveTimeStamp - NTPManger.Instance.time);
            m_time.text = Common.RemainingTimeHMS(time);
			if(time == 0)
			{
				this.ShowTime = false;
				ItemData itemData = ListConvert.objectValue<ItemData>(DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetEnabledItemDatas(
						this._itemData.ItemType, this._itemData.ItemCategory
					)
				);
				// If an enabled item of the same type and category is returned it is marked
				// selected, otherwise the slot shows empty.
				if(itemData == null)
				{
                	m_status.selectedPage = "none";
				}else
				{
					DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.SetSelected(
						itemData.ItemType, itemData.ItemId, false
					);
				}
				// The timer stops after expiry whichever branch ran.
				Timers.inst.Remove(this.OnUpdating);
			}
		}
    }
}
