/*
 * Defines modal popups built on PopupWindow. AlertWindow shows a title, a content text and a
 * button layout picked by AlertWindowStatus, and runs one-shot ok or cancel callbacks after
 * closing. IAPAlertWindow works out how many gems the player lacks, offers a matching store
 * product with its price, and locks its buttons from the purchase request until a success or
 * failure notification for that product arrives. NoticeAlertWindow copies the server's notice
 * title and content into its view and then marks the notice as viewed.
 */
using FairyGUI;



public delegate void AlertWindowOkEvent();

public delegate void AlertWindowCancelEvent();
/// <summary>
/// 通知窗口
/// </summary>
public class AlertWindow : PopupWindow
{
    private string _title;
    private string _content;
    private string _confirmTitle;
    private string _cancelTitle;
    private AlertWindowStatus _status;
    private Desc_Base.UI_AlertNode _mainNode;
    public Desc_Base.ConfirmButton ConfirmButton;
    public Desc_Base.UI_CancelButton CancelButton;

    /// <summary>
    /// 通知窗口
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="content">内容</param>
    /// <param name="status">左右两个按钮的状态（左+中+右）</param>
    /// <param name="okEvent">确认</param>
    /// <param name="cancelEvent">取消</param>
    public AlertWindow(string title,string content, AlertWindowStatus status = AlertWindowStatus.OkTitle, AlertWindowOkEvent okEvent = null, AlertWindowCancelEvent cancelEvent = null)
    {
        PackageName = "Desc_Base";
        ResourceName = "AlertNode";
        HadTopUI = false;
        HadGaussianBlur = true;
        _title = title;
        _content = content;
        _status = status;
        // Content must be non-null here because IndexOf is called on it; every <ENERGY> marker is
        // replaced with an inline 80×80 image tag.
        int pos = _content.IndexOf("<ENERGY>");
    if (pos>-1)
    {
        _content = _content.Replace("<ENERGY>","<img width=\"80\" height =\"80\" src='ui://n3jjzvw1745im'/>");
    }

        _okEvent = okEvent;
        _cancelEvent = cancelEvent;
    }

    public event AlertWindowOkEvent _okEvent;
    public event AlertWindowCancelEvent _cancelEvent;

    /// <summary>
    /// Only stores the titles; OnInit applies them, so this has an effect only when called before
    /// the window initialises.
    /// </summary>
    public void UpdateButton(string confirmTitle, string cancelTitle)
    {
        _confirmTitle = confirmTitle;
        _cancelTitle = cancelTitle;
    }

    /// <summary>
    /// 当我们的界面打开,或者切换资源后触发
    /// 初始化完即完成，没有触发Contentpane
    ///
    /// in open or change resources this function will be called
    /// after initialized
    /// </summary>
    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = contentPane as Desc_Base.UI_AlertNode;
        // The enum value is used directly as the page index of the button-layout controller.
        _mainNode.m_AlertStatus.selectedIndex = (int)_status;
        ConfirmButton = _mainNode.m_okButton as Desc_Base.ConfirmButton;
        ConfirmButton.onClick.Add(OkEvent);
        CancelButton = _mainNode.m_cancelButton;
        CancelButton.onClick.Add(CancelEvent);
        // A null title or text keeps whatever the package defines for that label.
        if (_confirmTitle != null)
        {
            ConfirmButton.m_title.text = _confirmTitle;
        }

