/// <summary>
/// Gathers the string names used by the guide flow as public constants and holds nothing else. Most
/// values repeat their constant's own name. Because a name is matched as a string, changing a value
/// detaches every observer of the old one. The constants fall into loose groups: popup and touch
/// signals, checks tagged WebGuide, GuideEnd names for finished guides, GuideStepIn names for steps
/// waiting on an animation or touch, and later touch and flight-shooting signals.
/// </summary>
public class GuideNotification
{
    /// <summary>
    /// Popup show and hide and a touch on the guide layer mask, named without any guide-step
    /// prefix.
    /// </summary>
    public const string PopupWindowOnShowNotification = "PopupWindowOnShowNotification";    
    public const string PopupWindowOnHideNotification = "PopupWindowOnHideNotification";    
    public const string TouchGuideLayerMaskNotification = "TouchGuideLayerMaskNotification";    
    /// <summary>
    /// The names tagged WebGuide in their trailing comment run through the friend-boss guide end.
    /// The GuideEnd names after them carry no such tag.
    /// </summary>
    public const string BackHomeGuideCheckNotification = "BackHomeGuideCheckNotification";	//WebGuide	//宇宙歸來
    public const string IntensifyExploreGuideCheckNotification = "IntensifyExploreGuideCheckNotification";	//WebGuide	//強化探索
    public const string HonourShopReloadGuideCheckNotification = "HonourShopReloadGuideCheckNotification";	//WebGuide	//榮譽商店
    public const string AutoExploreShowOutGuideCheckNotification = "AutoExploreShowOutGuideCheckNotification";	//WebGuide	//智能探索
    public const string ExploreGetShieldsCheckNotification = "ExploreGetShieldsCheckNotification";	//WebGuide	//探索成本(黃盾)
    /// <summary>
    /// Each GuideEnd name marks one finished guide, so every guide has its own name to observe.
    /// </summary>
    public const string GuideEndSurpriseGuideNotification = "GuideEndSurpriseGuideNotification";	//WebGuide	// 遇襲引導結束
    public const string GuideEndOpenBoxGuideNotification = "GuideEndOpenBoxGuideNotification";	//WebGuide	// 開箱引導結束
    public const string GuideEndUnlockHeroGuideNotification = "GuideEndUnlockHeroGuideNotification";	//WebGuide	// 解鎖英雄引導結束
    public const string GuideEndUpgradeUseHeroExpGuideNotification = "GuideEndUpgradeUseHeroExpGuideNotification";	//WebGuide	// 升級英雄引導結束
    public const string GuideEndUpgradeMonsterGuideNotification = "GuideEndUpgradeMonsterGuideNotification";	//WebGuide	// 升級怪獸引導結束
    public const string GuideEndFriendBossAddButtonGuideNotification = "GuideEndFriendBossAddButtonGuideNotification";	//WebGuide	// 讚美王增加按鈕引導結束
    public const string GuideEndShipRewardGetGuideNotification = "GuideEndShipRewardGetGuideNotification";				// 礦艙領取引導結束
    public const string GuideEndTouchRevengeButtonGuideNotification = "GuideEndTouchRevengeButtonGuideNotification";	// 復仇觸發引導結束
    public const string GuideEndHeroRelayGuideNotification = "GuideEndHeroRelayGuideNotification";						// 替換英雄引導結束
    public const string GuideEndOpenFriendBossGuideNotification = "GuideEndOpenFriendBossGuideNotification";			// 開啟讚美王引導結束
    public const string GuideEndSelectFriendTeamGuideNotification = "GuideEndSelectFriendTeamGuideNotification";	// 挑選讚美王戰隊引導結束
    public const string GuideEndReplaceFriendTeamGuideNotification = "GuideEndReplaceFriendTeamGuideNotification";	// 替換讚美王戰隊結束	

