/*
 * Sells an energy pack as a popup. A UI source loads the window's two packages and reports
 * completion at once. The window reads shop product 440 and the energy resource, then shows the
 * reward count, a countdown to the next energy refill that a timer updates every second, and a buy
 * button labelled with the store's localized price or the configured cost. Purchase notifications
 * close the window and show the rewards on success, or unlock the buttons and may alert on
 * failure. Dispose stops the timer and removes the packages.
 */
using System.Collections.Generic;
using FairyGUI;
using QuavoLin;
using QuavoLin.NotificationCenter;
using UnityEngine.Purchasing;

internal class EnergyPackageUISource : IUISource
{
    private bool _loaded;

    public EnergyPackageUISource()
    {
    }

    #region IUISource 成员

    public string fileName { get; set; }

    public bool loaded
    {
        get { return _loaded; }
    }

    /// <summary>
    /// Loading is synchronous: both packages are added, the source is marked loaded and the
    /// callback runs before Load returns.
    /// </summary>
    public void Load(UILoadCallback callback)
    {
        CacheManager.AddPackage("Desc_EnergyPackage", null);
        CacheManager.AddPackage("Resource_RateBackground", null);
        _loaded = true;
        callback.Invoke();
    }
    #endregion

    public void RemovePackage()
    {
        CacheManager.RemovePackage("Desc_EnergyPackage");
        CacheManager.RemovePackage("Resource_RateBackground");
    }
}

public class EnergyPackageMainWindow : PopupWindow
{
    private EnergyPackageUISource _uiSource;
    private Desc_EnergyPackage.UI_EnergyPackageMainNode _mainNode;
    private Desc_EnergyPackage.UI_EnergyPackageNode _node;
    private ShopProductData _shopProductData;
    private ResourceData _resourceData;

    public EnergyPackageMainWindow()
        : base()
    {
        _uiSource = new EnergyPackageUISource();
        AddUISource(_uiSource);
        this.PackageName = "Desc_EnergyPackage";
        this.ResourceName = "EnergyPackageMainNode";
        this.HadTopUI = false;
        this.HadGaussianBlur = true;
    }

    public Desc_EnergyPackage.UI_EnergyPackageMainNode MainNode
    {
        get { return _mainNode; }
    }

    public override void Dispose()
    {
        // Removing the timer first stops UpdateStatus from running against a disposed node.
        Timers.inst.Remove(this.UpdateStatus);
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        this._mainNode = this.contentPane as Desc_EnergyPackage.UI_EnergyPackageMainNode;
        this._node = this._mainNode.m_node;
        this._node.m_buyButton.onClick.Add(this.BuyEvent);
        // A null result makes the reward view, price, buy and purchase-success paths all return
        // early.
        this._shopProductData = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.GetProductData(440);
        this._resourceData = DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.GetResourceData("energy");
        // Runs once right away so the label is filled before the first tick; the timer added below
        // repeats every second until UpdateStatus removes it or Dispose runs.
        this.UpdateStatus();
        this.ReloadRewardView();
        this.PurchaseInitialized();
        Timers.inst.Add(1, -1, this.UpdateStatus);
        NotificationCenter.Default.Register("PurchaseInitialized", this, (msg) =>
        {
            this.PurchaseInitialized(msg);
        });
        NotificationCenter.Default.Register("BuyProductNotification", this, (msg) =>
        {
            this.PurchaseSucceed(msg);
        });
        NotificationCenter.Default.Register("PurchaseFailed", this, (msg) =>
        {
            this.PurchaseFailed(msg);
        });
    }
    private void UpdateStatus(object param = null)
    {
        if (this._resourceData == null) return;
        int time = this._resourceData.NextTime();
        // Seconds left until the next refill; for example, NextTime 1000 and current time 940 give
        // 60, which is formatted as hours, minutes and seconds.
        int timeout = time - NTPManger.Instance.time;
        string m_timeText = string.Empty;
        // Once the timeout is negative or energy has reached its limit, the label is hidden and
        // the timer removes itself, so the countdown does not come back while this window stays
        // open.
        if (timeout >= 0 && this._resourceData.Count < this._resourceData.Limit)
        {
            m_timeText = Common.RemainingTimeHMS(timeout);
            _node.m_tipsLabel.text = string.Format(Common.LocalizedStringForKey("OR WAIT {0} FOR {1} ENERGY"), m_timeText, this._resourceData.CooldownCount);
        }
        else
        {
            _node.m_tipsLabel.visible = false;
            Timers.inst.Remove(this.UpdateStatus);
        }
    }