        if (_cancelTitle != null)
        {
            CancelButton.m_title.text = _cancelTitle;
        }
        if (_title != null)
        {
            _mainNode.m_titleLabel.text = _title;
        }
        if (_content != null)
        {
            _mainNode.m_contentLabel.text = _content;
        }
    }

    /// <summary>
    /// 弹出后重新设置内容
    /// </summary>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="status"></param>
    public void SetViewContent(string title, string content, AlertWindowStatus status)
    {
        _title = title;
        _status = status;
        _content = content;
        if (_title != null)
        {
            _mainNode.m_titleLabel.text = _title;
        }
        if (_content != null)
        {
            _mainNode.m_contentLabel.text = _content;
        }
        _mainNode.m_AlertStatus.selectedIndex = (int)_status;
    }

    private void CancelEvent()
    {
        // The window closes first, then the callback runs once and is cleared, so a repeat click
        // cannot fire it again.
        CloseBtnEvent();
        if (_cancelEvent != null)
        {
            _cancelEvent();
            _cancelEvent = null;
        }
    }

    /// <summary>
    /// 按下弹出窗的大按钮，即确定按钮
    /// </summary>
    private void OkEvent()
    {
        CloseBtnEvent();
        if (_okEvent != null)
        {
            _okEvent();
            _okEvent = null;
        }
    }

}

public class IAPAlertWindow : PopupWindow
{
    private int _costGem;
    private Desc_Base.UI_IAPAlertNode _mainNode;
    private ShopProductData _productData;

    public IAPAlertWindow(int gem, AlertWindowOkEvent okEvent = null, AlertWindowCancelEvent cancelEvent = null)
    {
        _costGem = gem;
        HadGaussianBlur = true;
        HadTopUI = false;
        PackageName = "Desc_Base";
        ResourceName = "IAPAlertNode";
        _okEvent = okEvent;
        _cancelEvent = cancelEvent;
    }

    public event AlertWindowOkEvent _okEvent;
    public event AlertWindowCancelEvent _cancelEvent;

    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = (contentPane as Desc_Base.UI_IAPAlertNode);

        _mainNode.m_okButton.onClick.Add(OkEvent);
        _mainNode.m_cancelButton.onClick.Add(CancelEvent);

        ResourceData goldResData = ResourceDataHandler.Instance.GetResourceData("gem");
        // The product is chosen by the shortfall, e.g. a cost of 120 with 50 gems held looks up a
        // product for 70.
        int item = _costGem - goldResData.Count;
        _productData = ShopDataHandler.Instance.GetIAPProductData(item);
        var unityProduct = SingletonData<BraleTro.IAPManager>.Instance.GetProduct(_productData.ProductIdentifier);

        string value = string.Empty;
        // Prefers the store's localised price; otherwise it falls back to the first 'money' cost
        // in the product config formatted as '$' plus the amount, or an empty string if there is
        // none.
        if (unityProduct != null && unityProduct.metadata.localizedPriceString != null)
        {
            value = unityProduct.metadata.localizedPriceString;
        }
        else
        {
            var productConfigList = DictionaryConvert.listValue(_productData.Config, "cost");
            foreach (var o in productConfigList)
            {
                var productCost = ObjectConvert.toDictionary(o);
                string type = DictionaryConvert.stringValue(productCost, "key");
                if (type.Equals("money"))
                {
                    var money = DictionaryConvert.floatValue(productCost, "count");
                    value = string.Format("$" + money);
                }
            }
        }

        // The localised template gets the product's count and the price string; the ok button
        // shows the same price.
        string textstr = string.Format(Common.LocalizedStringForKey("IAP充钱兑换宝石"), _productData.Count, value);
        _mainNode.m_contentLabel.text = textstr;
        _mainNode.m_okButton.title = value;

