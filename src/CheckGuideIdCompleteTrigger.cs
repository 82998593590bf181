/*
 * Fires once another guide is done: it reads guideId from the trigger config and passes only when
 * that guide's data has a complete flag of true. No notification is registered here, and a missing
 * flag counts as not complete.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using UnityEngine;

/// <summary>
/// 检查引导完成触发器
/// </summary>
public class CheckGuideIdCompleteTrigger : GuideTrigger
{
    public CheckGuideIdCompleteTrigger() {
    }

    protected override void CheckTrigger()
    {
        int guideId = DictionaryConvert.intValue(GuideData.TriggerConfig, "guideId", 0);
        Dictionary<string, object> guideData = GuideDataHandler.Instance.GetGuideData(guideId);
        // Unknown guide ids, including 0 when missing, never trigger.
        if (guideData == null) {
            Triggered = false;
            return;
        }
        bool complete = DictionaryConvert.boolValue(guideData, "complete", false);
        Triggered = complete;
    }
}
