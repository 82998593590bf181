/*
 * Pops up a two-tab pet panel, grade and level, that shows one pet instance looked up by id and
 * refreshes it in place. Tab clicks set the shared _status string and call ReloadData. ReloadData
 * re-fetches the instance, recomputes the upgrade badge, reorders and highlights the tabs, pushes
 * the status into both child nodes and rewrites the tips text. Notifications registered in OnInit
 * rerun either the full reload or only the badge.
 */
using System;
using UnityEngine;
using DG.Tweening;
using FairyGUI;
using QuavoLin.NotificationCenter;

public class MonsterUpgradeWindow : PopupWindow 
{
	/// <summary>
	/// Status values compared with Equals against _status; both child nodes receive the same string
	/// through UpdateStatus.
	/// </summary>
	public static string GradeType = "grade";
	public static string LevelType = "level";

	private MonsterInstanceData _instanceData;

	private Desc_EduHeroMonster.UI_MonsterUpgradeMain _mainNode;
	private Desc_EduHeroMonster.MonsterInfoNode _monsterInfoNode;
	private Desc_EduHeroMonster.MonsterFeatureNode _monsterFeatureNode;

	private Desc_EduHeroMonster.UI_HeroMonsterTabButton _upgradeTabButton;
	private Desc_EduHeroMonster.UI_HeroMonsterTabButton _upgradeLevelTabButton;
	/// <summary>
	/// Child index of the tab node's background2, captured once in OnInit; the active tab is moved
	/// just above it and the other just below, so the background sits between the two tabs.
	/// </summary>
	private int _tapOrder;

	/// <summary>
	/// Current tab, either GradeType or LevelType; it starts as LevelType in OnInit.
	/// </summary>
	private string _status;

	public MonsterUpgradeWindow(int instanceId):base()
	{
		// The lookup result is stored as is; ReloadTabButtonStatus checks it for null before using
		// it.
		_instanceData = MonsterDataHandler.Instance.GetMonsterInstanceData(instanceId);

		this.PackageName = "Desc_EduHeroMonster";
		this.ResourceName = "MonsterUpgradeMain";
	}

	public Desc_EduHeroMonster.UI_MonsterUpgradeMain MainNode
	{
		get {return this._mainNode;}
	}

	public Desc_EduHeroMonster.MonsterFeatureNode MonsterFeatureNode
	{
		get {return this._monsterFeatureNode;}
	}

	protected override void OnInit () 
	{
		base.OnInit (); 

		this._topView.ReloadUI (UIProtocol.ResourceReloadNoAvatar);

		this._mainNode = this.contentPane as Desc_EduHeroMonster.UI_MonsterUpgradeMain;
		this._monsterInfoNode = this._mainNode.m_monsterInfoNode as Desc_EduHeroMonster.MonsterInfoNode;
		this._monsterFeatureNode = this._mainNode.m_monsterFeatureNode as Desc_EduHeroMonster.MonsterFeatureNode;

		this._upgradeTabButton = this._monsterFeatureNode.m_tabNode.m_upgradeTabButton;
		this._upgradeTabButton.onClick.Add (UpgradeTabButtonEvent);
		this._upgradeLevelTabButton = this._monsterFeatureNode.m_tabNode.m_upgradeLevelTabButton;
		this._upgradeLevelTabButton.onClick.Add (UpgradeLevelTabButtonEvent);

		this._tapOrder = this._monsterFeatureNode.m_tabNode.GetChildIndex (this._monsterFeatureNode.m_tabNode.m_background2);

		// Set before ReloadData because every step of the reload reads _status.
		this._status = MonsterUpgradeWindow.LevelType;

		this.ReloadData ();

		// Both registrations pass this as the observer; the first rebuilds everything, the second
		// only recomputes the badge.
		NotificationCenter.Default.Register ("ReloadMonsterDataNotification", this, (NotificationMessage msg) => {
			this.ReloadData ();
		});

		NotificationCenter.Default.Register ("ResourcesDataReloadNotification", this, (NotificationMessage msg) => {
			this.ReloadTabButtonStatus ();
		});
	}

	private void ReloadTabButtonStatus()
	{
		// Both badges are cleared first, then only the grade-tab badge is recomputed, and only
		// while the level tab is active; the level-tab badge stays NO in every case.
		this._upgradeTabButton.m_canUpgrade.selectedPage = "NO";
		this._upgradeLevelTabButton.m_canUpgrade.selectedPage = "NO";

		if (!this._status.Equals (MonsterUpgradeWindow.GradeType) && this._instanceData != null)
		{
			bool canUpgrade = MonsterDataHandler.Instance.CheckMonsterCanUpgradeWithOnly (this._instanceData.instanceId);
			this._upgradeTabButton.m_canUpgrade.selectedPage = canUpgrade ? "YES" : "NO";
		}
	}

