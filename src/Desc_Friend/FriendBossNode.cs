/*
 * Hosts the friend-boss tab. When added to the stage, it reloads the message list and, if the boss
 * tab is selected, marks friend-boss invites as viewed. Leaving the boss tab also marks them
 * viewed, and entering it reloads the list. MessageViewReload sets HasNew from the viewed flag and
 * shows or hides the tab button's new badge.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using QuavoLin.NotificationCenter;
using Desc_Base;

namespace Desc_Friend
{
	public class FriendBossNode : UI_FriendBossNode
	{
		private bool _hasNew ;
		#region Public Method
		
		public FriendBossNode() : base()
		{
		}

		public bool HasNew
		{
			get { return _hasNew ;}
			private set { _hasNew = value ; }
		}
		
		#endregion Public Method
		
		#region Override Method
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			this.onAddedToStage.Add(this.OnAddedToStage);
			this.m_tab.onChanged.Add (this.OnChanged);
		}
		
		private void OnAddedToStage(){
			FriendBossMessageNode messageNode = this.m_friendBossMessageNode as FriendBossMessageNode;
			messageNode.ReloadHelpCount();
			messageNode.ReloadMessageList();
			this.OnCheckMessage();
		}

		private void OnCheckMessage()
		{
			if(m_tab.selectedPage.Equals(FriendWindow.FriendWindowFriendBossTabFriendBoss)){
				DataHandler<MessageDataHandler,Dictionary<string,object>>.Instance.ViewMessage("friendBossInvite");
			}
		}
		
		private void OnChanged(){
			// Checks the page being left, so invites shown on the boss tab are marked viewed as
			// the user moves away.
			if(m_tab.previousPage.Equals(FriendWindow.FriendWindowFriendBossTabFriendBoss)){
				_hasNew = false ;
				DataHandler<MessageDataHandler,Dictionary<string,object>>.Instance.ViewMessage("friendBossInvite");
			}

			if(m_tab.selectedPage.Equals(FriendWindow.FriendWindowFriendBossTabFriendBoss)){
				FriendBossMessageNode messageNode = this.m_friendBossMessageNode as FriendBossMessageNode;
				messageNode.ReloadMessageList();
				this.OnCheckMessage();
			}
		}

		public void MessageViewReload(){
			var messageDataFriendBoss = DataHandler<MessageDataHandler,Dictionary<string,object>>.Instance.GetMessageData("friendBossInvite",false);
			// HasNew is true when the invite message is missing or not viewed, but it is forced
			// false while the boss tab is open.
			this.HasNew = !DictionaryConvert.boolValue(messageDataFriendBoss, "viewed", false);
			if(this.m_tab.selectedPage.Equals(FriendWindow.FriendWindowFriendBossTabFriendBoss)){
				HasNew = false;
			}

			if (HasNew) {
				var tabButton = this.m_friendBossTabButton;
				tabButton.m_hasNew.selectedPage = "YES";
				var newNode = tabButton.m_newLabel as NewIconNode ;
				if(HasNew){
					newNode.PlayUI1();
				}else{
					newNode.PlayUI2();
				}
			} else {
				var tabButton = this.m_friendBossTabButton;
				tabButton.m_hasNew.selectedPage="NO";
			}
		}

		#endregion Override Method
	}
}
