/*
 * Shows one revenge record, a dictionary describing an attack on the player, as a list cell and
 * lets the player launch a revenge from it. ConstructFromResource starts a repeating 5-second
 * timer, wires the two click handlers and subscribes to item reloads. Dispose undoes all three.
 * ReloadData stores the record, fills avatar, name, attack text and optional special-item icon,
 * then calls UpdateTimes and ReloadItemData. UpdateTimes keeps the elapsed-time label current and
 * requests a new record list once the record expires. RevengeEvent checks the revenge item count
 * against the cost, may ask for confirmation, and RevengeSelect posts the record for the revenge
 * to proceed.
 */
using System;
using FairyGUI;
using QuavoLin.NotificationCenter;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;
using Random = UnityEngine.Random;
using DG.Tweening;
using Desc_Base;
using Desc_Common;

namespace Desc_BattleRevenge
{
	public class RevengeCellItem : UI_RevengeCellItem
	{
		/// <summary>
		/// Record passed to ReloadData; null until then, which UpdateTimes checks because the timer
		/// starts before any data arrives.
		/// </summary>
		Dictionary<String, object> _data;
		/// <summary>
		/// Record timestamp; subtracted from NTPManger time to get the elapsed seconds shown in
		/// m_timeLabel.
		/// </summary>
		Int32 _time;
		/// <summary>
		/// Once NTPManger time reaches this value, each timer tick may request a fresh record list.
		/// </summary>
		Int32 _expireTime;

		public RevengeCellItem()
		{
		}

		public override void Dispose()
		{
			// Unregistering the notification and the timer keeps callbacks from reaching this cell
			// after it is disposed.
			NotificationCenter.Default.RemoveRegister(this);
			Timers.inst.Remove(UpdateTimes);
			base.Dispose();
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			// With a repeat count of 0 the FairyGUI timer fires every 5 seconds until removed in
			// Dispose.
			Timers.inst.Add(5f, 0, UpdateTimes);

			m_specialIconNode.onClick.Add(SpecialEvent);

			// The cost label is set only here, not in ReloadData, so it reflects RevengeCost at
			// construction time.
			m_revengeButton.m_countLabel.text = Common.simplifyNumber(BattleDataHandler.Instance.RevengeCost);
			m_revengeButton.onClick.Add(RevengeEvent);

			// Keeps the revenge button's enough/notEnough state in step with item count changes.
			NotificationCenter.Default.Register("ItemDataReloadNotification", this, (NotificationMessage msg) =>
			{
				ReloadItemDataNotification(msg);
			});
		}

