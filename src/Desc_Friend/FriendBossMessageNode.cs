/*
 * Lists help messages for the friend bosses of the player's friends and switches between the empty
 * and filled pages. The list is rebuilt on the reload notification and whenever ReloadMessageList
 * is called. A one-second timer calls ReloadHelpCount, whose body is empty.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using QuavoLin.NotificationCenter;
using Desc_Base;

namespace Desc_Friend
{
	public class FriendBossMessageNode : UI_FriendBossMessageNode
	{
		#region Public Method
		
		public FriendBossMessageNode() : base()
		{
		}
		
		public override void Dispose()
		{
			NotificationCenter.Default.RemoveRegister(this);
			Timers.inst.Remove (this.OnUpdating);
			base.Dispose ();
		}
		#endregion Public Method

		#region Override Method
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			this.m_list.m_list.foldInvisibleItems = true ;
			Timers.inst.Add(1, -1, this.OnUpdating);

			NotificationCenter.Default.Register ("FriendBossOfMyFriendReloadNotification",this,(msg)=>{
				this.ReloadMessageList();
			});

		}

		public void ReloadHelpCount()
		{
		}

		public void ReloadMessageList()
		{
			List<FriendBossData> bossDatas = DataHandler<FriendDataHandler,Dictionary<string,object>>.Instance.FriendBossOfMyFriendList;
			this.m_list.m_list.RemoveChildrenToPool();
			// Bosses are walked from the end, so the last boss in the data list appears first.
			// Each boss adds one cell per message.
			for(int i=bossDatas.Count;i>0;i--)
			{
				FriendBossData bossData = bossDatas[i-1];
				List<FriendBossMessageData> messageDatas = bossData.GetFriendMessageData();

				foreach(FriendBossMessageData messageData in messageDatas){
					FriendBossMessageCellNode cellNode = this.m_list.m_list.AddItemFromPool() as FriendBossMessageCellNode;
					cellNode.MessageData = messageData ;
				}
			}

			// Only visible cells count toward the empty check. If none are visible, the NoMessage
			// page shows.
			int currentActiveItemCount = 0 ;
			var items = this.m_list.m_list.GetChildren() ;
			for(int i=0;i<items.Length;i++)
			{
				GObject item = items[i] ;
				if(item.visible)
				{
					currentActiveItemCount++ ;
				}
			}

			this.m_status.selectedPage = (currentActiveItemCount==0) ? "NoMessage" : "HasMessage" ;
		}

		private void OnUpdating(object param)
		{
			this.ReloadHelpCount();
		}

		#endregion Override Method
	}
}
