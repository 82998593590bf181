/*
 * Shows the result popup after a battle ends. Start reads the stored battle-over data and the
 * stage type from BattleDataHandler, then opens the matching window through PopupDataHandler.
 * Awake and OnDestroy add and remove the same list of UI packages with CacheManager, so the two
 * lists must stay in step. OnDestroy also drops this object's notification registrations.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using FairyGUI;
using QuavoLin;
using QuavoLin.NotificationCenter;

using Desc_Base;
using Desc_EduMain;
using Desc_Reward;
using Desc_SpaceShip;
using Desc_GameOver;
using Hashtable = System.Collections.Generic.Dictionary<string, object>;

public class GameOverController : MonoBehaviour {

	/// <summary>
	/// Copied from BattleDataHandler in Start and passed to whichever result window opens.
	/// </summary>
	private Dictionary<string, object> _battleOverData = null;
	void OnDestroy() {
		Common.Log ("GameOverController 释放了");
		// 释放资源
		CacheManager.RemovePackage ("Desc_Common");
		CacheManager.RemovePackage ("Desc_CommonBackground");
		CacheManager.RemovePackage ("Desc_Icon");
		CacheManager.RemovePackage ("Desc_EmotionUI");
		CacheManager.RemovePackage ("Desc_Reward");
		CacheManager.RemovePackage ("Resource_CommonBackground");
		CacheManager.RemovePackage ("Resource_Common");
		CacheManager.RemovePackage ("Resource_Icon");
		CacheManager.RemovePackage ("Resource_EmotionUI");
		CacheManager.RemovePackage ("Resource_Reward");
		CacheManager.RemovePackage ("Desc_GameOver");
		CacheManager.RemovePackage ("Resource_GameOver");

		NotificationCenter.Default.RemoveRegister (this);
	}

	/// <summary>
	/// Runs before Start, so the packages are cached before any result window is built.
	/// </summary>
	void Awake() {
		CacheManager.AddPackage ("Desc_Common");
		CacheManager.AddPackage ("Desc_CommonBackground");
		CacheManager.AddPackage ("Desc_Icon");
		CacheManager.AddPackage ("Desc_EmotionUI");
		CacheManager.AddPackage ("Desc_Reward");
		CacheManager.AddPackage ("Resource_CommonBackground");
		CacheManager.AddPackage ("Resource_Common");
		CacheManager.AddPackage ("Resource_Icon");
		CacheManager.AddPackage ("Resource_EmotionUI");
		CacheManager.AddPackage ("Resource_Reward");
		CacheManager.AddPackage ("Desc_GameOver");
		CacheManager.AddPackage ("Resource_GameOver");
	}

	void Start() {
		GlobalController.Instance.SetMultiTouchEnabled (false);

		_battleOverData = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.battleOverData;

		// friendBoss and assistFriendBoss share one window, which also receives the stage type.
		// spaceShipDash and flightShoot each get their own window. Any other stage type opens no
		// popup at all.
		if (DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageType == "friendBoss" || DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageType == "assistFriendBoss") {
			GameOverToFriendBossWindow window = new GameOverToFriendBossWindow(_battleOverData, DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageType);
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (window);
		} else if (DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageType == "spaceShipDash") {
			ShipDashGameOverWindow window = new ShipDashGameOverWindow (_battleOverData);
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (window);
		} else if (DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageType == "flightShoot") {
			FlightShootEndWindow resultPopup = new FlightShootEndWindow (_battleOverData);
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (resultPopup);
		}
	}

	void Update() {
	
	}
}
