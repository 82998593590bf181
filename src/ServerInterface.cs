/*
 * Reloads server data as a chain of steps, runs a maintenance countdown, and keeps track of server
 * notices. SyncData resets _currentStep and calls StepIn, which moves to the next ReloadServerStep
 * value and lets DoStep start that step's request. The handlers registered in OnInit call StepIn
 * again only when the notification that step waits for arrives. The chain therefore ends at
 * StepFinish, or it halts at a step whose result never comes or reports an error. Setting
 * ServerStatus to WillMaintenance creates a countdown label and a one-second timer for
 * ReloadCloseTime; any other status removes both.
 */
using System;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

sealed class ServerInterface : SingletonData<ServerInterface>
{
	private String ServerNotifyTimeStampKey = "ServerNotifyTimeStampKey";

	~ServerInterface()
	{
		Timers.inst.Remove(ReloadCloseTime);
		NotificationCenter.Default.RemoveRegister(this);
	}

	protected override void OnInit()
	{
		_currentStep = ReloadServerStep.StepNone;

		// Each handler advances only while _currentStep equals the step that waits for its
		// notification, so the same notification at any other time is ignored.
		NotificationCenter.Default.Register("CheckResourceResult", this, (NotificationMessage msg) =>
		{
			if (_currentStep == ReloadServerStep.StepCheckResource)
			{
				StepIn();
			}
		});

		NotificationCenter.Default.Register("RecordListReloadNotification", this, (NotificationMessage msg) =>
		{
			if (_currentStep == ReloadServerStep.StepGetRecordList)
			{
				StepIn();
			}
		});

		NotificationCenter.Default.Register("FriendBossOfMineReloadNotification", this, (NotificationMessage msg) =>
		{
			if (_currentStep == ReloadServerStep.StepGetFriendBossOfMine)
			{
				StepIn();
			}
		});

		NotificationCenter.Default.Register("FriendBossOfMyFriendReloadNotification", this, (NotificationMessage msg) =>
		{
			if (_currentStep == ReloadServerStep.StepGetFriendBossOfFriend)
			{
				StepIn();
			}
		});

		NotificationCenter.Default.Register("EmailDataReloadNotification", this, (NotificationMessage msg) =>
		{
			if (_currentStep == ReloadServerStep.StepGetMail)
			{
				StepIn();
			}
		});

		NotificationCenter.Default.Register("FriendsListReloadNotification", this, (NotificationMessage msg) =>
		{
			if (_currentStep == ReloadServerStep.StepGetSurpriseFriendsList)
			{
				StepIn();
			}
		});

		NotificationCenter.Default.Register("RevengeListReloadNotification", this, (NotificationMessage msg) =>
		{
			if (_currentStep == ReloadServerStep.StepGetSurpriseRevengeList)
			{
				StepIn();
			}
		});

		// Both the resource step and the spaceship step wait on this notification, and UserInfo
		// must match the first entry of the list DoStep sent, such as resource.
		NotificationCenter.Default.Register("SyncDataResult", this, (NotificationMessage msg) =>
		{
			String syncType = ObjectConvert.toString(msg.UserInfo);

			if (_currentStep == ReloadServerStep.StepGetSpaceShip)
			{
				if (syncType.Equals("spaceShip"))
				{
					StepIn();
				}
			}
			else if (_currentStep == ReloadServerStep.StepGetResource)
			{
				if (syncType.Equals("resource"))
				{
					StepIn();
				}
			}

		});

		// A missing WebSocketMessage or an error code other than NoError leaves the step
		// unchanged, so the chain stops here; the slot handler below works the same way.
		NotificationCenter.Default.Register("GetFosteringResult", this, (NotificationMessage msg) =>
		{
			if (_currentStep == ReloadServerStep.StepGetFostering)
			{
				MiviZo.WebSocketMessage message = msg.UserInfo as MiviZo.WebSocketMessage;
				if (message == null)
				{
					return;
				}

				if (message.ErrorCode == ServerErrorCode.NoError)
				{
					StepIn();
				}
			}
		});

		NotificationCenter.Default.Register("GetFosterageSlotResult", this, (NotificationMessage msg) =>
		{
			if (_currentStep == ReloadServerStep.StepGetFosterageSlot)
			{
				MiviZo.WebSocketMessage message = msg.UserInfo as MiviZo.WebSocketMessage;
				if (message == null)
				{
					return;
				}

				if (message.ErrorCode == ServerErrorCode.NoError)
				{
					StepIn();
				}
			}
		});
	}

	public void AddReloadCount()
	{
		_reloadCount++;
	}

	public void CleanReloadCount()
	{
		_reloadCount = 0;
	}

	/// <summary>
	/// Replays a SyncData call that was deferred while build index 2 was active; with no deferred
	/// call it does nothing.
	/// </summary>
	public void CheckSyncData()
	{
		if (_reloadCount == 0)
		{
			return;
		}

		SyncData();
	}

