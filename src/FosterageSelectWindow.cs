/*
 * A blurred popup for picking one monster to foster. OnInit lists every monster instance with a
 * status page: "fostered" for ones already fostered, "unselected" when the fostering count has
 * reached the limit, and "normal" otherwise. Clicks move at most one cell to "selected" and grey
 * the rest. Confirm warns when the chosen monster is in a battle team, then raises SelectEvent
 * with its data and closes. Selection state lives only in the cells' status pages and is found
 * again by scanning the list.
 */
using DG.Tweening;
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using QuavoLin;

public class FosterageSelectWindow : PopupWindow
{
    private FosterageUISource _uiSource;
    private Desc_Fosterage.UI_FosterageSelectPopupNode _mainNode;

    public FosterageSelectWindow() : base()
    {
        _uiSource = new FosterageUISource();
        AddUISource(_uiSource);
        HadTopUI = false;
        HadGaussianBlur = true;
        PackageName = "Desc_Fosterage";
        ResourceName = "FosterageSelectPopupNode";
    }

    /// <summary>
    /// SelectBtnEvent raises this directly when a cell is selected, so a handler must be subscribed
    /// before a selection is confirmed.
    /// </summary>
    public event FosterageSelectWindowEvent SelectEvent;

    public override void Dispose()
    {
        base.Dispose();
        _uiSource.RemovePackage();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = contentPane as Desc_Fosterage.UI_FosterageSelectPopupNode;

        _mainNode.m_confirmButton.onClick.Add(ConfirmBtnEvent);

        List<MonsterInstanceData> dataList = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.GetMonsterInstanceList();
        _mainNode.m_list.RemoveChildrenToPool();

        int fosteringCount = DataHandler<FosterageDataHandler, Dictionary<string, object>>.Instance.FosteringCache.Count;
        int limit = DataHandler<FosterageDataHandler, Dictionary<string, object>>.Instance.Limit;

        // The title shows free slots over the limit; with 2 fostering and a limit of 5 it reads
        // 3/5.
        _mainNode.m_titleLabel.text = string.Format(Common.LocalizedStringForKey("AVAILABLE ({0}/{1})"), limit - fosteringCount, limit);

        if (dataList.Count > 0)
        {
            _mainNode.m_status.selectedPage = "hasMonster";

            for (int i = 0; i < dataList.Count; i++)
            {
                Desc_Fosterage.FosterageMonsterNode cell = _mainNode.m_list.AddItemFromPool() as Desc_Fosterage.FosterageMonsterNode;
                cell.InstanceData = ListConvert.objectValue<MonsterInstanceData>(dataList, i);
                if (DataHandler<FosterageDataHandler, Dictionary<string, object>>.Instance.IsFosteredMonster(cell.InstanceData.instanceId))
                {
                    cell.m_status.selectedPage = "fostered";
                }
                else if (fosteringCount >= limit)
                {
                    cell.m_status.selectedPage = "unselected";
                }
                else
                {
                    cell.m_status.selectedPage = "normal";
                }
                cell.onClick.Add(MonsterBtnEvent);
            }
        }
        else
        {
            _mainNode.m_status.selectedPage = "none";
        }
    }

    /// <summary>
    /// Returns the first cell whose page is "selected", or null when there is none; MonsterBtnEvent
    /// keeps at most one such cell.
    /// </summary>
    private Desc_Fosterage.FosterageMonsterNode GetSelectedNode()
    {
        GObject[] objs = _mainNode.m_list.GetChildren();
        Desc_Fosterage.FosterageMonsterNode selectedNode = null;
        for (int i = 0; i < objs.Length; i++)
        {
            Desc_Fosterage.FosterageMonsterNode node = objs[i] as Desc_Fosterage.FosterageMonsterNode;
            if (node.m_status.selectedPage.Equals("selected"))
            {
                selectedNode = node;
                break;
            }
        }
        return selectedNode;
    }

