/*
 * Highlights the reward area of the friend boss window and completes itself after a configured
 * delay. StepPrepare reads "time" from the step config, using 0 when it is absent. It then
 * schedules a single TimeOut call through FairyGUI Timers, removing any earlier registration first
 * so that repeated prepares don't stack callbacks. StepProcess turns off touch scrolling of the
 * reward list, and StepComplete and StepEnd turn it back on.
 */
using System.Collections.Generic;


/// <summary>
/// 群魔乱舞选择奖励
/// </summary>
public class FriendBossSelectRewardStep : NPCGuideStep {
    private FriendBossWindow MainView;
    public FriendBossSelectRewardStep() {
    }

    ~FriendBossSelectRewardStep() {
        FairyGUI.Timers.inst.Remove(TimeOut);
    }

    public override void StepPrepare() {
        base.StepPrepare();
        float time = DictionaryConvert.floatValue(Config, "time", 0);
        FairyGUI.Timers.inst.Remove(TimeOut);
        FairyGUI.Timers.inst.Add(time, 1, TimeOut);
    }

    /// <summary>
    /// The optional parameter matches FairyGUI's timer callback signature; its value is ignored.
    /// </summary>
    private void TimeOut(object param = null) {
        StepComplete();
    }

    public override void StepProcess() {
        base.StepProcess();
        FriendBossWindow window = GetTopWindow<FriendBossWindow>();
        if (window == null) {
            StepEnd();
            return;
        }
        FairyGUI.GObject normalNode = window.MainNode.m_rewardNode;
        SetGestures(normalNode, normalNode);

        FairyGUI.GList list = window.MainNode.m_rewardNode.m_rewards;
        
        MainView = window;
        if (CheckListHadScrollPane(list)) {
            list.scrollPane.touchEffect = false;
        }
    }

    private void RestListTouchEffect() {
        if (MainView != null) {
            FairyGUI.GList list = MainView.MainNode.m_rewardNode.m_rewards;
            if (CheckListHadScrollPane(list)) {
                list.scrollPane.touchEffect = true;
            }
        }
    }

    public override void StepComplete() {
        RestListTouchEffect();
        base.StepComplete();
    }

    public override void StepEnd() {
        RestListTouchEffect();
        base.StepEnd();
    }
}
