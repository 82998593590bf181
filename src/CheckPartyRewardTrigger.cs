/*
 * Fires when the top popup matches the configured resourceName and that popup is an especial
 * reward window of type RaidersRuck. Both popup show and popup hide notifications run the check
 * via CheckCanOperation, so the verdict follows the top window as popups open and close.
 */
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

public class CheckPartyRewardTrigger : GuideTrigger
{
    public CheckPartyRewardTrigger()
    {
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

        // The top window is read again from the FairyGUI root and cast, and its Type string
        // decides the result.
        EspecialRewardWindow window = GRoot.inst.GetTopWindow() as EspecialRewardWindow;

        if (!window.Type.Equals("RaidersRuck"))
        {
            Triggered = false;

            return;
        }

        Triggered = true;
    }
}