	/// <summary>
	/// Re-fetches by the old instance id; if the pet no longer exists the field and the nodes keep
	/// their last data.
	/// </summary>
	private void ReloadMonsterData()
	{
		MonsterInstanceData instanceData = MonsterDataHandler.Instance.GetMonsterInstanceData (this._instanceData.instanceId);

		if (instanceData != null)
		{
			this._instanceData = instanceData;
			this._monsterInfoNode.ReloadData (this._instanceData);
			this._monsterFeatureNode.ReloadData (this._instanceData);
		}
	}

	private void UpdateTabButtonView()
	{
		// Example: with _tapOrder 3, choosing grade requests index 4 for the grade tab and 2 for
		// the level tab, and choosing level swaps them. A _status matching neither type leaves
		// both tabs unselected and their order unchanged.
		this._upgradeTabButton.m_selected.selectedPage = "NO";
		this._upgradeLevelTabButton.m_selected.selectedPage = "NO";

		if (this._status.Equals (MonsterUpgradeWindow.GradeType))
		{
			this._monsterFeatureNode.m_tabNode.SetChildIndex (this._upgradeTabButton, _tapOrder + 1);
			this._monsterFeatureNode.m_tabNode.SetChildIndex (this._upgradeLevelTabButton, _tapOrder - 1);
			this._upgradeTabButton.m_selected.selectedPage = "YES";
		} 
		else if (this._status.Equals (MonsterUpgradeWindow.LevelType))
		{
			this._monsterFeatureNode.m_tabNode.SetChildIndex (this._upgradeTabButton, _tapOrder - 1);
			this._monsterFeatureNode.m_tabNode.SetChildIndex (this._upgradeLevelTabButton, _tapOrder + 1);
			this._upgradeLevelTabButton.m_selected.selectedPage = "YES";
		}
	}

	private void ReloadData()
	{
		// The monster data is refreshed first so that the badge, tab view and tips below all read
		// the latest instance.
		this.ReloadMonsterData ();
		this.ReloadTabButtonStatus ();
		this.UpdateTabButtonView ();

		this._monsterInfoNode.UpdateStatus (this._status);
		this._monsterFeatureNode.UpdateStatus (this._status);

		if (this._status.Equals (MonsterUpgradeWindow.LevelType)) 
		{
			this._mainNode.m_tipsText.text = Common.LocalizedStringForKey ("TIPS:吃宠物可以升级，吃同种宠物可以升级技能等级！");
			if (this._instanceData.isMaxLevel && this._instanceData.isMaxSkillLevel)
			{
				// Tips are greyed only when both level and skill level are at their maximum, and
				// white otherwise.
				this._mainNode.m_tipsText.color = new Color (0.6862745f, 0.6862745f, 0.6862745f);
			}
			else
			{
				this._mainNode.m_tipsText.color = new Color (1.0f, 1.0f, 1.0f);
			}
		}
		else
		{
			// The target grade is clamped at maxGrade: grade 3 with maxGrade 5 gives 4, while
			// grade 5 gives 5 again.
			int targetGrade = Mathf.Min(this._instanceData.grade + 1, this._instanceData.maxGrade);
			string s = Common.LocalizedStringForKey ("TIPS:{0}星升{1}星，需要消耗{2}只{3}星宠物！");
			// Placeholders 0, 2 and 3 all receive the current grade; placeholder 1 receives the
			// clamped target.
			this._mainNode.m_tipsText.text = string.Format (s, this._instanceData.grade, targetGrade, this._instanceData.grade, this._instanceData.grade);
			if (this._instanceData.isMaxGrade)
			{
				// A pet already at its maximum grade gets the grey tips; any lower grade keeps
				// them white.
				this._mainNode.m_tipsText.color = new Color (0.6862745f, 0.6862745f, 0.6862745f);
			}
			else
			{
				this._mainNode.m_tipsText.color = new Color (1.0f, 1.0f, 1.0f);
			}
		}
	}

	private void UpgradeTabButtonEvent()
	{
		// Tab handlers only switch _status and rerun the full reload, so clicking the tab that is
		// already active still reloads.
		this._status = MonsterUpgradeWindow.GradeType;
		this.ReloadData ();
	}

	private void UpgradeLevelTabButtonEvent()
	{
		this._status = MonsterUpgradeWindow.LevelType;
		this.ReloadData ();
	}
}
