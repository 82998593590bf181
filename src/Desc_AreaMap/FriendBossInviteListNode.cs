/*
 * Builds the friend-boss invite panel: a list with one cell per friend, a trailing add-friend
 * button, and an invite-all button. On construction it requests friend team data, wires the
 * invite-all button, fills the list once, and then registers four notifications that each rebuild
 * the list. The invite-result notification also re-enables the invite-all button and may show an
 * alert. The list is rebuilt from scratch from the friend data handler each time, so it shows
 * whatever that handler holds when the notification fires. Every registration is keyed on this
 * instance, and Dispose removes them all.
 */
using FairyGUI;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

namespace Desc_AreaMap
{
	public class FriendBossInviteListNode : UI_FriendBossInviteListNode
	{
		public FriendBossInviteListNode()
		{
		}

		public override void Dispose()
		{
			// Drops every notification registration keyed on this node, so the reload delegates
			// can't fire on a disposed component; this has to happen before base disposal.
			NotificationCenter.Default.RemoveRegister(this);
			base.Dispose();
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			// The list built below shows data already loaded; a later
			// ReloadFriendListTeamDataNotification rebuilds it.
			DataHandler<BattlePrepareDataHandler, Dictionary<string, object>>.Instance.WebLendTeamGetFriendTeam();

			m_inviteAllButton.onClick.Add(AskAllBtnEvent);

			// Fills the list once before any notification arrives.
			Reload();
			// InviteFriendResult runs before the rebuild, so the button's touch state is restored
			// before the list changes.
			NotificationCenter.Default.Register("FriendInviteFriendResultNotification", this, delegate (NotificationMessage msg)
			{
				InviteFriendResult(msg);
				Reload();
			});
			NotificationCenter.Default.Register("FriendBossOfMineReloadNotification", this, delegate (NotificationMessage msg)
			{
				Reload();
			});
			NotificationCenter.Default.Register("ReloadFriendListTeamDataNotification", this, delegate (NotificationMessage msg)
			{
				Reload();
			});
			NotificationCenter.Default.Register("RequestDataReloadNotification", this, delegate (NotificationMessage msg)
			{
				Reload();
			});
		}

		private void Reload()
		{
			// The invite-all button shows only while the friend boss mode is not closed, and this
			// is checked again on every reload.
			m_inviteAllButton.visible = !DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossModeData.Closed;

			Dictionary<string, FriendData> friendDatas = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.FriendDatas;

			// Index 0 to -1 clears every child, and true disposes them, so repeated reloads don't
			// pile up cells.
			m_listNode.m_list.RemoveChildren(0, -1, true);

			Dictionary<string, FriendData> datas = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.FriendDatas;
			// Adds one cell per dictionary entry; with no friends, the list holds only the
			// add-friend button.
			foreach (KeyValuePair<string, FriendData> keyValuePair in datas)
			{
				var node = UIPackage.CreateObject("Desc_AreaMap", "FriendBossInviteCellNode") as FriendBossInviteCellNode;
				node.FriendData = keyValuePair.Value;
				m_listNode.m_list.AddChild(node);
			}

			// The add-friend button is a new object on each reload, so it is appended last and
			// gets its own click handler each time.
			var friendAddNode = UIPackage.CreateObject("Desc_AreaMap", "AddFriendButton") as UI_AddFriendButton;
			m_listNode.m_list.AddChild(friendAddNode);
			friendAddNode.onClick.Add(AddFriendEvent);
		}

		private void InviteFriendResult(NotificationMessage msg)
		{
			// Restores the touch that AskAllBtnEvent removed, whatever the payload holds.
			m_inviteAllButton.touchable = true;

			// A payload that doesn't convert to a list ends here with no alert, but the button is
			// already re-enabled.
			List<object> users = ObjectConvert.toList(msg.UserInfo, null);
			if (users == null)
			{
				return;
			}

			AlertWindow window = new AlertWindow(null, Common.LocalizedStringForKey("邀请成功！", true), AlertWindowStatus.OkTitle, null, null);
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
		}

		private void AskAllBtnEvent()
		{
			// A true result locks the button until InviteFriendResult restores it; a false result
			// falls through to one of the alerts below.
			bool heared = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.InviteFriend(0);
			if (heared)
			{
				m_inviteAllButton.touchable = false;
				return;
			}
			Dictionary<string, FriendData> datas = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.FriendDatas;
			// After a false result, an empty friend dictionary shows this alert, and any non-empty
			// count shows the second one.
			if (datas.Count == 0)
			{
				AlertWindow window = new AlertWindow(null, Common.LocalizedStringForKey("没有好友！", true), AlertWindowStatus.OkTitle, null, null);
				DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
				return;
			}
			AlertWindow window2 = new AlertWindow(null, Common.LocalizedStringForKey("已邀请过所有好友！", true), AlertWindowStatus.OkTitle, null, null);
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window2);
		}

		private void AddFriendEvent()
		{
			// Opens the friend window on the tab and sub-tab given by the two constants.
			FriendWindow win = new FriendWindow(FriendWindow.FriendWindowTabFriend, FriendWindow.FriendWindowFriendTabAdd);
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(win);
		}
	}
}
