/*
 * Points the gesture at the close button of the top space ship window when processing starts, or
 * ends the step if that window is not on top.
 */
using Desc_SpaceShip;
public class TouchCloseButtounWithSpaceShipWindowStep : NPCGuideStep
{
    public TouchCloseButtounWithSpaceShipWindowStep()
    {

    }

    public override void StepProcess()
    {
        base.StepProcess();

        SpaceShipWindow win = this.GetTopWindow<SpaceShipWindow>();
        if (win == null)
        {
            this.StepEnd();
            return;
        }
        FairyGUI.GObject closeBtn = win.MainNode.m_closeButton;
        this.SetGestures(closeBtn, closeBtn);


    }
}
