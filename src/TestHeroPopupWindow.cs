/*
 * Lists the unlocked heroes in a virtual list and opens the add-experience test window for the
 * tapped hero. The list is loaded from the hero data handler at init and again on each
 * ReloadHeroNotification.
 */
using UnityEngine;
using System;
using FairyGUI;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

public class TestHeroPopupWindow : PopupWindow
{
    private Desc_TestUI.UI_TestHeroPopupNode _mainNode;
    private GList _heroListNode;

    private List<EduHeroData> _list;

    public TestHeroPopupWindow()
    {
        this.PackageName = "Desc_TestUI";
        this.ResourceName = "TestHeroPopupNode";

        _list = new List<EduHeroData>();
    }

    protected override void OnInit()
    {
        base.OnInit();

        _mainNode = this.contentPane as Desc_TestUI.UI_TestHeroPopupNode;

        _heroListNode = _mainNode.m_heroListNode;
        _heroListNode.itemRenderer = RenderMonsterListItem;
        _heroListNode.SetVirtual();
        _heroListNode.onClickItem.Add(ClickInfoItem);

        ReloadData();

        NotificationCenter.Default.Register("ReloadHeroNotification", this, msg => { ReloadData(); });

    }

    private void ReloadData()
    {

        _list = DataHandler<HeroDataHandler, Dictionary<string, System.Object>>.Instance.GetUnlockList();
        // numItems is set after _list is replaced, so the renderer indexes into the new list.
        _heroListNode.numItems = _list.Count;
    }
    private void RenderMonsterListItem(int index, GObject item)
    {
        Desc_Icon.UnitIconNode node = item as Desc_Icon.UnitIconNode;
        EduHeroData data = _list[index];
        node.HeroData = data;
        // Storing the hero on the item lets ClickInfoItem read it back from the tapped button.
        node.data = data;

    }
    void ClickInfoItem(EventContext context)
    {
        var ubtn = context.data as GButton;
        var data = (ubtn.data as EduHeroData);

        var window = new TestHeroMonsterAddExpWindow();
        window.ReloadHeroData(data);

        DataHandler<PopupDataHandler, Dictionary<string, System.Object>>.Instance.ShowWindow(window);

    }

}