	/// <summary>
	/// Does nothing before login or in build index 0, only counts the call in build index 2, and
	/// otherwise restarts the chain from the step after StepNone.
	/// </summary>
	public void SyncData()
	{
		if (!UserDataHandler.Instance.FinishLogin)
		{
			return;
		}

		Scene currentScene = SceneManager.GetActiveScene();
		if (currentScene.buildIndex == 0)
		{
			return;
		}

		if (currentScene.buildIndex == 2)
		{
			AddReloadCount();
			return;
		}

		_currentStep = ReloadServerStep.StepNone;
		CleanReloadCount();

		StepIn();
	}

	/// <summary>
	/// Moves to the next numeric ReloadServerStep value; DoStep also calls this directly for steps
	/// with nothing to wait for, so several steps can run within one call.
	/// </summary>
	private void StepIn()
	{
		_currentStep = _currentStep + 1;

		if (_currentStep != ReloadServerStep.StepFinish)
		{
			DoStep();
		}
	}

	private void DoStep()
	{
		switch (_currentStep)
		{
			// 同步资源信息.
			case ReloadServerStep.StepGetResource:
				{					
					List<String> getResource = new List<String>{"resource"};
					UserDataHandler.Instance.WebSyncServerData(new List<List<string>>{getResource});
				}
				break;

			// 检测资源
			case ReloadServerStep.StepCheckResource:
				{
					// With no change there is no CheckResourceResult to wait for, so the step is
					// passed at once; otherwise the chain waits for that notification.
					bool changed = ResourceDataHandler.Instance.CheckResource(false);
					if (!changed)
					{
						StepIn();
					}
				}
				break;

			// 同步宇宙战队数据
			case ReloadServerStep.StepGetSpaceShip:
				{
					SpaceShipData data = SpaceShipDataHandler.Instance.GetCurrentSpaceShipData();

					// 1. 宇宙战队
					// 2. 资源阵位
					// 3. 指定战队ID			
					List<String> spaceship = new List<String> { "spaceShip", "spaceShips", ObjectConvert.toString(data.SpaceShipId) };
					UserDataHandler.Instance.WebSyncServerData(new List<List<string>> { spaceship });
				}
				break;

			case ReloadServerStep.StepGetRecordList:
				{
					SpaceShipDataHandler.Instance.WebGetRecordList(false);
				}
				break;

			// 重载朋友生命首领.
			case ReloadServerStep.StepGetFriendBossOfMine:
				{
					AreaData data = AreaDataHandler.Instance.GetCurrentAreaData();
					UnlockStatus unlockStatus = data.HasUnlockMode("friendBoss");
					// If friendBoss is not unlocked, no request is sent and the next step starts
					// at once.
					if (unlockStatus == UnlockStatus.Unlocked)
					{
						FriendDataHandler.Instance.GetMyFriendBoss(false);
					}
					else
					{
						StepIn();
					}
				}
				break;

			// 重载朋友的朋友首领.
			case ReloadServerStep.StepGetFriendBossOfFriend:
				{
					FriendDataHandler.Instance.BossOfFriends(false);
				}
				break;

			// 重新加载邮箱
			case ReloadServerStep.StepGetMail:
				{
					EmailDataHandler.Instance.WebCheckMailBox(false);
				}
				break;

			// 神秘惊喜 - 重新加载朋友列表
			case ReloadServerStep.StepGetSurpriseFriendsList:
				{
					SpaceShipDataHandler.Instance.WebGetFriendsList(false);
				}
				break;

			// 神秘惊喜 - 重新加载仇敌列表
			case ReloadServerStep.StepGetSurpriseRevengeList:
				{
					SpaceShipDataHandler.Instance.WebGetRevengeList(false);
				}
				break;

			case ReloadServerStep.StepGetFostering:
				{
					FosterageDataHandler.Instance.WebGetFostering(false, MiviZo.ErrorPopupType.Restart);
				}
				break;

			case ReloadServerStep.StepGetFosterageSlot:
				{
					FosterageDataHandler.Instance.WebGetFosterageSlot(false, MiviZo.ErrorPopupType.Restart);
				}
				break;


			default:
				break;
		}
	}

	public void ReloadServerStatus(Dictionary<String, object> data)
	{
		if (data == null)
		{
			return;
		}
		ServerStatus status = (ServerStatus)DictionaryConvert.intValue(data, "status");
		// Only a pending-maintenance status is applied here; other statuses leave ServerStatus
		// and a running countdown's closeTime unchanged.
		if (status != ServerStatus.WillMaintenance)
		{
			return;
		}
		// ReloadCloseTime reads closeTime from it.
		_serverData = data;
		ServerStatus = status;

		NotificationCenter.Default.Post("ReloadStatus", null);
	}

