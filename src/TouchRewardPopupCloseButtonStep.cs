/// <summary>
/// Points the gesture at the OK button inside the top reward window's node, or ends the step when
/// that window is missing.
/// </summary>
public class TouchRewardPopupCloseButtonStep : NPCGuideStep
{
    public TouchRewardPopupCloseButtonStep()
    {

    }

    public override void StepProcess()
    {
        base.StepProcess();
        RewardWindow w = this.GetTopWindow<RewardWindow>();
        if(w == null)
        {
            this.StepEnd();
            return;
        }
        FairyGUI.GObject target = w.MainNode.m_node.m_okButton;
        this.SetGestures(target,target);
    }
}
