/// <summary>
/// 群魔乱舞点击开启按钮
/// </summary>
public class TouchOpenFriendBossButtonStep : NPCGuideStep {
    public TouchOpenFriendBossButtonStep() {
    }

    /// <summary>
    /// Points the guide gestures at the open button of the top FriendBossWindow; without that
    /// window the step ends immediately.
    /// </summary>
    public override void StepProcess() {
        base.StepProcess();
        FriendBossWindow window = GetTopWindow<FriendBossWindow>();
        if (window == null) {
            StepEnd();
            return;
        }
        FairyGUI.GObject normalNode = window.MainNode.m_openBtn;
        SetGestures(normalNode, normalNode);

    }
}
