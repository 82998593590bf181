/*
 * Shows the friend-boss mode status and, while the mode is open, a countdown to its close time.
 * Reload reads the mode data on creation and on three notifications. A repeating one-second timer
 * refreshes the countdown label from the NTP time.
 */
namespace Desc_AreaMap
{
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;

public class FriendBossInfoNode : UI_FriendBossInfoNode
{

private int _closeTime;
private bool _isOpened;

public override void Dispose()
{
		Timers.inst.Remove (OnUpdating);
		QuavoLin.NotificationCenter.NotificationCenter.Default.RemoveRegister (this);

		base.Dispose();
}

public override void ConstructFromResource()
{
		base.ConstructFromResource();

		// Interval 1 s with repeat 0, so the label refreshes every second until Dispose removes
		// the timer.
		Timers.inst.Add(1, 0, OnUpdating);

		Reload();
		QuavoLin.NotificationCenter.NotificationCenter.Default.Register ("FriendBossOpenNotification", this,
				delegate(QuavoLin.NotificationCenter.NotificationMessage msg) { Reload(); });

		QuavoLin.NotificationCenter.NotificationCenter.Default.Register ("FriendGetMyFriendBossResultNotification", this,
				delegate(QuavoLin.NotificationCenter.NotificationMessage msg) { Reload(); });

		QuavoLin.NotificationCenter.NotificationCenter.Default.Register ("FriendBossOfMineReloadNotification", this,
				delegate(QuavoLin.NotificationCenter.NotificationMessage msg) { Reload(); });
}

private void OnUpdating(object param)
{
		ReloadLabel();
}

public void Reload()
{
		var bossModeData = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossModeData;

		_closeTime = bossModeData.CloseTime;

		if (bossModeData.Status == FriendBossModeStatus.Opened)
		{
				m_status.selectedPage = "Opened";
				_isOpened = true;
		}
		else if (bossModeData.Status == FriendBossModeStatus.CanOpen)
		{
				m_status.selectedPage = "CanOpen";
				_isOpened = false;
		}
		else
		{
				m_status.selectedPage = "Close";
				_isOpened = false;
		}

		// The label is refreshed only while the close time is still ahead, which stops ReloadLabel
		// and Reload from calling each other without end once time has run out.
		if (_closeTime > NTPManger.Instance.time) { ReloadLabel(); }
}

private void ReloadLabel()
{
		if (!_isOpened) { return; }

		// E.g. a close time of 1000 with a current time of 940 shows 60 s remaining; at 0 or
		// below, Reload fetches the mode's new status instead.
		var remainingTime = _closeTime - NTPManger.Instance.time;
		if (remainingTime > 0)
		{
				m_timeLabel.text = Common.RemainingTimeFormat(Mathf.Max(0, remainingTime), 3);
		}
		else 
		{
				Reload();
		}
}

}
}
