/*
 * Points the guide gesture at the back button of the top SpaceShipRewardPopupWindow after base
 * step processing. If that window is not on top, the step ends at once.
 */
using UnityEngine;
using System.Timers;
using QuavoLin.NotificationCenter;
using FyberPlugin;
using BestHTTP;
using QuavoLin;
using FairyGUI;

/// <summary>
/// 触摸碰一碰窗口关闭按钮中NPC引导步骤
/// </summary>
public class TouchCloseButtounWithSpaceShipRewardWindowStep : NPCGuideStep
{
    public TouchCloseButtounWithSpaceShipRewardWindowStep() {
    }

    public override void StepProcess()
    {
        base.StepProcess();
        SpaceShipRewardPopupWindow popupWindow = GetTopWindow<SpaceShipRewardPopupWindow>();
        if (popupWindow == null) {
            StepEnd();
            return;
        }
        GObject buttonNode = popupWindow.MainNode.m_rewardNode.m_backButoun;
        SetGestures(buttonNode, buttonNode);
    }
}
