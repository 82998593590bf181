/*
 * Friend boss panel that reloads on any of three notifications. Reload refreshes the help child
 * first and then picks a status page from FriendBossModeData.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

namespace Desc_AreaMap
{
	public class FriendBossNode : UI_FriendBossNode
	{
		public FriendBossNode()
		{
		}

		public override void Dispose()
		{
			// Unregisters before base disposal, so the three reload handlers can't fire on a
			// disposed node.
			NotificationCenter.Default.RemoveRegister(this);
			base.Dispose();
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			NotificationCenter.Default.Register("FriendBossOpenNotification", this, delegate (NotificationMessage msg)
			{
				Reload();
			});
			NotificationCenter.Default.Register("FriendGetMyFriendBossResultNotification", this, delegate (NotificationMessage msg)
			{
				Reload();
			});
			NotificationCenter.Default.Register("FriendBossOfMineReloadNotification", this, delegate (NotificationMessage msg)
			{
				Reload();
			});
		}

		private void ReloadStatus()
		{
			FriendBossModeData friendBossModeData = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossModeData;
			FriendBossModeStatus status = friendBossModeData.Status;
			if (status == FriendBossModeStatus.CanOpen)
			{
				m_status.selectedPage = "CanOpen";
				// The rule node shows NoSacrifice only in the CanOpen case.
				m_ruleNode.m_status.selectedPage = "NoSacrifice";
				return;
			}
			// Any status other than CanOpen shows Opened, and the rule node's page is left as it
			// was.
			m_status.selectedPage = "Opened";
		}

		public void Reload()
		{
			// m_helpNode must be a FriendBossHelpNode, or the next line throws.
			FriendBossHelpNode friendBossHelpNode = this.m_helpNode as FriendBossHelpNode;
			friendBossHelpNode.Reload();

			ReloadStatus();
		}
	}
}
