/*
 * Turns config names into guide objects by reflection. A step's "instanceName", or a trigger name,
 * is resolved with Type.GetType and instantiated through its public parameterless constructor. The
 * new object is then initialised with the owning GuideData, and steps also receive their own
 * config dictionary. GuideData.InitStep and CreateCondition call these methods. A name that does
 * not resolve is logged together with the guide's id and name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Guide object factory.
/// </summary>
public class GuideObjectFactory {
	public GuideObjectFactory() {
	}

	/// <summary>
	/// 根据步骤的名称创建对应的步骤实例
	/// </summary>
	/// <returns>The guide step.</returns>
	/// <param name="stepConfig">Step config.</param>
	public static GuideStep NewGuideStep(Dictionary<string, object> stepConfig, GuideData guideData) {
		// Example: an instanceName of "TouchOpenFriendBossButtonStep" resolves to that class,
		// because the step classes are declared without a namespace.
		string name = DictionaryConvert.stringValue(stepConfig, "instanceName");
		Type instanceType = Type.GetType(name);
		if (instanceType == null) {
			string errorLog = string.Format("没找到步骤实例：guideId:{0}, guideName:{1}, stepId:{2}, step instanceName:{3}", 
			                                  guideData.GuideId, DictionaryConvert.stringValue(guideData.Config, "name"), DictionaryConvert.intValue(stepConfig, "id", 0), name);
			Debug.LogError(errorLog);
		}
		GuideStep step = Activator.CreateInstance(instanceType) as GuideStep;
		step.Init(stepConfig, guideData);
		return step;
	}

	/// <summary>
	/// 根据触发器名称 创建对应的触发实例
	/// </summary>
	/// <returns>The guide trigger.</returns>
	/// <param name="triggerName">Trigger name.</param>
	public static GuideTrigger NewGuideTrigger(string triggerName, GuideData guideData) {
		Type instanceType = Type.GetType(triggerName);
		if (instanceType == null) {
			string errorLog = string.Format("没找到触发实例：guideId:{0}, guideName:{1}, triggerName:{2}", 
			                                  guideData.GuideId, DictionaryConvert.stringValue(guideData.Config, "name"), triggerName);
			Debug.LogError(errorLog);
		}
		GuideTrigger trigger = Activator.CreateInstance(instanceType) as GuideTrigger;
		trigger.Init(guideData);
		return trigger;
	}
}
