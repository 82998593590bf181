/*
 * Runs the main shop popup and loads two packages, the shop layout and a currency icon package,
 * removing both when the window is disposed. On init it picks top-bar options by whether the
 * "fixItem" system is unlocked, selects the tab and sub-tab, loads normal shop data and records a
 * shop-open statistic. A counter pairs "show web loading" and "hide web loading" notifications, so
 * each hide posts a loading-off message only when there is a show left to match. Purchases show a
 * reward window for the premium chest and a toast for any other product.
 */
using System.Collections.Generic;
using FairyGUI;
using Spine;
using Spine.Unity;
using QuavoLin.NotificationCenter;

internal class OnlyShopUISource : IUISource
{
    #region Private Attributes
    private bool _loaded;
    #endregion

    #region Constructor
    public OnlyShopUISource()
    {
    }
    #endregion

    #region IUISource Methods
    public string fileName { get; set; }
    public bool loaded { get { return _loaded; } }

    /// <summary>
    /// Adds both packages synchronously and then invokes the callback, so the window can build
    /// right after.
    /// </summary>
    public void Load(UILoadCallback callback)
    {
        CacheManager.AddPackage("Resource_IAPIcon");//国家货币图标
        CacheManager.AddPackage("Desc_Shop");

        _loaded = true;
        callback();
    }


    /// <summary>
    /// Removes the same two packages Load added.
    /// </summary>
    public void RemovePackage()
    {
        CacheManager.RemovePackage("Resource_IAPIcon");
        CacheManager.RemovePackage("Desc_Shop");
    }
    #endregion
}


public class OnlyShopWindow : PopupWindow
{
    #region Const Attributes
    public const string ShopTabOnlyShop = "onlyShop";
    public const string ShopSubTabResource = "resource";
    public const string ShopSubTabChests = "chests";
    public const string ShopSubTabItem = "item";

    /// <summary>
    /// Notification names other code can post to show or hide the shared HTTP loading indicator
    /// while this shop is open.
    /// </summary>
    public const string OnlyShopShowWebLoadingShow = "OnlyShopShowWebLoadingShow";
	public const string OnlyShopShowWebLoadingHide = "OnlyShopShowWebLoadingHide";
    #endregion

    #region Private Orivate Attributes
    private Desc_Shop.UI_OnlyShopPopupNode _mainNode;
    private OnlyShopUISource _uiSource;
    private string _tabName;
    private string _subTabName;
    /// <summary>
    /// Count of loading shows not yet matched by a hide; it never drops below zero.
    /// </summary>
    private int _webLoadingIndex;
    #endregion

    #region Constructor
    public OnlyShopWindow()
    {
        _uiSource = new OnlyShopUISource();
        AddUISource(_uiSource);

        _tabName = ShopTabOnlyShop;
        _subTabName = ShopSubTabResource;

        PackageName = "Desc_Shop";
        ResourceName = "OnlyShopPopupNode";
    }

    public OnlyShopWindow(string tabName = ShopTabOnlyShop, string subTabName = ShopSubTabResource)
    {
        _uiSource = new OnlyShopUISource();
        AddUISource(_uiSource);

        _tabName = tabName;
        _subTabName = subTabName;

        PackageName = "Desc_Shop";
        ResourceName = "OnlyShopPopupNode";
    }
    #endregion

    #region getter setter
    #endregion

    #region Public Methods
    public override void Dispose()
    {
        _uiSource.RemovePackage();
        base.Dispose();
    }
    #endregion

    #region Private Methods
    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = contentPane as Desc_Shop.UI_OnlyShopPopupNode;

        // The top bar is set up before the tab selection and shop data are applied.
        ReloadTopUI();

        _mainNode.m_tab.selectedPage = _tabName;

        var shop = _mainNode.m_shop as Desc_Shop.OnlyShopNode;
        // The shop node gets the normal shop data before ReloadTab picks the starting sub-tab.
        shop.ShopData = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.GetShopData(ShopId.Normal);
        shop.ReloadTab(_subTabName);


        NotificationCenter.Default.Register("BuyProductNotification", this, (msg) =>
        {
            this.BuyProduct(msg);
            // Each purchase result also hides one loading show, if any is outstanding.
            this.HeidWebLoading();
        });

        // Counts one shop opening each time this window initialises.
        DataHandler<UserDataHandler, Dictionary<string, object>>.Instance.WebStatisticAdd("Statistic_OpenShopCount", null);

		NotificationCenter.Default.Register(OnlyShopShowWebLoadingShow, this, msg => {
			// Every show adds one to the counter and turns the indicator on.
			_webLoadingIndex++;
			NotificationCenter.Default.Post(NotificationConfig.HttpLoading, null, true);
		});

		NotificationCenter.Default.Register(OnlyShopShowWebLoadingHide, this, msg => {
			this.HeidWebLoading();
		});
    }

    private void ReloadTopUI()
    {
        // With "fixItem" unlocked the top bar also shows the Fix resource and uses the spaceship
        // layout; otherwise it uses the left layout.
        bool isUntockFixItem = DataHandler<UnlockSystemDataHandler, Dictionary<string, object>>.Instance.IsSystemUnlocked("fixItem");
        if (isUntockFixItem)
        {
            _topView.ReloadUI(UIProtocol.ResourceReloadShop | ResourceReloadOption.Fix);
            _topView.ReloadLocation(UIProtocol.ResourceLocationTypeSpaceShip);
        }
        else
        {
            _topView.ReloadUI(UIProtocol.ResourceReloadShop);
            _topView.ReloadLocation(UIProtocol.ResourceLocationTypeLeft);
        }
    }
    /// <summary>
    /// Two shows followed by three hides post loading-off twice; the third hide finds the counter
    /// at zero and does nothing.
    /// </summary>
    private void HeidWebLoading () {
		if ( _webLoadingIndex > 0 ) {
			_webLoadingIndex--;
			NotificationCenter.Default.Post(NotificationConfig.HttpLoading, null, false);
		}
	}
    private void BuyProduct(NotificationMessage msg)
    {
        // A message without product data is ignored, so no toast is shown.
        ShopProductData shopProduct = msg.UserInfo as ShopProductData;
        if (shopProduct == null)
        {
            return;
        }
        // The premium chest lists every reward in its config instead of a plain success toast.
        if (shopProduct.ProductId  == (int)ShopProductID.PREMIUM_CHEST)
        {
            // 特殊处理
            Dictionary<string, object> rewardConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(shopProduct.RewardId);
            List<object> rewards = rewardConfig.listValue("list");
            // RewardWindow takes a rewards of sections, each with "title" and "rewards"; here there
            // is one.
            var rd = new Dictionary<string, object>();
            rd.Add("title", Common.LocalizedStringForKey("获得"));
            rd.Add("rewards", rewards);
            var rewardWindow = new RewardWindow(new List<object>() { rd });
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(rewardWindow);
        }
        else
        {
            var message = Common.LocalizedStringForKey("购买成功!", true);
            ShowInformation(message, 80, false);
        }
    }
    #endregion
}
