/*
 * Open button whose page follows FriendBossModeData: Free or Opened while not closed, otherwise
 * CanOpen or WaitingOpen. A repeating one-second timer calls OnUpdating, which refreshes the
 * entry-time view only while waiting. GotoOpen sends the open request and disables touch. The open
 * notification reloads the button, re-enables it and posts the guide-end notification.
 */
using FairyGUI;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

namespace Desc_AreaMap
{
	public class FriendBossOpenButton : UI_FriendBossOpenButton
	{
		private FriendBossNode _bossNode;

		/// <summary>
		/// Set true only in the closed, cannot-open branch of Reload; it gates the per-second
		/// refresh.
		/// </summary>
		private bool _isWaiting;

		private int _costCount = 1;

		public FriendBossNode BossNode
		{
			get
			{
				return _bossNode;
			}
			set
			{
				_bossNode = value;
			}
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			Reload();
			onClick.Add(OpenBtnEvent);
			// Repeat -1 fires every second until Dispose removes it.
			Timers.inst.Add(1f, -1, OnUpdating);

			NotificationCenter.Default.Register("FriendBossOpenNotification", this, delegate (NotificationMessage msg)
			{
				FriendBossOpen(msg);
				NotificationCenter.Default.Post("GuideEndOpenFriendBossGuideNotification", null, null, false);
			});
			NotificationCenter.Default.Register("ResourcesDataReloadNotification", this, delegate (NotificationMessage msg)
			{
				ReloadCountLabel();
			});
		}

		public override void Dispose()
		{
			// Removes the timer first; otherwise Timers would keep calling OnUpdating after
			// disposal.
			Timers.inst.Remove(OnUpdating);
			NotificationCenter.Default.RemoveRegister(this);
			base.Dispose();
		}

		private void OpenBtnEvent()
		{
		}

		private void GotoOpen()
		{
			ServerErrorCode serverErrorCode = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossOpen();
			if (serverErrorCode != ServerErrorCode.NoError)
			{
				// The error code's string is the localization key; touch stays enabled so the
				// request can be sent again.
				AlertWindow window = new AlertWindow(null, Common.LocalizedStringForKey(ObjectConvert.toString(serverErrorCode, null), true), AlertWindowStatus.OkTitle, null, null);
				DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
				return;
			}
			// Stays untouchable until FriendBossOpen re-enables it.
			this.touchable = false;
		}

		private void FriendBossOpen(NotificationMessage msg)
		{
			this.Reload();
			this.touchable = true;
		}

		public void Reload()
		{
			FriendBossModeData friendBossModeData = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossModeData;
			bool bossOpen = !friendBossModeData.Closed;
			bool canOpen = friendBossModeData.CanOpen;
			// Not-closed takes precedence over CanOpen, and this branch leaves _isWaiting at its
			// previous value.
			if (bossOpen)
			{
				if (friendBossModeData.IsFree)
				{
					m_status.selectedPage = "Free";
				}
				else
				{
					m_status.selectedPage = "Opened";
				}
			}
			else if (canOpen)
			{
				this._isWaiting = false;
				m_status.selectedPage = "CanOpen";
			}
			else
			{
				this._isWaiting = true;
				m_status.selectedPage = "WaitingOpen";
			}
			ReloadCountLabel();
			UpdateBossEnterTimeView();
		}

		private void ReloadCountLabel()
		{
		}

		private void UpdateBossEnterTimeView()
		{
		}

		private void OnUpdating(object param)
		{
			if (_isWaiting)
			{
				this.UpdateBossEnterTimeView();
			}
		}
	}
}