    /// <summary>
    /// GuideStepIn names mark a step that is waiting, mostly on an animation finishing or on a
    /// particular touch.
    /// </summary>
    public const string GuideStepInWaitBattlePrepareAnimationNotification = "GuideStepInWaitBattlePrepareAnimationNotification";                // 正式戰鬥預備表演結束
    public const string GuideStepInWaitGameOverPveAnimationNotification = "GuideStepInWaitGameOverPveAnimationNotification";						// 一般戰鬥結束表演完成
    public const string GuideStepInWaitGameOverAnimationNotification = "GuideStepInWaitGameOverAnimationNotification";								// 正式戰鬥結束表演完成
    public const string GuideStepInSelectHeroExpItemNotification = "GuideStepInSelectHeroExpItemNotification";										// 選擇英雄經驗素材道具                            
    public const string GuideStepInWaitRewardPopupWindowAnimationNotification = "GuideStepInWaitRewardPopupWindowAnimationNotification";				// 等待探索獎勵彈窗表演完成                          
    public const string GuideStepInWaitExploreAnimationNotification = "GuideStepInWaitExploreAnimationNotification";									// 等待探索好開始時表演完成                          
    public const string GuideStepInWaitExploreRewardAnimationNotification = "GuideStepInWaitExploreRewardAnimationNotification";						// 等待探索好結束時表演動畫完成
    public const string GuideStepInShipFixAnimationNotification = "GuideStepInShipFixAnimationNotification";											// 等待太空船修理動畫
    public const string GuideStepInTouchGoButtonNotification = "GuideStepInTouchGoButtonNotification";												// 觸發GO界面中的enter按鈕                            
    public const string GuideStepInTouchShipExploreNotification = "GuideStepInTouchShipExploreNotification";										// 觸發探索按鈕                                    
    public const string GuideStepInUpgradeSpaceShipGuideNotification = "GuideStepInUpgradeSpaceShipGuideNotification";								// 升級太空船                            
    public const string GuideStepInUpgradeShipPartNotification = "GuideStepInUpgradeShipPartNotification";											// 升級太空船零件                       
    public const string GuideStepInWaitOpenMonsterAnimationNotification = "GuideStepInWaitOpenMonsterAnimationNotification";						// 開啟怪獸培養結束
    public const string GuideStepInSelectMonsterItemNotification = "GuideStepInSelectMonsterItemNotification";										// 選擇怪獸培養素材                            
    public const string GuideStepInTouchHonourShopUniqueTabNotification = "GuideStepInTouchHonourShopUniqueTabNotification";						// 等待專屬商品上鎖表演結束，接下來進入專屬商品觸發狀態
    public const string GuideStepInTouchSpaceShipRewardSideNotification = "GuideStepInTouchSpaceShipRewardSideNotification";						// 等待太空船船艙開啟彈窗表演結束，接下來進入快速離線獎勵箱觸發狀態
    /// <summary>
    /// Names here drop the GuideStepIn prefix although they sit with the step signals, so a search
    /// by prefix misses them.
    /// </summary>
    public const string ResourcesRefreshGuideCheckNotification = "ResourcesRefreshGuideCheckNotification";											// 黃盾按鈕
    public const string TouchSpaceShipPartCostButtonNotification = "TouchSpaceShipPartCostButtonNotification";										// 觸發升級船艙零件的價格按鈕
    public const string SpaceShipRewardAnimationEndNotification = "SpaceShipRewardAnimationEndNotification";										// 領取獎勵引導時等待礦礦離開畫面
    public const string SpaceShipRewardMoveAnimationEndNotification = "SpaceShipRewardMoveAnimationEndNotification";								// 領取獎勵引導時等待獎勵面板動畫表演完成
    public const string ResourcesGoldNowGuideNotification = "ResourcesGoldNowGuideNotification";														// 引導領取當前礦礦   

    /// <summary>
    /// Step signals for first touches in the hero screens and for several buttons. The GuideTrigger
    /// names further down resume a guide after another screen.
    /// </summary>
    public const string GuideStepInHeroMonsterTabTouchNotification = "GuideStepInHeroMonsterTabTouchNotification";                                      // 第一次觸發英雄怪物頁籤
    public const string GuideStepInHeroUpgradeTabTouchNotification = "GuideStepInHeroUpgradeTabTouchNotification";                                      // 第一次觸發英雄升級頁籤
    public const string GuideStepInHeroUpgradeTouchNotification = "GuideStepInHeroUpgradeTouchNotification";                                            // 第一次觸發英雄升級頁籤                                        
    public const string GuideStepInTouchFriendButtonNotification = "GuideStepInTouchFriendButtonNotification";                                          // 領取次元收藏
    public const string GuideStepInTouchBlockButtonNotification = "GuideStepInTouchBlockButtonNotification";                                            // 生活區按鈕                                                
    public const string GuideStepInTouchSpaceShipDashOpenButtonNotification = "GuideStepInTouchSpaceShipDashOpenButtonNotification";                    // 查看進度
    public const string GuideTriggerWithFosterageVistResultNotification = "GuideTriggerWithFosterageVistResultNotification";						        // 領取育成結算界面結束引導繼續
    public const string GuideTriggerWithAreaMapToUpgradeShipNotification = "GuideTriggerWithFosterageVistResultNotification";						        // 從地圖界面返回升級太空船界面引導繼續
    public const string GuideInTouchCloseNotification = "GuideInTouchCloseNotification";
    public const string GuideInHideGesturesNotification = "GuideInHideGesturesNotification";

    public const string GuideInDashEndMoveFinishNotification = "GuideInDashEndMoveFinishNotification";

    /// <summary>
    /// The two flight-shoot names keep the fire-button touch apart from firing during a formal
    /// battle, so a step can wait on either.
    /// </summary>
    public const string GuideStepInTouchFlightShootButtonNotification = "GuideStepInTouchFlightShootButtonNotification";                                // 點擊飛機開火按鈕
    public const string GuideStepInTouchFlightShootInBattleNotification = "GuideStepInTouchFlightShootInBattleNotification";                            // 正式戰鬥中的飛機開火
}
