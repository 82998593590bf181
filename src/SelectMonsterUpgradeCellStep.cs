/// <summary>
/// Points the gesture at the monster icon whose id is stored as eat_instanceId, inside the top
/// monster upgrade window, and disables the item list's drag scrolling until the step completes or
/// ends. A missing window or icon ends the step at once.
/// </summary>
public class SelectMonsterUpgradeCellStep : NPCGuideStep
{
    private MonsterUpgradeWindow MainView;
    public SelectMonsterUpgradeCellStep()
    {
    }

    public override void StepProcess()
    {
        base.StepProcess();
        int instanceId = DictionaryConvert.intValue(this.GuideData.ExtraData, "eat_instanceId");
        MonsterUpgradeWindow win = this.GetTopWindow<MonsterUpgradeWindow>();
        if (win == null)
        {
            this.StepEnd();
            return;
        }
        Desc_EduHeroMonster.UI_MonsterItemNode monsterNode = win.MonsterFeatureNode.MonsterExpListNode.GetMonsterItem(instanceId);
        if (monsterNode == null)
        {
            this.StepEnd();
            return;
        }
        FairyGUI.GObject icon = monsterNode.m_icon;
        this.SetGestures(icon, icon);
        // Kept so RestListTouchEffect re-enables scrolling on the same list; it stays null if the
        // step ended early.
        this.MainView = win;

        FairyGUI.GList list = win.MonsterFeatureNode.MonsterExpListNode.m_itemListNode;
        if (this.CheckListHadScrollPane(list))
        {
            list.scrollPane.touchEffect = false;
        }
    }

    private void RestListTouchEffect()
    {
        if (this.MainView != null)
        {
            FairyGUI.GList list = this.MainView.MonsterFeatureNode.MonsterExpListNode.m_itemListNode;
            if (this.CheckListHadScrollPane(list))
            {
                list.scrollPane.touchEffect = true;
            }
        }
    }
    public override void StepComplete()
    {
        this.RestListTouchEffect();
        base.StepComplete();
    }
    public override void StepEnd()
    {
        this.RestListTouchEffect();
        base.StepEnd();
    }
}
