/*
 * Loads two area-map packages and shows a popup for choosing which owned monster instance to
 * sacrifice. Setting SacrificeMonsterData rebuilds the list from instances matching its monsterId,
 * sorted by grade then level, and selects the first. For that reason the setter must run after
 * OnInit has found the content pane. Tapping a cell moves the single selection, and Confirm closes
 * the window and raises SelectEvent with the chosen instance. Selection is kept only in each
 * cell's status controller and found by scanning the list.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using QuavoLin.NotificationCenter;
using Desc_AreaMap;
using Desc_Base;
using Desc_Icon;
using Desc_SpaceShip;

internal class FriendBossSacrificeSelectUISource : IUISource
{
    private bool _loaded;
    
    public string fileName { get; set; }
    
    public bool loaded { get { return _loaded; } }
    
    public void Load(UILoadCallback callback)
    {
        // Both packages are added before the callback runs; RemovePackage drops both.
        CacheManager.AddPackage("Resource_AreaMap", null);
        CacheManager.AddPackage("Desc_AreaMap", null);
        _loaded = true;
        callback();
    }
    
    public void RemovePackage()
    {
        CacheManager.RemovePackage("Resource_AreaMap");
        CacheManager.RemovePackage("Desc_AreaMap");
    }
}

public class FriendBossSacrificeSelectWindow : PopupWindow
{
    public event FriendBossSacrificeSelectEvent SelectEvent;
    
    private FriendBossSacrificeSelectUISource _uiSource;
    
    private UI_FriendBossSacrificeSelectNode _mainNode;
    private Dictionary<string, object> _sacrificeMonsterData;
    
    public Dictionary<string, object> SacrificeMonsterData
    {
        get {
            return _sacrificeMonsterData;
        }
        set {
            _sacrificeMonsterData = value;
            // Setting the data rebuilds the list at once, so it needs _mainNode from OnInit.
            Reload();
        }
    }
    
    public FriendBossSacrificeSelectWindow() : base()
    {
        _uiSource = new FriendBossSacrificeSelectUISource();
        AddUISource(_uiSource);
     
        HadGaussianBlur = true;
        PackageName = "Desc_AreaMap";
        ResourceName = "FriendBossSacrificeSelectNode";
        HadTopUI = false;
    }
    
    public override void Dispose()
    {
        base.Dispose();
        
        _uiSource.RemovePackage();
    }
    
    protected override void OnInit()
    {
        base.OnInit();
        
        _mainNode = contentPane as UI_FriendBossSacrificeSelectNode;
        _mainNode.m_confirmButton.onClick.Add(ConfirmBtnEvent);
    }
    
    private void Reload()
    {
        // Returns old cells to the pool so AddItemFromPool can reuse them below.
        _mainNode.m_list.RemoveChildrenToPool();
        
        int monsterId = DictionaryConvert.intValue(_sacrificeMonsterData, "monsterId");
        List<MonsterInstanceData> monsterDatas = MonsterDataHandler.Instance.GetMonsterInstanceWithMonsterId(monsterId);
        // Ascending by grade, then level: grade 1 level 5 comes before grade 1 level 9, which
        // comes before grade 2 level 1. Ties have no fixed order, since List.Sort is not stable.
        monsterDatas.Sort((x, y) => {
            if (x.grade < y.grade) {
                return -1;
            } else if (x.grade > y.grade) {
                return 1;
            }
            
            if (x.level < y.level) {
                return -1;
            } else if (x.level > y.level) {
                return 1;
            }
            
            return 0;
        });
        
        // Switches between the empty view and the list view.
        _mainNode.m_status.selectedPage = (monsterDatas.Count == 0) ? "NoMonster" : "HasMonster";
        
        for (int index = 0; index < monsterDatas.Count; index++) {
            MonsterInstanceData monsterData = ListConvert.objectValue<MonsterInstanceData>(monsterDatas, index);
            UI_SacrificeMonsterNode cellNode = _mainNode.m_list.AddItemFromPool() as UI_SacrificeMonsterNode;
            
            UnitIconComponent iconComponent = cellNode.m_icon as UnitIconComponent;
            iconComponent.MonsterData = monsterData;
            
            // Pooled cells can keep an earlier selected state, so each is reset before the first
            // one is marked.
            cellNode.m_status.selectedPage = "unselected";
            cellNode.onClick.Add(MonsterNodeEvent);
        }
        
        // After a non-empty reload exactly one cell, the lowest grade and level, is selected.
        if (monsterDatas.Count > 0) {
            UI_SacrificeMonsterNode firstCellNode = _mainNode.m_list.GetChildAt(0) as UI_SacrificeMonsterNode;
            firstCellNode.m_status.selectedPage = "selected";
        }
    }
    
    private UI_SacrificeMonsterNode GetSelectedNode()
    {
        // Scans the list in order and returns the first cell in the selected state, or null if
        // none is.
        GObject[] cellNodes = _mainNode.m_list.GetChildren();
        
        UI_SacrificeMonsterNode result = null;
        
        for (int index = 0; index < cellNodes.Length; index++) {
            UI_SacrificeMonsterNode cellNode = cellNodes[index] as UI_SacrificeMonsterNode;
            if (cellNode.m_status.selectedPage.Equals("selected")) {
                result = cellNode;
                break;
            }
        }
        
        return result;
    }
    
    private void MonsterNodeEvent(EventContext context)
    {
        UI_SacrificeMonsterNode selectedNode = context.sender as UI_SacrificeMonsterNode;
        
        UI_SacrificeMonsterNode lastSelectNode = GetSelectedNode();
        // Tapping the cell that is already selected changes nothing.
        if (lastSelectNode == selectedNode) {
            return ;
        }
        lastSelectNode.m_status.selectedPage = "unselected";
        
        selectedNode.m_status.selectedPage = "selected";
    }
    
    private void ConfirmBtnEvent()
    {
        // The window closes before the selection is read; if no cell is selected, no event is
        // raised.
        CloseBtnEvent();
        
        UI_SacrificeMonsterNode selectedNode = GetSelectedNode();
        if (selectedNode != null) {
            MonsterInstanceData selectedMonsterData = (selectedNode.m_icon as UnitIconComponent).MonsterData;
            SelectEvent(selectedMonsterData);
        }
    }
}
