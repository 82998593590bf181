/*
 * Waits in the honour shop until a reload notification arrives, then completes after the delay
 * given by the config's time. While this step is being guided, any popup show or hide ends the
 * step if the honour shop is no longer the top window. _complete stops both paths once the wait
 * has started or the step is over, and ResetStatus clears it so the step can run again.
 */
using System.Collections.Generic;
public class WaitTimeHonourShopStep : NPCGuideStep
{

    private bool _complete;

    public WaitTimeHonourShopStep()
    {
        QuavoLin.NotificationCenter.NotificationCenter.Default.Register("HonourShopReloadGuideCheckNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
        {
            this.FinishComplete();
        });

        QuavoLin.NotificationCenter.NotificationCenter.Default.Register("PopupWindowOnShowNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
        {
            this.CheckCanOperation();
        });

        QuavoLin.NotificationCenter.NotificationCenter.Default.Register("PopupWindowOnHideNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
        {
            this.CheckCanOperation();
        });
    }

    ~WaitTimeHonourShopStep()
    {
        // Removes the pending TimeOut callback if the object is finalized before the timer fires.
        FairyGUI.Timers.inst.Remove(TimeOut);
    }


    private void CheckCanOperation()
    {
        if (this._complete)
        {
            return;
        }
        bool yes = this.IsGuidingStep();
        if (yes)
        {
            var window = FairyGUI.GRoot.inst.GetTopWindow() as HonourShopWindow;
            if (window == null)
            {
                this.StepEnd();
            }
        }
    }

    private void FinishComplete()
    {
        if (this._complete)
        {
            return;
        }
        this._complete = true;
        float time = DictionaryConvert.floatValue(this.Config, "time", 0);
        // A one-shot timer: with a time of 2, the step completes 2 seconds after the first reload,
        // and later reloads are ignored; a missing time gives a delay of 0.
        FairyGUI.Timers.inst.Add(time, 1, TimeOut);
    }

    private void TimeOut(object param = null)
    {
        this.StepComplete();
    }

    public override void StepComplete()
    {
        this._complete = true;
        base.StepComplete();
    }


    public override void StepEnd()
    {
        this._complete = true;
        base.StepEnd();
    }

    public override void ResetStatus()
    {
        base.ResetStatus();
        this._complete = false;
    }
}
