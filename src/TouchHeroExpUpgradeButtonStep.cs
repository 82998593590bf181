/*
 * Points the gesture at the hero exp upgrade button and completes when the upgrade-with-exp
 * notification arrives. The handler is bound in the constructor, so it acts only when three things
 * hold: this is the guiding step, the hero upgrade window is still on top, and the step has not
 * already finished.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using FairyGUI;
using QuavoLin.NotificationCenter;

public class TouchHeroExpUpgradeButtonStep : NPCGuideStep {
    /// <summary>
    /// This is set after StepComplete or StepEnd runs, so further notifications cannot complete the
    /// step a second time.
    /// </summary>
    private bool _complete;

    public TouchHeroExpUpgradeButtonStep() : base() {
        this._complete = false;
        NotificationCenter.Default.Register("GuideEndUpgradeUseHeroExpGuideNotification",this,(msg)=> {
            CanComplete();
        });
    }

    private void CanComplete() {
        if (this._complete) {
            return;
        }
        bool isGuidingStep = this.IsGuidingStep();
        if (isGuidingStep) {
            HeroUpgradeWindow win = GRoot.inst.GetTopWindow() as HeroUpgradeWindow;
            if( win != null && this._complete == false) {//仍然在置顶窗口
                this.StepComplete();
            }
        }
    }
    
    public override void StepProcess () {
        base.StepProcess();
        HeroUpgradeWindow window = this.GetTopWindow<HeroUpgradeWindow>();
        if(window == null) {
            this.StepEnd();
            return;
        }

        GObject node = window.HeroFeatureNode.HeroExpListNode.m_upgradeButton;
        this.SetGestures(node, node, null);
    }

    public override void StepComplete() {
        base.StepComplete();
        this._complete = true;
    }

    public override void StepEnd() {
        base.StepEnd();
        this._complete = true;
    }
}
