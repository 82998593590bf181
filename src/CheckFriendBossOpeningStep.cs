/*
 * Gates a guide on the player's own friend boss: the step ends when that boss is marked closed and
 * completes otherwise, writing no data.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using FairyGUI;

public class CheckFriendBossOpeningStep : NPCGuideStep {
    public CheckFriendBossOpeningStep() : base() {

    }

    public override void StepPrepare() {
        base.StepPrepare();
        FriendBossData friendData = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.FriendBossOfMine;

        if(friendData.Closed) {
            this.StepEnd();
            return;
        }
        this.StepComplete();
    }
}
