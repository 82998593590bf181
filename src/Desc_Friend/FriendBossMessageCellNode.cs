/*
 * One row in the friend-boss list. It shows the friend who owns the boss, a countdown to the
 * boss's close time, a NeedHelp or HasHelp page chosen from the boss Status, and a new badge. A
 * one-second timer refreshes the countdown, and Dispose removes it along with the notification
 * listener. Pressing the accept button stores the assist stage in BattleDataHandler and opens the
 * battle-prepare window.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using QuavoLin.NotificationCenter;
using UnityEngine;

namespace Desc_Friend
{
	public class FriendBossMessageCellNode : UI_FriendBossMessageCellNode
	{
		#region Public Method
		private FriendBossMessageData _messageData ;

		public FriendBossMessageCellNode() : base()
		{
		}

		public override void Dispose()
		{
			Timers.inst.Remove(OnUpdating);
			NotificationCenter.Default.RemoveRegister(this);
			base.Dispose ();
		}
		
		public FriendBossMessageData MessageData
		{
			get { return _messageData; }
			set { 
				_messageData = value ;
				this.Reload();
			}
		}

		#endregion Public Method

		#region Override Method
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			this.m_claimButton.onClick.Add(ClaimBtnEvent);
			this.m_acceptButton.onClick.Add(HelpBtnEvent);
			Timers.inst.Add(1, -1, OnUpdating);
			
			NotificationCenter.Default.Register("AcceptRewardResultNotification" , this , (msg)=>{
				this.AcceptReward (msg);
			});
		}

		private void OnUpdating(object param)
		{
			if(_messageData==null || _messageData.BossData==null){return;}
			FriendBossData bossData = _messageData.BossData ;
			// Remaining seconds clamp at zero, for example close time 5000 with NTP time 4100
			// shows 900 seconds. Rows without boss data keep their old text.
			int remainTime = Mathf.Max(0,bossData.CloseTime - NTPManger.Instance.time);
			this.m_timeLabel.text =  Common.RemainingTimeHMS(remainTime,3);
		}

		private void Reload ()
		{
			if(_messageData==null || _messageData.BossData==null){return;}
			FriendBossData bossData = _messageData.BossData ;
			int userId = bossData.friendId;
			// The friend must be found in FriendDataHandler, because its name, id, avatar and VIP
			// flag are read directly.
			var friend = DataHandler<FriendDataHandler,Dictionary<string,object>>.Instance.GetFriendById(userId);
			this.m_nameLabel.text = friend.UserName;
			Desc_Base.AvatarNode avatarNode = this.m_avatar as Desc_Base.AvatarNode ;
			bool hadVIP = friend.HadVIP;
			avatarNode.Reload(friend.UserId,ObjectConvert.toString(friend.Avatar,null),hadVIP,true);
			// Runs the countdown once now so the label is filled before the first timer tick.
			OnUpdating(null);
			if(bossData.Status)
			{
				this.m_status.selectedPage = "HasHelp";
			}else{
				this.m_status.selectedPage = "NeedHelp";
			}

			// The message key joins the friend id and close time with a dash, so friend 42 closing
			// at 5000 gives "42-5000". A missing or unviewed message shows the new badge.
			string identity = ObjectConvert.toString(bossData.friendId) + "-" + ObjectConvert.toString(bossData.CloseTime);
			var messageData = DataHandler<MessageDataHandler,Dictionary<string,object>>.Instance.GetMessageData("friendBossInvite",identity,false);
			var viewed = DictionaryConvert.boolValue(messageData, "viewed", false);
			this.m_hasNew.selectedPage = (viewed==true) ? "NO" : "YES";

			this.PlayAnimation();
		}

		public void PlayAnimation()
		{	
			// The badge animation plays only while the new page is shown.
			if(m_hasNew.selectedPage.Equals("YES")==false){return;}
			var newNode = this.m_newLabel as Desc_Base.NewLabelIconNode;
			newNode.PlayUI1();
		}
		
		private void ClaimBtnEvent()
		{
		}

		private void AcceptReward (QuavoLin.NotificationCenter.NotificationMessage msg)
		{
		}

		private void HelpBtnEvent ()
		{
			FriendBossData bossData = _messageData.BossData ;

			// The stage type, stage id and info dictionary are all written to BattleDataHandler
			// before the prepare window opens.
			DataHandler<BattleDataHandler,Dictionary<string,object>>.Instance.stageType = "assistFriendBoss";
			DataHandler<BattleDataHandler,Dictionary<string,object>>.Instance.stageId = bossData.StageId;
			int userId = bossData.friendId;
			Dictionary<string,object> stageInfoData = new Dictionary<string, object>();
			stageInfoData.Add("bossUserId",userId);
			stageInfoData.Add("areaId",bossData.AreaId);
			DataHandler<BattleDataHandler,Dictionary<string,object>>.Instance.stageInfoData = stageInfoData;
			FriendBattlePrepareWindow window = new FriendBattlePrepareWindow("assistFriendBoss",userId);
			DataHandler<PopupDataHandler,Dictionary<string,object>>.Instance.ShowWindow(window);
		}

		#endregion Override Method
	}
}
