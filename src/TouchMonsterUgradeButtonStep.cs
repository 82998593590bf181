/*
 * Points the guide at the upgrade button of one hero monster item, chosen by "instanceId" from the
 * guide's ExtraData. CheckStepEnd ends the step and returns true when the
 * HeroMonsterComponentWindow is missing, the id is 0 or absent, or the window has no item for that
 * id. StepPrepare calls it only for that side effect. StepProcess calls it and, when it returns
 * false, repeats the same lookups, relying on them matching the checked ones. Scrolling of the
 * hero list stays off until StepComplete or StepEnd restores it.
 */
using Desc_EduHeroMonster;
using FairyGUI;

/// <summary>
/// 触摸到战士升级按钮
/// </summary>
public class TouchMonsterUgradeButtonStep : NPCGuideStep {
	private HeroMonsterComponentWindow MainView;
	public TouchMonsterUgradeButtonStep() {}

	public override void StepPrepare() {
		base.StepPrepare();
		CheckStepEnd();
	}

    private bool CheckStepEnd() {
        HeroMonsterComponentWindow window = GetTopWindow<HeroMonsterComponentWindow>();
        if (window == null) {
            StepEnd();
            return true;
        }
        int instanceId = DictionaryConvert.intValue(GuideData.ExtraData, "instanceId", 0);
        if (instanceId == 0) {
            StepEnd();
            return true;
        }

        HeroMonsterItemNode item = window.GetMonsterItem(instanceId);
        if (item == null) {
            StepEnd();
            return true;
        }
        return false;
    }

	public override void StepProcess() {
		base.StepProcess();
        bool end = CheckStepEnd();
        if (end == false) {
            HeroMonsterComponentWindow window = GetTopWindow<HeroMonsterComponentWindow>();
            int instanceId = DictionaryConvert.intValue(GuideData.ExtraData, "instanceId", 0);
            HeroMonsterItemNode item = window.GetMonsterItem(instanceId);
            GObject upgradeButton = item.m_normalNode.m_upgradeButton;
            SetGestures(upgradeButton, upgradeButton);

            GList list = window.MainNode.m_heroMainNode.m_listNode;
            // Saved so that RestListTouchEffect can reach the same list later; it stays null when
            // the step ended early.
            MainView = window;
            if (CheckListHadScrollPane(list)) {
                list.scrollPane.touchEffect = false;
            }
        }
	}

    private void RestListTouchEffect() {
        if (MainView != null) {
            GList list = MainView.MainNode.m_heroMainNode.m_listNode;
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
