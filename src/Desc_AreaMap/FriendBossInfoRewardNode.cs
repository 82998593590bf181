/*
 * Renders the friend-boss entry rewards and helper bonus rewards into two FairyGUI lists, each
 * through its own item renderer that reads from a list of reward configs. Reloads are triggered by
 * the boss open, own-boss reload and resource reload notifications, and all of them go through
 * ReloadReward.
 */
namespace Desc_AreaMap
{
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;

public class FriendBossInfoRewardNode : UI_FriendBossInfoRewardNode
{

private int _closeTime;

private List<object> _enterRewardList;
private List<object> _mateBonusRewardList;

public override void ConstructFromResource()
{
		base.ConstructFromResource();
		_enterRewardList = new List<object>();
		_mateBonusRewardList = new List<object>();
		// The lists call these renderers for each item index, and each renderer reads the matching
		// config from one of the two reward lists created just above.
		m_rewards.itemRenderer = RenderListItem;
		m_assistRewards.itemRenderer = AssistRenderListItem;

		QuavoLin.NotificationCenter.NotificationCenter.Default.Register ("FriendBossOpenNotification", this,
				delegate(QuavoLin.NotificationCenter.NotificationMessage msg) { Reload(); });

		QuavoLin.NotificationCenter.NotificationCenter.Default.Register ("FriendBossOfMineReloadNotification", this,
			delegate(QuavoLin.NotificationCenter.NotificationMessage msg) { FriendBossReload(msg); });

		QuavoLin.NotificationCenter.NotificationCenter.Default.Register ("ResourcesDataReloadNotification", this,
			delegate(QuavoLin.NotificationCenter.NotificationMessage msg) { Reload(); });
}

public override void Dispose ()
{
		QuavoLin.NotificationCenter.NotificationCenter.Default.RemoveRegister (this);

		base.Dispose ();

}

private void FriendBossReload(QuavoLin.NotificationCenter.NotificationMessage msg)
{
		Reload();
}

public void Reload()
{
		ReloadReward();
}

private void ReloadReward()
{
}

private void RenderListItem(int index, GObject obj)
{
		var node = obj as Desc_Reward.RewardGetNode;

		var rewardConfig = _enterRewardList.dictionaryValue(index);
		node.RewardConfig = rewardConfig;

		string key = rewardConfig.stringValue("key", null);
		// Gold rewards hide their count label, and every other key shows it.
		if (key.Equals("resourceGold"))
		{
				node.m_countLabel.visible = false;
		}
		else
		{
				node.m_countLabel.visible = true;
		}
}

private void AssistRenderListItem(int index, GObject obj)
{
		var node = obj as Desc_Reward.RewardGetNode;
		
		var rewardConfig = _mateBonusRewardList.dictionaryValue(index);
		// Helper bonus items only receive their config, with no rule for the count label.
		node.RewardConfig = rewardConfig;
}

}
}
