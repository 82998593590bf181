/// <summary>
/// 等待加载某个窗口
/// </summary>
using UnityEngine;using System.Collections;
using FairyGUI;

/// <summary>
/// Has no overrides, so it behaves exactly as NPCGuideStep.
/// </summary>
public class WaithLoadWindowStep : NPCGuideStep {
	public WaithLoadWindowStep() : base() {
		
	}
}
