/// <summary>
/// 碎片窗口手指提示升级伙伴按钮步骤
/// </summary>
using UnityEngine;
using FairyGUI;

public class TouchHeroUgradeButtonStep : NPCGuideStep {
	/// <summary>
	/// This is set only after the gesture is placed in StepProcess. While it is null, the list
	/// reset in StepComplete and StepEnd does nothing.
	/// </summary>
	private HeroMonsterComponentWindow MainView;

	public TouchHeroUgradeButtonStep() : base() {

	}

	/// <summary>
	/// Ends early when the hero component window or the heroId from ExtraData is missing.
	/// StepProcess repeats both checks itself before placing the gesture.
	/// </summary>
	public override void StepPrepare () {
		base.StepPrepare();
		HeroMonsterComponentWindow window = this.GetTopWindow<HeroMonsterComponentWindow>();
		if(window == null) {
			this.StepEnd();
			return;
		}
		int heroId = this.GuideData.ExtraData.intValue("heroId",0);
		if(heroId == 0) {
			this.StepEnd();
			return;
		}
		window.GetHeroItem(heroId);
	}

	public override void StepProcess () {
		base.StepProcess();
		HeroMonsterComponentWindow window = this.GetTopWindow<HeroMonsterComponentWindow>();
		if(window == null) {
			this.StepEnd();
			return;
		}
		int heroId = this.GuideData.ExtraData.intValue("heroId",0);
		if(heroId == 0) {
			this.StepEnd();
			return;
		}
		// heroId is the ExtraData key that GetUpgradeHeroIdStep writes, and it selects the list
		// item. The gesture goes on that item's normal node upgrade button.
		Desc_EduHeroMonster.HeroMonsterItemNode node = window.GetHeroItem(heroId);
		if(node == null) {
			this.StepEnd();
			return;
		}
		GObject btn = node.m_normalNode.m_upgradeButton;

		this.SetGestures(btn, btn, null);

		this.MainView = window;
		GList glist = window.MainNode.m_heroMainNode.m_listNode;
		if(this.CheckListHadScrollPane(glist) ) {
			// Turning the touch effect off keeps the hero list from scrolling the pointed item
			// away until the step finishes.
			glist.scrollPane.touchEffect = false;
		}
	}

	private void RestListTouchEffect() {
		if(this.MainView != null) {
			GList glist = this.MainView.MainNode.m_heroMainNode.m_listNode;
			if(this.CheckListHadScrollPane(glist) ) {
				glist.scrollPane.touchEffect = true;
			}
		}
	}

	public override void StepComplete() {
		RestListTouchEffect();
		base.StepComplete();
	}

	public override void StepEnd() {
		RestListTouchEffect();

		base.StepEnd();
	}
}