    private void MonsterBtnEvent(EventContext context)
    {
        Desc_Fosterage.FosterageMonsterNode monsterNode = context.sender as Desc_Fosterage.FosterageMonsterNode;
        if (monsterNode.m_status.selectedPage.Equals("fostered"))
        {
            return;
        }
        int fosteringCount = DataHandler<FosterageDataHandler, Dictionary<string, object>>.Instance.FosteringCache.Count;
        int limit = DataHandler<FosterageDataHandler, Dictionary<string, object>>.Instance.Limit;
        // The limit is checked again on each click, so no cell can become selected once fostering
        // is full.
        if (fosteringCount >= limit)
        {
            AlertWindow alert = new AlertWindow(string.Empty, string.Format(Common.LocalizedStringForKey("you can only foster {0} monsters"), limit), AlertWindowStatus.OkTitle);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alert);
            return;
        }
        GObject[] objs = _mainNode.m_list.GetChildren();
        Desc_Fosterage.FosterageMonsterNode selectedNode = GetSelectedNode();
        // Clicking the selected cell deselects it and returns every non-fostered cell to "normal".
        // With nothing selected, the clicked cell becomes "selected" and every other "normal" cell
        // turns "unselected". Otherwise the selection moves from the old cell to the clicked one.
        if (selectedNode == monsterNode)
        {
            for (int i = 0; i < objs.Length; i++)
            {
                Desc_Fosterage.FosterageMonsterNode node = objs[i] as Desc_Fosterage.FosterageMonsterNode;
                if (!node.m_status.selectedPage.Equals("fostered"))
                {
                    node.m_status.selectedPage = "normal";
                }
            }
        }
        else if (selectedNode == null)
        {
            monsterNode.m_status.selectedPage = "selected";
            for (int i = 0; i < objs.Length; i++)
            {
                Desc_Fosterage.FosterageMonsterNode node = objs[i] as Desc_Fosterage.FosterageMonsterNode;
                if (node.m_status.selectedPage.Equals("normal"))
                {
                    node.m_status.selectedPage = "unselected";
                }
            }
        }
        else
        {
            selectedNode.m_status.selectedPage = "unselected";
            monsterNode.m_status.selectedPage = "selected";
        }
    }

    private void ConfirmBtnEvent()
    {
        Desc_Fosterage.FosterageMonsterNode selectedNode = GetSelectedNode();
        if (selectedNode != null)
        {
            MonsterInstanceData instanceData = (selectedNode.m_icon as Desc_Icon.UnitIconComponent).MonsterData;
            // Any index other than IC.NotFound means the monster is in a team. The confirm alert's
            // accept then runs SelectBtnEvent, and the early return keeps it from also running
            // now.
            int index = DataHandler<BattlePrepareDataHandler, Dictionary<string, object>>.Instance.CheckInAllModelTeam("monsters", instanceData.instanceId);
            if (index != IC.NotFound)
            {
                AlertWindow alert = new AlertWindow(Common.LocalizedStringForKey("CREW FOSTERAGE"), Common.LocalizedStringForKey("THIS CREW IS IN YOUR BATTLE TEAM. FOSTERING CREW WILL REMOVE IT FROM BATTLE TEAM, ARE YOU SURE?"), AlertWindowStatus.Confirm, () =>
                {
                    SelectBtnEvent();
                });
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alert);
                return;
            }
        }
        // This runs with no selection too, and then it only closes the window.
        SelectBtnEvent();
    }

    private void SelectBtnEvent()
    {
        // Selection is read again here rather than passed in, because this may run later from the
        // alert's callback.
        Desc_Fosterage.FosterageMonsterNode selectedNode = GetSelectedNode();
        if (selectedNode != null)
        {
            MonsterInstanceData instanceData = (selectedNode.m_icon as Desc_Icon.UnitIconComponent).MonsterData;
            SelectEvent(instanceData);
        }
        CloseBtnEvent();
    }
}
