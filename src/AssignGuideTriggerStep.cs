/*
 * Schedules a delayed guide-trigger assignment and completes right away. StepPrepare reads "time"
 * and "guideIds" from Config and starts a DOTween interval. When the interval ends, it hands the
 * ids to the guide data handler's AssignGuideTrigger.
 */
using DG.Tweening;
using System.Collections.Generic;
public class AssignGuideTriggerStep : NPCGuideStep {
    public AssignGuideTriggerStep() {
    }

    public override void StepPrepare(){
        base.StepPrepare();
        float _time =DictionaryConvert.floatValue(Config,"time",0F);
        List<object> guideIds = DictionaryConvert.listValue(Config,"guideIds",null);
        Sequence sq = DOTween.Sequence();
        sq.AppendInterval(_time);
        sq.OnComplete(()=>{
            DataHandler<GuideDataHandler,System.Collections.Generic.Dictionary<string, object>>.Instance.AssignGuideTrigger(guideIds);
        });
        // Runs before the interval elapses, so the step is already complete when the trigger call
        // fires.
        StepComplete();
    }
}
