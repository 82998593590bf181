/// <summary>
/// 选择区域地图上的功能按钮
/// </summary>
public class AreaMapSelectFunctionButtonStep : NPCGuideStep {
	public AreaMapSelectFunctionButtonStep() {}

	public override void StepProcess() {
		base.StepProcess();
        // Ends the step unless the area map window is on top and config names a button.
        AreaMapWindow window = GetTopWindow<AreaMapWindow>();
		if (window == null) {
			StepEnd();
			return;
		}
        string button = DictionaryConvert.stringValue(Config, "button");
        if (button == null) {
            StepEnd();
            return;
        }
        Desc_AreaMap.AreaMapNode node = window.GetAreaMapNode();
        FairyGUI.GObject buttonNode = null;
        // Only "friendBoss" maps to a node. Any other name leaves buttonNode null, and null is then
        // passed to SetGestures.
        if (button.Equals("friendBoss")) {
            buttonNode = node.m_friendBoss;
        }
		SetGestures(buttonNode, buttonNode);
	}
}
