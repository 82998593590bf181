/*
 * Holds back touch until the NPC text ends, then points gestures at the rank button of the top
 * FlightShootEndWindow. The guide ends if that window is absent at either point.
 */
using FairyGUI;
public class TouchGameEndRankButtonNPCDialogueStep : NPCGuideStep {

    private bool _canTouchEvent=false;

    public TouchGameEndRankButtonNPCDialogueStep() {
    }

    public override void StepPrepare(){
        _canTouchEvent = false;
        base.StepPrepare();
        var window = this.GetTopWindow<FlightShootEndWindow>();
        if(window == null){
            StepEnd();
            return;
        }
    }

    public override bool CanTouchEvent(){
        return _canTouchEvent;
    }

    public override void ShowTextEndEvent(){
        base.ShowTextEndEvent();
        var window = this.GetTopWindow<FlightShootEndWindow>();
        if(window == null){
            StepEnd();
            return;
        }

        GObject rankButton = window.MainNode.m_rankBtn;
        SetGestures(rankButton,rankButton);

        // From the guide's current step config: "touchTargetComplete" true keeps CanTouchEvent
        // false.
        _canTouchEvent = !DictionaryConvert.boolValue(GuideData.GuideCurrentStep.Config,"touchTargetComplete",false);
    }

}
