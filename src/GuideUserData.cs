/*
 * Holds one guide's user progress, meaning its counts, completion flag and current step, parsed
 * from a server dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideUserData {
    public GuideUserData () {
	}


    public Dictionary<string, object> UserData{ get; private set; }
    public int CompleteCount;
    public int TriggerCount; 
    public bool Complete;
    public int StepId;

    public void ReloadData(Dictionary<string, object> userData) {
        this.UserData = userData;
        this.CompleteCount = this.UserData.intValue("completeCount");
        this.TriggerCount = this.UserData.intValue("triggerCount");
        this.Complete = this.UserData.boolValue("complete");
        this.StepId = this.UserData.intValue ("stepId");
    }

    public void ClearUserData() {
        // Clears the raw record and passes null to ReloadData, so each field takes whatever the
        // value helpers return for a null dictionary.
        this.UserData = null;
        this.ReloadData(this.UserData);
    }
}
