// filename: UI_FriendsRaidersNode.cs

using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;

namespace Desc_FriendBoss
{
	public class UI_FriendsRaidersNode:GComponent
	{
		public Controller m_status;
		public UI_FriendBossRewardCoutNode m_rewardCountNode;
		public GTextField m_info;
		public UI_TeamListNode m_teamList;
		public const string URL = "ui://0qndkxbikyzc1p";
		
		/// <summary>
		/// Holds the messages behind the virtual list. RenderListItem indexes into it, so numItems
		/// must match its count.
		/// </summary>
		private List<FriendBossMessageData> _friendList =new List<FriendBossMessageData>();
		
		public UI_FriendsRaidersNode() : 
				base()
		{
		}
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			this.Awake();
		}
		
		public override void Dispose()
		{
			NotificationCenter.Default.RemoveRegister(this);
			
			Timers.inst.Remove(this.OnUpdating);
			
			base.Dispose();
		}
		
		//组件构造完成
		private void Awake()
		{
			this.m_teamList.m_teamList.itemRenderer = this.RenderListItem;
			
			// A virtual list creates cells only for visible rows and reuses them, so
			// RenderListItem sets the message again on each reuse.
			this.m_teamList.m_teamList.SetVirtual();
			
			this.ReloadMessageList();
			
			// OnUpdating runs every second until Dispose removes it. The direct call below fills
			// the count before the first tick.
			Timers.inst.Add(1f,-1,this.OnUpdating);
			
			this.OnUpdating();
			
			NotificationCenter.Default.Register("FriendBossOfMyFriendReloadNotification",this,
				a=>{
			
				// The list is rebuilt only here and in Awake, while the timer refreshes only the
				// help count.
				this.ReloadMessageList();	
				
			});
			
		}
		
		private void OnUpdating(object param = null)
		{
			
			this.ReloadHelpCount();
	
		}
		
		public void ReloadHelpCount()
		{
			
		}
		
		private void ReloadMessageList()
		{
			// Cleared first, so repeated rebuilds do not stack duplicate messages.
			this._friendList.Clear();


			
			foreach(FriendBossData friendBossData in DataHandler<FriendDataHandler,Dictionary<string,object>>.Instance.FriendBossOfMyFriendList)
			{
				List<FriendBossMessageData> messages = friendBossData.GetFriendMessageData();
				foreach(FriendBossMessageData messageData in messages )
				{
					// Keeps only messages whose boss closes after the current server time. With a
					// time of 4999, a close time of 5000 stays; with a time of 5000, it is
					// dropped.
					if(messageData.BossData != null && messageData.BossData.CloseTime > NTPManger.Instance.time)
					{
						this._friendList.Add(messageData);
					}
				}
			}

			// Setting numItems makes the list call RenderListItem for the visible indices.
			this.m_teamList.m_teamList.numItems = this._friendList.Count;
			
			// Shows notList when no boss is still open.
			this.m_status.selectedPage = this._friendList.Count > 0 ? "hadList" : "notList";
		}
		
		private void RenderListItem(int index, GObject obj)
		{
					
			FriendBossMessageData messageData =  this._friendList[index];
			
			UI_TeamCellNode friendListCell =  obj as UI_TeamCellNode;
			
			friendListCell.MessageData = messageData;
					
		}

		public static new UI_FriendsRaidersNode CreateInstance()
		{
			return (UI_FriendsRaidersNode)UIPackage.CreateObject("Desc_FriendBoss", "FriendsRaidersNode");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			this.m_status = this.GetControllerAt(0);
			this.m_rewardCountNode = (UI_FriendBossRewardCoutNode)this.GetChildAt(0);
			this.m_info = (GTextField)this.GetChildAt(1);
			this.m_teamList = (UI_TeamListNode)this.GetChildAt(2);
		}
	}
}
