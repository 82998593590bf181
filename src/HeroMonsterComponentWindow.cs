/*
 * Drives a popup that switches between a hero list and a monster list and shows up to three
 * battle-team slots above it, with `_selectHero` deciding which list, which tab is on top and
 * which tab carries badges. `OnInit` wires the tab buttons, the virtual list and the three team
 * nodes, then subscribes to notification names that re-run the reload methods when data changes
 * elsewhere. Each reload pulls fresh lists from the data handlers into the cached fields, and
 * `RenderListItem` indexes those same caches: box items first, then heroes or monster slots. The
 * public `Get...Item` methods scroll the list so an item is realized, then search the realized
 * children for it.
 */
using System; 
using System.Collections.Generic;
using Spine;
using FairyGUI;
using DG.Tweening;
using Desc_Icon;
using Desc_Base;
using Desc_EduHeroMonster;
using QuavoLin.NotificationCenter;

/// <summary>
/// - 参数控制 切换显示英雄还是怪兽
/// - 传入modelType参数控制战斗的英雄怪兽阵容
/// - 队伍激活限制
/// - listNode：
///    - 英雄 - 英雄碎片包 + 英雄
///    - 怪兽 - 怪兽蛋 + 怪兽格子 + addButton事件
/// </summary>

public class HeroMonsterComponentWindow : PopupWindow
{
    #region Private members
    /// <summary>
    /// Its package is attached in the constructor and removed again in `Dispose`.
    /// </summary>
    private HeroMonsterUISource _uiSource;
    /// <summary>
    /// 主节点
    /// </summary>
    private UI_HeroMonsterComponent _mainNode;
    /// <summary>
    /// 队伍节点
    /// </summary>
    private List<HeroMonsterTeamComponent> _teamNodeList;
    /// <summary>
    /// 怪兽切换按钮
    /// </summary>
    private UI_HeroMonsterTabButton _monsterTabButton;
    /// <summary>
    /// 英雄切换按钮
    /// </summary>
    private UI_HeroMonsterTabButton _heroTabButton;
    /// <summary>
    /// 背包类型
    /// </summary>
    private string _modelType;
    /// <summary>
    /// 窗口打开时默认选择的队伍索引
    /// </summary>
    private int _selectTeamIndex;
    /// <summary>
    /// 用于是否展示默认选中的队伍的英雄
    /// </summary>
    private bool _selectHero = true;
    /// <summary>
    /// 英雄数据
    /// </summary>
    private List<EduHeroData> _heroList;
    /// <summary>
    /// 怪兽数据
    /// </summary>
    private List<MonsterInstanceData> _monsterList;
    /// <summary>
    /// 怪物蛋数据
    /// </summary>
    private List<MonsterEggData> _monsterEggList;
    /// <summary>
    /// 英雄礼包数据
    /// </summary>
    private List<HeroPiecePackData> _heroPiecePackList;
    /// <summary>
    /// 是否进去引导逻辑
    /// </summary>
    public bool GuideGetItemed = false;
    #endregion

    #region Constructors

    /// <summary>
    /// `teamIndex` is 1-based and is compared with the team nodes' `TeamIndex` values 1 to 3;
    /// `selectHero` picks the tab shown on open.
    /// </summary>
    public HeroMonsterComponentWindow(string modelType, int teamIndex = 1, bool selectHero = true)
    {
        _uiSource = new HeroMonsterUISource();
        this.AddUISource(_uiSource);

        _modelType = modelType;
        _selectTeamIndex = teamIndex;
        _selectHero = selectHero;
        this.PackageName = "Desc_EduHeroMonster";
        this.ResourceName = "HeroMonsterComponent";
    }

    #endregion

    #region Getter && Setter

    /// <summary>
    /// 窗口主节点
    /// </summary>
    public UI_HeroMonsterComponent MainNode
    {
        get{ return _mainNode; }
    }

    #endregion
    
    #region Public Methods

