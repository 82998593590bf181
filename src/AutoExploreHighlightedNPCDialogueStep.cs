/// <summary>
/// 探测请求返回后提示自动探测链接
/// </summary>
using UnityEngine;using System.Collections;using System.Collections.Generic;
using FairyGUI;

public class AutoExploreHighlightedNPCDialogueStep : NPCGuideStep {
	/// <summary>
	/// This stays false from StepPrepare until the dialogue text finishes and the gesture is
	/// placed, so CanTouchEvent refuses touches during that time.
	/// </summary>
	private bool _canTouchEvent;

	public AutoExploreHighlightedNPCDialogueStep() : base() {

	}

	public override void StepPrepare () {
		this._canTouchEvent = false;
		base.StepPrepare();
		AreaMapWindow window = this.GetTopWindow<AreaMapWindow>();
		if(window == null) {
			this.StepEnd();
			return;
		}


	}

	public override bool CanTouchEvent() {
		return this._canTouchEvent;
	}

	/// <summary>
	/// The area map window is looked up again because it may have closed while the text was
	/// showing. If it is gone, the step ends.
	/// </summary>
	public override void ShowTextEndEvent() {
		base.ShowTextEndEvent();
		AreaMapWindow window = this.GetTopWindow<AreaMapWindow>();
		if(window == null) {
			this.StepEnd();
			return;
		}

		GObject btn = window.AutoExploreButton;
		this.SetGestures(btn, btn, null);

		this._canTouchEvent = true;
	}
}
