/*
 * Guides to the help button of the top GameOverToFriendBossWindow once the NPC text ends. In
 * StepPrepare the guide ends if that window is absent or in "assistFriendBoss" mode.
 */
using FairyGUI;
public class TouchFriendBossHelpButtonStep : NPCGuideStep {

    private bool _canTouchEvent=false;


    public TouchFriendBossHelpButtonStep() {
    }

    public override void StepPrepare(){
        _canTouchEvent = false;
        base.StepPrepare();
        var window = this.GetTopWindow<GameOverToFriendBossWindow>();
        if(window == null){
            StepEnd();
            return;
        }
        if(window._modeType.Equals("assistFriendBoss")){
            StepEnd();
            return;
        }
    }

    public override bool CanTouchEvent(){
        return _canTouchEvent;
    }

    public override void ShowTextEndEvent(){
        base.ShowTextEndEvent();
        var window = this.GetTopWindow<GameOverToFriendBossWindow>();
        if(window == null){
            StepEnd();
            return;
        }

        // Sets the touch status to Block before the gestures appear; CanTouchEvent then reports
        // true with no config check.
        GlobalController.Instance.SetTouchStatus(GuideNodeLayerTouchStatus.Block);

        GObject button = window.MainNode.m_helpButton;
        SetGestures(button,button);

        _canTouchEvent = true;
    }

}