    /// <summary>
    /// Undoes the constructor's `AddUISource` by removing the UI package before the base window is
    /// torn down.
    /// </summary>
    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }

    #endregion

    #region Implement Abstract Methods

    /// <summary>
    /// 打开时初始化
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        // Reloads the shared top bar with the no-avatar resource layout.
        this._topView.ReloadUI(UIProtocol.ResourceReloadNoAvatar);

        // Every later step reaches the tab buttons, list and team nodes through this cast content
        // pane, so it must be set first.
        _mainNode = this.contentPane as UI_HeroMonsterComponent;
        _monsterTabButton = _mainNode.m_heroMainNode.m_monsterTabButton;
       _heroTabButton = _mainNode.m_heroMainNode.m_heroTabButton;

        // Puts the monster tab into the page that shows its `(count/slots)` text, which
        // `UpdateMonsterTabView` then fills and centers.
        _monsterTabButton.m_status.selectedPage = "hadCount";
        _mainNode.m_heroMainNode.m_monsterTabButton.onClick.Add(MonsterTabEvent);
        _mainNode.m_heroMainNode.m_heroTabButton.onClick.Add(HeroTabEvent);
        _mainNode.m_heroMainNode.m_collectButton.onClick.Add(CollectEvent);
        // Tab layering and badges are set before any list data is loaded, using the `_selectHero`
        // value passed to the constructor.
        this.ReloadTabButtonStatus();
        this.UpdateMonsterTabView();

        // 更新英雄怪兽格子信息
        _mainNode.m_heroMainNode.m_listNode.itemRenderer = RenderListItem;
        // The list is virtual, so only visible items exist as children and are re-rendered through
        // `RenderListItem` when recycled; the renderer must be assigned before `numItems` is set
        // in `ReloadListItemData`.
        _mainNode.m_heroMainNode.m_listNode.SetVirtual();
        this.ReloadListItemData();

        // 初始化队伍图标信息 
        _teamNodeList = new List<HeroMonsterTeamComponent>();
        // The three team nodes are given fixed indexes 1 to 3 in list order, so list position i
        // holds team i+1 in `ReloadTeamData`.
        HeroMonsterTeamComponent teamNode1 = _mainNode.m_topUI.m_teamNode1 as HeroMonsterTeamComponent;
        teamNode1.TeamIndex = 1;
        HeroMonsterTeamComponent teamNode2 = _mainNode.m_topUI.m_teamNode2 as HeroMonsterTeamComponent;
        teamNode2.TeamIndex = 2;
        HeroMonsterTeamComponent teamNode3 = _mainNode.m_topUI.m_teamNode3 as HeroMonsterTeamComponent;
        teamNode3.TeamIndex = 3;

        _teamNodeList.Add(teamNode1);
        _teamNodeList.Add(teamNode2);
        _teamNodeList.Add(teamNode3);

        // Runs only after `_teamNodeList` is filled, because it indexes the list by team position.
        this.ReloadTeamData();

        // A tap on a team node's hero or monster slot arrives as a notification carrying
        // `teamIndex` and `touchHero`.
        NotificationCenter.Default.Register(HeroMonsterMainUINotificationName.TouchSelectTeamNode, this, (msg) =>
        {
            this.TouchTeamNodeEevent(msg);
        });

        // A full refresh runs tabs, list and team slots, in the same order as
        // `ReloadHeroNotification` below.
        NotificationCenter.Default.Register("ReloadTeamDataNotification", this, (msg) =>
        {
            this.ReloadTabButtonStatus();
            this.ReloadListItemData();
            this.ReloadTeamData();
        });

        // The message's `UserInfo` is shown as a tip text.
        NotificationCenter.Default.Register(HeroMonsterMainUINotificationName.ShowErrorTips, this, (msg) =>
        {
            string userInfo = msg.UserInfo.toString();
            this.ShowInformationDefault(userInfo,true);
        });

        // These three notifications only refresh the tab badges, not the list.
        NotificationCenter.Default.Register("CheckHeroStatusNotification", this, (msg) =>
        {
            this.ReloadTabButtonUpgradeStatus();
        });

        NotificationCenter.Default.Register("CheckMonsterStatusNotification", this, (msg) =>
        {
            this.ReloadTabButtonUpgradeStatus();
        });

        NotificationCenter.Default.Register("HeroPieceDataReloadNotification",this, (msg) =>
        {
            this.ReloadTabButtonUpgradeStatus();
        });

        NotificationCenter.Default.Register("ReloadHeroNotification",this, (msg) =>
        {
            this.ReloadTabButtonStatus();
            this.ReloadListItemData();
            this.ReloadTeamData();
        });

        // Only the monster count text on the tab is refreshed here; the monster list itself is not
        // reloaded.
        NotificationCenter.Default.Register("ReloadMonsterDataNotification",this, (msg) =>
        {
            this.UpdateMonsterTabView();
        });

    }

    #endregion

    #region Private Methods

    /// <summary>
    /// 英雄解锁时动画显示当前英雄的职责和特性
    /// </summary>
    /// <param name="heroId"></param>
    private void PopupHeroUnlockWindow(int heroId)
    {
        
    }

    /// <summary>
    /// 重置队伍信息
    /// </summary>
    private void ReloadTeamData()
    {
        // 更新队伍战斗阵容格子数量
        int teamCount = DataHandler<BattlePrepareDataHandler,Dictionary<string, object>>.Instance.GetBattleTeamCount(_modelType);
        // 根据队伍战斗阵容格子数量
        int teamPosition = 0;
        // Every node is first cleared of ban and selection, then nodes whose 0-based position is
        // at or beyond `teamCount` are banned. For example, with `teamCount` 2 the third node is
        // banned.
        foreach (var teamNode in _teamNodeList)
        {
            teamNode.Ban = false;
            teamNode.Selected = false;
            
            if (teamPosition > teamCount - 1)
            {
                teamNode.Ban = true;
            }
            teamPosition++;
        }
        
        // 获取当前战斗阵容的数据
        Dictionary<string,object> battleData = DataHandler<BattlePrepareDataHandler,Dictionary<string, object>>.Instance.GetBattleInstanceData(_modelType,false);
        // Both lists are indexed by team position up to `teamCount`, so each must hold one entry
        // per active team, locked ones included.
        List<EduHeroData> heroList = battleData.listValue("heros",(List<EduHeroData>)null);
        List<MonsterInstanceData> monsterList = battleData.listValue("monsters",(List<MonsterInstanceData>)null);

        for (int i = 0; i < teamCount; i++)
        {
            // A hero that is not unlocked, or a monster with `instanceId` 0, is passed as null, so
            // the node shows an empty slot.
            EduHeroData heroData = heroList[i];
            MonsterInstanceData monsterData = monsterList[i];
            var teamNode = _teamNodeList[i];

            if (heroData.isUnlock) 
            {
                teamNode.UpdateHeroData(heroData);
            }else{
                teamNode.UpdateHeroData(null);
            }
            if (monsterData.instanceId != 0) 
            {
                teamNode.UpdateMonsterData(monsterData);
            }else{
                teamNode.UpdateMonsterData(null);
            }
            // `_selectTeamIndex` is 1-based, hence `i + 1`; every node gets the current
            // `_selectHero` so all show the same hero or monster side.
            if (i + 1 == _selectTeamIndex)
            {
                teamNode.Selected = true;
                teamNode.SelectedHero = _selectHero;
            }
            else
            {
                teamNode.Selected = false;
                teamNode.SelectedHero = _selectHero;
            }

        }
    }

    /// <summary>
    /// 黑白按钮的图层调整
    /// </summary>
    private void ReloadTabButtonStatus()
    {
        // The background's child index is the pivot: the selected tab is placed just above it and
        // the other tab just below. For example, with the background at 5, the selected tab moves
        // to 6 and the other to 4.
        int heroMainIndex = _mainNode.m_heroMainNode.GetChildIndex(_mainNode.m_heroMainNode.m_background);
        if (_selectHero)
        {
            _heroTabButton.m_selected.selectedPage = "YES";
            _monsterTabButton.m_selected.selectedPage = "NO";
            _mainNode.m_heroMainNode.SetChildIndex(_heroTabButton, heroMainIndex + 1);
            _mainNode.m_heroMainNode.SetChildIndex(_monsterTabButton, heroMainIndex - 1);
        }
        else
        {
            _heroTabButton.m_selected.selectedPage = "NO";
            _monsterTabButton.m_selected.selectedPage = "YES";
            _mainNode.m_heroMainNode.SetChildIndex(_heroTabButton, heroMainIndex - 1);
            _mainNode.m_heroMainNode.SetChildIndex(_monsterTabButton, heroMainIndex + 1);
        }

        // Badges depend on which tab is active, so they are recomputed after every tab switch.
        ReloadTabButtonUpgradeStatus();
    }

    /// <summary>
    /// 更新英雄切换按钮的状态
    /// </summary>
    private void ReloadTabButtonUpgradeStatus()
    {
        // Both badges are cleared first, and only the tab that is not active is then evaluated. In
        // hero mode only the monster tab can show a badge, and the reverse in monster mode.
        _heroTabButton.m_canUpgrade.selectedPage = "NO";
        _monsterTabButton.m_canUpgrade.selectedPage = "NO";
        _heroTabButton.m_hadNew.selectedPage = "NO";
        _monsterTabButton.m_hadNew.selectedPage = "NO";
        // 更新英雄怪兽数据
        if (!_selectHero)
        {
            // The hero tab shows the upgrade badge if any hero can be unlocked, upgraded or
            // levelled.
            bool canUnlockHero = DataHandler<HeroDataHandler,Dictionary<string, object>>.Instance.CheckHeroCanUnlock();
            bool canUpHero = DataHandler<HeroDataHandler,Dictionary<string, object>>.Instance.CheckHeroCanUpgrade();
            bool canUpLevelHero = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.CheckHeroCanUpgradeLevel(0);
            _heroTabButton.m_canUpgrade.selectedPage = canUnlockHero || canUpHero || canUpLevelHero? "YES": "NO";
            // 更新英雄的碎片袋
            bool hadNewPiecePack = DataHandler<HeroPiecePackDataHandler, Dictionary<string, object>>.Instance.GetHeroPiecePackNew();
            NewIconNode newIcon = _heroTabButton.m_newIcon as NewIconNode;
            // A new item takes precedence: the "new" badge plays its animation and turns the
            // upgrade badge off, so at most one of the two shows. The monster branch below follows
            // the same rule for new eggs.
            if (hadNewPiecePack)
            {
                newIcon.PlayUI1();
                _heroTabButton.m_hadNew.selectedPage = "YES";
                _heroTabButton.m_canUpgrade.selectedPage = "NO";
            }
            else
            {
                _heroTabButton.m_hadNew.selectedPage = "NO";
            }
        }
        else 
        {
            bool canUpLevelMonster = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.CheckCanUpgrade();
            _monsterTabButton.m_canUpgrade.selectedPage = canUpLevelMonster? "YES": "NO";
            bool hadNewMonsterEgg = DataHandler<MonsterEggDataHandler, Dictionary<string, object>>.Instance.GetMonsterEggDataNew();
            NewIconNode newIcon = _monsterTabButton.m_newIcon as NewIconNode;
            if (hadNewMonsterEgg)
            {
                newIcon.PlayUI1();
                _monsterTabButton.m_hadNew.selectedPage = "YES";
                _monsterTabButton.m_canUpgrade.selectedPage = "NO";
            }
            else
            {
                _monsterTabButton.m_hadNew.selectedPage = "NO";
            }
        }
    }

    /// <summary>
    /// 加载列表数据
    /// </summary>
    private void ReloadListItemData()
    {
        // 获取英雄数据
        if (_selectHero)
        {
            // These lists are cached so `RenderListItem` indexes the same data that `numItems` was
            // computed from.
            _heroList = DataHandler<HeroDataHandler,Dictionary<string, object>>.Instance.GetSortHeroDataList(_modelType);
            //获取英雄碎片包的数据
            _heroPiecePackList = DataHandler<HeroPiecePackDataHandler,Dictionary<string, object>>.Instance.GetHeroPiecePackList();
            this._mainNode.m_heroMainNode.m_listNode.visible = true;
            // Hero mode has one cell per piece pack plus one per hero, with the packs rendered
            // first.
            this._mainNode.m_heroMainNode.m_listNode.numItems = _heroList.Count + _heroPiecePackList.Count;
            this._mainNode.m_heroMainNode.m_listNode.scrollPane.touchEffect = true;
            this._mainNode.m_heroMainNode.m_tipsGround.visible = false;
        }
        else 
        {
            // 获取怪兽数据
            _monsterList = DataHandler<MonsterDataHandler,Dictionary<string, object>>.Instance.GetSortMonsterInstanceList(_modelType);
            //获取怪物蛋数据
            _monsterEggList = DataHandler<MonsterEggDataHandler,Dictionary<string, object>>.Instance.GetMonsterEggDataList();
            // With no monsters, the tip background is shown, scrolling is disabled and only the
            // eggs are listed.
            if (_monsterList.Count == 0)
            {
                this._mainNode.m_heroMainNode.m_tipsGround.visible = true;
                this._mainNode.m_heroMainNode.m_listNode.scrollPane.touchEffect = false;
                this._mainNode.m_heroMainNode.m_listNode.numItems = _monsterEggList.Count;
            }
            else 
            {
                this._mainNode.m_heroMainNode.m_tipsGround.visible = false;
                this._mainNode.m_heroMainNode.m_listNode.scrollPane.touchEffect = true;
                // Otherwise there are eggs, then one cell per monster slot, then one add-slot
                // cell. For example, 2 eggs and 10 slots give 13 cells.
                this._mainNode.m_heroMainNode.m_listNode.numItems = DataHandler<MonsterDataHandler,Dictionary<string, object>>.Instance.MonsterSlotCount + 1 + _monsterEggList.Count;
            }
        }
    }


    /// <summary>
    /// 格子渲染
    /// </summary>
    /// <param name="index"></param>
    /// <param name="obj"></param>
    private void RenderListItem(int index, FairyGUI.GObject obj)
    {
        // Cells are recycled, so visibility and the "slot" page are reset before every render to
        // clear state left over from a previous index.
        HeroMonsterItemNode item = obj as HeroMonsterItemNode;
        item.visible = true;
        item.ModelType = _modelType;
        item.TeamIndex = _selectTeamIndex;
        //slot:空格子;box:宝箱的格子;normal:正常的格子;addButton:添加按钮;fosterage:寄养的格子
        item.m_status.selectedPage = "slot";
        if (_selectHero)
        {
            
            // 英雄数据和碎片包数据一起渲染
            int dataIndex = index + 1 - (1 + _heroPiecePackList.Count);
            // `dataIndex` works out to `index` minus the number of boxes ahead of it. For example,
            // with 2 piece packs, cell 3 shows hero 1 in `_heroList`.
            if (index < _heroPiecePackList.Count)
            {
                //渲染碎片包的数据
                HeroPiecePackData data = _heroPiecePackList[index];
                item.m_status.selectedPage = "box";
                item.UpdateHeroPiecePackData(data);
            }
            else 
            {
                item.m_status.selectedPage = "normal";
                //渲染英雄的数据
                EduHeroData data = _heroList[dataIndex];
                item.UpdateHeroData(data);
            }
        }
        else
        {
            // 怪兽数据和怪兽蛋一起渲染
            int dataIndex = index + 1 - (1 + _monsterEggList.Count);
            // Eggs occupy the first cells. With 2 eggs, 10 slots and 4 monsters, cells 0–1 are
            // eggs, 2–5 are monsters, 6–11 are empty slots and cell 12 is the add-slot cell.
            if (index < _monsterEggList.Count)
            {
                
                MonsterEggData data = _monsterEggList[index];
                item.m_status.selectedPage = "box";
                    //渲染怪物蛋的数据
                item.UpdateMonsterEggData(data);
            }
            else if (dataIndex == DataHandler<MonsterDataHandler,Dictionary<string, object>>.Instance.MonsterSlotCount && _monsterList.Count != 0)
            {
                // The add-slot cell sits at `dataIndex == MonsterSlotCount`. `Set` replaces rather
                // than stacks the click handler on a recycled cell, and the cell is then hidden.
                item.m_status.selectedPage = "addButton";
                item.m_addMonster.onClick.Set(AddMonsterSlotEvent);
                item.visible = false;
            }
            else if (dataIndex < _monsterList.Count)
            {
                // A monster currently in fosterage switches from the "normal" page to the
                // "fosterage" page but still receives its data.
                item.m_status.selectedPage = "normal";
                MonsterInstanceData data = _monsterList[dataIndex];

                // 更新已寄养怪兽状态
                // 获取寄养的怪兽数据
                bool isFosteredMonster = DataHandler<FosterageDataHandler,Dictionary<string, object>>.Instance.IsFosteredMonster(data.instanceId);
                if (isFosteredMonster)
                {
                    //切换到寄养怪物的显示样式
                    item.m_status.selectedPage = "fosterage";
                }
                item.UpdateMonsterData(data);
            }else{
                // Any slot index past the owned monsters renders as an empty slot with null data.
                item.m_status.selectedPage = "slot";
                item.UpdateMonsterData(null);
            }
        }
    }
    #endregion

    #region Handle events

    /// <summary>
    /// 响应 点击队伍激活头像 事件
    /// </summary>
    /// <param name="msg"></param>
    private void TouchTeamNodeEevent(NotificationMessage msg)
    {
        // This guide notification is posted on every team tap, before any state changes.
        NotificationCenter.Default.Post("GuideStepInHeroMonsterTabTouchNotification", null, null, false);
        var userInfo = ObjectConvert.toDictionary(msg.UserInfo, null);
        var teamIndex = userInfo.intValue("teamIndex");
        var touchHero = userInfo.boolValue("touchHero");

        // The flag is set to the opposite of the target tab, so that the tab handler's "already
        // selected" guard does not return early. For example, `touchHero` true leaves
        // `_selectHero` false, and `HeroTabEvent` then flips it back to true and reloads.
        _selectHero = touchHero;
        _selectTeamIndex = teamIndex;
        if (_selectHero)
        {
            _selectHero = false;
            this.HeroTabEvent();
        }
        else 
        {
            _selectHero = true;
            this.MonsterTabEvent();
        }
    }

    /// <summary>
    /// 响应 英雄选项 事件
    /// </summary>
    private void HeroTabEvent()
    {        
        // The guide notification is posted even when the tab is already active; the reload and the
        // two posts after it run only on an actual switch.
        NotificationCenter.Default.Post("GuideStepInHeroMonsterTabTouchNotification", null, null, false);
        if (_selectHero)
        {
            return;
        }
        // The flag must change before the reloads, since each of them reads `_selectHero`. List
        // data is loaded before `ReloadTeamData` restores the team selection.
        _selectHero = true;
        this.ReloadListItemData();
        this.ReloadTabButtonStatus();
        this.ReloadTeamData();

        NotificationCenter.Default.Post("GuideEndUnlockHeroGuideNotification", null, null, false);
        NotificationCenter.Default.Post("ReloadHeroPiecePackDataNotification", null, null, false);
    }
    
    /// <summary>
    /// 响应 怪兽选项 事件
    /// </summary>
    private void MonsterTabEvent()
    {
        NotificationCenter.Default.Post("GuideStepInHeroMonsterTabTouchNotification", null, null, false);
        if (!_selectHero)
        {
            return;
        }
        _selectHero = false;
        this.ReloadListItemData();
        this.ReloadTabButtonStatus();
        this.ReloadTeamData();

        NotificationCenter.Default.Post("GuideEndUnlockHeroGuideNotification", null, null, false);
        NotificationCenter.Default.Post("ReloadMonsterEggDataNotification", null, null, false);
    }

    /// <summary>
    /// 更新怪兽切换按钮的状态
    /// </summary>
    private void UpdateMonsterTabView()
    {
        // The count shown is the number of owned monsters over `MonsterSlotCount`, for example
        // "(4/10)".
        List<MonsterInstanceData> monsterList = DataHandler<MonsterDataHandler,Dictionary<string, object>>.Instance.GetSortMonsterInstanceList(_modelType);
        int monsterCount = monsterList.Count;
        string countStr = string.Format("({0}/{1})",monsterCount,DataHandler<MonsterDataHandler,Dictionary<string, object>>.Instance.MonsterSlotCount);
        _monsterTabButton.m_countText.text = countStr;

        // Title and count are centered together as one line. For example, in a 200-wide button
        // with a 60-wide title and a 40-wide count, the title goes to x 50 and the count to x 110.
        float titleWidth = _monsterTabButton.m_title.actualWidth + _monsterTabButton.m_countText.actualWidth;
        float titleX = (_monsterTabButton.actualWidth - titleWidth)/2.0f;

        _monsterTabButton.m_title.x = titleX;
        _monsterTabButton.m_countText.x = _monsterTabButton.m_title.x + _monsterTabButton.m_title.actualWidth;
    }

    /// <summary>
    /// 响应 增加怪兽栏 事件
    /// </summary>
    private void AddMonsterSlotEvent()
    {
        var title = string.Empty;
        var tips = string.Empty;
        // At or above `MaxMonsterSlotCount`, an OK-only alert is shown; otherwise a confirm alert
        // offers five more slots.
        if (DataHandler<MonsterDataHandler,Dictionary<string, object>>.Instance.MonsterSlotCount >= DataHandler<MonsterDataHandler,Dictionary<string, object>>.Instance.MaxMonsterSlotCount)
        {
            title = Common.LocalizedStringForKey("宠物栏已径达到上限", true);
            tips =  Common.LocalizedStringForKey("宠物栏[color=#7051af]已径达到上限[/color]不能再购买！", true);
            // In both branches the window is passed to `ShowWindow` first, and then its confirm
            // button is styled as a gold cost of 1000.
            var positiveWindow = new AlertWindow(title, tips, AlertWindowStatus.OkTitle, null, null);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(positiveWindow);
            positiveWindow.ConfirmButton.Status = ConfirmButton.ResourceStatus; 
            positiveWindow.ConfirmButton.ResourceType = "gold";
            positiveWindow.ConfirmButton.Cost = 1000;
        }
        else
        {
            title = Common.LocalizedStringForKey("增加宠物栏",true);
            tips = Common.LocalizedStringForKey("购买[color=#7051af]5个[/color]宠物栏", true);
            var negativeWindow = new AlertWindow(title, tips, AlertWindowStatus.Confirm,
                new AlertWindowOkEvent(() =>
                {
                }), null);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(negativeWindow);
            negativeWindow.ConfirmButton.Status = ConfirmButton.ResourceStatus; 
            negativeWindow.ConfirmButton.ResourceType = "gold";
            negativeWindow.ConfirmButton.Cost = 1000;
        }
    }
    /// <summary>
    /// UI2 响应 图鉴 事件
    /// </summary>
    private void CollectEvent()
    {
        // Opens the monster archive list as a separate popup.
        var monsterArchiveMainWindow = new MonsterArchiveMainWindow();
        DataHandler<PopupDataHandler,Dictionary<string, object>>.Instance.ShowWindow(monsterArchiveMainWindow);
    }
    
    #endregion

    #region Public Methods

    /// <summary>
    /// 获取指定怪物蛋数据列表项
    /// </summary>
    public HeroMonsterItemNode GetMonsterEggItem(int eggId)
    {
        // Eggs are rendered in the first cells, so scrolling fully left brings them into the
        // realized children before the scan.
        this._mainNode.m_heroMainNode.m_listNode.scrollPane.ScrollLeft();
        // `numChildren` counts only the realized cells of the virtual list, so an egg outside the
        // view is not found and null is returned.
        var count = this._mainNode.m_heroMainNode.m_listNode.numChildren;
        for (int i = 0; i < count; i++)
        {
            var item = this._mainNode.m_heroMainNode.m_listNode.GetChildAt(i) as HeroMonsterItemNode;
            if (item.MonsterEggData != null && item.MonsterEggData.eggId == eggId)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取指定英雄碎片包数据列表项
    /// </summary>
    /// <param name="packId"></param>
    public HeroMonsterItemNode GetHeroPackItem(int packId)
    {
        // Piece packs are the leading cells in hero mode, so scrolling to the far left realizes
        // them before the search.
        this._mainNode.m_heroMainNode.m_listNode.scrollPane.ScrollLeft();
        var count = this._mainNode.m_heroMainNode.m_listNode.numChildren;
        for (int  i = 0; i < count; i++)
        {
            var item = this._mainNode.m_heroMainNode.m_listNode.GetChildAt(i) as HeroMonsterItemNode;
            if (item.HeroPiecePackData != null && item.HeroPiecePackData.packId == packId)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取指定英雄数据列表项
    /// </summary>
    /// <param name="heroId"></param>
    public HeroMonsterItemNode GetHeroItem(int heroId)
    {
        // If `heroId` is not in `_heroList`, the index stays 0, and the scroll aims at the first
        // hero.
        int heroIndex = 0;

        for (int i = 0; i < _heroList.Count; i++)
        {
            var heroData = _heroList[i];

            if (heroId == heroData.heroId)
            {
                heroIndex = i;
                break;
            }
        }

        heroIndex += 2;

        var firstItem = this._mainNode.m_heroMainNode.m_listNode.GetChildAt(0) as HeroMonsterItemNode;
        // This assumes equal-width cells. For example, with width 200 and the hero at `_heroList`
        // index 1, `heroIndex` is 3 and the scroll is 600 − 86 − 100 = 414.
        float scrollLength = firstItem.actualWidth * heroIndex + (heroIndex - 1) * -43 - (firstItem.actualWidth / 2);
        
        // The jump is not animated; `EnsureBoundsCorrect` then forces the virtual list to realize
        // the cells at the new position before the scan.
        this._mainNode.m_heroMainNode.m_listNode.scrollPane.SetPosX(scrollLength, false, true);

        this._mainNode.m_heroMainNode.m_listNode.EnsureBoundsCorrect();
        var count = this._mainNode.m_heroMainNode.m_listNode.numChildren;
        for (int  i = 0; i < count; i++)
        {
            //英雄数据状态
            var item = this._mainNode.m_heroMainNode.m_listNode.GetChildAt(i) as HeroMonsterItemNode;
            if (item.HeroData != null && item.HeroData.heroId == heroId)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取怪兽数据列表项
    /// </summary>
    /// <param name="instanceId"></param>
    public HeroMonsterItemNode GetMonsterItem(int instanceId)
    {
        // An unknown `instanceId` leaves the index at 0.
        int monsterIndex = 0;

        for (int i =0; i < _monsterList.Count; i++)
        {
            var monsterData = _monsterList[i];

            if (instanceId == monsterData.instanceId)
            {
                monsterIndex = i;
                break;
            }
        }
        monsterIndex += 2;
        var firstItem = this._mainNode.m_heroMainNode.m_listNode.GetChildAt(0) as HeroMonsterItemNode;
        // For example, with width 200, a column gap of 10 and the monster at list index 0,
        // `monsterIndex` is 2 and the scroll is 400 + 10 − 200 = 210.
        float scrollLength = firstItem.actualWidth * monsterIndex +  (monsterIndex - 1) * _mainNode.m_heroMainNode.m_listNode.columnGap  - firstItem.actualWidth;
        
        this._mainNode.m_heroMainNode.m_listNode.scrollPane.SetPosX(scrollLength,false,true);
        // The virtual list is refreshed immediately so the target cell exists among the children
        // when they are scanned.
        this._mainNode.m_heroMainNode.m_listNode.EnsureBoundsCorrect();
        var count = this._mainNode.m_heroMainNode.m_listNode.numChildren;
        for (int i = 0; i < count; i++)
        {
            var item = this._mainNode.m_heroMainNode.m_listNode.GetChildAt(i) as HeroMonsterItemNode;
            if (item.MonsterData != null && item.MonsterData.instanceId == instanceId)
            {
                return item;
            }
        }
        return null;
    }

    #endregion

}