	/// <summary>
	/// Example: with closeTime 1000 and an NTP time of 940 the label shows 60 seconds; at 1010 the
	/// value clamps to 0, the data is cleared, and setting InMaintenance removes the label and the
	/// timer before the loading scene reloads.
	/// </summary>
	public void ReloadCloseTime(System.Object param = null)
	{
		int closeTime = DictionaryConvert.intValue(_serverData, "closeTime");

		int time = Mathf.Max(0, closeTime - NTPManger.Instance.time);
		_maintenanceLabel.text = string.Format(Common.LocalizedStringForKey("很抱歉，系统即将开始维护，游戏将在{0}后关闭"), Common.RemainingTimeHMS(time));

		if (time <= 0)
		{
			_serverData = null;
			ServerStatus = ServerStatus.InMaintenance;
			PopupDataHandler.Instance.ReloadLoadingScene();
		}
	}

	/// <summary>
	/// Sorts the caller's list in place by time and keeps only the newest entry. Example: a saved
	/// 500 and times 300, 700, 600 give 700, which queues a notice popup; a saved 700 would skip
	/// it.
	/// </summary>
	public void ReloadNotifyData(List<System.Object> data)
	{
		if (data.Count == 0)
		{
			return;
		}

		int minTimeStamp = Common.IntegerFromUserDefaults(ServerNotifyTimeStampKey);

		data.Sort((System.Object x, System.Object y) =>
		{
			Dictionary<String, object> dictX = ObjectConvert.toDictionary(x);
			Dictionary<String, object> dictY = ObjectConvert.toDictionary(y);
			return DictionaryConvert.intValue(dictX, "time").CompareTo(DictionaryConvert.intValue(dictY, "time"));
		});

		Dictionary<String, object> dict = ListConvert.dictionaryValue(data, data.Count - 1);
		if (DictionaryConvert.intValue(dict, "time") <= minTimeStamp)
		{
			return;
		}

		_notifyData = dict;
		PopupDataHandler.Instance.AddPopupOption(PopupNodeOption.PopupNodeOptionNotice);
	}

	/// <summary>
	/// Saving the viewed time makes ReloadNotifyData ignore this notice and any notice that is not
	/// newer.
	/// </summary>
	public void ViewNotifyData()
	{
		if (_notifyData == null)
		{
			return;
		}

		int timeStamp = DictionaryConvert.intValue(_notifyData, "time");
		Common.SetIntegerToUserDefaults(timeStamp, ServerNotifyTimeStampKey);
        _notifyData = null;
	}


	public Dictionary<String, object> ServerData
	{
		get
		{
			return _serverData;
		}
	}

	public ServerStatus ServerStatus
	{
		get
		{
			return _serverStatus;
		}

		// The label and timer are created only when no label exists, so setting WillMaintenance
		// again adds no second label or timer.
		private set
		{
			_serverStatus = value;

			if (_serverStatus == ServerStatus.WillMaintenance)
			{
				if (_maintenanceLabel == null)
				{
					_maintenanceLabel = UIObjectFactory.NewObject("text").asTextField;

					TextFormat format = _maintenanceLabel.textFormat;

					format.size = 60;
					format.color = new Color(1.0f, 67.0f / 255.0f, 30.0f / 255.0f);
					_maintenanceLabel.textFormat = format;
					_maintenanceLabel.stroke = 3;

					_maintenanceLabel.SetPivot(0.5f, 0.5f, true);
					_maintenanceLabel.SetXY(1334, 228);
					_maintenanceLabel.sortingOrder = 1;

					GRoot.inst.AddChild(_maintenanceLabel);

					// 高度自适应
					_maintenanceLabel.autoSize = AutoSizeType.Height;

					// 设置控件大小
					_maintenanceLabel.SetSize(1800, 100);

					// 文本居中对齐
					_maintenanceLabel.align = AlignType.Center;

					// 设置中心对齐的控件
					_maintenanceLabel.AddRelation(GRoot.inst, RelationType.Left_Center);
					_maintenanceLabel.AddRelation(GRoot.inst, RelationType.Middle_Middle);

					// The timer is created with the label, and the else branch stops it when the
					// label is removed, so the two always exist together.
					Timers.inst.Add(1.0f, -1, ReloadCloseTime);
				}
			}
			else
			{
				if (_maintenanceLabel != null)
				{
					_maintenanceLabel.RemoveFromParent();
					_maintenanceLabel = null;

					Timers.inst.Remove(ReloadCloseTime);
				}
			}
		}
	}

	public Dictionary<String, object> NotifyData
	{
		get
		{
			return _notifyData;
		}
	}


	private ReloadServerStep _currentStep;
	/// <summary>
	/// Counts SyncData calls deferred while build index 2 was active; it is reset whenever the
	/// chain restarts.
	/// </summary>
	private int _reloadCount;

	/// <summary>
	/// Set in ReloadServerStatus and cleared by ReloadCloseTime at zero.
	/// </summary>
	private Dictionary<String, object> _serverData;
	private Dictionary<String, object> _notifyData;


	private GTextField _maintenanceLabel;
	private ServerStatus _serverStatus;

}
