/*
 * Declares no members of its own; NPCGuideStep supplies every behaviour.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;

public class WaitGameOverWindowAnimationStep : NPCGuideStep {
    public WaitGameOverWindowAnimationStep() : base() {

    }
}
