/*
 * Shows a small popup with a title, a message and two buttons that lead to the regular shop or the
 * honour shop. The constructor only stores the texts, the status and the two sub-tab names. OnInit
 * writes them into the UI. Each button closes this popup before opening the chosen shop window at
 * its stored sub-tab.
 */
using System.Collections.Generic;
using QuavoLin;

public class BoxGotoShopMainWindow : PopupWindow
{
    /// <summary>
    /// These strings are meant for the status argument; OnInit selects the m_status controller page
    /// with that exact name.
    /// </summary>
    public static string BoxGotoStatusOnlyShop = "onlyShop";
    public static string BoxGotoStatusTwoShop = "twoShop";
    public static string BoxGotoStatusOnlyHonour = "onlyHonour";
    private string _title;
    private string _content;
    private string _status;
    private string _shopSubTab;
    private string _honourShopSubTab;
    private Desc_Common.UI_BoxGotoShopMainNode _mainNode;
    private Desc_Common.UI_BoxGotoShopNode _node;

    public BoxGotoShopMainWindow(string title, string content, string status, string shopSubTab, string honourShopSubTab)
    {
       _title = title;
        _status = status;
        _content = content;
        _shopSubTab = shopSubTab;
        _honourShopSubTab = honourShopSubTab;
        this.PackageName = "Desc_Common";
        this.ResourceName = "BoxGotoShopMainNode";
        this.HadTopUI = false;
        this.HadGaussianBlur = true;
    }

    protected override void OnInit()
    {

        base.OnInit();
        this._mainNode = this.contentPane as Desc_Common.UI_BoxGotoShopMainNode;
        this._node = this._mainNode.m_node;
        // The status string must match a page name of the controller for the intended layout to
        // appear.
        this._node.m_status.selectedPage = this._status;
        this._node.m_titleLabel.text = this._title;
        this._node.m_contentLabel.text = this._content;
        this._node.m_shopButton.onClick.Add(this.ShopEvent);
        this._node.m_honourButton.onClick.Add(this.HonourEvent);
    }

    private void ShopEvent()
    {
        // This popup closes before the shop window opens, so the shop is not stacked on top of it.
        this.CloseBtnEvent();
        OnlyShopWindow window = new OnlyShopWindow("onlyShop", this._shopSubTab);
		DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
    }

    private void HonourEvent()
    {
        this.CloseBtnEvent();
        // The honour shop opens at the sub-tab passed as honourShopSubTab when this popup was
        // created.
        HonourShopWindow window = new HonourShopWindow("Honour", this._honourShopSubTab);
        DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
    }
}
