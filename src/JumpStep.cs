/*
 * Redirects the guide unconditionally: the one-based jumpStepIndex becomes StepIndex, so 3 sets 2.
 * A missing or zero value ends the step instead.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using FairyGUI;

public class JumpStep : NPCGuideStep {
    public JumpStep() : base() {

    }

    public override void StepPrepare() {
        base.StepPrepare();

        int targetIndex = Config.intValue("jumpStepIndex", 0) - 1;
        if (targetIndex < 0 || targetIndex > this.GuideData.StepList.Count) {
            this.StepEnd();
            return;
        }
        this.GuideData.StepIndex = targetIndex;

        this.StepComplete();
    }
}
