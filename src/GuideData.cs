/*
 * Holds one guide's parsed configuration and runtime state, and drives it from the trigger check
 * through the step sequence. ReloadConfig parses the config dictionary. CreateCondition and
 * InitStep then turn its trigger names and step entries into objects via GuideObjectFactory.
 * CheckGuideTriggere requires every trigger to pass, publishes this instance as the guide
 * handler's current guide and calls Start. Start subscribes to popup show and hide notifications,
 * rebuilds the steps and starts the first one. From then on, popup notifications complete or end
 * the current step, NextStep advances StepIndex, and Stop unsubscribes and tears down the steps.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

public class GuideData {
	/// <summary>
	/// The collections are created here so that the clear, reset and loop methods can iterate
	/// before any config is loaded. The config properties stay null until ReloadConfig runs.
	/// </summary>
	public GuideData() {
		ExtraData = new Dictionary<string, object>();
		ConditionList = new List<GuideTrigger>();
		StepList = new List<GuideStep>();
		UserData = new GuideUserData();
	}

	/// <summary>
	/// 引导配置
	/// </summary>
	/// <value>The config.</value>
	public Dictionary<string, object> Config {
		get;
		private set;
	}

	/// <summary>
	/// 触发配置
	/// </summary>
	/// <value>The trigger config.</value>
	public Dictionary<string, object> TriggerConfig {
		get;
		private set;
	}

	/// <summary>
	/// 完成配置
	/// </summary>
	/// <value>The complete config.</value>
	public Dictionary<string, object> CompleteConfig {
		get;
		private set;
	}

	/// <summary>
	/// 步骤配置
	/// </summary>
	/// <value>The step config.</value>
	public List<object> StepConfig {
		get;
		private set;
	}

	/// <summary>
	/// 引导Id
	/// </summary>
	public int GuideId;

	/// <summary>
	/// 执行顺序
	/// </summary>
	public int Order;

	/// <summary>
	/// 完成限制
	/// </summary>
	public int CompleteLimit;

	/// <summary>
	/// 触发限制
	/// </summary>
	public int TriggerLimit;

	/// <summary>
	/// 步骤索引
	/// </summary>
	public int StepIndex;

	/// <summary>
	/// 触发实例列表
	/// </summary>
	/// <value>The condition list.</value>
	public List<GuideTrigger> ConditionList {
		get;
		private set;
	}

	/// <summary>
	/// 步骤实例列表
	/// </summary>
	/// <value>The step list.</value>
	public List<GuideStep> StepList {
		get;
		private set;
	}

	/// <summary>
	/// 当前引导步骤
	/// </summary>
	/// <value>The guide current step.</value>
	public GuideStep GuideCurrentStep {
		get;
		private set;
	}

	/// <summary>
	/// 是否不受窗口限制
	/// </summary>
	/// <value><c>true</c> if not constraint; otherwise, <c>false</c>.</value>
	public bool NotConstraint {
		get;
		private set;
	}

	/// <summary>
	/// 临时数据
	/// </summary>
	public Dictionary<string, object> ExtraData;

	public bool TriggerToSaveData;

	/// <summary>
	/// 用户数据
	/// </summary>
	/// <value>The user datum.</value>
	public GuideUserData UserData {
		get;
		private set;
	}

	/// <summary>
	/// 重新加载配置
	/// </summary>
	/// <param name="data">Data.</param>
	public void ReloadConfig(Dictionary<string, object> data) {
		// Missing keys fall back to the defaults given here: id and order 0, both flags false, and
		// no trigger, complete or step section. The two limits are read from the nested "complete"
		// and "trigger" sections, so they must be read after those sections are assigned above.
		Config = data;
		GuideId = DictionaryConvert.intValue(Config, "id", 0);
		Order = DictionaryConvert.intValue(Config, "order", 0);
		TriggerToSaveData = DictionaryConvert.boolValue(Config, "triggerToSaveData", false);
		TriggerConfig = DictionaryConvert.dictionaryValue(Config, "trigger", null);
		CompleteConfig = DictionaryConvert.dictionaryValue(Config, "complete", null);
		StepConfig = DictionaryConvert.listValue(Config, "step", null);
		NotConstraint = DictionaryConvert.boolValue(Config, "notConstraint", false);
		CompleteLimit = DictionaryConvert.intValue(CompleteConfig, "limit", 0);
		TriggerLimit = DictionaryConvert.intValue(TriggerConfig, "limit", 0);
	}

	/// <summary>
	/// 重新加载数据
	/// </summary>
	/// <param name="userData">User data.</param>
	public void ReloadData(Dictionary<string, object> userData) {
		UserData.ReloadData(userData);
	}

	/// <summary>
	/// 清空引导触发和步骤
	/// </summary>
	public void ClearTriggerAndStep() {
		// Each trigger and step gets ClearGuideData before both lists are emptied; unlike
		// ClearStep, the steps are not stopped here.
		foreach (GuideTrigger trigger in ConditionList) {
			trigger.ClearGuideData();
		}
		foreach (GuideStep step in StepList) {
			step.ClearGuideData();
		}
		ConditionList.Clear();
		StepList.Clear();
	}

	/// <summary>
	/// 重置引导触发和步骤状态
	/// </summary>
	public void ResetTriggerAndStep() {
		ResetTrigger();
		ResetStep();
	}

	/// <summary>
	/// 创建
	/// </summary>
	public void CreateCondition() {
		// Trigger type names come from TriggerConfig["condition"]["list"], and each entry is cast
		// to string. Clearing the list first keeps repeated calls from duplicating triggers.
		Dictionary<string, object> condition = DictionaryConvert.dictionaryValue(TriggerConfig, "condition", null);
		List<object> triggerNames = DictionaryConvert.listValue(condition, "list", null);
		ConditionList.Clear();
		foreach (string triggerName in triggerNames) {
			GuideTrigger trigger = GuideObjectFactory.NewGuideTrigger(triggerName, this);
			GlobalController.Instance.GuideLog(this, "创建触发条件 " + trigger);
			ConditionList.Add(trigger);
		}
	}

	/// <summary>
	/// 检查触发条件
	/// </summary>
	/// <returns><c>true</c>, if guide trigger was guided, <c>false</c> otherwise.</returns>
	public bool GuideTriggered() {
		// Starts true and stops at the first failing trigger, so an empty ConditionList counts as
		// triggered.
		bool allTriggered = true;
		foreach (GuideTrigger trigger in ConditionList) {
			bool triggered = trigger.GuideTriggered();
			if (triggered == false) {
				allTriggered = false;
				break;
			}
		}
		// A single failure resets every trigger. Example: with three triggers where the second
		// fails, the third is never queried, yet all three are reset.
		if (allTriggered == false) {
			ResetTrigger();
		}
		return allTriggered;
	}

	/// <summary>
	/// 检查引导触发条件
	/// </summary>
	/// <returns><c>true</c> if this instance check guide triggere; otherwise, <c>false</c>.</returns>
	public bool CheckGuideTriggere() {
		bool isTrigger = GuideTriggered();
		GlobalController.Instance.GuideLog(this, "检查引导id " + GuideId + " isTrigger " + isTrigger);
		if (isTrigger == true) {
			//初始化引导层
			GlobalController.Instance.CreateGuideLayerNode();
			// Current guide and IsGuiding are set before Start, so CommonHandlerGuideStatus
			// already accepts popup events raised while the first step starts. Start also assigns
			// GuideCurrentStep, which the completion report below reads.
			DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.CurrentGuideData = this;
			DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.IsGuiding = true;
			Start();
			//为了解决引导是一开始的步骤就满足结束情况
			DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.StepCompleteGuideData(this, GuideCurrentStep.StepId);
		}
		return isTrigger;
	}

	/// <summary>
	/// 重置触发器
	/// </summary>
	public void ResetTrigger() {
		foreach (GuideTrigger trigger in ConditionList) {
			trigger.ResetTrigger();
		}
	}

	/// <summary>
	/// 重置引导步骤
	/// </summary>
	public void ResetStep() {
		foreach (GuideStep step in StepList) {
			step.ResetStatus();
		}
	}

	/// <summary>
	/// 清楚引导步骤
	/// </summary>
	public void ClearStep() {
		foreach (GuideStep step in StepList) {
			step.Stop();
		}
		StepList.Clear();
		GuideCurrentStep = null;
	}

	/// <summary>
	/// 初始化引导步骤
	/// </summary>
	public void InitStep() {
		// Appends one step per StepConfig entry, in config order, without clearing, which is why
		// Start calls ClearStep first. StepIndex selects by list position, not by a step's "id".
		foreach (object stepData in StepConfig) {
			GuideStep step = GuideObjectFactory.NewGuideStep(ObjectConvert.toDictionary(stepData, null), this);
			GlobalController.Instance.GuideLog(this, "guide data 初始化步骤 " + step);
			StepList.Add(step);
		}
	}

	/// <summary>
	/// 引导步骤
	/// </summary>
	public void GetGuideCurrentStep() {
		GlobalController.Instance.GuideLog(this, "guide data 原来步骤" + GuideCurrentStep);
		if (GuideCurrentStep != null) {
			GuideCurrentStep.Stop();
		}
		GuideCurrentStep = ListConvert.objectValue(StepList, StepIndex);
		GlobalController.Instance.GuideLog(this, "guide data 获取现在步骤" + GuideCurrentStep);
		GuideCurrentStep.Start();
	}

	/// <summary>
	/// 下一个步骤
	/// </summary>
	public void NextStep() {
		// StepIndex advances only while another entry exists. Example: with 3 steps and StepIndex
		// 2, index 3 is rejected, StepIndex stays 2, and the last step is stopped and started
		// again.
		int index = StepIndex + 1;
		if (index < StepConfig.Count) {
			StepIndex = index;
		}
		GetGuideCurrentStep();
	}

	public Dictionary<string, object> GetStepConfig(int stepId) {
		// Linear search on the "id" field, where the first match wins and null means no match. An
		// entry without "id" reads as 0, so a stepId of 0 can match it.
		foreach (object stepData in StepConfig) {
			Dictionary<string, object> stepConfig = ObjectConvert.toDictionary(stepData, null);
			int id = DictionaryConvert.intValue(stepConfig, "id", 0);
			if (id == stepId) {
				return stepConfig;
			}
		}
		return null;
	}

	/// <summary>
	/// 结束引导
	/// </summary>
	public void EndGuide() {
		DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.EndGuideData();
	}

	/// <summary>
	/// 开始 在外部调用
	/// </summary>
	public void Start() {
		// Both subscriptions use this instance as the owner key, and Stop passes that key to
		// RemoveRegister to drop them together.
		NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, delegate(NotificationMessage msg) {
			string resourceName = ObjectConvert.toString(msg.UserInfo);
			HandlerPopupWindowOnShowStepComplete(resourceName);
		});
		NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, delegate(NotificationMessage msg) {
			string resourceName = ObjectConvert.toString(msg.UserInfo);
			HandlerPopupWindowOnHideStepComplete(resourceName);
		});
		GlobalController.Instance.GuideLog(this, "guide data 注册通知");
		// The old step instances are stopped and dropped, then fresh ones are built and step 0 is
		// started, so each Start replays the guide from the beginning.
		ClearStep();
		InitStep();
		StepIndex = 0;
		GetGuideCurrentStep();
	}

	/// <summary>
	/// 暂停/结束 在外部调用
	/// </summary>
	public void Stop() {
		// A completed guide drops both its triggers and its steps. An unfinished guide keeps
		// ConditionList and only stops and drops its steps.
		NotificationCenter.Default.RemoveRegister(this);
		if (UserData.Complete) {
			GlobalController.Instance.GuideLog(this, "清除 ClearTriggerAndStep");
			ClearTriggerAndStep();
		} else {
			GlobalController.Instance.GuideLog(this, "清除 ClearStep");
			ClearStep();
		}
	}

	private bool CommonHandlerGuideStatus() {
		// Popup events are ignored unless the handler reports guiding, this instance is the
		// current guide, a current step exists, and that step doesn't set NotCheckPopup.
		bool isGuiding = DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.IsGuiding;
		if (isGuiding == false)
			return false;
		GuideData currentGuideData = DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.CurrentGuideData;
		if (currentGuideData != this)
			return false;
		if (currentGuideData.GuideCurrentStep == null)
			return false;
		GuideStep guideCurrentStep = currentGuideData.GuideCurrentStep;
		if (guideCurrentStep.NotCheckPopup) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// 看界面弹出是否 引导要打开的界面 是的话 通知上层引导步骤完成
	/// </summary>
	/// <param name="resourceName">Resource name.</param>
	private void HandlerPopupWindowOnShowStepComplete(string resourceName) {
		bool pass = CommonHandlerGuideStatus();
		if (pass == false)
			return;
		// Three flags complete the step whichever window is on top: the guide's NotConstraint, and
		// the step's IsCurrentAnything and IsGotoAnything.
		if (NotConstraint) {
			GuideCurrentStep.StepComplete();
			return;
		}
		if (GuideCurrentStep.IsCurrentAnything) {
			GuideCurrentStep.StepComplete();
			return;
		}
		if (GuideCurrentStep.IsGotoAnything) {
			GuideCurrentStep.StepComplete();
			return;
		}

		// Otherwise the top popup must be the step's GotoResourceName: a match completes the step
		// and anything else ends it. Example: with a GotoResourceName of "A" and "B" on top, the
		// step ends.
		PopupWindow topWindow = DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.GetTopWindow();
		if (topWindow != null) {
			if (topWindow.ResourceName == GuideCurrentStep.GotoResourceName) {
				GuideCurrentStep.StepComplete();
			} else {
				GuideCurrentStep.StepEnd();
			}
		} else {
			// 当打开最后一层界面 打开的界面是主界面 这个时候看界面栈也是顶层没有界面
			// 这个时候判断步骤是否是 跳到主界面 的步骤
			// 是的话 则进行下一步 步骤
			if (GuideCurrentStep.GotoResourceName == "EduMainNode") {
				GuideCurrentStep.StepComplete();
				return;
			}
			GuideCurrentStep.StepEnd();
		}
	}

	/// <summary>
	/// 看界面弹出是否 引导要打开的界面 是的话 通知上层引导步骤完成
	/// </summary>
	/// <param name="resourceName">Resource name.</param>
	private void HandlerPopupWindowOnHideStepComplete(string resourceName) {
		bool pass = CommonHandlerGuideStatus();
		if (pass == false)
			return;
		// Reaches the same decisions as the show handler, with inverted comparisons but identical
		// outcomes. A matching top window, or an empty stack with an "EduMainNode" target,
		// completes the step; every other case ends it.
		if (NotConstraint) {
			GuideCurrentStep.StepComplete();
			return;
		}
		if (GuideCurrentStep.IsCurrentAnything) {
			GuideCurrentStep.StepComplete();
			return;
		}
		if (GuideCurrentStep.IsGotoAnything) {
			GuideCurrentStep.StepComplete();
			return;
		}
		PopupWindow topWindow = DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.GetTopWindow();
		if (topWindow != null) {
			if (topWindow.ResourceName != GuideCurrentStep.GotoResourceName) {
				GuideCurrentStep.StepEnd();
			} else {
				GuideCurrentStep.StepComplete();
			}
		} else {
			// 当打开最后一层界面 打开的界面是主界面 这个时候看界面栈也是顶层没有界面
			// 这个时候判断步骤是否是 跳到主界面 的步骤
			// 是的话 则进行下一步 步骤
			if (GuideCurrentStep.GotoResourceName != "EduMainNode") {
				GuideCurrentStep.StepEnd();
				return;
			}
			GuideCurrentStep.StepComplete();
		}
	}

	/// <summary>
	/// 在引导中调用 方便更新步骤状态
	/// </summary>
	public void UpdateStatus() {
		// Does nothing before GetGuideCurrentStep has assigned a step, or after ClearStep has
		// cleared it.
		if (GuideCurrentStep == null)
			return;
		GuideCurrentStep.UpdateStatus();
	}
}