    private void ReloadRewardView()
    {
        // Only the first entry of the reward config list is read, and its count is shown as
        // "+count".
        if (this._shopProductData == null) return;
        Dictionary<string, object> rewardData = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(this._shopProductData.RewardId);
        if (rewardData != null)
        {
            List<object> rewardList = DictionaryConvert.listValue(rewardData, "list");
            Dictionary<string, object> rewardDic = ListConvert.dictionaryValue(rewardList, 0);
            if (rewardDic != null)
            {
                int count = DictionaryConvert.intValue(rewardDic, "count");
                _node.m_countLabel.text = string.Format("+{0}", count);
            }
        }
    }

    /// <summary>
    /// Also runs on PurchaseInitialized, so the button title switches to the store price once the
    /// store is ready. Every cost entry whose key is "money" sets the title, using the localized
    /// price when the store product exists and "$" plus the configured count otherwise.
    /// </summary>
    private void PurchaseInitialized(NotificationMessage msg = null)
    {
        if (this._shopProductData == null) return;
        List<object> costData = DictionaryConvert.listValue(_shopProductData.Config, "cost");
        Product product = null;
        if (this._shopProductData.ProductIdentifier != null)
        {
            product = BraleTro.IAPManager.Instance.GetProduct(this._shopProductData.ProductIdentifier);
        }
        if (_shopProductData.ProductIdentifier != null)
        {
            foreach (object data in costData)
            {
                Dictionary<string, object> rewardData = ObjectConvert.toDictionary(data);
                string key = DictionaryConvert.stringValue(rewardData, "key");
                if (key.Equals("money"))
                {
                    float val = DictionaryConvert.floatValue(rewardData, "count");
                    if (product == null)
                    {
                        this._node.m_buyButton.title = "$" + val;
                    }
                    else
                    {
                        Common.Log("product.metadata.localizedPriceString " + product.metadata.localizedPriceString);
                        this._node.m_buyButton.title = product.metadata.localizedPriceString;
                    }
                }
            }
        }
    }
    private void BuyEvent()
    {
        if (this._shopProductData == null) return;
        // The buttons are locked only when a purchase has actually started, so the player cannot
        // buy twice or close the window mid-purchase; PurchaseFailed unlocks them again.
        bool isProcess = BraleTro.IAPManager.Instance.PurchaseProduct(this._shopProductData.ProductIdentifier);
        if (isProcess)
        {
            this._node.m_buyButton.touchable = false;
            this._mainNode.m_closeButton.touchable = false;
        }
    }

    private void PurchaseSucceed(NotificationMessage msg)
    {
        // Notifications for other products are ignored by comparing ProductId with this window's
        // product.
        ShopProductData shopProductData = msg.UserInfo as ShopProductData;
        if (shopProductData == null) return;
        if (this._shopProductData == null) return;
        if (shopProductData.ProductId != this._shopProductData.ProductId) return;

        this.CloseBtnEvent();
        Dictionary<string, object> rewardData = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(this._shopProductData.RewardId);
        List<object> rewardList = DictionaryConvert.listValue(rewardData, "list");
        Dictionary<string, object> prefabInfo = new Dictionary<string, object>();
        prefabInfo.Add("title", Common.LocalizedStringForKey("获得"));
        prefabInfo.Add("rewards", rewardList);
        RewardWindow window = new RewardWindow(new List<object> { prefabInfo });
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
    }

    private void PurchaseFailed(NotificationMessage msg)
    {
        // Nothing is handled unless the message Source is a ShopProductData.
        ShopProductData shopProductData = msg.Source as ShopProductData;
        if (shopProductData == null) return;
        this._node.m_buyButton.touchable = true;
        this._mainNode.m_closeButton.touchable = true;
        Dictionary<string, object> data = ObjectConvert.toDictionary(msg.UserInfo);
        // The integer is cast to PurchaseFailureReason; every reason except PurchasingUnavailable
        // and UserCancelled produces an alert.
        UnityEngine.Purchasing.PurchaseFailureReason apiErrorCode = (UnityEngine.Purchasing.PurchaseFailureReason)DictionaryConvert.intValue(data, "apiErrorCode");
        if (apiErrorCode != PurchaseFailureReason.PurchasingUnavailable && apiErrorCode != PurchaseFailureReason.UserCancelled)
        {
            //alert
            AlertWindow alertWindow = new AlertWindow("", Common.LocalizedStringForKey("Cannot connect to iTunes Store, please try it later."));
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(alertWindow);
        }
        // A server error code other than NoError is logged and nothing else is done with it.
        ServerErrorCode serverErrorCode = (ServerErrorCode)DictionaryConvert.intValue(data, "serverErrorCode");
        if (serverErrorCode != ServerErrorCode.NoError)
        { 
            UnityEngine.Debug.Log("serverErrorCode:"+serverErrorCode);
        }
    }
}
