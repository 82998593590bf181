/*
 * Points the gesture at the upgrade button of the top monster upgrade window. The step completes
 * when the upgrade guide notification arrives, provided this step is being guided and that window
 * is on top.
 */
using QuavoLin.NotificationCenter;
public class TouchMonsterExpUpgradeButtonStep : NPCGuideStep
{
    /// <summary>
    /// Set after completing or ending, so later notifications cannot complete the step a second
    /// time.
    /// </summary>
    private bool _complete;
    public TouchMonsterExpUpgradeButtonStep()
    {
        this._complete = false;
        QuavoLin.NotificationCenter.NotificationCenter.Default.Register("GuideEndUpgradeMonsterGuideNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
        {
            this.CanComplete();
        });
    }

    private void CanComplete()
    {
        if (this._complete)
        {
            return;
        }
        bool yes = this.IsGuidingStep();
        if (yes)
        {
            // Checks FairyGUI's own top window rather than the popup handler that StepProcess
            // uses.
            var window = FairyGUI.GRoot.inst.GetTopWindow() as MonsterUpgradeWindow;
            if (window != null)
            {
                if (this._complete == false)
                {
                    this.StepComplete();
                }
            }
        }
    }

    public override void StepProcess()
    {
        base.StepProcess();
        MonsterUpgradeWindow win = this.GetTopWindow<MonsterUpgradeWindow>();
        if (win == null)
        {
            this.StepEnd();
            return;
        }
        FairyGUI.GObject iconNode = win.MonsterFeatureNode.MonsterExpListNode.m_upgradeButton;
        this.SetGestures(iconNode, iconNode);
    }
    public override void StepComplete()
    {
        base.StepComplete();
        this._complete = true;
    }

    public override void StepEnd()
    {
        base.StepEnd();
        this._complete = true;
    }
}
