// filename: UI_FriendAssistedItem.cs

using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using FairyGUI.Utils;
using QuavoLin.NotificationCenter;
using Desc_Base;
using UnityEngine;
using Desc_CommonDashAndFriend;

namespace Desc_FriendBoss
{
		public class UI_FriendAssistedItem:GComponent
	{
		private FriendBossMessageData _messageData;
		
		public Controller m_status;
		public GImage m_background;
		public GButton m_avatarIcon;
		public GComponent m_newIcon;
		public GComponent m_scoreNode;
		public UI_MultifunctionSamllButton m_claimButton;
		public GRichTextField m_rewardLabel;
		public GTextField m_userNameLabel;
		public GTextField m_helpLabel;
		public GGroup m_cutNameGroup;
		public GTextField m_timeLabel;
		public GGroup m_nameGroup;
		public const string URL = "ui://0qndkxbi11td42a";

		public UI_FriendAssistedItem() : 
				base()
		{
		}
		
		public FriendBossMessageData MessageData
		{
			get
			{
				return this._messageData;
			}
			set
			{
				this._messageData = value;
				this.Reload();
			}
		}
		
		public override void Dispose()
		{
						// Removes the repeating timer added in Awake, so UpdateTime stops being
						// called once this item is disposed.
						Timers.inst.Remove(this.UpdateTime);

			
			base.Dispose();
		}
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			// ConstructFromResource fills the child fields through ConstructFromXML, so Awake runs
			// only after those fields exist.
			this.Awake();
		}
		
		private void Awake()
		{
			// Calls UpdateTime every 5 seconds, and a repeat count of 0 keeps it running until
			// Dispose removes it. The time label is first filled on the first tick, not when data
			// is assigned.
			Timers.inst.Add (5.0f, 0, this.UpdateTime);
			this.m_claimButton.onClick.Add(this.ClaimBtnEvent);
			
			string textRuleStr = Common.LocalizedStringForKey ("AND BROUGHT YOU \rREWARDS. <REWARDBOXICON>");
			
			int iconKeyIdx = textRuleStr.IndexOf ("<REWARDBOXICON>");
			
			// If the localized text has no placeholder, it is shown as it is, without the box
			// icon.
			if (iconKeyIdx > -1) {
				
				textRuleStr = textRuleStr.Replace ("<REWARDBOXICON>", "<img width=\"70\" height =\"48\" src='ui://0lbasy00hy227'/>");
				
			}
			
			this.m_rewardLabel.text = textRuleStr;
			
			// While no message is set, Reload stops at its null check, so this call has an effect
			// only if data was assigned earlier.
			this.Reload();
		}
		
		private void Reload()
		{
			if(this._messageData == null || this._messageData.HelpData == null)
			{
				return;
			}
			
			FriendBossHelpData helpData = this._messageData.HelpData;
			
			string userName = DictionaryConvert.stringValue(helpData.Data, "userName", null);
			
			bool hadVIP = DictionaryConvert.boolValue(helpData.Data, "hadVIP");
			
			this.m_userNameLabel.text = userName;
				
			// Names wider than 238 are shortened by the ratio 214.2 / width. For example, a
			// 306-wide name gives a ratio of 0.7, which is passed to Common.CutUserName.
			if( this.m_userNameLabel.actualWidth > 238F)
			{
				
				float rate = 214.2F / this.m_userNameLabel.actualWidth;			
				
				userName = Common.CutUserName(userName , rate );
				
				this.m_userNameLabel.text = userName;
				
			}
			
				
			AvatarNode avatarNode = this.m_avatarIcon as AvatarNode;
			
			avatarNode.Reload(helpData.UserId,helpData.Avatar.toString(),hadVIP,true);
			
			
			this.ReloadBattling();
			
			// Turned back on at every reload, which undoes the lock that ClaimBtnEvent sets after
			// a claim.
			this.m_claimButton.touchable = true;
			
			// Status 1 shows NoReward and 3 shows HasClaimed. Every other value, including the
			// claimable 2, shows HasReward.
			if (helpData.Status == 1)
			{
				this.m_status.selectedPage = "NoReward";
			}
			else if (helpData.Status == 3)	
			{
				this.m_status.selectedPage = "HasClaimed";
			}
			else
			{
				this.m_status.selectedPage = "HasReward";	
			}
			
			// The key joins user id and timestamp, for example "42-1000", so each help message
			// keeps its own viewed flag in the message store.
			string friendKey = helpData.UserId + "-" + helpData.TimeStamp;
			
			bool hasViewed = DictionaryConvert.boolValue( DataHandler<MessageDataHandler,Dictionary<string, object>>.Instance.GetMessageData("friendBossHelpMe",friendKey),"viewed");
			
			// The new icon stays visible until the message store marks this key as viewed. PlayUI1
			// runs either way.
			this.m_newIcon.visible = ! hasViewed;
			
			NewLabelIconNode newIcon = this.m_newIcon as NewLabelIconNode;
			
			newIcon.PlayUI1();
		}
		

