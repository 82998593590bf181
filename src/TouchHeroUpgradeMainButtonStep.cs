/// <summary>
/// 提示伙伴升级主要升级按钮
/// </summary>
using UnityEngine;using System.Collections;
using FairyGUI;

public class TouchHeroUpgradeMainButtonStep : NPCGuideStep {

	public TouchHeroUpgradeMainButtonStep() : base() {

	}

	public override void StepProcess () {
		base.StepProcess();
		HeroUpgradeWindow window = this.GetTopWindow<HeroUpgradeWindow>();
		if(window == null) {
			this.StepEnd();
			return;
		}

		// The gesture goes on the upgrade button of the upgrade node in the hero feature area,
		// with the button serving as both gesture arguments.
		GObject node = window.HeroFeatureNode.m_upgradeNode.m_upgradeButton;
		this.SetGestures(node, node, null);
	}
}
