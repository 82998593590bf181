/*
 * Looks up a user by the typed keyword and feeds the results into the search list. The invite
 * button is disabled while a lookup is pending and re-enabled when FriendGetUserResultNotification
 * arrives. Dispose unregisters that listener.
 */
using System.Collections.Generic;
using FairyGUI;
using QuavoLin.NotificationCenter;
using Desc_Common;

namespace Desc_Friend
{
	public class FriendAddNode : UI_FriendAddNode
	{
		#region Public Method
		
		public FriendAddNode() : base()
		{
		}

		public override void Dispose()
		{
			NotificationCenter.Default.RemoveRegister (this);
			base.Dispose ();
		}
		#endregion Public Method

		#region Override Method
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			this.m_inviteButton.onClick.Add(this.InviteBtnEvent);
			NotificationCenter.Default.Register("FriendGetUserResultNotification",this,(msg)=>{
				this.GetUserResult(msg);
			});
		}
		#endregion Override Method

		#region Private Method
		
		private void InviteBtnEvent()
		{
			var searchNode = this.m_searchNode as UI_SearchNode;
			var main = ( GTextField ) searchNode.m_inputLabel ;
			string keyWord = main.text ;
			// Empty input sends no request and leaves the button enabled.
			if(string.IsNullOrEmpty(keyWord)){return;}

			DataHandler<FriendDataHandler,Dictionary<string,object>>.Instance.GetUser(keyWord);
			this.m_inviteButton.touchable = false ;
		}

		private void GetUserResult(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			this.m_inviteButton.touchable = true ;
			// The payload is converted to a dictionary of FriendData. An empty result re-enables
			// the button but leaves the search list as it was.
			var datas = ObjectConvert.toDictionary(msg.UserInfo,(Dictionary<string,FriendData>)null) ;
			if(datas.Count==0){return;}
			FriendSearchNode searchNode = this.m_searchContainer.GetChild("node") as FriendSearchNode;
			searchNode.SearchDatas = datas;
			searchNode.ReloadRecommendList();
		}
		#endregion Private Method
	}
}
