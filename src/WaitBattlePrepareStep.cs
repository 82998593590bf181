/*
 * Adds nothing to NPCGuideStep; all behaviour is inherited unchanged.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;

public class WaitBattlePrepareStep : NPCGuideStep {
    public WaitBattlePrepareStep() : base() {

   }
}
