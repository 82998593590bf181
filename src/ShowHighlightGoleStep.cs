/*
 * Highlights the icon of the first reward in the top ShipDashGameOverWindow. The step completes on
 * a one-shot FairyGUI timer set from the config "time", not on a touch. StepPrepare starts the
 * timer, and StepProcess places the gestures or ends the guide if the window or icon is missing.
 */
using FairyGUI;
using System.Collections.Generic;


public class ShowHighlightGoleStep : NPCGuideStep {

    public ShowHighlightGoleStep() {
    }

    ~ShowHighlightGoleStep(){
        Timers.inst.Remove(TimeOut);
    }

    public override void StepPrepare(){
        base.StepPrepare();
        float time = DictionaryConvert.floatValue(Config,"time",0);
        // Removing first keeps a single pending timer if StepPrepare runs again.
        Timers.inst.Remove(TimeOut);
        Timers.inst.Add(time,1,TimeOut);
    }

    public override void StepProcess(){
        base.StepProcess();
        var window = this.GetTopWindow<ShipDashGameOverWindow>();
        if(window == null){
            StepEnd();
            return;
        }

        var node = window.GetRewardListFirst();
        GObject gObjec = node.m_icon;
        if(gObjec == null){
            StepEnd();
            return;
        }
        SetGestures(gObjec,gObjec);
    }


    private void TimeOut(object param=null){
        StepComplete();
    }


    public override void StepComplete(){
        base.StepComplete();
    }

    public override void StepEnd(){
        base.StepEnd();
    }
}
