/*
 * Points gestures at the multifunction button of a monster item in the top
 * HeroMonsterComponentWindow and stops its hero list from scrolling by touch. The item comes from
 * "instanceId" in the guide's extra data. StepPrepare checks it early, and StepProcess, run on a
 * later UpdateStatus call, looks it up again before use. Completing or ending restores the list's
 * touch effect.
 */
using FairyGUI;
public class TouchMonsterSelectButtonStep : NPCGuideStep {
    /// <summary>
    /// Set only after touch is disabled, so restoring does nothing if the step ended before that.
    /// </summary>
    private HeroMonsterComponentWindow MainView;
    public TouchMonsterSelectButtonStep() {
    }

    public override void StepPrepare(){
        base.StepPrepare();
        var window = this.GetTopWindow<HeroMonsterComponentWindow>();
        if(window == null){
            StepEnd();
            return;
        }

        int instanceId = DictionaryConvert.intValue(GuideData.ExtraData,"instanceId",0);

        var node = window.GetMonsterItem(instanceId);
        // 0 is the default for a missing key and ends the guide like a missing item.
        if(instanceId==0 || node == null){
            StepEnd();
            return;
        }

    }

     public override void StepProcess(){
        base.StepProcess();
        var window = this.GetTopWindow<HeroMonsterComponentWindow>();
        if(window == null){
            StepEnd();
            return;
        }

        int instanceId = DictionaryConvert.intValue(GuideData.ExtraData,"instanceId",0);

        var node = window.GetMonsterItem(instanceId);
        if(instanceId==0 || node == null){
            StepEnd();
            return;
        }

        

        GObject button = node.m_normalNode.m_multifunctionButton;
        SetGestures(button,button);


        MainView = window;
        GList list = window.MainNode.m_heroMainNode.m_listNode;
        if(CheckListHadScrollPane(list)){
            list.scrollPane.touchEffect = false;
        }
    }

    /// <summary>
    /// Shared by StepComplete and StepEnd, so the list scrolls again however the step finishes.
    /// </summary>
    void RestListTouchEffect(){
        if(MainView!=null){
            GList list = MainView.MainNode.m_heroMainNode.m_listNode;;
            if(CheckListHadScrollPane(list)){
                list.scrollPane.touchEffect = true;
            }
        }
    }

    public override void StepComplete(){
        RestListTouchEffect();
        base.StepComplete();
    }

    public override void StepEnd(){
        RestListTouchEffect();
        base.StepEnd();
    }

}
