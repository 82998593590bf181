/*
 * Decides whether the explore sequence guide should start, and re-checks it whenever one of three
 * notifications arrives. CheckTrigger runs a chain of guards, and each one that fails sets
 * Triggered false and returns. The configured resourceName window must be on top, and
 * CheckAreaIdGT must not report that the area is past the configured one. The current mode's
 * sequence progress must have reached the configured point, and the current spaceship must have an
 * upgradeable part. When every guard passes, that part's id is stored in ExtraData as "partId".
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

/// <summary>
/// Triggers once the explore progress reaches the configured sequence and index and some part can
/// be upgraded.
/// </summary>
public class ExploreSelectSequenceGuideTrigger : GuideTrigger
{
    public ExploreSelectSequenceGuideTrigger()
    {
        // The reward animation step and every popup show or hide all call CheckCanOperation, so
        // the trigger is re-evaluated when the top window may have changed.
        NotificationCenter.Default.Register("GuideStepInWaitExploreRewardAnimationNotification", this, delegate(NotificationMessage message)
        {
            this.CheckCanOperation();
        });

        NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, delegate(NotificationMessage message)
        {
            this.CheckCanOperation();
        });

        NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, delegate(NotificationMessage message)
        {
            this.CheckCanOperation();
        });
    }

    protected override void CheckTrigger()
    {
        string resourceName = DictionaryConvert.stringValue<string, object>(this.GuideData.TriggerConfig, "resourceName");

        bool Check = DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.CheckTopWindow(resourceName);

        if (!Check)
        {
            Triggered = false;

            return;
        }

        if (CheckAreaIdGT())
        {
            Triggered = false;

            return;
        }

        // For example, with sequenceId 2 and sequenceIndex 3, current progress 2/2 is blocked,
        // while 2/3 or 3/0 passes on.
        int sequenceId = DictionaryConvert.intValue<string, object>(this.GuideData.TriggerConfig, "sequenceId");
        int sequenceIndex = DictionaryConvert.intValue<string, object>(this.GuideData.TriggerConfig, "sequenceIndex");

        Dictionary<string, object> data = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentModeData();

        int currentSequenceId = DictionaryConvert.intValue<string, object>(data, "sequenceId");
        int currentSequenceIndex = DictionaryConvert.intValue<string, object>(data, "sequenceIndex");

        // A lower sequence id has not reached the configured point yet.
        if (currentSequenceId < sequenceId)
        {
            Triggered = false;

            return;
        }
        else if (currentSequenceId == sequenceId && currentSequenceIndex < sequenceIndex)
        {
            Triggered = false;

            return;
        }

        // This line is reached only once the window, area and progress guards have all passed.
        SpaceShipData sdata = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();

        SpaceShipPartData part = sdata.CanUpgradeLevelPart;

        if (part == null)
        {
            Triggered = false;

            return;
        }

        Triggered = true;

        // ExtraData is cleared before the part id is added so an earlier trigger's entries are not
        // carried over.
        this.GuideData.ExtraData.Clear();

        this.GuideData.ExtraData.Add("partId", part.PartId);
    }
}
