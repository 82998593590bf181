/// <summary>
/// Base guide trigger whose subclasses register notifications that call CheckCanOperation. That
/// method does nothing while guides are disabled or already running, or when the guide data or its
/// user data is missing or complete. Otherwise it runs the overridable CheckTrigger to set
/// Triggered and asks GuideDataHandler to check the guide. Init must supply GuideData before any
/// check can pass, and ClearGuideData detaches it so later notifications return early.
/// </summary>
public class GuideTrigger
{
    public GuideData GuideData;

    public bool Triggered = false;

    public GuideTrigger() {
        
    }

    public void Init(GuideData guideData){
        this.GuideData = guideData;

        ResetTrigger();
    }

    public virtual void ResetTrigger(){
        this.Triggered = false;
    }

    public virtual bool GuideTriggered(){
        // Unlike CheckCanOperation, this evaluates without any of its guards and reports nothing
        // to GuideDataHandler.
        this.CheckTrigger();

        return this.Triggered;
    }

    public virtual void CheckCanOperation(){
        GlobalController.Instance.GuideLog(this.GuideData, "触发 CheckCanOperation " + this);

        if (GlobalController.Instance.DontTriggerGuide) {
            return;
        }

        if (GuideDataHandler.Instance.IsGuiding) {
            return;
        }
        if (this.GuideData == null) {
            return;
        }
        if (this.GuideData.UserData == null) {
            return;
        }
        if (this.GuideData.UserData.Complete) {
            return;
        }

        this.CheckTrigger();

        GlobalController.Instance.GuideLog(this.GuideData, "成功触发 CheckCanOperation " + this + " Triggered " + Triggered);
        // This runs even when Triggered ended up false.
        GuideDataHandler.Instance.CheckGuideTrigger(this.GuideData);
    }

    protected virtual void CheckTrigger(){
        // The default fires unconditionally; subclasses replace it with their own conditions.
        this.Triggered = true;
    }

    //-1 左边小 1 右边小
    int CheckAreaId() {
        // A missing areaId reads as 0.
        int areaId = DictionaryConvert.intValue(this.GuideData.TriggerConfig, "areaId", 0);
        AreaData areaData = AreaDataHandler.Instance.GetCurrentAreaData();
        return areaData.AreaId.CompareTo(areaId);
    }

    protected virtual bool CheckAreaIdGT() {
        return this.CheckAreaId() == ComparisonResult.Descending;
    }

    protected virtual bool CheckAreaIdLT() {
        return this.CheckAreaId() == ComparisonResult.Ascending;
    }

    protected virtual bool CheckAreaIdEQ() {
        return this.CheckAreaId() == ComparisonResult.Same;
    }

    public void ClearGuideData() {
        GlobalController.Instance.GuideLog(this.GuideData, "清除 Trigger " + this);

        this.GuideData = null;
    }
}
