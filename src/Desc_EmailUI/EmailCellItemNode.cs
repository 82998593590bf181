/*
 * Renders one mail row from a dictionary: title, send date, new mark, either the first reward's
 * icon and count or read/unread labels, and a remaining-time label. A repeating timer started in
 * ConstructFromResource refreshes that label but does nothing until ReloadData sets EmailData;
 * Dispose removes it.
 */
using System;
using System.Collections.Generic;
using FairyGUI;

namespace Desc_EmailUI
{
	public class EmailCellItemNode : UI_EmailCellItemNode
	{
		public Dictionary<String, object> EmailData;
		/// <summary>
		/// Absolute expiry timestamp compared against NTPManger time.
		/// </summary>
		private Int32 _expireTime;
        public EmailCellItemNode()
        {
        }


		override public void Dispose () {
            Timers.inst.Remove(this.UpdateExpireTime);
			base.Dispose ();
		}

		override public void ConstructFromResource () {
			base.ConstructFromResource ();
		    
			// Fires every 5 seconds; a repeat of -1 makes the FairyGUI timer repeat until removed.
			Timers.inst.Add(5, -1, this.UpdateExpireTime);
		}

		public void ReloadData(Dictionary<string, object> data)
		{
			this.EmailData = data;

			this.m_newLabel.visible = false;
			string title = DictionaryConvert.stringValue(data, "title");
			this._expireTime = DictionaryConvert.intValue(data, "expireTime");
			string time = DictionaryConvert.stringValue(data, "time");
			List<object> rewards = DictionaryConvert.listValue(data, "rewards");
			bool isNew = DictionaryConvert.boolValue(data, "isNew");

			this.m_titleLabel.text = Common.LocalizedStringForKey(title);
			DateTime dateTime = Common.GetDateTime(time);
			this.m_timeLabel2.text = dateTime.ToString("yyyy-MM-dd");
			this.m_newLabel.visible = isNew;

			//232 下方：有奖励时，奖励及领取状态。无奖励时，已读未读等提示
			if(rewards.Count > 0)
			{
				this.m_itemNode.visible = true;
				this.m_unReadLabel.visible = false;
				this.m_readLabel.visible = false;

				// Only the first reward id and the first entry of its reward list are shown.
				int rewardId = ListConvert.intValue(rewards, 0);
				Dictionary<string, object> rewardConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(rewardId);
				List<object> rewardList = DictionaryConvert.listValue(rewardConfig, "list");
				Dictionary<String, object> reward = ListConvert.dictionaryValue(rewardList, 0);
				string itemType = DictionaryConvert.stringValue(reward, "key");
				int count = DictionaryConvert.intValue(reward, "count");

				Dictionary<string, object> itemIconConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(itemType);
				string url = DictionaryConvert.stringValue(itemIconConfig, "url");
				this.m_itemNode.m_icon.url = url;
				this.m_itemNode.m_countLabel.text = count.ToString();
				this.m_mask.visible = false;
			}else
			{
				this.m_itemNode.visible = false;
				this.m_unReadLabel.visible = isNew;
				this.m_readLabel.visible = !isNew;
				// The mask dims read mails without rewards; mails with rewards never get it.
				this.m_mask.visible = !isNew;
			}
			// The new mark sits 18 units right of the title's rendered width, so the title text
			// must be set first.
			this.m_newLabel.x = this.m_titleLabel.x + this.m_titleLabel.actualWidth + 18;
			//UI设计调整
			if(Common.IsChineseLanguage()){
				this.m_timeLabel1.x = this.m_timeLabel.x + 2;
			}else{
				this.m_timeLabel1.x = this.m_timeLabel.x + 12;
			}
			// Refreshes at once instead of waiting up to 5 seconds for the first tick.
			this.UpdateExpireTime();
		}

		private void UpdateExpireTime(object param = null)
		{
			if(this.EmailData == null)
			{
				return;
			}
			int leftTime = this._expireTime - NTPManger.Instance.time;

			// Below 86400 seconds (one day) hours-minutes-seconds are shown, otherwise
			// days-hours-minutes, e.g. 90000 uses RemainingTimeDHM.
			if(leftTime < 86400)
			{
				this.m_timeLabel1.text = Common.RemainingTimeHMS(leftTime);
			}else
			{
				this.m_timeLabel1.text = Common.RemainingTimeDHM(leftTime);
			}
		}
	}
}
