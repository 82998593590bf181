/// <summary>
/// 等待时间步骤
/// </summary>
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;

public class WaitTimeStep : NPCGuideStep {
	public WaitTimeStep() : base() {
		
	}

	~WaitTimeStep() {Timers.inst.Remove(this.TimeOut);}

	public override void StepPrepare () {
		base.StepPrepare();

		// A missing key gives 0.
		float time = Config.floatValue("time",0);

		// Removing the timer first keeps a repeated prepare from stacking timers. Add with repeat
		// 1 calls TimeOut once after the "time" seconds, which completes the step.
		Timers.inst.Remove(this.TimeOut);
		Timers.inst.Add(time,1,this.TimeOut);
	}
	
	private void TimeOut(object param = null) {
		this.StepComplete();
	}

	public override void StepComplete () {
		base.StepComplete();
	}

	public override void StepEnd () {
		base.StepEnd();
	}
}
