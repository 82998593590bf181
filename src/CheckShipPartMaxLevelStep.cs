/// <summary>
/// 检测飞船部件是否满级
/// </summary>
using UnityEngine;
using System.Collections.Generic;
using System;
using FairyGUI;

public class CheckShipPartMaxLevelStep : NPCGuideStep {
	public CheckShipPartMaxLevelStep() : base() {

	}

	public override void StepPrepare () {
		base.StepPrepare();
		// partId comes from CheckCanUpgradeShipStep. A missing key gives 0 and ends the step.
		int partId = this.GuideData.ExtraData.intValue("partId",0);
		if(partId == 0) {
			this.StepEnd();
			return;
		}
		string handle = this.Config.stringValue("handle",null);
		int targetIndex = this.Config.intValue("jumpStepIndex",0) - 1;
        if (handle == null && handle != "jump") {
			this.StepEnd();
			return;
		}
		// With jumpStepIndex 6 the target is 5. Without the key it is -1 and the step ends.
		if (targetIndex < 0 || targetIndex > this.GuideData.StepList.Count) {
			this.StepEnd();
			return;
		} 
		SpaceShipData shipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
		SpaceShipPartData partData = shipData.GetPartData(partId);
		if(partData == null) {
			this.StepEnd();
			return;
		}

		bool canUpgrade = partData.canUpgrade();
		if(!canUpgrade) {
			// Only a part at max level redirects StepIndex to the jump target. A part that cannot
			// upgrade for any other reason completes without jumping.
			if(partData.IsMaxLevel()) {
				this.GuideData.StepIndex = this.Config.intValue("jumpStepIndex",0) - 1;
			}
			this.StepComplete();
		}
	}
}
