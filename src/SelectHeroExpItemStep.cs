/// <summary>
/// 选择英雄经验物品步骤
/// </summary>
using UnityEngine;using System.Collections;
using FairyGUI;

public class SelectHeroExpItemStep : NPCGuideStep {
	private HeroUpgradeWindow MainView;

	public SelectHeroExpItemStep() : base() {

	}

	public override void StepProcess () {
		base.StepProcess();

		HeroUpgradeWindow window = this.GetTopWindow<HeroUpgradeWindow>();
		// Unlike SelectAllHeroExpItemStep, this uses GetHeroItemNode and points at a single item.
		// Completing does not look for another item.
		Desc_EduHeroMonster.UI_HeroItemNode node = window.GetHeroItemNode();
		if(node == null) {
			this.StepEnd();
			return;
		}

		GObject btn = node.m_icon;
		this.SetGestures(btn, btn, null);

		this.MainView = window;
		GList glist = window.HeroFeatureNode.HeroExpListNode.m_itemListNode;
		// Disabling the touch effect freezes list scrolling, so the pointed item stays under the
		// gesture until StepComplete or StepEnd restores it.
		if(this.CheckListHadScrollPane(glist) ) {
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
	/// Restoring before the base call means the list scrolls again whichever way the step finishes.
	/// </summary>
	public override void StepComplete() {
		RestListTouchEffect();
		
		base.StepComplete();
	}

	public override void StepEnd() {
		RestListTouchEffect();
		
		base.StepEnd();
	}
}
