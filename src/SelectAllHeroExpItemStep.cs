/// <summary>
/// 选择所有可用英雄经验物品步骤
/// </summary>
using UnityEngine;using System.Collections;
using FairyGUI;

public class SelectAllHeroExpItemStep : NPCGuideStep {
	/// <summary>
	/// This is set only after a gesture is placed, so the list reset does nothing when the step
	/// ended before that.
	/// </summary>
	private HeroUpgradeWindow MainView;

	public SelectAllHeroExpItemStep() : base() {

	}

	public override void StepProcess () {
		base.StepProcess();
		this.SelectItem();
	}

	private void SelectItem() {
		HeroUpgradeWindow window = this.GetTopWindow<HeroUpgradeWindow>();
		Desc_EduHeroMonster.UI_HeroItemNode node = window.CanGetHeroItemNode();
		if(node == null) {
			this.StepEnd();
			return;
		}

		GObject btn = node.m_icon;
		this.SetGestures(btn, btn, null);

		this.MainView = window;
		GList glist = window.HeroFeatureNode.HeroExpListNode.m_itemListNode;
		if(this.CheckListHadScrollPane(glist) ) {
			// Turning off the scroll pane's touch effect stops the list from being dragged while
			// the gesture points at one of its items.
			glist.scrollPane.touchEffect = false;
		}
	}

	private void RestListTouchEffect() {
		if(this.MainView != null) {
			GList glist = this.MainView.HeroFeatureNode.HeroExpListNode.m_itemListNode;
			if(this.CheckListHadScrollPane(glist) ) {
				glist.scrollPane.touchEffect = true;
			}
		}
	}

	/// <summary>
	/// Completing does not finish the step while items remain: the gesture is re-pointed at the
	/// next node CanGetHeroItemNode returns. Only when none remain is the list restored and the
	/// step completed.
	/// </summary>
	public override void StepComplete() {
		HeroUpgradeWindow window = this.GetTopWindow<HeroUpgradeWindow>();
		Desc_EduHeroMonster.UI_HeroItemNode node = window.CanGetHeroItemNode();
		if(node == null) {
			this.RestListTouchEffect();
			base.StepComplete();
			return;
		}
		this.SelectItem();
	}

	public override void StepEnd() {
		RestListTouchEffect();
		
		base.StepEnd();
	}
}
