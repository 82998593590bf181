/// <summary>
/// 检测是否能升级飞船等级
/// </summary>
using UnityEngine;
using System.Collections.Generic;
using System;
using FairyGUI;

public class CheckCanUpgradeShipStep : NPCGuideStep {
	public CheckCanUpgradeShipStep() : base() {
		
	}

	public override void StepPrepare () {
		base.StepPrepare();
		SpaceShipData shipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
		// When no part is returned, the step either jumps or ends, and no part is recorded.
		SpaceShipPartData part = shipData.CanUpgradeLevelPart;
		if(part == null) {
            if (this.Config.ContainsKey("jumpStepIndex")) {
                // The configured jump index is one-based. For example, jumpStepIndex 4 gives
                // StepIndex 3, while a missing key gives -1 and ends the step.
                int targetIndex = Config.intValue("jumpStepIndex", 0) - 1;
                if (targetIndex < 0 || targetIndex > this.GuideData.StepList.Count) {
                    this.StepEnd();
                    return;
                }
                this.GuideData.StepIndex = targetIndex;
                this.StepComplete();
            } else {
                this.StepEnd();
            }
      
			return;
		}
        // Clearing first leaves partId as the only ExtraData entry, which
        // CheckShipPartMaxLevelStep reads later.
        this.GuideData.ExtraData.Clear();
        this.GuideData.ExtraData.Add("partId",part.PartId);

        this.StepComplete();
	}
}
