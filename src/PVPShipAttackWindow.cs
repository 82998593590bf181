/*
 * Runs the screen for one ship attack on another player, from choosing the target to collecting
 * the reward. OnInit builds the view and loads the Spine effects once. It also registers for three
 * notifications: a new target chosen, the attack result, and changed item data. In a normal
 * attack, StartEvent sends the attack request, and the window reacts to the outcome only through
 * those notifications. SurpriseAttackFinish merges the rewards and calls SurpriseAttackStart,
 * which writes the result text and starts two animations; the finish button becomes touchable only
 * when both have ended. In revenge mode the rewards are passed to the constructor, and OnShown
 * starts the result at once. _opponentData, _rewards and _modelType are shared by all handlers and
 * are replaced when notifications arrive.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using QuavoLin.NotificationCenter;
using System.Linq;
using Spine;
using Spine.Unity;
using Desc_Icon;
using Desc_EmotionUI;
using Desc_SpaceShipBattle;

public class PVPShipAttackWindow : PopupWindow 
{
    /// <summary>
    /// Name of the resource inside the "Desc_SpaceShipBattle" package. It is also the key passed to
    /// PopupDataHandler when resource-bar updates are stopped and recovered.
    /// </summary>
    public const string WindowResourceName = "SpaceShipAttackMainNode";

	/// <summary>
	/// Created and registered in DefaultUI. Dispose removes its package before base disposal.
	/// </summary>
	PVPShipAttackUISource _uiSource;

	UI_SpaceShipAttackMainNode _mainNode;

	/// <summary>
	/// Holds "revenge" or "surprise". StartEvent, SurpriseAttackFinish, FinishEvent,
	/// RewardWindowCloseEvent and OnShown call Equals on it, so it must be non-null from OnShown
	/// onward.
	/// </summary>
	string _modelType = null;

    SpaceShipStartButton _startButton = null;

	BlueLineAvatar _blueLineAvatarNode = null;

	// 蓝线旋转动画
	SkeletonAnimation _blueLineEffectSa = null;

	// 飞船攻击动画
	SkeletonAnimation _spaceShipSa = null;

	// 飞船爆炸动画
	SkeletonAnimation _shipEffectSa = null;

	// 准星动画
	SkeletonAnimation _shipAimSa = null;

	// 加好友特效节点
	SkeletonAnimation _friendsEffectSa = null;

	// 复仇按钮动画
	SkeletonAnimation _revengeEffectSa = null;

	// 表情节点上下line动画
	Sequence _loopEmotionAnimation = null;

	// 表情节点动画
	Sequence _emotionAnimation = null;

	// 表情节点原始表情
	Vector2 _emotionNodePoint = Vector2.zero;

	// 是否加载动画
	bool _playAnimaation = false;

	/// <summary>
	/// Set false when the result animation starts, and set true by the emotion loop's completion.
	/// CheckAnimationOver enables the finish button only when this flag and
	/// _startButtonAnimationOver are both true.
	/// </summary>
	bool _emotionAnimationOver = false;

	bool _startButtonAnimationOver = false;

	/// <summary>
	/// Read from opponentData["selected"]["item.slogan"]["itemId"]. A value of 0 skips all
	/// emotion-icon tweens in PlayEmotionNodeAnimation.
	/// </summary>
	int _selectedItem = 0;

	/// <summary>
	/// Stays null in a normal attack until the finish notification fills it. FinishEvent builds a
	/// reward window only when this is non-null.
	/// </summary>
	List<object> _rewards = null;

	// 对面数据信息
	Dictionary<string, object> _opponentData;

	EmotionNode _emotionNode = null;
    
    ShowBattleNode _showBattleNode = null;

    /// <summary>
    /// 是否复仇展示
    /// </summary>
    bool _isRevenge = false;
    /// <summary>
    /// Set in OnShown. It is true only for a non-revenge, non-friend opponent for which
    /// ShowSurpriseOther returned data, and not during guide 6.
    /// </summary>
    public bool CanSelectRevengeOpponent = false;

    /// <summary>
    /// 使用道具展示图
    /// </summary>
    ItemUseNode _superItemNode = null;

    /// <summary>
    /// 财富BUFF道具展示图
    /// </summary>
    ItemUseNode _goldBuffItemNode = null;

    /// <summary>
    /// 本次战斗增益
    /// </summary>
    SuperItemUseNode _superItemUseNode = null;

    /// <summary>
    /// 使用道具ID
    /// </summary>
    ItemId RevengeItemId;

	/// <summary>
	/// Constructor for a normal attack: no rewards, and _isRevenge stays false. DefaultUI only
	/// names the package; the view itself is built in OnInit after loading.
	/// </summary>
	public PVPShipAttackWindow(string modelType, Dictionary<string, object> opponentData)
    {
        _modelType = modelType;
		_opponentData = opponentData;

        // Each step of the nested lookup goes through DictionaryConvert, so a missing level is
        // expected to give 0 (no emotion item) rather than fail.
        _selectedItem = DictionaryConvert.intValue(DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(opponentData, "selected"), "item.slogan"), "itemId");

		DefaultUI();
	}
    /// <summary>
    /// Revenge constructor. The rewards are already known, so OnInit deducts them from the resource
    /// bar and OnShown plays the result directly, without an attack request.
    /// </summary>
    public PVPShipAttackWindow(string modelType, Dictionary<string, object> opponentData, List<object> rewards, bool isRevenge, ItemId revengeItemId)
    {
        _isRevenge = isRevenge;
        _rewards = rewards;

        _modelType = modelType;
        _opponentData = opponentData;

        _selectedItem = DictionaryConvert.intValue(DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(opponentData, "selected"), "item.slogan"), "itemId");

        RevengeItemId = revengeItemId;

        DefaultUI();
    }

    #region Publish Function

    public UI_SpaceShipAttackMainNode MainNode
    {
        get { return _mainNode; }
    }
    public ShowBattleNode ShowBattleNode
    {
        get { return _showBattleNode; }
    }
    public bool IsRevenge
    {
        get { return _isRevenge; }
    }

    #endregion

    /// <summary>
    /// Resets _playAnimaation so the first SurpriseAttackStart plays the exit animations. It also
    /// sets the package and resource names that the base window loads before OnInit.
    /// </summary>
    private void DefaultUI()
    {
        _playAnimaation = false;
        _uiSource = new PVPShipAttackUISource();
        AddUISource(_uiSource);
        PackageName = "Desc_SpaceShipBattle";
        ResourceName = WindowResourceName;
    }

	/// <summary>
	///  解除资源引用
	/// </summary>
	public override void Dispose()
	{
		_uiSource.RemovePackage();
		base.Dispose();
	}

	/// <summary>
	/// DO after Load Complete 
	/// </summary>
	protected override void OnInit()
	{
		base.OnInit();

        _topView.ReloadUI(UIProtocol.ResourceReloadOnlyShipAttack);
        _topView.ReloadLocation(UIProtocol.ResourceLocationTypeLeft);

        // The finish button is created untouchable and stays so until both result animations
        // report completion.
        _mainNode = contentPane as UI_SpaceShipAttackMainNode;
		_mainNode.m_finishButton.onClick.Add(FinishEvent);
        _mainNode.m_finishButton.touchable = false;
        // 加载表情节点
        _emotionNode = UIPackage.CreateObject("Desc_EmotionUI", "EmotionNode") as EmotionNode;
        // The emotion node is a child of the window, not of the content pane. Its relations keep
        // it centred horizontally and pinned to the top of the content pane when the pane resizes.
        AddChild(_emotionNode);
        _emotionNode.AddRelation(contentPane, RelationType.Middle_Middle);
        _emotionNode.AddRelation(contentPane, RelationType.Top_Top);    
        _emotionNode.visible = false;
        _emotionNode.SetPivot(0.5f, 0.5f);
        // 表情播放动画位置
        Vector2 emotionGlobalPoint = _mainNode.m_emotionTempNode.parent.TransformPoint(_mainNode.m_emotionTempNode.xy, GRoot.inst);
        Vector2 emotionLocalPoint = parent.TransformPoint(emotionGlobalPoint, this);
        _emotionNode.xy = emotionLocalPoint;
        _emotionNodePoint = emotionLocalPoint;
        _superItemNode = _mainNode.m_superItemNode as ItemUseNode;
        _goldBuffItemNode = _mainNode.m_goldBuffItemNode as ItemUseNode;
        // Gets the active gold buff item, or null if there is none; see CheckGoldBuff.
        _goldBuffItemNode.ItemData = CheckGoldBuff();

        _superItemUseNode = _mainNode.m_superItemUseNode as SuperItemUseNode;
        ReloadItemData();
 
        // 展示动画模块
        _showBattleNode = UIPackage.CreateObject("Desc_SpaceShipBattle", "ShowBattleNode") as ShowBattleNode;
        AddChild(_showBattleNode);
        _showBattleNode.AddRelation(contentPane, RelationType.Middle_Middle);
        _showBattleNode.AddRelation(contentPane, RelationType.Top_Top);

        // Sets the pivot to the top centre, with the pivot used as anchor, so x = half the main
        // node's width centres the node.
        _showBattleNode.SetPivot(0.5f, 0, true);
        _showBattleNode.xy = new Vector2(_mainNode.actualWidth / 2, 0);

		// 按钮点击事件
		_mainNode.m_friendsButton.onClick.Add(FriendsEvent);
		_mainNode.m_revengeButton.onClick.Add(RevengeEvent);

        _blueLineAvatarNode = _mainNode.m_shipSaNode.m_blueLineAvatar as BlueLineAvatar;
        string friendUid = DictionaryConvert.stringValue(_opponentData, "userId");
        string poster = DictionaryConvert.stringValue(_opponentData, "userAvatar");
        bool hadVIP = DictionaryConvert.boolValue(_opponentData, "hadVIP");
        _blueLineAvatarNode.Reload(friendUid, poster, hadVIP);

        _startButton = _mainNode.m_startButton as SpaceShipStartButton;
        _startButton.onClick.Add(StartEvent);

        // Must run after _blueLineAvatarNode and _startButton are assigned, because it uses both.
        // It also creates the Spine effects that the notification handlers and
        // PlayEmotionNodeAnimation use later.
        ReloadAttackView();

        if (_isRevenge)
        {
            _mainNode.m_friendsButton.visible = false;
            _mainNode.m_revengeButton.visible = false;

            _blueLineAvatarNode.AvatarAndNameShow();
            // 战斗结束处理
            int gold = 0;
            int honour = 0;
            for (int i = 0; i < _rewards.Count; i++)
            {
                Dictionary<string, object> resource = ListConvert.dictionaryValue(_rewards, i);
                string key = DictionaryConvert.stringValue(resource, "key");
                int count = DictionaryConvert.intValue(resource, "count");
                int buffCount = DictionaryConvert.intValue(resource, "buffCount");
                gold += buffCount;
                Dictionary<string, object> resorceConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectConfig(key);
                string type = DictionaryConvert.stringValue(resorceConfig, "type");
                string showName = DictionaryConvert.stringValue(resorceConfig, "fid");

                // 如果是金币或荣耀 更新资源栏
                if (type.Equals("resource"))
                {
                    if (showName.Equals("honour"))
                    {
                        honour += count;
                    }
                    else if (showName.Equals("gold"))
                    {
                        gold += count;
                    }
                }

            }
            StopUpdateResource(-honour, -gold);
        }

		// 注册个人PVP胜利的按钮
		NotificationCenter.Default.Register("SurpriseAttackFinishNotification", this, msg => SurpriseAttackFinish(msg));

        // A target picked elsewhere replaces _opponentData and restarts the ship entrance. The
        // preview node replays its show-in only if it is already visible.
        NotificationCenter.Default.Register("SurpriseAttackSelectFinishNotification", this, msg => 
        {
            if (_showBattleNode.visible)
            {
                _showBattleNode.PlayShowInAnimation();
            }
            
            _opponentData = ObjectConvert.toDictionary(msg.UserInfo);

            _blueLineAvatarNode.AvatarAndNameFade();

            // Hidden until the entrance finishes, when PlayBlueLineScaleAnimation shows it again.
            _blueLineEffectSa.visible = false;
            
            string opponentUid = DictionaryConvert.stringValue(_opponentData, "userId");
            string opponentPoster = DictionaryConvert.stringValue(_opponentData, "userAvatar");
            bool opponentHadVIP = DictionaryConvert.boolValue(_opponentData, "hadVIP");
            _blueLineAvatarNode.Reload(opponentUid, opponentPoster, opponentHadVIP);

            string selectType = DictionaryConvert.stringValue(_opponentData, "selectType");
            // Only the revenge type gives "revenge"; any other selectType gives "surprise", which
            // StartEvent sends as isRevenge 0.
            if (selectType.Equals(FriendsAndRevengeWindow.RevengeType))
            {
                _modelType = "revenge";
            }else{
                _modelType = "surprise";
            }

            // The alpha and opacity must be reset to 0 before the entrance tweens fade them back
            // to 1. ReloadAttackView then rebuilds the ship and name for the new opponent.
            PlayShipShowInAnimationStatus();                
            PlayShipShowInAnimation();
            ReloadAttackView();
        });

        // 更新道具时,刷新道具展示
        NotificationCenter.Default.Register("ItemDataReloadNotification", this, msg =>
        {
            ReloadItemData();
        });

	}

    /// <summary>
    /// GoldFifthBuff takes priority over GoldBuff. The result is null when neither is active, and
    /// that null is stored in _goldBuffItemNode.ItemData.
    /// </summary>
    ItemData CheckGoldBuff()
    {
        ItemData itemData = DataHandler<ItemDataHandler, Dictionary<string,object>>.Instance.GetItemData(ItemId.GoldFifthBuff);

        if (itemData.IsActive)
        {
            return itemData;
        }

        itemData = DataHandler<ItemDataHandler, Dictionary<string,object>>.Instance.GetItemData(ItemId.GoldBuff);

        if (itemData.IsActive)
        {
            return itemData;
        }

        return null;
    }

    /// <summary>
    /// In revenge mode with a revenge item, shows that item. Otherwise shows the item currently
    /// selected for "item.spaceShip". Revenge mode also blocks item reloading until
    /// UpdateSuperItemNode runs.
    /// </summary>
    private void ReloadItemData()
    {
        _superItemUseNode.IsRevenge = _isRevenge;
        _superItemUseNode.RevengeItemId = RevengeItemId;
        ItemId selectedItemId = DataHandler<ItemDataHandler, Dictionary<string, object>>.Instance.GetSelectedItem("item.spaceShip");
        if (_isRevenge && RevengeItemId != ItemId.None)
        {
            _superItemNode.ItemId = RevengeItemId;
            _superItemUseNode.ReloadRevengeView();
        }
        else
        {
            _superItemNode.ItemId = selectedItemId;
            _superItemUseNode.ReloadItemData(selectedItemId);
        }
        _superItemNode.CanReload = !_isRevenge;
        _goldBuffItemNode.CanReload = !_isRevenge;
    }

    /// <summary>
    /// Has an effect only in revenge mode, where it re-enables reloading on both item nodes and
    /// refreshes them.
    /// </summary>
    public void UpdateSuperItemNode()
    {
        
        if (_isRevenge)
        {
            _superItemNode.CanReload = true;
            _superItemNode.Reload();
            _goldBuffItemNode.CanReload = true;
            _goldBuffItemNode.Reload();
        }
    }
	/// <summary>
	/// 个人PVP结束页面响应事件
	/// </summary>
	/// <param name="msg">Message.</param>
	private void SurpriseAttackFinish(NotificationMessage msg)
	{
		// The body carries "opponent", "reward" and "itemPowerSurpriseReward". Either list may be
		// missing, and a missing list becomes empty.
		Dictionary<string,object> body = ObjectConvert.toDictionary(msg.UserInfo);
		_opponentData = DictionaryConvert.dictionaryValue(body,"opponent");
        
        _rewards = DictionaryConvert.listValue(body, "reward");
        if (_rewards == null)
        {
            _rewards = new List<object>();
        }

        List<object> powerSurpriseReward = DictionaryConvert.listValue(body, "itemPowerSurpriseReward");
        if (powerSurpriseReward == null)
        {
            powerSurpriseReward = new List<object>();;
        }
        // Each power-surprise entry is tagged "powerSurprise" = true and appended to _rewards.
        // SurpriseAttackStart looks for that tag to decide whether the super item use node is
        // shown.
        for (int i = 0; i < powerSurpriseReward.Count; i++)
        {
            Dictionary<string, object> data = ListConvert.dictionaryValue(powerSurpriseReward, i);
            data.Add("powerSurprise", true);
            _rewards.Add(data);
        }

		SurpriseAttackStart();
        // The revenge list is updated after the result view starts, using the opponent id from the
        // new opponent data.
        if(_modelType.Equals("revenge")){
            string uid = DictionaryConvert.stringValue(_opponentData, "userId");
            DataHandler<SpaceShipDataHandler,Dictionary<string,object>>.Instance.UpdateRevengeList(uid);
        }
	}

	/// <summary>
	///  个人开始攻击,动画 开始
	/// </summary>
	private void SurpriseAttackStart()
	{
        // Item nodes are locked from here on, because the attack has already been resolved.
        _superItemNode.touchable = false;
        _goldBuffItemNode.touchable = false;

        _selectedItem = DictionaryConvert.intValue(DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(_opponentData, "selected"), "item.slogan"), "itemId");

        _emotionNode.ItemId = (ItemId) _selectedItem;
        _emotionNode.m_n0.visible = true;
		_emotionNode.m_n0.alpha = 1;
        // The first reward tagged powerSurprise ends the loop and makes the super item use node
        // visible; otherwise it is hidden.
        bool powerUpSurprise = false;
        for (int i = 0; i < _rewards.Count; i++)
        {
            Dictionary<string, object> resource = ListConvert.dictionaryValue(_rewards, i);
            bool powerSurprise = DictionaryConvert.boolValue(resource, "powerSurprise");
            if (powerSurprise)
            {
                powerUpSurprise = powerSurprise;
                break;
            }
        }

        _superItemUseNode.visible = powerUpSurprise;

        _startButton.UpdateRewards(_rewards);

		// 攻击结果 开始
		bool attacked = DictionaryConvert.boolValue(_opponentData, "attacked");
        // 是否存在保护
        string protectedBy = DictionaryConvert.stringValue(_opponentData, "protectedBy");
        // A missing protectedBy counts as "shield". A part id or level of 0 is raised to 1, so the
        // part lookup and text always get a value.
        if (protectedBy == null)
        {
            protectedBy = "shield";
        }
		// 攻击的飞船部件
        int attackedPartId = DictionaryConvert.intValue(_opponentData, "attackedPartId");
        if (attackedPartId == 0)
        {
            attackedPartId = 1;
        }
		// 攻击的飞船等级
		int attackedPartLevel = DictionaryConvert.intValue(_opponentData, "attackedPartLevel");
        if (attackedPartLevel == 0)
        {
            attackedPartLevel = 1;
        }
		string spaceShipInfo = string.Empty;

		// 成功攻击
		if (attacked)
		{
			// The part name comes from GetCurrentSpaceShipData's part with attackedPartId.
			// Example: part 2 at level 3 formats as level 3 and the localized name of part 2.
			// "allLevelOne" replaces this with the fully-destroyed text.
			SpaceShipData spaceShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetCurrentSpaceShipData();
			SpaceShipPartData partData = spaceShipData.GetPartData(attackedPartId);
			spaceShipInfo = Common.LocalizedStringForKey("您摧毁了对方的{0}级{1}");
			spaceShipInfo = string.Format(spaceShipInfo, attackedPartLevel, Common.LocalizedStringForKey(partData.Name));

            if (protectedBy.Equals("allLevelOne"))
            {
                spaceShipInfo = Common.LocalizedStringForKey("对方飞船已被完全摧毁");
            }
		}
        else if (protectedBy.Equals("shield"))
        {
            spaceShipInfo = Common.LocalizedStringForKey("护盾挡住了你的袭击");
            _startButton.UpdateDestroy(spaceShipInfo);
        }
        else if (protectedBy.Equals("allLevelOne"))
        {
            spaceShipInfo = Common.LocalizedStringForKey("对方飞船已被完全摧毁");
        }

        _startButton.UpdateDestroy(spaceShipInfo);
		// 攻击结果 结束

		if (_playAnimaation)
		{
			return;
		}

		_playAnimaation = true;
        
        // 隐藏加好友与复仇
        _mainNode.m_friendsButton.touchable = false;
        _mainNode.m_revengeButton.touchable = false;
		// 加好友与复仇消失效果
        _mainNode.m_friendsButton.TweenFade(0, 2f / 12).SetEase(Ease.InOutSine);
        _mainNode.m_revengeButton.TweenFade(0, 2f / 12).SetEase(Ease.InOutSine);

        DOTween.To(() => _friendsEffectSa.opacity, x => { _friendsEffectSa.opacity = x; }, 0, 2f / 12).SetEase(Ease.InOutSine);
        DOTween.To(() => _revengeEffectSa.opacity, x => { _revengeEffectSa.opacity = x; }, 0, 2f / 12).SetEase(Ease.InOutSine);
        
        // Both flags are cleared before either animation starts, so a callback from an earlier run
        // cannot enable the finish button early.
        _emotionAnimationOver = false;
        _startButtonAnimationOver = false;
		// 表情节点与按钮动画是否播放完成
        _startButton.touchable = false;
        _startButton.UpdateStatus(SpaceShipStartButton.AttackStatus);
        _startButton.StatrAnimation(delegate
        {
            _startButtonAnimationOver = true;
            CheckAnimationOver();
        });

		PlayEmotionNodeAnimation();
	}

	private void ReloadAttackView()
	{
        // Each button, explosion, aim and blue-line effect is created only while its field is
        // null, and is then reused. The ship skeleton is recreated on every call for the
        // opponent's ship.
        _blueLineAvatarNode.AvatarAndNameFade();
        // 加好友动画按钮
        if (_friendsEffectSa == null)
        {
            string resourcePath = "eft_ui_20";
            _friendsEffectSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(resourcePath, 2f, _mainNode.m_friendsButton.m_effectNode);
            _friendsEffectSa.setAnimationForTrack(0, "ui5", true);
            // 特效位置修复
            float specialScale = GlobalController.Instance.FullScreenSaScale;
            if (specialScale != 1)
            {
                _mainNode.m_friendsButton.m_effectNode.scale = new Vector2(specialScale, specialScale);
                float offsetX = (_mainNode.m_friendsButton.width - _mainNode.m_friendsButton.m_effectNode.actualWidth) / 2;
                _mainNode.m_friendsButton.m_effectNode.x = offsetX + _mainNode.m_friendsButton.m_effectNode.actualWidth / 2;

                float offsetY = (_mainNode.m_friendsButton.height - _mainNode.m_friendsButton.m_effectNode.actualHeight) / 2;
                _mainNode.m_friendsButton.m_effectNode.y = offsetY + _mainNode.m_friendsButton.m_effectNode.actualHeight / 2;
            }
        }
        // 复仇按钮
        if (_revengeEffectSa == null)
        {
            string resourcePath = "eft_ui_20";
            _revengeEffectSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(resourcePath, 2f, _mainNode.m_revengeButton.m_effectNode);
            _revengeEffectSa.setAnimationForTrack(0, "ui6", true);
        }
        // 特效位置修复
        float scale = GlobalController.Instance.FullScreenSaScale;
        if (scale != 1)
        {
            _mainNode.m_revengeButton.m_effectNode.scale = new Vector2(scale, scale);
            float offsetX = (_mainNode.m_revengeButton.width - _mainNode.m_revengeButton.m_effectNode.actualWidth) / 2;
            _mainNode.m_revengeButton.m_effectNode.x = offsetX + _mainNode.m_revengeButton.m_effectNode.actualWidth / 2;

            float offsetY = (_mainNode.m_revengeButton.height - _mainNode.m_revengeButton.m_effectNode.actualHeight) / 2;
            _mainNode.m_revengeButton.m_effectNode.y = offsetY + _mainNode.m_revengeButton.m_effectNode.actualHeight / 2;
        }
        
        // An areaId of 0 falls back to the current area before the ship data is fetched.
        int areaId = DictionaryConvert.intValue(_opponentData, "areaId");
        if (areaId == 0)
        {
            areaId = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetCurrentAreaData().AreaId;
        }
        SpaceShipData spaceShipData = DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.GetSpaceShipData(areaId);
		// The container is set to 2 before the skeleton is created at 1/2 scale. After creation
		// the x scale becomes -2, which mirrors the ship horizontally.
		_mainNode.m_shipSaNode.m_shipSaNode.SetScale(2f, 2f);
        string shipShowName = "SpaceShip" + ObjectConvert.toString(spaceShipData.SpaceShipId);
        _spaceShipSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(shipShowName, 1f / 2, _mainNode.m_shipSaNode.m_shipSaNode);
        _spaceShipSa.setAnimationForTrack(0, "fire_normal_hold", true);
		_mainNode.m_shipSaNode.m_shipSaNode.SetScale(-2f,2f);

		// 爆炸动画
		if (_shipEffectSa == null)
		{
            string shipEffectResourcePath = "eft_boom_7";
            _shipEffectSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(shipEffectResourcePath, 2f, _mainNode.m_shipSaNode.m_shipEffectSaNode);
			_shipEffectSa.visible = false;
		}

		// 准星动画
		if (_shipAimSa == null)
		{
			string shipAimResourcePath = "eft_ui_19";
			_shipAimSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(shipAimResourcePath, 2f, _mainNode.m_aimSaNode.m_saNode);
			_shipAimSa.visible = false;
			float aimScale = GlobalController.Instance.FullScreenSaScale;
			if (aimScale != 1)
			{
				_mainNode.m_aimSaNode.scale = new Vector2(aimScale, aimScale);

				// With a non-1 scale, the aim node is centred on the whole screen (GRoot), not on
				// its parent.
				float offsetX = (GRoot.inst.width - _mainNode.m_aimSaNode.actualWidth) / 2;
				_mainNode.m_aimSaNode.x = offsetX;
				float offsetY = (GRoot.inst.height - _mainNode.m_aimSaNode.actualHeight) / 2;
				_mainNode.m_aimSaNode.y = offsetY;
			}

		}
        // 蓝线动画
        if (_blueLineEffectSa == null)
        {
            string resourcePath = "eft_ui_153";
            _blueLineEffectSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(resourcePath, 2f, _blueLineAvatarNode.m_blueLineAnim);
            _blueLineEffectSa.visible = false;
        }


        _startButton.UpdateStatus(SpaceShipStartButton.StartStatus);

        string name = DictionaryConvert.stringValue(_opponentData, "userName");
        string noNameKey = Common.LocalizedStringForKey("没有名字");
        // A null userName shows the localized placeholder, both on the avatar and on the start
        // button.
        name = name == null ? noNameKey : name;
        _blueLineAvatarNode.m_userNameText.text = name;

        _startButton.UpdateUserName(name);
	}

	// 开始战斗
	private void StartEvent()
	{
        // Starting the attack locks the button and sends the request, with isRevenge 1 only in
        // revenge mode. The outcome reaches this window only through the notifications registered
        // in OnInit.
        if (_showBattleNode.visible)
        {
            _showBattleNode.PlayShowInAnimation();
        }

        _startButton.touchable = false;

        int uid = DictionaryConvert.intValue(_opponentData, "userId");
		int isRevenge = 0;
		if (_modelType.Equals("revenge"))
		{
			isRevenge = 1;
		}
		DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.WebSurpriseAttack(uid, isRevenge);

        NotificationCenter.Default.Post("GuideEndSurpriseGuideNotification");

        // Pauses energy and gold bar updates, with zero adjustments for honour and gold.
        StopUpdateResource(0,0);
    }

	// 加好友界面
	private void FriendsEvent()
	{
		// Opens the friends-type selection window for the current opponent's id.
		int uid = DictionaryConvert.intValue(_opponentData, "userId");
		FriendsAndRevengeWindow _surpriseFriendsWindow = new FriendsAndRevengeWindow(FriendsAndRevengeWindow.FriendsType, uid);
		DataHandler<PopupDataHandler,Dictionary<string,object>>.Instance.ShowWindow(_surpriseFriendsWindow);
	}

	// 加复仇界面
	private void RevengeEvent()
	{
		// Same as FriendsEvent, but opens the window in revenge mode.
		int uid = DictionaryConvert.intValue(_opponentData, "userId");
		FriendsAndRevengeWindow _surpriseFriendsWindow = new FriendsAndRevengeWindow(FriendsAndRevengeWindow.RevengeType, uid);
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(_surpriseFriendsWindow);
	}

	/// <summary>
	///  打开结束按钮
	/// </summary>
	private void FinishEvent()
	{     
        // With rewards present, closing does not trigger the guide, and the reward window is shown
        // after this one closes.
        if (_rewards != null)
        {
            ClosePopupTriggerGuide = false;
        }
        
		CloseBtnEvent();
       
		if (_rewards != null)
		{
			Dictionary<string, object> reward = new Dictionary<string, object>();
			
			for (int i = 0; i < _rewards.Count; i++)
			{
				Dictionary<string, object> resource = ListConvert.dictionaryValue(_rewards, i);
				string key = DictionaryConvert.stringValue(resource, "key");
				int count = DictionaryConvert.intValue(resource, "count");
				Dictionary<string, object> resorceConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
				string type = DictionaryConvert.stringValue(resorceConfig, "type");
				string showName = DictionaryConvert.stringValue(resorceConfig, "fid");
                
				// For gold entries, count is rewritten in place to count + buffCount, so _rewards
				// itself changes. A tip is added only when buffCount > 0. Example: 100 + 20 gives
				// 120, with a tip.
				if (type.Equals("resource") && showName.Equals("gold"))
                {
                    int buffCount = DictionaryConvert.intValue(resource, "buffCount");
                    resource["count"] = (buffCount + count);
                    if (buffCount > 0)
                    {
                        resource["tips"] = Common.LocalizedStringForKey("BUFF EFFECT");
                    }
                }
			}
			reward.Add("rewards", _rewards);

			if (_modelType.Equals("revenge"))
			{
                reward.Add("title", Common.LocalizedStringForKey("复仇获得"));
			}
			// RewardWindow gets a one-item list holding "rewards", plus "title" in revenge mode.
			RewardWindow rewardWindow = new RewardWindow(new List<object>(){reward});
            rewardWindow.IsShipAttack = true;
            rewardWindow.onRemovedFromStage.Add(RewardWindowCloseEvent);
			DataHandler<PopupDataHandler, Dictionary<string,object>>.Instance.ShowWindow(rewardWindow);
		}

		// 展示金币刷新
		List<object> resources = new List<object>();
		resources.Add("gold");
        resources.Add("honour");
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.RecoverUpdateResource(PVPShipAttackWindow.WindowResourceName, resources);
	}

    /// <summary>
    /// 奖励界面关闭时刷新复仇记录
    /// </summary>
    private void RewardWindowCloseEvent()
    {
        // Fetches the record list only in revenge mode, and only when WebRecordListNow is false.
        if (_modelType.Equals("revenge") && !DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.WebRecordListNow)
        {
            DataHandler<SpaceShipDataHandler, Dictionary<string, object>>.Instance.WebGetRecordList(true);
        }
    }

	private void PlayEmotionNodeAnimation()
	{
		// The emotion node starts invisible, 164 px below its rest point. Any earlier sequence is
		// killed, so repeated calls do not stack tweens.
		_emotionNode.alpha = 0;
		_emotionNode.visible = true;

		_emotionNode.y = _emotionNodePoint.y + 164;
        
		_shipAimSa.visible = false;
		_shipEffectSa.visible = false;
		if (_emotionAnimation != null)
		{
			_emotionAnimation.Kill();
			_emotionAnimation = null;
		}
		_emotionAnimation = DOTween.Sequence();
		_emotionAnimation.SetTarget(this);

        // Effect timeline: wait 0.5 s, show the aim, wait 1/0.3 ≈ 3.33 s, then explode. After a
        // further 13/30 ≈ 0.43 s the loop starts, about 4.27 s after the start.
        Sequence CATEffectAnimation = DOTween.Sequence();
        CATEffectAnimation.SetTarget(this);
        CATEffectAnimation.AppendInterval(0.5f);
        CATEffectAnimation.AppendCallback(delegate()
            {
                _shipAimSa.visible = true;
                _shipAimSa.setAnimationForTrack(0, "ui1", false);
            });
        CATEffectAnimation.AppendInterval(1 / 0.3f);
        bool attacked = DictionaryConvert.boolValue(_opponentData, "attacked");
        // A hit plays "boom1" and switches the ship to its broken hold. A miss plays "boom2" and
        // leaves the ship as it is.
        if (attacked)
        {
            CATEffectAnimation.AppendCallback(delegate()
                {
                    _shipEffectSa.visible = true;
                    _shipEffectSa.setAnimationForTrack(0, "boom1", false);
                    _spaceShipSa.setAnimationForTrack(0, "fire_broken_hold", true);
                });
        }
        else
        {
            CATEffectAnimation.AppendCallback(delegate()
                {
                    _shipEffectSa.visible = true;
                    _shipEffectSa.setAnimationForTrack(0, "boom2", false);
                });
        }
        CATEffectAnimation.AppendInterval(13f / 30);

        CATEffectAnimation.AppendCallback(delegate()
            {
                LoopEmotionNodeAnimation();
            });


        // Join starts each sub-sequence at time 0 of _emotionAnimation, so the effect, bob, shake
        // and scale timelines run in parallel.
        _emotionAnimation.Join(CATEffectAnimation);

        if (_selectedItem != 0)
        {
            // The icon rises into place and fades in over 4/15 ≈ 0.27 s, then bobs 12 px twice. It
            // holds until about 3.87 s, snaps 216 px up and settles with a damped bounce, ending
            // near 4.53 s.
            Sequence ItemIconUpDownAnimation = DOTween.Sequence();
            ItemIconUpDownAnimation.SetTarget(this);
            Tween item0_0 = _emotionNode.TweenMoveY(_emotionNodePoint.y, 4f / 15);
            ItemIconUpDownAnimation.Append(item0_0);
            Tweener item0_1 = _emotionNode.TweenFade(1f, 4f / 15);
            ItemIconUpDownAnimation.Join(item0_1);
            Tween item1 = _emotionNode.TweenMoveY(_emotionNodePoint.y - 12, 0.8f);
            ItemIconUpDownAnimation.Append(item1);
            Tween item2 = _emotionNode.TweenMoveY(_emotionNodePoint.y, 0.8333333f);
            ItemIconUpDownAnimation.Append(item2);
            Tween item3 = _emotionNode.TweenMoveY(_emotionNodePoint.y - 12, 0.8f);
            ItemIconUpDownAnimation.Append(item3);
            Tween item4 = _emotionNode.TweenMoveY(_emotionNodePoint.y, 0.7f);
            ItemIconUpDownAnimation.Append(item4);
			// 元素发白持续时间
            ItemIconUpDownAnimation.AppendInterval(0.46666667f);
            Tween item5 = _emotionNode.TweenMoveY(_emotionNodePoint.y - 216, 2f / 60);
            ItemIconUpDownAnimation.Append(item5);
            Tween item6 = _emotionNode.TweenMoveY(_emotionNodePoint.y - 110, 0.1f);
            ItemIconUpDownAnimation.Append(item6);
            Tween item7 = _emotionNode.TweenMoveY(_emotionNodePoint.y - 26, 8f / 60);
            ItemIconUpDownAnimation.Append(item7);
            Tween item8 = _emotionNode.TweenMoveY(_emotionNodePoint.y + 4, 8f / 60);
            ItemIconUpDownAnimation.Append(item8);
            Tween item9 = _emotionNode.TweenMoveY(_emotionNodePoint.y - 4, 8f / 60);
            ItemIconUpDownAnimation.Append(item9);
            Tween item10 = _emotionNode.TweenMoveY(_emotionNodePoint.y, 8f / 60);
            ItemIconUpDownAnimation.Append(item10);
            _emotionAnimation.Join(ItemIconUpDownAnimation);

            // Shake bursts of five 1/15 s steps run at 0.5–0.83 s and 2.07–2.4 s. The large tilt
            // starts at 3.77 s.
            Sequence ItemShakeAnimation = DOTween.Sequence();
            ItemShakeAnimation.SetTarget(this);
            ItemShakeAnimation.AppendInterval(0.5f);
            Tween rotation0_0 = _emotionNode.TweenRotate(-4f, 4 / 60f);
            ItemShakeAnimation.Append(rotation0_0);
            Tween rotation0_1 = _emotionNode.TweenRotate(4f, 4 / 60f);
            ItemShakeAnimation.Append(rotation0_1);
            Tween rotation0_2 = _emotionNode.TweenRotate(-4f, 4 / 60f);
            ItemShakeAnimation.Append(rotation0_2);
            Tween rotation0_3 = _emotionNode.TweenRotate(4f, 4 / 60f);
            ItemShakeAnimation.Append(rotation0_3);
            Tween rotation0_4 = _emotionNode.TweenRotate(0f, 4 / 60f);
            ItemShakeAnimation.Append(rotation0_4);

            ItemShakeAnimation.AppendInterval(0.7666667f + 0.466666675f);
            Tween rotation1_0 = _emotionNode.TweenRotate(-4f, 4 / 60f);
            ItemShakeAnimation.Append(rotation1_0);
            Tween rotation1_1 = _emotionNode.TweenRotate(4f, 4 / 60f);
            ItemShakeAnimation.Append(rotation1_1);
            Tween rotation1_2 = _emotionNode.TweenRotate(-4f, 4 / 60f);
            ItemShakeAnimation.Append(rotation1_2);
            Tween rotation1_3 = _emotionNode.TweenRotate(4f, 4 / 60f);
            ItemShakeAnimation.Append(rotation1_3);
            Tween rotation1_4 = _emotionNode.TweenRotate(0f, 4 / 60f);
            ItemShakeAnimation.Append(rotation1_4);
            
			// 结束发白前上下摇晃
            ItemShakeAnimation.AppendInterval(0.466666675f + 0.9f);
            Tween rotation2_0 = _emotionNode.TweenRotate(-18f, 2f / 60f);
            ItemShakeAnimation.Append(rotation2_0);
            Tween rotation2_1 = _emotionNode.TweenRotate(-14f, 0.1f);
            ItemShakeAnimation.Append(rotation2_1);
            Tween rotation2_2 = _emotionNode.TweenRotate(7f, 4 / 60f);
            ItemShakeAnimation.Append(rotation2_2);
            Tween rotation2_3 = _emotionNode.TweenRotate(-4f, 4 / 60f);
            ItemShakeAnimation.Append(rotation2_3);
            Tween rotation2_4 = _emotionNode.TweenRotate(2f, 4 / 60f);
            ItemShakeAnimation.Append(rotation2_4);
            Tween rotation2_5 = _emotionNode.TweenRotate(-2f, 4 / 60f);
            ItemShakeAnimation.Append(rotation2_5);
            Tween rotation2_6 = _emotionNode.TweenRotate(0f, 4 / 60f);
            ItemShakeAnimation.Append(rotation2_6);
			// 结束发白前上下摇晃结束
            _emotionAnimation.Join(ItemShakeAnimation);

            // Scale pops to 1.16 run at 0.5 s and 2.1 s, in step with the shakes. A slow squeeze
            // to 0.98 over 4/3 s ends with a pop at 3.77 s.
            Sequence ItemScaleAnimation = DOTween.Sequence();
            ItemScaleAnimation.SetTarget(this);
            ItemScaleAnimation.AppendInterval(0.5f);
            Tween scale0_0 = _emotionNode.TweenScale(new Vector2(1.16f, 1.16f), 4 / 60f).setCurveEase(0.3f, 0.0f, 0.88f, 1f);
            ItemScaleAnimation.Append(scale0_0);
            ItemScaleAnimation.AppendInterval(0.2f);
            Tween scale0_1 = _emotionNode.TweenScale(new Vector2(1, 1), 4 / 60f).setCurveEase(0.3f, 0.0f, 0.88f, 1f);
            ItemScaleAnimation.Append(scale0_1);

            ItemScaleAnimation.AppendInterval(0.6f + 0.466666675f + 0.2f);
            Tween scale1_0 = _emotionNode.TweenScale(new Vector2(1.16f, 1.16f), 4 / 60f).setCurveEase(0.3f, 0.0f, 0.88f, 1f);
            ItemScaleAnimation.Append(scale1_0);
            ItemScaleAnimation.AppendInterval(0.2f);
            Tween scale1_1 = _emotionNode.TweenScale(new Vector2(1, 1), 4 / 60f).setCurveEase(0.3f, 0.0f, 0.88f, 1f);
            ItemScaleAnimation.Append(scale1_1);
            

            Tweener scale2_0 = _emotionNode.TweenScale(new Vector2(0.98f, 0.98f), 4f / 3);
            ItemScaleAnimation.Append(scale2_0);
            Tweener scale2_1 = _emotionNode.TweenScale(new Vector2(1.12f, 1.12f), 2f / 60f);
            ItemScaleAnimation.Append(scale2_1);
            Tweener scale2_2 = _emotionNode.TweenScale(new Vector2(1f, 1f), 2f / 60f);
            ItemScaleAnimation.Append(scale2_2);


            _emotionAnimation.Join(ItemScaleAnimation);
        }
  
		// The avatar rotation starts when the combined sequence starts, not when the effects fire.
		_emotionAnimation.Play().OnStart(delegate {

			// 表情节点动画开始播放
			_blueLineAvatarNode.PlayRotationAnimation();
		});

	}

	// 循环执行的表情上下动画
	private void LoopEmotionNodeAnimation()
	{
		// One 6 px rise and fall of 0.8 s each. Its completion marks the emotion side done for
		// CheckAnimationOver.
		_loopEmotionAnimation = DOTween.Sequence();
		_loopEmotionAnimation.SetTarget(this);
		Tween loopItemUp = _emotionNode.TweenMoveY(_emotionNodePoint.y - 6, 0.8f);
		Tween loopItemDown = _emotionNode.TweenMoveY(_emotionNodePoint.y, 0.8f);
		_loopEmotionAnimation.Append(loopItemUp);
		_loopEmotionAnimation.Append(loopItemDown);
		_loopEmotionAnimation.SetLoops(1, LoopType.Yoyo);
		_loopEmotionAnimation.OnComplete(delegate() {					
			_emotionAnimationOver = true;
			CheckAnimationOver();
		});
	}

	private void CheckAnimationOver()
	{
        // Both sides must be done. Whichever callback runs second enables the finish button.
        if (_emotionAnimationOver && _startButtonAnimationOver)
		{
            _mainNode.m_finishButton.touchable = true;
		}
	}

    /// <summary>
    /// 飞船展示动画状态归零 开始
    /// </summary>
    private void PlayShipShowInAnimationStatus()
    {
        // 文本和头像展示操作
        _blueLineAvatarNode.m_userNameText.alpha = 0;
        // Sets the starting state for PlayShipShowInAnimation; the next call fades both back in.
        _spaceShipSa.opacity = 0;
    }
    /// <summary>
    /// 飞船展示动画 开始
    /// </summary>
    private void PlayShipShowInAnimation()
    {
        // The ship jumps 1008 px left, then overshoots 52 px right of its rest x in 0.1 s and
        // returns in another 0.1 s. At the same time the ship fades to opacity 1 in 0.1 s. When
        // the name fade ends, the blue line plays "ui1".
        Vector2 shipLocalPoint = _mainNode.m_shipSaNode.xy;
        Vector2 shipStartPoint = new Vector2(-1008f, 0);
        _mainNode.m_shipSaNode.x = shipLocalPoint.x + shipStartPoint.x;
        Sequence shipIn = DOTween.Sequence();
        shipIn.SetTarget(this);
        Tween shipInMup = _mainNode.m_shipSaNode.TweenMoveX(shipLocalPoint.x + 52f, 1 / 10f);
        shipIn.Append(shipInMup);
        Tween shipInMown = _mainNode.m_shipSaNode.TweenMoveX(shipLocalPoint.x, 1 / 10f);
        shipIn.Append(shipInMown);
        shipIn.Play();
        DOTween.To(() => _spaceShipSa.opacity, x => { _spaceShipSa.opacity = x; }, 1f, 1 / 10f);
        _blueLineAvatarNode.m_userNameText.TweenFade(1, 1 / 10f).Play().OnComplete(delegate
            {                
                PlayBlueLineScaleAnimation("ui1");
            });
    }

	protected override void OnShown()
	{
        // CanSelectRevengeOpponent is decided before base.OnShown. It needs non-revenge mode, a
        // non-friend opponent and non-null ShowSurpriseOther data.
        CanSelectRevengeOpponent = false;
        Dictionary<string, object> data = null;
        if (_isRevenge == false)
        {
            bool isFriend = DictionaryConvert.boolValue(_opponentData, "isFriend");
            if (isFriend == false)
            {
                int uid = DictionaryConvert.intValue(_opponentData, "userId");

                data = DataHandler<SurpriseDataHandler, Dictionary<string, object>>.Instance.ShowSurpriseOther(uid);
            }

        }
        if (data != null)
        {
            CanSelectRevengeOpponent = true;
        }

		// 个人展示
		base.OnShown();
        
        // Revenge mode already has its result, so it plays it at once with blue line "ui3".
        // Otherwise the window waits for StartEvent and plays "ui1".
        if (_isRevenge)
        {
            SurpriseAttackStart();
            PlayBlueLineScaleAnimation("ui3");
        }
        else
        {
            bool hasGuideOp = DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.IsGuiding;
            // During guide 6 the battle preview is never shown.
            if (hasGuideOp && DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.CurrentGuideData.GuideId == 6)
            {
                CanSelectRevengeOpponent = false;
            }

            if (CanSelectRevengeOpponent)
            {
                _showBattleNode.ReloadData(data);
                _showBattleNode.visible = true;
            }
            
            PlayBlueLineScaleAnimation("ui1");
            
        }
        
        
        // In surprise mode the cover fades out over 0.1 s and is then hidden by its callback. In
        // all other modes it is hidden at once.
        if (_modelType.Equals("surprise"))
        {
                Sequence twoLevelScujAnimation = DOTween.Sequence();
                twoLevelScujAnimation.SetTarget(this);
                twoLevelScujAnimation.Append(_mainNode.m_cover.TweenFade(0, 1 / 10f).setCurveEase(1 / 4.0f, 0.0f, 3f / 4f, 1f)).AppendCallback(_mainNode.m_cover.hideCallBack());
        }
        else
        {
            _mainNode.m_cover.visible = false;
        }
	}
    /// <summary>
    /// 蓝线骨骼动画切换播放
    /// 完成时触发头像动画
    /// </summary>
    /// <param name="uiIndex">
    /// ui1—>ui5
    /// </param>
    private void PlayBlueLineScaleAnimation(string uiIndex)
    {
        // Clears the tracks and plays the clip once. Each call adds a Complete handler, but a
        // handler acts only for the track entry created in its own call, so only the latest clip
        // starts the avatar scale.
        _blueLineEffectSa.clearTracks();
        _blueLineEffectSa.visible = true;
        TrackEntry animationTrackEntry = _blueLineEffectSa.setAnimationForTrack(0, uiIndex, false);
        _blueLineEffectSa.state.Complete += delegate(TrackEntry trackEntry) {
            if (animationTrackEntry == trackEntry)
            {                                
                Debug.LogWarning("蓝线骨骼动画播放完成");
                _blueLineAvatarNode.PlayAvatarScaleAnimation();
            }
        };
    }
    /// <summary>
    /// 停止资源更新
    /// </summary>
    public void StopUpdateResource(int honour, int gold)
    {
        // Energy and gold bar updates are paused under this window's key. The honour and gold
        // counts are passed as the adjustments shown meanwhile.
        List<object> stopResources = new List<object>();
        stopResources.Add("energy");
        stopResources.Add("gold");

        List<object> updateResources = new List<object>();
        updateResources.Add(new Dictionary<string, object>() { { "key", "honour" }, { "count", honour } });
        updateResources.Add(new Dictionary<string, object>() { { "key", "gold" }, { "count", gold } });

        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.StopUpdateResource(WindowResourceName, stopResources, updateResources);
    }
    /// <summary>
    /// 恢复资源更新
    /// </summary>
    public void RecoverUpdateResource()
    {
        // Resumes gold and honour bar updates under the same key used by StopUpdateResource.
        List<object> resources = new List<object>();
        resources.Add("gold");
        resources.Add("honour");
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.RecoverUpdateResource(PVPShipAttackWindow.WindowResourceName, resources);
    }
}
