/*
 * Picks a ship reward id for later guide steps and stores it in ExtraData as spaceShipRewardId,
 * replacing any other entries.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;
using FairyGUI;

public class SpaceShipRewardGetLockRewardStep : NPCGuideStep {
    public SpaceShipRewardGetLockRewardStep() : base() {

    }

    public override void StepPrepare() {
        base.StepPrepare();

        // -1 means not found. The scan keeps the first reward in list order that is neither
        // claimed nor unlocked.
        int rewardId = -1;//先找到一个没领取，但没解锁的奖励
        foreach (SpaceShipRewardData item in DataHandler<SpaceShipRewardDataHandler, Dictionary<string, object>>.Instance.RewardList) {
            if(item.claimed == false && item.unlock == false) {
                rewardId = item.id;
                break;
            }
        }

        // When no such reward exists, it falls back to the list's last entry.
        if(rewardId < 0) {//没找到，再取最后一个奖励
            SpaceShipRewardData rewardData = DataHandler<SpaceShipRewardDataHandler, Dictionary<string, object>>.Instance.RewardList[DataHandler<SpaceShipRewardDataHandler, Dictionary<string, object>>.Instance.RewardList.Count-1];
            if(rewardData != null) {//最后一级肯定可以领取
                rewardId = rewardData.id;
            }
        }

        // An id of 0 is treated the same as not found, and the step ends.
        if(rewardId > 0) {
            this.GuideData.ExtraData.Clear();
            this.GuideData.ExtraData.Add("spaceShipRewardId",rewardId);
            this.StepComplete();
        } else {
            this.StepEnd();
        }
    }
}
