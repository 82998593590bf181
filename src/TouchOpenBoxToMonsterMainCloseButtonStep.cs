/// <summary>
/// Points the gesture at the OK button of the top open-box-to-monster window, or ends the step if
/// that window is not on top.
/// </summary>
public class TouchOpenBoxToMonsterMainCloseButtonStep : NPCGuideStep
{
    public TouchOpenBoxToMonsterMainCloseButtonStep()
    {

    }

    public override void StepProcess()
    {
        base.StepProcess();
        OpenBoxToMonsterWindow w = this.GetTopWindow<OpenBoxToMonsterWindow>();
        if(w == null)
        {
            this.StepEnd();
            return;
        }
        FairyGUI.GObject target = w.MainNode.m_okButton;
        this.SetGestures(target, target);
    }
}