		public void ReloadData(Dictionary<String, object> data)
		{
			_data = data;

			_time = _data.intValue("time");
			_expireTime = _data.intValue("expireTime");
			// The value read on the previous line is overridden when the key is absent, placing
			// expiry far in the future so UpdateTimes does not request a refresh.
			if(_data.ContainsKey("expireTime") == false)
			{
				_expireTime = NTPManger.Instance.time + 9999999;
			}

			Boolean isNew = _data.boolValue("isNew");
			String userName = _data.stringValue("userName");
			// A missing type becomes empty so the Equals call below cannot throw.
			String type = _data.stringValue("type") ?? String.Empty;
			String userAvatar = _data.stringValue("userAvatar");
			Int32 userID = _data.intValue("userId");
			if(userAvatar == null)
			{
				userAvatar = "1";
			}
			Boolean hadVIP = _data.boolValue("hadVIP");

			// m_avatarIcon must be an AvatarNode; otherwise the cast gives null and Reload throws.
			AvatarNode avatarIcon = m_avatarIcon as AvatarNode;
			avatarIcon.Reload(userID, userAvatar, hadVIP, true);

			m_countLabel.visible = false;
			m_goldIcon.visible = false;
			m_newIcon.visible = isNew;



			// Every record starts on "normal"; only a surprise record that reports a used item
			// switches to "special".
			m_status.selectedPage = "normal";
			// Only surprise records set the name and description labels; other types leave them
			// unchanged.
			if(type.Equals("surprise"))
			{
				
				String nameStr = String.Format(Common.LocalizedStringForKey("{0}{1}"), userName, Common.LocalizedStringForKey("偷袭了你"));
				m_nameLabel.text = nameStr;



				m_nameLabel1.text = userName;
				TextFormat textFormat = m_nameLabel1.textFormat;
				textFormat.size = 55;
				m_nameLabel1.textFormat = textFormat;
				// The name is measured at size 55 first; if it is wider than m_nameTempNode, the
				// label is clamped to that node's size and redrawn at size 42.
				if(m_nameLabel1.actualWidth > m_nameTempNode.actualWidth)
				{
					m_nameLabel1.SetSize(m_nameTempNode.actualWidth, m_nameTempNode.actualHeight);
					m_nameLabel1.text = userName;

					textFormat.size = 42;
					m_nameLabel1.textFormat = textFormat;
				}

				Boolean attacked = _data.boolValue("attacked");
				String protectedBy = _data.stringValue("protectedBy");
				// Missing fields get defaults: protectedBy becomes "shield", and a part id or
				// level of 0 becomes 1.
				if(protectedBy == null)
				{
					protectedBy = "shield";
				}
				Int32 attackedPartId = _data.intValue("attackedPartId");
				if(attackedPartId == 0)
				{
					attackedPartId = 1;
				}
				Int32 attackedPartLevel = _data.intValue("attackedPartLevel");
				if(attackedPartLevel == 0)
				{
					attackedPartLevel = 1;
				}

				String atkInfo = String.Empty;
				if(attacked)
				{
					List<Object> itemIDList = _data.listValue("useItemId");
					// Only the first id in useItemId is shown; an empty list keeps the "normal"
					// page.
					if(itemIDList.Count > 0)
					{
						m_status.selectedPage = "special";
						Int32 itemID = itemIDList.intValue(0);
						Dictionary<String, object> itemUIConfig = ObjectDataHandler.Instance.GetObjectUIConfig("item", itemID.toString());
						String url = itemUIConfig.stringValue("url");
						
						String title = itemUIConfig.stringValue("title", String.Empty);

						UI_ItemShowNode itemShowNode = m_specialIconNode as UI_ItemShowNode;
						itemShowNode.m_icon.url = url;
						m_specialNameText.text = Common.LocalizedStringForKey(title);

						// SpecialEvent reads this config back from the icon's data when the icon
						// is tapped.
						m_specialIconNode.data = itemUIConfig;
						
					}
					else
					{
						m_status.selectedPage = "normal";
					}


					// The part name comes from the player's current ship, while the level comes
					// from the record, e.g. part 1 at level 3 gives "Lv.3" plus that part's
					// localized name.
					SpaceShipData shipData = SpaceShipDataHandler.Instance.GetCurrentSpaceShipData();
					SpaceShipPartData partData = shipData.GetPartData(attackedPartId);

					
					atkInfo = Common.LocalizedStringForKey("损坏了你的");
					String lvStr = String.Format(Common.LocalizedStringForKey("Lv.{0}"), attackedPartLevel);
					String test1 = String.Format(Common.LocalizedStringForKey("{0}{1}"), lvStr, Common.LocalizedStringForKey(partData.Name));

					// UBB color markup highlights the level and part text inside the damage
					// sentence.
					String test2 = String.Format("[color=#7051af]{0}[/color]", test1);
					atkInfo = String.Format(Common.LocalizedStringForKey("{0}{1}"), atkInfo, test2);
					// The "allLevelOne" message replaces the damage text even when attacked is
					// true.
					if(protectedBy.Equals("allLevelOne"))
					{
						atkInfo = Common.LocalizedStringForKey("你的飞船已被完全摧毁！");
					}
				}
				else if(protectedBy.Equals("shield"))
				{
					// When the attack did not land, protectedBy decides the message; any other
					// value leaves atkInfo empty.
					atkInfo = Common.LocalizedStringForKey("你的护盾挡住了攻击！");
				}
				else if(protectedBy.Equals("allLevelOne"))
				{
					atkInfo = Common.LocalizedStringForKey("你的飞船已被完全摧毁！");
				}

				m_descLabel1.text = atkInfo;
			}








			// Fills the time label at once instead of waiting up to 5 seconds for the timer.
			UpdateTimes(null);

			ReloadItemData();
		}

