/*
 * Runs the honour shop popup and registers its own asset package through a small loader that adds
 * the package synchronously and calls back at once. On init the window fills its top bar, selects
 * the tab page, loads honour shop data into the shop node and may clear buy counts before a shop
 * refresh. It then subscribes to four notifications: reload, new monster, hero unlock and
 * purchase. The hero-unlock and purchase handlers share `_heroId` and `_rewardId`, and a
 * hero-piece popup needs both set, so their order matters.
 */
using System.Collections.Generic;
using FairyGUI;
using Spine;
using Spine.Unity;
using QuavoLin.NotificationCenter;

/// <summary>
/// Package loader for the shop windows; Load completes synchronously, so `loaded` is true and the
/// callback has run before Load returns.
/// </summary>
internal class ShopUISource : IUISource
{
    #region Private Attributes
    private bool _loaded;
    #endregion

    #region Constructor
    public ShopUISource()
    {
    }
    #endregion

    #region IUISource Methods
    public string fileName { get; set; }
    public bool loaded { get { return _loaded; } }

    public void Load(UILoadCallback callback)
    {
        CacheManager.AddPackage("Desc_Shop");

        _loaded = true;
        // The callback runs only after `_loaded` is set, so code reacting to it already sees the
        // source as loaded.
        callback();
    }

    /// <summary>
    /// Undoes Load; each window calls this from its own Dispose for the source it created.
    /// </summary>
    public void RemovePackage()
    {
        CacheManager.RemovePackage("Desc_Shop");
    }
    #endregion
}


public class HonourShopWindow : PopupWindow
{
    #region Const Attributes
    public const string ShopTabHonour = "Honour";
    public const string ShopSubTabNormal = "normal";
    public const string ShopSubTabUnique = "unique";
    #endregion

    #region Private Orivate Attributes
    private Desc_Shop.UI_HonourShopPopupNode _mainNode;
    private ShopUISource _uiSource;
    private string _tabName;
    private string _subTabName;
    /// <summary>
    /// Reward of the latest purchase, kept until a hero-piece popup consumes it; 0 means none
    /// pending.
    /// </summary>
    private int _rewardId;
    /// <summary>
    /// Hero from the latest unlock notification, kept until a purchase and a popup consume it; 0
    /// means none pending.
    /// </summary>
    private int _heroId;
    #endregion

    #region Constructor
    /// <summary>
    /// A bare `new HonourShopWindow()` binds to this overload rather than the one with optional
    /// parameters; both give the same defaults.
    /// </summary>
    public HonourShopWindow()
    {
        _uiSource = new ShopUISource();
        AddUISource(_uiSource);

        _tabName = ShopTabHonour;
        _subTabName = ShopSubTabNormal;

        PackageName = "Desc_Shop";
        ResourceName = "HonourShopPopupNode";
    }

    public HonourShopWindow(string tabName = ShopTabHonour, string subTabName = ShopSubTabNormal)
    {
        _uiSource = new ShopUISource();
        AddUISource(_uiSource);

        _tabName = tabName;
        _subTabName = subTabName;

        PackageName = "Desc_Shop";
        ResourceName = "HonourShopPopupNode";
    }

    #endregion

    #region getter setter
    public Desc_Shop.UI_HonourShopPopupNode MainNode
    {
        get { return _mainNode; }
    }
    #endregion

    #region Public Methods
    public override void Dispose()
    {
        // Removes this window's package before the base class disposes.
        _uiSource.RemovePackage();
        base.Dispose();
    }
    #endregion

    #region Private Methods
    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = contentPane as Desc_Shop.UI_HonourShopPopupNode;

        _topView.ReloadUI(UIProtocol.ResourceReloadHonourShop | ResourceReloadOption.Gem);
        _topView.ReloadLocation(UIProtocol.ResourceLocationTypeLeft);

        _mainNode.m_tab.selectedPage = _tabName;

        var m_shop = _mainNode.m_shop as Desc_Shop.HonourShopNode;
        // The shop node is given data before ReloadTab, which reads the sub-tab from that data.
        m_shop.ShopData = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.GetShopData(ShopId.Honour);
        m_shop.ReloadTab(_subTabName);

