/*
 * Points the gesture at the touch guide node of the top open box window, or ends the step if that
 * window is not on top. When the box-opening guide notification arrives while this step is being
 * guided, the gesture is hidden.
 */
using Desc_Base;
public class TouchMonsterBoxOpenStep : NPCGuideStep
{
    public TouchMonsterBoxOpenStep()
    {
        QuavoLin.NotificationCenter.NotificationCenter.Default.Register("GuideEndOpenBoxGuideNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
        {
            this.HideGesture();
        });
    }


    private void HideGesture()
    {
        bool yes = this.IsGuidingStep();
        if(!yes)
        {
            return;
        }
        GlobalController.Instance.HideGesture();
    }

    public override void StepProcess()
    {
        base.StepProcess();
        OpenBoxWindow w = this.GetTopWindow<OpenBoxWindow>();
        if(w == null)
        {
            this.StepEnd();
            return;
        }
        FairyGUI.GObject target = w.MainNode.m_touchGuideNode;
        this.SetGestures(target, target);
    }


}
