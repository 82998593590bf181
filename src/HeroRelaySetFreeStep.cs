/// <summary>
/// On the process stage, fires the top HeroRelayWindow's free event and completes; without that
/// window the guide ends.
/// </summary>
public class HeroRelaySetFreeStep : NPCGuideStep {
    public HeroRelaySetFreeStep() {
    }

    public override void StepProcess(){
        base.StepProcess();
        var window = this.GetTopWindow<HeroRelayWindow>();
        if(window == null){
            StepEnd();
            return;
        }
        window.SetFreeEvent();
        StepComplete();
    }

}
