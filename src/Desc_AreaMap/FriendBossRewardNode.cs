/*
 * Reward panel that re-runs Reload on the open notification and the boss reload notification.
 * ReloadReward refills a pooled list from the mode's mate bonus rewards, one item per reward.
 */
using FairyGUI;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

namespace Desc_AreaMap
{
	public class FriendBossRewardNode : UI_FriendBossRewardNode
	{
		private int _closeTime;

		public FriendBossRewardNode()
		{
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			Reload();
			NotificationCenter.Default.Register("FriendBossOpenNotification", this, delegate (NotificationMessage msg)
			{
				Reload();
			});
			NotificationCenter.Default.Register("FriendBossOfMineReloadNotification", this, delegate (NotificationMessage msg)
			{
				FriendBossReload(msg);
			});
		}

		public override void Dispose()
		{
			// Unregisters both handlers before base disposal.
			NotificationCenter.Default.RemoveRegister(this);
			base.Dispose();
		}

		private void FriendBossReload(NotificationMessage msg)
		{
			Reload();
		}

		public void Reload()
		{
		}

		private void ReloadReward()
		{
			// Returns current items to the pool so that AddItemFromPool can reuse them.
			m_rewards.RemoveChildrenToPool();

			List<object> mateBonusRewards = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossModeData.FriendBossMateBonusRewards;
			// A null reward list leaves the list empty; each entry becomes one node's config
			// dictionary.
			if (mateBonusRewards != null)
			{
				foreach (object reward in mateBonusRewards)
				{
					var rewardNode = m_rewards.AddItemFromPool() as Desc_Reward.RewardGetNode;
					rewardNode.RewardConfig = ObjectConvert.toDictionary(reward, null);
				}
			}
		}
	}
}
