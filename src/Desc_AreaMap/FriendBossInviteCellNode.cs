/*
 * Shows one friend in the friend-boss invite list with name, avatar, team and invite state, and
 * sends an invite when its button is pressed. Setting FriendData fills the cell. The invite result
 * notification re-enables the button and refills the cell, while team-data notifications refresh
 * only the team view. Each cell registers its own observers and removes them in Dispose.
 */
namespace Desc_AreaMap
{
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;

using Desc_Base;
using Desc_Common;

public class FriendBossInviteCellNode : UI_FriendBossInviteCellNode
{

private FriendData _friendData;
public FriendData FriendData
{
		get
		{
				return _friendData;
		}
		set
		{
				_friendData = value;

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

		m_inviteButton.onClick.Add (InviteBtnEvent);

		QuavoLin.NotificationCenter.NotificationCenter.Default.Register("FriendInviteFriendResultNotification", this, 
				delegate(QuavoLin.NotificationCenter.NotificationMessage msg) { InviteFriendResult(msg); });

		QuavoLin.NotificationCenter.NotificationCenter.Default.Register ("ReloadTeamDataNotification", this,
				delegate(QuavoLin.NotificationCenter.NotificationMessage msg) { ReloadFriendList(msg); });
}

private void Reload()
{
		var mInfoNode = m_headInfo as UI_UserHeadInfoNode;
		mInfoNode.m_nameLabel.text = _friendData.UserName;

		var mAvatarNode = mInfoNode.m_avatar as AvatarNode;
		bool hadVIP = _friendData.HadVIP;
		mAvatarNode.Reload(_friendData.UserId, _friendData.Avatar.toString(), hadVIP, true);

		ReloadFriendTeam();

		var bossModeData = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossModeData;

		var bossData = bossModeData.FriendBossOfMine;

		// Helped takes priority over Invited, which takes priority over the mode being closed;
		// with no own boss data the cell always shows Closed.
		if (!bossData.IsNoneData)
		{
				var status = bossData.GetFriendInviteStatus(_friendData.UserId);
				if (status == FriendInviteStatus.Helped)
				{
						m_status.selectedPage = "HasHelp";
				}
				else if (status == FriendInviteStatus.Invited)
				{
						m_status.selectedPage = "HasInvite";
				}
				else if (bossModeData.Closed)
				{
						m_status.selectedPage = "Closed";
				}
				else
				{
						m_status.selectedPage = "NoInvite";
				}
		}
		else
		{
				m_status.selectedPage = "Closed";
		}
}

private void ReloadFriendTeam()
{
		var friendTeamData = DataHandler<BattlePrepareDataHandler, Dictionary<string, object>>.Instance.GetFriendTeamDataList(_friendData.UserId);

		var node = m_battleInfo as UserBattleInfoNode;
		node.FriendTeamData = friendTeamData;
}

private void ReloadFriendList(QuavoLin.NotificationCenter.NotificationMessage msg)
{
		// UserInfo converts to false when missing, so only a notification carrying true refreshes
		// the team.
		if (msg.UserInfo.toBool(false))
		{
				ReloadFriendTeam();
		}
}

private void InviteBtnEvent()
{
		// The button stays disabled until a result arrives, which blocks repeat invites while a
		// request is pending.
		m_inviteButton.touchable = false;
		DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.InviteFriend(_friendData.UserId);
}

private void InviteFriendResult(QuavoLin.NotificationCenter.NotificationMessage msg)
{
		// Every cell registered for this notification re-enables its button and reloads, not only
		// the cell that sent the invite.
		m_inviteButton.touchable = true;

		Reload();
}

}

}