		void UpdateTimes(System.Object param)
		{
			if(_data == null)
			{
				return;
			}
			// Gaps under one day use hours-minutes-seconds, e.g. 3600 s; a gap of 90000 s switches
			// to the days-hours-minutes format.
			Int32 timeGap = NTPManger.Instance.time - _time;
			String timeStr = String.Empty;
			if(timeGap < 86400)
			{
				timeStr = Common.RemainingTimeHMS(timeGap);
			}
			else
			{
				timeStr = Common.RemainingTimeDHM(timeGap);
			}
			m_timeLabel.text = String.Format(Common.LocalizedStringForKey("{0}{1}"), timeStr, Common.LocalizedStringForKey("前"));

			// The request is issued only while WebRecordListNow is false, so ticks while that flag
			// is true after expiry send nothing.
			if(NTPManger.Instance.time >= _expireTime && SpaceShipDataHandler.Instance.WebRecordListNow == false)
			{
				SpaceShipDataHandler.Instance.WebGetRecordList(false);
			}
		}

		void ReloadItemDataNotification(NotificationMessage msg)
		{
			ReloadItemData();
		}

		void ReloadItemData()
		{
			ItemData itemData = ItemDataHandler.Instance.GetItemData(ItemId.Revenge);
			// A cost equal to the count still counts as enough; cost 2 with count 1 gives
			// "notEnough".
			if(BattleDataHandler.Instance.RevengeCost > itemData.Count)
			{
				m_revengeButton.m_status.selectedPage = "notEnough";
			}
			else
			{
				m_revengeButton.m_status.selectedPage = "enough";
			}
		}

		void RevengeEvent()
		{
			// The guide-end notification is posted on every tap, before the item check.
			NotificationCenter.Default.Post("GuideEndTouchRevengeButtonGuideNotification", null);

			ItemData itemData = ItemDataHandler.Instance.GetItemData(ItemId.Revenge);
			if(BattleDataHandler.Instance.RevengeCost > itemData.Count)
			{
				AlertWindow window = new AlertWindow(null, Common.LocalizedStringForKey("复仇道具不足"), AlertWindowStatus.OnlyOkBtn, null);
				PopupDataHandler.Instance.ShowWindow(window);
			}
			else
			{

				// If the record's "attack" flag is false, a confirmation window appears, and
				// confirming still proceeds to RevengeSelect.
				Boolean attack = _data.boolValue("attack");
				if(attack)
				{
					RevengeSelect();
				}
				else
				{
					String contentStr = Common.LocalizedStringForKey("对方飞船已被完全摧毁，无法攻击。");
					AlertWindow window = new AlertWindow(null, contentStr, AlertWindowStatus.Confirm, () =>
		         	{
						RevengeSelect();
					}, null);
					window.UpdateButton(Common.LocalizedStringForKey("ATTACKBtn"), Common.LocalizedStringForKey("ABANDON"));
					PopupDataHandler.Instance.ShowWindow(window);
				}


				
			}
		}

		void RevengeSelect()
		{
			// The used-revenge-item flag is set only outside a guide.
			if(GuideDataHandler.Instance.IsGuiding == false)
			{
				GiftPackDataHandler.Instance.SetPlayerUsedRevengeItem(true);
			}
			

			// The record dictionary is the notification payload; listeners of
			// RevengeSelectNotification carry out the revenge.
			NotificationCenter.Default.Post("RevengeSelectNotification", null, _data);
		}

		void SpecialEvent()
		{
			Dictionary<String, object> data = m_specialIconNode.data as Dictionary<String, object>;
			// Nothing happens until ReloadData has stored an item config on the icon.
			if(data == null || data.Count == 0)
			{
				return;
			}

			String title = data.stringValue("title", String.Empty);
			title = Common.LocalizedStringForKey(title);
			String content = Common.LocalizedStringForKey(
				 "偷袭时使用, 可以获得[color=#7051af]大量的英雄经验药膏[/color]。该道具可以在[color=#7051af]荣誉商店[/color]中购买。");

			// Both title and content are localized; the window opens in its honour-only mode.
			BoxGotoShopMainWindow window = new BoxGotoShopMainWindow(title, content, BoxGotoShopMainWindow.BoxGotoStatusOnlyHonour, "chests", "normal");
			PopupDataHandler.Instance.ShowWindow(window);
		}
	}

}
