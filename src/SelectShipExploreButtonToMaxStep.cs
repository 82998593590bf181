/*
 * Points gestures at a button on the top AreaMapWindow's map node, chosen by "key" in the guide's
 * extra data. While the step runs, the areas list cannot be scrolled by touch. Completing or
 * ending restores the list's touch effect.
 */
using FairyGUI;

public class SelectShipExploreButtonToMaxStep : NPCGuideStep {

    /// <summary>
    /// Set only once StepProcess reaches the list, so restoring does nothing for a step that ended
    /// earlier.
    /// </summary>
    private AreaMapWindow MainView;
    public SelectShipExploreButtonToMaxStep() {
    }

    public override void StepProcess(){
        base.StepProcess();
        var window = this.GetTopWindow<AreaMapWindow>();
        if(window==null){
            StepEnd();
            return;
        }
        // A missing key ends the guide; "flightShoot" selects the friend boss button, and any
        // other value selects the explore button.
        string key = DictionaryConvert.stringValue(GuideData.ExtraData,"key",null);
        if(key == null){
            StepEnd();
            return;
        }
        var mainNode = window.GetAreaMapNode();
        GObject button = mainNode.m_exploreButton;
        if(key == "flightShoot"){
            button = mainNode.m_friendBoss;
        }
        SetGestures(button,mainNode);

        //避免手拨动列表，所以说需要把touchEffect关闭
        MainView = window;
        GList list = window.AreasList;
        if(CheckListHadScrollPane(list)){
            list.scrollPane.touchEffect = false;
        }
    }

    /// <summary>
    /// Called from both StepComplete and StepEnd, so the list scrolls again whichever way the step
    /// finishes.
    /// </summary>
    void RestListTouchEffect(){
        if(MainView!=null){
            GList list = MainView.AreasList;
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
