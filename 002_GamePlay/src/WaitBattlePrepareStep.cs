using UnityEngine;using System.Collections;using System.Collections.Generic;
using QuavoLin.DataTable;

/// <summary>
/// Waits for battle prepare. All behaviour is inherited.
/// </summary>
public class WaitBattlePrepareStep : NPCGuideStep {
    public WaitBattlePrepareStep() : base() {

   }
}
