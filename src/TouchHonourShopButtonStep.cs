/*
 * Points the gesture at the honour shop button in the top bar. The step ends if no bar is found,
 * the button is missing or the button is hidden.
 */
using Desc_Base;
public class TouchHonourShopButtonStep : NPCGuideStep
{
    public TouchHonourShopButtonStep()
    {

    }
    public override void StepProcess()
    {
        base.StepProcess();
        Desc_Base.MainTopUI mainTopUI = null;
        // The bar comes from the top popup window when there is one, and otherwise from the main
        // view's top UI.
        var popupWindow = this.GetTopWindow<PopupWindow>();
        if (popupWindow != null)
        {
            mainTopUI = popupWindow.TopView;
        }
        else
        {
            var mainView = this.GetEduMain();
            if (mainView != null)
            {
                mainTopUI = mainView.m_topUI as MainTopUI;
            }
        }

        if (mainTopUI == null)
        {
            this.StepEnd();
            return;
        }
        FairyGUI.GObject honorShopButton = mainTopUI.m_honourShopButton;
        if (honorShopButton == null)
        {
            this.StepEnd();
            return;
        }
        if (honorShopButton.visible == false)
        {
            this.StepEnd();
            return;
        }
        this.SetGestures(honorShopButton, honorShopButton);
    }
}
