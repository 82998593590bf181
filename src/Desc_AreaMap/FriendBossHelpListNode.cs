/*
 * Builds the list of help messages for the player's own friend boss. It rebuilds the list from the
 * friend data handler when a reload notification arrives and after a reward is accepted, and in
 * the latter case it then shows the received rewards in a popup. The status controller's selected
 * page tells other nodes whether the list is empty.
 */
namespace Desc_AreaMap
{
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;

public class FriendBossHelpListNode : UI_FriendBossHelpListNode
{
public string status
{
		// Holds "NoMessage" or "HasMessage" once Reload has run.
		get { return m_status.selectedPage; }
}

public override void Dispose()
{
		QuavoLin.NotificationCenter.NotificationCenter.Default.RemoveRegister(this);

		base.Dispose();
}

public override void ConstructFromResource()
{
		base.ConstructFromResource();

		QuavoLin.NotificationCenter.NotificationCenter.Default.Register ("FriendBossOfMineReloadNotification", this, delegate(QuavoLin.NotificationCenter.NotificationMessage a) {
			Reload ();
		});

		QuavoLin.NotificationCenter.NotificationCenter.Default.Register ("AcceptRewardResultNotification", this, delegate(QuavoLin.NotificationCenter.NotificationMessage msg) {
			AcceptReward(msg);
		});
}

public void Reload()
{
		// Cells go back to the pool and are reused by AddItemFromPool, so each reload starts from
		// an empty list.
		m_listNode.m_list.RemoveChildrenToPool();

		var bossData = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.FriendBossOfMine;

		if (bossData.IsNoneData)
		{
				m_status.selectedPage = "NoMessage";
				return;
		}

		var listData = bossData.GetMessageData();

		// Status-2 entries sort first, and within each group entries are ordered by ascending
		// TimeStamp.
		listData.Sort(delegate(FriendBossMessageData x, FriendBossMessageData y)
		{
				if (x.HelpData.Status == 2 && y.HelpData.Status != 2) { return -1; }
				if (x.HelpData.Status != 2 && y.HelpData.Status == 2) { return 1; }

				return x.HelpData.TimeStamp.CompareTo(y.HelpData.TimeStamp);
		});

		m_status.selectedPage = listData.Count > 0 ? "HasMessage" : "NoMessage";

		// Cells are added from the end of the sorted list backwards, so claimable entries appear
		// last; e.g. a status-2 entry at 5 and others at 3 and 7 sort as 5, 3, 7 and show as 7, 3,
		// 5.
		for (int i = listData.Count; i > 0; i--)
		{
				var data = listData[i-1];

				var cell = m_listNode.m_list.AddItemFromPool() as FriendBossHelpCellNode;
				cell.MessageData = data;
		}
}

private void AcceptReward(QuavoLin.NotificationCenter.NotificationMessage msg)
{
		// Rebuilding first refreshes every cell's claim state before any reward popup opens.
		Reload();

		var rewards = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossModeData.FriendBossMateBonusRewards;

		// The popup appears only when the battle handler holds bonus rewards, and its queue holds
		// a single config with a localized title and those rewards.
		if (rewards != null)
		{
				Dictionary<string, object> config = new Dictionary<string, object>
				{
						{"title", Common.LocalizedStringForKey("获得奖励", true)},
						{"rewards", rewards},
				};	
		
				List<object> queue = new List<object>() { config };
				var win = new RewardWindow(queue);
				DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(win);
		}
}

}
}
