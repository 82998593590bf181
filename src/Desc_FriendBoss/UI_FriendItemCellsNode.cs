// filename: UI_FriendItemCellsNode.cs

using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using Desc_Base;

namespace Desc_FriendBoss
{
	public class UI_FriendItemCellsNode:GComponent
	{
		/// <summary>
		/// Reload and InviteBtnEvent read this directly, so a friend must be assigned before either
		/// runs.
		/// </summary>
		private FriendData _friendData;
		
		public Controller m_status;
		public  GImage m_background;
		public GButton m_avatarNode;
		public GTextField m_nameLabel;
		public UI_MultifunctionButton m_inviteBtn;
		public const string URL = "ui://0qndkxbi11td42k";

		public UI_FriendItemCellsNode() : 
				base()
		{
		}
		
		public FriendData FriendData
		{
			get
			{
				return this._friendData;
			}
			set
			{
				this._friendData = value;
				// Awake does not call Reload, so the labels and status page are filled only once a
				// friend is assigned.
				this.Reload();
			}
		}
		
		public override void Dispose()
		{
			base.Dispose();
		}
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			this.Awake();
		}
		
		private void Awake()
		{
			this.m_inviteBtn.onClick.Add(this.InviteBtnEvent);
		}
		
		private void Reload()
		{
			
			AvatarNode commomNode = this.m_avatarNode as AvatarNode;
			
			this.m_nameLabel.text = this._friendData.UserName;
			
			// Turned back on at every reload, which undoes the lock set by InviteBtnEvent.
			this.m_inviteBtn.touchable = true;
			
			bool hadVIP = this._friendData.HadVIP;
			
			commomNode.Reload(this._friendData.UserId,this._friendData.Avatar.toString(),hadVIP,true);
			
			FriendBossModeData friendBossModeData = DataHandler<BattleDataHandler,Dictionary<string,object>>.Instance.FriendBossModeData;
			
			FriendBossData fridendBossData = friendBossModeData.FriendBossOfMine;
			
			bool isOpen = friendBossModeData.CanOpen;
			
			// Invite or Invited shows only when the player's own boss has data and CanOpen is
			// false; otherwise the page is Closed. For example, with data present, CanOpen false
			// and this friend already invited, the page is Invited.
			if(!fridendBossData.IsNoneData && !isOpen )
			{
		
				bool hadInvited = fridendBossData.HasInviteFriend(this._friendData.UserId);
				this.m_status.selectedPage = hadInvited ? "Invited" : "Invite";
				
			}else{
				this.m_status.selectedPage = "Closed";
			}
			
		}
		
		private void InviteBtnEvent()
		{
			// Disabled at once so one tap sends one invite; Reload turns it back on.
			this.m_inviteBtn.touchable = false;
			DataHandler<FriendDataHandler,Dictionary<string,object>>.Instance.InviteFriend(_friendData.UserId);
		}

		public static new UI_FriendItemCellsNode CreateInstance()
		{
			return (UI_FriendItemCellsNode)UIPackage.CreateObject("Desc_FriendBoss", "FriendItemCellsNode");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// Controller and child indices follow the resource's order, and the casts throw if it
			// changes.
			this.m_status = this.GetControllerAt(0);
			this.m_background = (GImage)this.GetChildAt(0);
			this.m_avatarNode = (GButton)this.GetChildAt(1);
			this.m_nameLabel = (GTextField)this.GetChildAt(2);
			this.m_inviteBtn = (UI_MultifunctionButton)this.GetChildAt(3);
		}
	}
}