		void UpdateTime (object param = null)
		{
			if(this._messageData == null || this._messageData.HelpData == null)
			{
				return ;
			}
			
			FriendBossHelpData helpData = this._messageData.HelpData;
			
			// This is the number of seconds since the help, clamped at 0 so a timestamp ahead of
			// server time shows zero. For example, a time of 1060 and a timestamp of 1000 give 60.
			int deltaTime = Mathf.Max( 0, NTPManger.Instance.time - helpData.TimeStamp );
			
			this.m_timeLabel.text = string.Format(Common.LocalizedStringForKey("{0}{1}"),Common.RemainingTimeHMS(deltaTime,3),Common.LocalizedStringForKey("前"));
		}
		
		private void ReloadBattling()
		{
			
			FriendBossHelpData helpData = this._messageData.HelpData;
			
			int score = 0;
			if(helpData != null)
			{
				score = helpData.Score;
				
			}
			
			UI_RankScoreNode scoreNode = this.m_scoreNode as UI_RankScoreNode;
			scoreNode.m_title.text = score.toString();
		
		}
		
		private void ClaimBtnEvent()
		{


			FriendBossHelpData helpData = this._messageData.HelpData;

			// Only status 2 can be claimed, and a tap in any other state does nothing.
			if( helpData.Status != 2)
			{
				return;
			}
			
			DataHandler<FriendDataHandler,Dictionary<string,object>>.Instance.AcceptReward(helpData.UserId);

			// Locked so the same reward is not requested again before the next Reload turns the
			// button back on.
			this.m_claimButton.touchable = false;

		}
		
		public static UI_FriendAssistedItem CreateInstance()
		{
			return (UI_FriendAssistedItem)UIPackage.CreateObject("Desc_FriendBoss", "FriendAssistedItem");
		}
		
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			// Child indices follow the order of children in the resource, and the casts throw if
			// that order or those types change.
			this.m_status = this.GetControllerAt(0);
			this.m_background = (GImage)this.GetChildAt(0);
			this.m_avatarIcon = (GButton)this.GetChildAt(1);
			this.m_newIcon = (GComponent)this.GetChildAt(2);
			this.m_scoreNode = (GComponent)this.GetChildAt(3);
			this.m_claimButton = (UI_MultifunctionSamllButton)this.GetChildAt(4);
			this.m_rewardLabel = (GRichTextField)this.GetChildAt(5);
			this.m_userNameLabel = (GTextField)this.GetChildAt(6);
			this.m_helpLabel = (GTextField)this.GetChildAt(7);
			this.m_cutNameGroup = (GGroup)this.GetChildAt(8);
			this.m_timeLabel = (GTextField)this.GetChildAt(9);
			this.m_nameGroup = (GGroup)this.GetChildAt(10);
		}
	}
}
