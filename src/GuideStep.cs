/*
 * Base step of a guide, run as a small state machine by repeated UpdateStatus calls. Init stores
 * the config and reloads its fields. Start registers an optional completion notification and sets
 * Start, after which each UpdateStatus call advances one stage: StepPrepare, then StepProcess,
 * then ProcessUpdateStatus on every call until something sets Complete, and finally StepIn moves
 * the guide to its next step. StepComplete reports the step to the guide data handler and resets
 * the guide layer, while StepEnd stops the step and ends the whole guide.
 */
using DG.Tweening;
using FairyGUI;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

public class GuideStep{
    /// <summary>
    /// Sentinel value for the goto and current resource names, tested by IsGotoAnything and
    /// IsCurrentAnything.
    /// </summary>
    public const string GuideStepResourceNameAnything = "anything";

    /// <summary>
    /// Owning guide; ClearGuideData sets it to null, after which IsGuidingStep returns false.
    /// </summary>
    public GuideData GuideData;

    public int StepId{get;private set;}

    /// <summary>
    /// Raw step config; ReloadConfig and subclasses read keys from it, so Init must run before
    /// Start or any stage.
    /// </summary>
    public Dictionary<string,object> Config;

    public GuideStepStatus Status;    

    /// <summary>
    /// From "needGuideEnd"; when true, completing the step also ends the guide.
    /// </summary>
    public bool NeedGuideEnd;

    public bool NotCheckPopup{get;private set;}

    public string GotoResourceName{get;private set;}

    public string CurrentResourceName{get;private set;}

    public bool IsGotoAnything{
        get{
            return GotoResourceName == GuideStepResourceNameAnything;
        }
    }

    public bool IsCurrentAnything{
        get{
            return CurrentResourceName == GuideStepResourceNameAnything;        
        }
    }

    /// <summary>
    /// True when the config has a "stepCompleteNotification" entry, the same test Start uses to
    /// register a listener.
    /// </summary>
    public bool HadStepCompleteNotification{
        get{
            string notifactionName = DictionaryConvert.stringValue(Config,"stepCompleteNotification",null);
            return  notifactionName != null; 
        }
    }

    public GuideStep() {
    }

    public void Init(Dictionary<string,object> stepConfig,GuideData guideData){
        Config = stepConfig;
        GuideData = guideData;
        ReloadConfig();
    }

    public void Start(){
         GlobalController.Instance.GuideLog(GuideData,"启动步骤");
        string notifactionName = DictionaryConvert.stringValue(Config,"stepCompleteNotification",null);
        if(notifactionName!=null){
            // Registered with this as owner, so Stop's RemoveRegister drops it along with any
            // listeners a subclass constructor added.
            NotificationCenter.Default.Register(notifactionName,this,(msg)=>{
                HandlerStepComplete();
            });
        }
        Status = GuideStepStatus.Start;
    }

    public void Stop(){
        GlobalController.Instance.GuideLog(GuideData,"step Stop "+ this);
        NotificationCenter.Default.RemoveRegister(this);
        // None makes UpdateStatus do nothing, so a stopped step never advances.
        Status = GuideStepStatus.None;  
      
    }

    public void ReloadConfig(){
        StepId = DictionaryConvert.intValue(Config,"id",0);
        NeedGuideEnd = DictionaryConvert.boolValue(Config,"needGuideEnd",false);
        NotCheckPopup = DictionaryConvert.boolValue(Config,"notCheckPopup",false);
        GotoResourceName = DictionaryConvert.stringValue(Config,"gotoResourceName",null);
        CurrentResourceName = DictionaryConvert.stringValue(Config,"currentResourceName",null);

        // Reloading leaves the step idle until Start runs again.
        Status = GuideStepStatus.None;
    }

    public virtual void ResetStatus(){
        Status = GuideStepStatus.None;
    }

    public virtual void HandlerStepComplete(){
        // Completion notifications can fire while another guide or step is current; only the
        // matching step completes.
        bool isGuidingStep = IsGuidingStep();
        if(isGuidingStep)
            StepComplete();
    }

    public virtual void StepPrepare(){
        Status = GuideStepStatus.Prepare;
    }

    public virtual void StepProcess(){
        Status = GuideStepStatus.Process;
    }

    public virtual void StepComplete(){
        // Makes repeat calls, for example from a timer and a notification, report completion only
        // once.
        if(Status == GuideStepStatus.Complete){
            return;
        }
        Status = GuideStepStatus.Complete;      
        DataHandler<GuideDataHandler,System.Collections.Generic.Dictionary<string, object>>.Instance.StepCompleteGuideData(GuideData,StepId);
        GlobalController.Instance.GuideLayer.ResetGuideLayer();
        if(NeedGuideEnd){
            StepEnd();
        }
    }

    public virtual void StepEnd(){
        // Removes this step's listeners and idles it, then ends the owning guide.
        Stop();
        GuideData.EndGuide();
    }

    public virtual void StepIn(){
        GuideData.NextStep();
    }

    public virtual void UpdateStatus(){
        // Each call advances one stage. From Start, the first call runs StepPrepare (Status
        // Prepare) and the second runs StepProcess (Process). A stage that completes or ends the
        // step changes Status, so the next call runs StepIn or nothing.
        if(Status == GuideStepStatus.Start){
            StepPrepare();
        }else if(Status == GuideStepStatus.Prepare){
            StepProcess();
        }else if(Status == GuideStepStatus.Process){
            ProcessUpdateStatus();
        }else if(Status == GuideStepStatus.Complete){
            StepIn();
        }

    }

    protected virtual void ProcessUpdateStatus(){
    }


    /// <summary>
    /// True only when the handler is guiding and its current guide's current step matches this
    /// step's id and guide id; any null along the way gives false.
    /// </summary>
    public virtual bool IsGuidingStep(){
        GuideDataHandler guideDataHandler = DataHandler<GuideDataHandler,System.Collections.Generic.Dictionary<string, object>>.Instance;
        if(!guideDataHandler.IsGuiding){
            return false;
        }
        GuideData guideData = guideDataHandler.CurrentGuideData;
        if(guideData == null){
            return false;
        }

        if(guideData.GuideCurrentStep == null){
            return false;
        }

        if(GuideData == null){
            return false;
        }

        return (guideData.GuideCurrentStep.StepId == StepId && guideData.GuideId == GuideData.GuideId);
    }

    /// <summary>
    /// Guards the scrollPane.touchEffect toggles in subclasses; lists without a scroll pane are
    /// skipped.
    /// </summary>
    protected bool CheckListHadScrollPane(GList list){
        return list!=null && list.scrollPane!=null;
    }
    public void ClearGuideData(){
       GlobalController.Instance.GuideLog(GuideData,"清除 stepname " + this);
       GuideData = null;
    }

   
}
