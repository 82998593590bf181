/// <summary>
/// 提示选择关卡按钮
/// </summary>
using UnityEngine;using System.Collections;
using FairyGUI;

public class SelectFlightShootButtonStep : NPCGuideStep {
	public SelectFlightShootButtonStep() : base() {

	}

	public override void StepProcess () {
		base.StepProcess();
		AreaMapWindow window = this.GetTopWindow<AreaMapWindow>();
		if(window == null) {
			this.StepEnd();
			return;
		}

		Desc_AreaMap.AreaMapNode node = window.GetAreaMapNode();
		// The gesture targets the area map's friend boss node, and that same object is passed as
		// both gesture arguments.
		GObject btn = node.m_friendBoss;

		this.SetGestures(btn, btn, null);
	}
}
