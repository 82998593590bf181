/// <summary>
/// 手指提示点击升级标签按钮步骤
/// </summary>
using UnityEngine;using System.Collections;
using FairyGUI;

public class TouchHeroUpgradeTabButtonStep : NPCGuideStep {

	public TouchHeroUpgradeTabButtonStep() : base() {

	}

	public override void StepProcess () {
		base.StepProcess();
		HeroUpgradeWindow window = this.GetTopWindow<HeroUpgradeWindow>();
		if(window == null) {
			this.StepEnd();
			return;
		}

		// The window exposes the upgrade tab directly, and the gesture uses it for both arguments.
		// A missing window ends the step first.
		GObject node = window.UpgradeTabButton;
		this.SetGestures(node, node, null);
	}
}
