/*
 * Completes as soon as the edu main view exists. Otherwise it asks the popup handler to reload the
 * transition scene toward EduMain and does not complete here.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using FairyGUI;

public class WaitSwitchEduSceneStep : NPCGuideStep {
    public WaitSwitchEduSceneStep() : base() {

    }


    public override void StepProcess() {
        base.StepProcess();

        Desc_EduMain.UI_EduMainNode main = this.GetEduMain();
        if(main != null) {
            this.StepComplete();
        } else {
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadTransitionScene(SceneManagerName.EduMain);
        }
    }
}
