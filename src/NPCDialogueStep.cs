/// <summary>
/// NPC基本步骤，这个会显示NPC对话框和显示文字
/// </summary>
using UnityEngine;using System.Collections;
using FairyGUI;

/// <summary>
/// Adds no behaviour of its own; every step action comes from NPCGuideStep.
/// </summary>
public class NPCDialogueStep : NPCGuideStep {
	public NPCDialogueStep() : base() {

	}
	
}
