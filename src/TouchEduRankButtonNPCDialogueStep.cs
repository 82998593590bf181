/*
 * Holds back touch until the NPC dialogue text has finished, then points gestures at the edu main
 * view's rank button.
 */
using FairyGUI;
public class TouchEduRankButtonNPCDialogueStep : NPCGuideStep {

    /// <summary>
    /// Reported by CanTouchEvent; false from StepPrepare until ShowTextEndEvent.
    /// </summary>
    private bool _canTouchEvent=false;

    public TouchEduRankButtonNPCDialogueStep() {
    }

    public override void StepPrepare(){
        // Reset before the base call, so a re-prepared step starts with touch held back.
        _canTouchEvent = false;
        base.StepPrepare();
        var mainView = GetEduMain();
        if(mainView == null){
            StepEnd();
            return;
        }
    }


    public override bool CanTouchEvent(){
        return _canTouchEvent;
    }

    public override void ShowTextEndEvent(){
        base.ShowTextEndEvent();
        var mainView = GetEduMain();
        if(mainView == null){
            StepEnd();
            return;
        }
        GObject gObject = mainView.m_rankButton;
        SetGestures(gObject,gObject);

        // Read from the guide's current step config, not this step's; "touchTargetComplete" true
        // keeps touch off.
        _canTouchEvent = !DictionaryConvert.boolValue(GuideData.GuideCurrentStep.Config,"touchTargetComplete",false);
    }

}
