/*
 * Test window with two virtual lists. Tapping a monster template asks the monster data handler to
 * add that monster; tapping an owned monster instance opens the add-experience window. Both
 * renderers fetch their list again on every call instead of caching it. Only the instance list is
 * recounted on ReloadMonsterDataNotification; the template count is set once in OnInit.
 */
using UnityEngine;
using System;
using FairyGUI;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

public class TestMonsterPopupWindow : PopupWindow
{
    private Desc_TestUI.UI_TestMonsterPopupNode _mainNode;
    private GList _monsterListNode;
    private GList _listNode;

    public TestMonsterPopupWindow()
    {
        this.PackageName = "Desc_TestUI";
        this.ResourceName= "TestMonsterPopupNode";
    }

    protected override void OnInit() {
        base.OnInit();
        _mainNode = this.contentPane as Desc_TestUI.UI_TestMonsterPopupNode;

        _monsterListNode = _mainNode.m_monsterListNode;
        _monsterListNode.itemRenderer = RenderMonsterListItem;
        _monsterListNode.SetVirtual();
        _monsterListNode.onClickItem.Add(ClickItem);

        _listNode = _mainNode.m_listNode;
        _listNode.itemRenderer = RenderListItem;
        _listNode.SetVirtual();
        _listNode.onClickItem.Add(ClickInfoItem);

        ReloadMonsterData();
        ReloadData();

        NotificationCenter.Default.Register("ReloadMonsterDataNotification", this, msg => { ReloadData(); });
    }

    private void ReloadMonsterData() {

        List<MonsterData> monsterList = DataHandler<MonsterDataHandler, Dictionary<string, System.Object>>.Instance.GetMonsterList();
        _monsterListNode.numItems = monsterList.Count;

    }

    private void ReloadData()
    {
        List<MonsterInstanceData> instanceList = DataHandler<MonsterDataHandler, Dictionary<string, System.Object>>.Instance.GetMonsterInstanceList();
        _listNode.numItems = instanceList.Count;
    }

    private void RenderMonsterListItem(int index, GObject item)
    {
        List<MonsterData> monsterList = DataHandler<MonsterDataHandler, Dictionary<string, System.Object>>.Instance.GetMonsterList();

        Desc_Icon.UnitIconNode node = item as Desc_Icon.UnitIconNode;
        MonsterData data = monsterList[index];
        node.data = data;
        // Entries with monsterId 0 get no icon, grade or level text set here.
        if (data.monsterId != 0)
        {
            // The icon file name is built from skinId (skinId 12 gives MonsterBoxIcon12.png) and
            // resolved through FileUtils.
            node.m_iconNode.m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath(
                $"MonsterBoxIcon{data.skinId}.png");
            var gradeNode = node.m_iconNode.m_gradeIconList as Desc_Icon.GradeNode;
            gradeNode.Count = data.defaultGrade;

            string lvTitle = Common.LocalizedStringForKey("Lv.{0}");
            // Template entries always show level 1.
            node.m_iconNode.m_levelText.text = string.Format(lvTitle, 1);
        }
    }


    private void RenderListItem(int index, GObject item)
    {
        List<MonsterInstanceData> instanceList = DataHandler<MonsterDataHandler, Dictionary<string, System.Object>>.Instance.GetMonsterInstanceList();

        Desc_Icon.UnitIconNode node = item as Desc_Icon.UnitIconNode;
        MonsterInstanceData data = instanceList[index];
        node.data = data;
        node.MonsterData = data;
    }

    void ClickItem(EventContext context)
    {
        var ubtn = context.data as GButton;
        var data = (ubtn.data as MonsterData);

        // Adds a monster by the tapped template's id. The instance list refreshes only if
        // ReloadMonsterDataNotification is posted.
        DataHandler<MonsterDataHandler, Dictionary<string, System.Object>>.Instance.AddMonster(data.monsterId);
    }

    void ClickInfoItem(EventContext context)
    {
        var ubtn = context.data as GButton;
        var data = (ubtn.data as MonsterInstanceData);

        // Opens the same add-experience window the hero list uses, with a monster as the target,
        // before showing it.
        var window = new TestHeroMonsterAddExpWindow();
        window.ReloadMonsterData(data);

        DataHandler<PopupDataHandler, Dictionary<string, System.Object>>.Instance.ShowWindow(window);

    }

}
