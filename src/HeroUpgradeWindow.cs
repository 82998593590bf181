/*
 * Drives a popup for one hero with a grade tab and a level tab, tracked by the _status string.
 * OnInit binds the UI nodes, picks the lock or level state, runs ReloadData and registers three
 * notifications that refresh the hero data or the tabs' can-upgrade markers. A tab click posts a
 * guide notification, switches _status and reruns ReloadData, which refetches the hero, refreshes
 * the markers, reorders and highlights the tabs, passes the status to the child nodes and sets the
 * tips text.
 */
using UnityEngine;
using FairyGUI;
using QuavoLin;
using DG.Tweening;
using QuavoLin.NotificationCenter;


public class HeroUpgradeWindow : PopupWindow {
	/// <summary>
	/// Values kept in _status and passed to the child nodes' UpdateStatus; lock is only set in
	/// OnInit.
	/// </summary>
	public static string LockType = "lock";
	public static string GradeType = "grade";
	public static string LevelType = "level";
	private EduHeroData _heroData;

	private Desc_EduHeroMonster.UI_HeroUpgradeMain _mainNode;
	private Desc_EduHeroMonster.HeroInfoNode _heroInfoNode;
	private Desc_EduHeroMonster.HeroFeatureNode _heroFeatureNode;
	private Desc_EduHeroMonster.UI_HeroMonsterTabButton _upgradeTabButton;
	private Desc_EduHeroMonster.UI_HeroMonsterTabButton _upgradeLevelTabButton;

	/// <summary>
	/// Child index of m_background2 in the tab node; the selected tab is placed just above it and
	/// the other tab just below.
	/// </summary>
	private int _tapOrder;
	private string _status;

	/// <summary>
	/// Only fetches the hero and names the package and component; the UI nodes are bound later in
	/// OnInit, so the getters return null before then.
	/// </summary>
	public HeroUpgradeWindow(int heroId) {
		_heroData = HeroDataHandler.Instance.GetHeroData(heroId);

		this.PackageName = "Desc_EduHeroMonster";
		this.ResourceName = "HeroUpgradeMain";
	}

	public Desc_EduHeroMonster.UI_HeroUpgradeMain MainNode {
		get {
			return _mainNode;
		}
	}

	public Desc_EduHeroMonster.HeroFeatureNode HeroFeatureNode {
		get {
			return _heroFeatureNode;
		}
	}

	public Desc_EduHeroMonster.UI_HeroMonsterTabButton UpgradeTabButton {
		get {
			return _upgradeTabButton;
		}
	}

	protected override void OnInit() {
		base.OnInit();

		this._topView.ReloadUI(UIProtocol.ResourceReloadNoAvatar);

		_mainNode = this.contentPane as Desc_EduHeroMonster.UI_HeroUpgradeMain;
		_heroInfoNode = _mainNode.m_heroInfoNode as Desc_EduHeroMonster.HeroInfoNode;
		_heroFeatureNode = _mainNode.m_heroFeatureNode as Desc_EduHeroMonster.HeroFeatureNode;

		_upgradeTabButton = _heroFeatureNode.m_tabNode.m_upgradeTabButton;
		_upgradeTabButton.onClick.Add(UpgradeTabButtonEvent);

		_upgradeLevelTabButton = _heroFeatureNode.m_tabNode.m_upgradeLevelTabButton;
		_upgradeLevelTabButton.onClick.Add(UpgradeLevelTabButtonEvent);
		_tapOrder = _heroFeatureNode.m_tabNode.GetChildIndex(_heroFeatureNode.m_tabNode.m_background2);

		// A locked hero starts in lock state, where UpdateTabButtonView matches neither branch and
		// leaves both tabs unselected.
		if (!_heroData.isUnlock) {
			_status = HeroUpgradeWindow.LockType;
		} else {
			_status = HeroUpgradeWindow.LevelType;
		}

		ReloadData();

		NotificationCenter.Default.Register("ReloadHeroNotification", this, delegate(NotificationMessage msg) {
			ReloadHeroData();
			ReloadTabButtonStatus();
		});

		NotificationCenter.Default.Register("CheckHeroStatusNotification", this, delegate(NotificationMessage msg) {
			ReloadTabButtonStatus();
		});

		NotificationCenter.Default.Register("ResourcesDataReloadNotification", this, delegate(NotificationMessage msg) {
			ReloadTabButtonStatus();
		});
	}

