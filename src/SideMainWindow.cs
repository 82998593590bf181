/*
 * Side panel popup that slides in from the left when shown and slides back out before closing.
 * While it is open, a per-frame timer calls InvalidateBatchingState, and Dispose removes that
 * timer.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using FairyGUI;

public class SideMainWindow : PopupWindow
{
    private Desc_EduMain.SideMainNode _mainNode;

	public SideMainWindow() : base()
	{
        this.HadGaussianBlur = true;
		this.HadTopUI = false;
        this.PackageName = "Desc_EduMain";
        this.ResourceName = "SideMainNode";
	}

	public override void Dispose()
	{
		Timers.inst.Remove(UpdateInvalidateBatchingState);
		base.Dispose();
	}

	protected override void DoShowAnimation()
    {
        // Hides the side button's new-item icon as the panel opens.
        this._mainNode.m_sideButton.m_newIcon.visible = false;

		this._mainNode.m_sideGround.TweenMoveX(0, 1f / 6)
								.OnComplete(this.OnShown);
    }

    private void CloseEvent()
    {
		// Slides the panel to x -442 over 1/6 s and closes only once the move finishes.
		this._mainNode.m_sideGround.TweenMoveX(-442f, 1f / 6)
								.OnComplete(CloseBtnEvent);
    }

	protected override void OnInit()
    {
		base.OnInit();
		Timers.inst.AddUpdate(UpdateInvalidateBatchingState);
		this._mainNode = this.contentPane as Desc_EduMain.SideMainNode;

        _mainNode.m_sideButton.onClick.Add(this.CloseEvent);
        _mainNode.m_fullButton.onClick.Add(this.CloseEvent);
        _mainNode.m_fullButton.visible = true;
    }

	private void UpdateInvalidateBatchingState(object param){
		InvalidateBatchingState();
	}
}