        QuavoLin.NotificationCenter.NotificationCenter.Default.Register("BuyProductNotification", this,
           (msg) =>
           {
               this.BuyProduct(msg);
           });
        QuavoLin.NotificationCenter.NotificationCenter.Default.Register("PurchaseFailed", this,
            (msg) =>
            {
                this.PurchaseFailed(msg);
            });
    }

    private void OkEvent()
    {
        // Buttons are locked only if the purchase request started; BuyProduct or PurchaseFailed
        // unlocks them.
        bool success = SingletonData<BraleTro.IAPManager>.Instance.PurchaseProduct(_productData.ProductIdentifier);
        if (success)
        {
            _mainNode.m_okButton.touchable = false;
            _mainNode.m_cancelButton.touchable = false;
        }
    }

    private void CancelEvent()
    {
        CloseBtnEvent();
        if (_cancelEvent != null)
        {
            _cancelEvent();
            _cancelEvent = null;
        }
    }

    //购买成功
    private void BuyProduct(QuavoLin.NotificationCenter.NotificationMessage msg)
    {
        // Buttons are unlocked before the product check, so any purchase success notification
        // re-enables them.
        _mainNode.m_okButton.touchable = true;
        _mainNode.m_cancelButton.touchable = true;
        var _data = msg.UserInfo as ShopProductData;
        if (_data == null)
        {
            return;
        }
        if (_data == _productData)
        {
            // The caller's ok callback moves to the success alert, so it runs when that alert is
            // dismissed, after this window has closed.
            var alertWindow = new AlertWindow(string.Empty, Common.LocalizedStringForKey("buy success"),
                AlertWindowStatus.OkTitle, _okEvent);
            PopupDataHandler.Instance.ShowWindow(alertWindow);
            this.CloseBtnEvent();
        }
    }

    //购买失败
    private void PurchaseFailed(QuavoLin.NotificationCenter.NotificationMessage msg)
    {
        // For failures the product comes from the message source and the error details from the
        // user info dictionary.
        var data = msg.Source as ShopProductData;
        if (data == null)
        {
            return;
        }
        if (data == _productData)
        {
            _mainNode.m_okButton.touchable = true;
            _mainNode.m_cancelButton.touchable = true;
            var dict = ObjectConvert.toDictionary(msg.UserInfo);
            UnityEngine.Purchasing.PurchaseFailureReason apiErrCode = (UnityEngine.Purchasing.PurchaseFailureReason)DictionaryConvert.intValue(dict, "apiErrorCode");
            // Cancellation by the user and unavailable purchasing are passed over silently; every
            // other failure reason shows the store error alert.
            if (apiErrCode != UnityEngine.Purchasing.PurchaseFailureReason.PurchasingUnavailable && apiErrCode != UnityEngine.Purchasing.PurchaseFailureReason.UserCancelled)
            {
                var error = new AlertWindow(string.Empty, Common.LocalizedStringForKey("Cannot connect to iTunes Store, please try it later."),
                    AlertWindowStatus.OkTitle);
                PopupDataHandler.Instance.ShowWindow(error);
            }
            ServerErrorCode serErrCode = (ServerErrorCode)DictionaryConvert.intValue(dict, "serverErrorCode");
            if (serErrCode != ServerErrorCode.NoError)
            {
                UnityEngine.Debug.Log("serverErrorCode:" + serErrCode);
            }
        }
    }
}

/*公告弹窗*/
public class NoticeAlertWindow : PopupWindow
{
    /// <summary>
    /// 公告弹窗
    /// </summary>
    public NoticeAlertWindow()
    {
        HadGaussianBlur = true;
        HadTopUI = false;
        PackageName = "Desc_Common";
        ResourceName = "NoticeAlertNode";
    }
    private Desc_Common.UI_NoticeAlertNode _mainNode;
    private Desc_Common.UI_NoticeAlertMainNode _node;

    protected override void OnInit()
    {
        base.OnInit();
        _mainNode = contentPane as Desc_Common.UI_NoticeAlertNode;
        //弹窗内部分的样式和逻辑
        _node = _mainNode.m_node;
        var notifyData = SingletonData<ServerInterface>.Instance.NotifyData;
        
        // The notice text goes into children named 'title' and 'desc' of the content component.
        var title = _node.m_content.GetChild("title").asTextField;
        title.text = DictionaryConvert.stringValue(notifyData,"title");
        
        var content = _node.m_content.GetChild("desc").asTextField;
        content.text = DictionaryConvert.stringValue(notifyData,"content");
        // Called after the text is filled in, reporting the notice as viewed.
        SingletonData<ServerInterface>.Instance.ViewNotifyData();

    }

}
