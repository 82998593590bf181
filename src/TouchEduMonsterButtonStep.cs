/*
 * Points gestures at the monster button of the edu main view's battle team node and ends the guide
 * without the view.
 */
using FairyGUI;
public class TouchEduMonsterButtonStep : NPCGuideStep {
    public TouchEduMonsterButtonStep() {
    }

    public override void StepProcess(){
        base.StepProcess();
        var mainView = GetEduMain();
        if(mainView == null){
            StepEnd();
            return;
        }

        GObject gObject = mainView.m_battleTeamNode.m_monsterButton;
        SetGestures(gObject,gObject);
    }

}