        // If the honour shop refresh time has come, stored buy counts are cleared before the shops
        // are refreshed.
        var isRefresh = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.CheckHonourShopRefreshTime();
        if (isRefresh)
        {
            DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.CleanBuyCountData();
        }
        // RefreshShop is called here only when RefreshShops returns false; the ReloadNotification
        // handler below also calls RefreshShop.
        var refresh = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.RefreshShops(true);
        if (!refresh)
        {
            RefreshShop();
        }

        NotificationCenter.Default.Register("ReloadNotification", this, (msg) =>
        {
            RefreshShop(msg);
        });

        NotificationCenter.Default.Register("MonsterAddPopupNotification", this, (msg) =>
        {
            MonsterAddPopup(msg);
        });

        // Stores the hero before trying the popup; if no purchase reward is pending yet,
        // PopupHeroUnlockWindow returns and the id waits for BuyProductNotification.
        NotificationCenter.Default.Register("HeroUnlockNotification", this, (msg) =>
        {
            int heroId = msg.UserInfo.toInt();
            _heroId = heroId;
            PopupHeroUnlockWindow(heroId);
        });

        NotificationCenter.Default.Register("BuyProductNotification", this, (msg) =>
        {
            ShopProductData productData = msg.UserInfo as ShopProductData;

            // The reward id is reset first, so a notification without product data leaves no stale
            // reward behind.
            _rewardId = 0;
            if (productData == null)
            {
                return;
            }

            _rewardId = productData.RewardId;
            // A popup is possible only when the unlock came first: unlock (`_heroId`=5), then
            // purchase (`_rewardId`=9) opens it; purchase first finds `_heroId` 0 and drops the
            // reward, so a later unlock returns early.
            if (_heroId != 0)
            {
                PopupHeroUnlockWindow(_heroId);
            }
            else
            {
                _rewardId = 0;
            }

            // The purchase toast is shown whether or not a hero popup opened, but not when the
            // message carried no product.
            var message = Common.LocalizedStringForKey("购买成功!", true);
            ShowInformation(message, 80, false);
        });
    }

    /// <summary>
    /// Reloads the tab the node currently shows instead of the one given at construction, so the
    /// player's tab choice survives the refresh.
    /// </summary>
    private void RefreshShop(NotificationMessage msg = null)
    {
        var m_shop = _mainNode.m_shop as Desc_Shop.HonourShopNode;
        m_shop.ShopData = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.GetShopData(ShopId.Honour);
        m_shop.ReloadTab(m_shop.TabName);

        NotificationCenter.Default.Post("HonourShopReloadGuideCheckNotification");
    }

    /// <summary>
    /// Needs both a hero and a pending reward; if this window is not on top or the reward has no
    /// hero piece, both ids stay set for a later attempt.
    /// </summary>
    private void PopupHeroUnlockWindow(int heroId)
    {
        if (heroId == 0 || _rewardId == 0)
        {
            return;
        }
        PopupWindow topWindow = GRoot.inst.GetTopWindow() as PopupWindow;
        if (topWindow != null && topWindow.ResourceName.Equals(this.ResourceName))
        {
            Dictionary<string, object> pieceHero = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardHeroPice(_rewardId);
            if (pieceHero.Count > 0)
            {
                // Both ids are cleared only when the popup opens, so one purchase opens at most
                // one piece window.
                _heroId = 0;
                _rewardId = 0;
                int fid = pieceHero.intValue("fid");
                int count = pieceHero.intValue("count");
                OpenBoxToHeroPieceWindow window = new OpenBoxToHeroPieceWindow(fid, count, heroId, PlayAnimationStatus.RewardToPieceHero);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
            }
        }
    }

    //记录在商店里面打开的新怪兽窗口
    private void MonsterAddPopup(NotificationMessage msg)
    {
        // A missing or zero `instanceId` means nothing is shown.
        Dictionary<string, object> userInfo = msg.UserInfo.toDictionary();
        var monsterInstanceId = userInfo.intValue("instanceId", 0);
        if (monsterInstanceId == 0)
        {
            return;
        }
        // The monster window opens only while this shop is the top popup, judged by matching
        // ResourceName.
        PopupWindow topWindow = GRoot.inst.GetTopWindow() as PopupWindow;
        if (topWindow != null && topWindow.ResourceName.Equals(this.ResourceName))
        {
            MonsterInstanceData monsterInstanceData = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.GetMonsterInstanceData(monsterInstanceId);
            OpenBoxToMonsterWindow window = new OpenBoxToMonsterWindow(monsterInstanceData, PlayAnimationStatus.None);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
        }
    }
    #endregion
}
