/*
 * Finds the first reward in list order that is unlocked but not yet claimed and stores its id as
 * the only ExtraData entry, spaceShipRewardId.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using FairyGUI;

public class SpaceShipRewardGetRewardStep : NPCGuideStep {
    public SpaceShipRewardGetRewardStep() : base() {

    }

    public override void StepPrepare() {
        base.StepPrepare();

        int rewardId = -1;//先找到一个没领取，但已经解锁的奖励
        foreach (SpaceShipRewardData item in DataHandler<SpaceShipRewardDataHandler, Dictionary<string, object>>.Instance.RewardList) {
            if(item.claimed == false && item.unlock == true) {
                rewardId = item.id;
                break;
            }
        }
        
        // There is no fallback here: with no match, or an id of 0, the step ends.
        if(rewardId > 0) {
            this.GuideData.ExtraData.Clear();
            this.GuideData.ExtraData.Add("spaceShipRewardId",rewardId);
            this.StepComplete();
        } else {
            this.StepEnd();
        }
    }
}
