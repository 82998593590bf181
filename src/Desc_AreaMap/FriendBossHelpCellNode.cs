/*
 * Shows one friend-boss help message. Assigning MessageData fills in the helper's name, avatar,
 * score and reward state, and the claim button requests the reward. The button is disabled after a
 * claim request and enabled again by the next Reload.
 */
namespace Desc_AreaMap
{
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;

using DG.Tweening;
using Desc_Base;
using Desc_Common;

public class FriendBossHelpCellNode : UI_FriendBossHelpCellNode
{

private FriendBossMessageData _messageData;
public FriendBossMessageData MessageData
{
		get
		{
				return _messageData;
		}
		set
		{
				_messageData = value;

				Reload();
		}
}

public override void Dispose ()
{
		QuavoLin.NotificationCenter.NotificationCenter.Default.RemoveRegister (this);

		base.Dispose ();

}

public override void ConstructFromResource ()
{
		base.ConstructFromResource ();

		m_claimButton.onClick.Add (ClaimBtnEvent);
}

private void ReloadBattling()
{
		var helpData = _messageData.HelpData;
		int score = 0;
		if (helpData != null)
		{
				// The score falls back to 0 when there is no help data.
				score = helpData.Score;
		}

		var mScoreNode = m_scoreNode as UI_RankScoreNode;
		mScoreNode.m_title.text = score.toString();
}

private void Reload()
{
		var helpData = _messageData.HelpData;

		var mInfoNode = m_userInfo as UI_UserHeadInfoNode;
		mInfoNode.m_nameLabel.text = helpData.Data.stringValue("userName", null);

		var mAvatarNode = mInfoNode.m_avatar as AvatarNode;
		bool hadVIP = helpData.Data.boolValue("hadVIP", false);
		mAvatarNode.Reload(helpData.UserId, helpData.Avatar.toString (), hadVIP, true);

		ReloadBattling();

		//1：被他人帮助         2：已被他人帮助， 可以领取奖励       3：已领取奖励
		if (helpData.Status == 1)
		{
				m_status.selectedPage = "NoReward"; 
		}
		else if (helpData.Status == 3)
		{
				m_status.selectedPage = "HasClaimed"; 
		}
		else
		{
				m_status.selectedPage = "HasReward"; 
		}

		m_claimButton.touchable = true;
}

private void ClaimBtnEvent()
{
		var helpData = _messageData.HelpData;
		// Only status 2 can be claimed, and clicks in any other state do nothing.
		if (helpData.Status != 2) { return; }

		DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.AcceptReward(helpData.UserId);

		// Disabling the button blocks duplicate requests until the next Reload of this cell
		// enables it again.
		m_claimButton.touchable = false;
}

}
}