	private void UpgradeTabButtonEvent() {
		NotificationCenter.Default.Post("GuideStepInHeroUpgradeTabTouchNotification", null);

		_status = HeroUpgradeWindow.GradeType;
		ReloadData();
	}

	private void UpgradeLevelTabButtonEvent() {
		NotificationCenter.Default.Post("GuideStepInHeroMonsterTabTouchNotification", null);

		_status = HeroUpgradeWindow.LevelType;
		ReloadData();
	}

	/// <summary>
	/// Both markers are cleared, then only one is set: on grade status the level tab shows whether
	/// a level upgrade is possible; on any other status, including lock, the grade tab shows
	/// whether a grade upgrade is possible.
	/// </summary>
	private void ReloadTabButtonStatus() {
		_upgradeTabButton.m_canUpgrade.selectedPage = "NO";
		_upgradeLevelTabButton.m_canUpgrade.selectedPage = "NO";

		if (!_status.Equals(HeroUpgradeWindow.GradeType)) {
			if (_heroData != null) {
				bool upgradable = HeroDataHandler.Instance.CheckHeroCanUpgradeWithOnly(_heroData.heroId);
				_upgradeTabButton.m_canUpgrade.selectedPage = upgradable ? "YES" : "NO";
			}
		} else {
			if (_heroData != null) {
				bool upgradeLevel = HeroDataHandler.Instance.CheckHeroCanUpgradeLevel(_heroData.heroId);
				_upgradeLevelTabButton.m_canUpgrade.selectedPage = upgradeLevel ? "YES" : "NO";
			}
		}
	}

	private void UpdateTabButtonView() {
		_upgradeTabButton.m_selected.selectedPage = "NO";
		_upgradeLevelTabButton.m_selected.selectedPage = "NO";


		if (_status.Equals(HeroUpgradeWindow.GradeType)) {
			// With _tapOrder 5, the grade tab is asked for index 6 and the level tab for 4,
			// putting the chosen tab above the background.
			_heroFeatureNode.m_tabNode.SetChildIndex(_upgradeTabButton, (_tapOrder + 1));
			_heroFeatureNode.m_tabNode.SetChildIndex(_upgradeLevelTabButton, (_tapOrder - 1));
			_upgradeTabButton.m_selected.selectedPage = "YES";
		} else if (_status.Equals(HeroUpgradeWindow.LevelType)) {
			_heroFeatureNode.m_tabNode.SetChildIndex(_upgradeTabButton, (_tapOrder - 1));
			_heroFeatureNode.m_tabNode.SetChildIndex(_upgradeLevelTabButton, (_tapOrder + 1));
			_upgradeLevelTabButton.m_selected.selectedPage = "YES";
		}
	}

	private void ReloadHeroData() {
		// Refetches by the stored heroId, so _heroData must already be set by the constructor.
		_heroData = HeroDataHandler.Instance.GetHeroData(_heroData.heroId);
		_heroInfoNode.ReloadData(_heroData);
		_heroFeatureNode.ReloadData(_heroData);
	}

	/// <summary>
	/// The hero is reloaded first so the markers, tab view and child statuses all read the fresh
	/// data.
	/// </summary>
	private void ReloadData() {
		ReloadHeroData();
		ReloadTabButtonStatus();
		UpdateTabButtonView();

		_heroInfoNode.UpdateStatus(_status);
		_heroFeatureNode.UpdateStatus(_status);

		// The tips text shows only on the level tab: grey (175 of 255 per channel) at max level,
		// white otherwise.
		if (_status.Equals(HeroUpgradeWindow.LevelType)) {
			_mainNode.m_tipsText.visible = true;
			if (_heroData.isMaxLevel) {
				_mainNode.m_tipsText.color = new Color(175 / 255f, 175 / 255f, 175 / 255f);
			} else {
				_mainNode.m_tipsText.color = new Color(255 / 255f, 255 / 255f, 255 / 255f);
			}
		} else {
			_mainNode.m_tipsText.visible = false;
		}
	}

	/// <summary>
	/// Both forward to the feature node's experience list, so they need OnInit to have run.
	/// </summary>
	public Desc_EduHeroMonster.UI_HeroItemNode GetHeroItemNode() {
		return _heroFeatureNode.HeroExpListNode.GetHeroItemNode();
	}

	public Desc_EduHeroMonster.UI_HeroItemNode CanGetHeroItemNode() {
		return _heroFeatureNode.HeroExpListNode.CanGetHeroItemNode();
	}
}
