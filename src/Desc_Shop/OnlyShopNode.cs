/*
 * Shows a three-tab shop where each tab lists the products whose Type matches the "type" of the
 * entry at the same position in ShopData.Products. ConstructFromResource has to run before
 * ShopData is set, because it creates the tab list and wires the tab clicks, the list renderer and
 * the notifications. Tab clicks and ReloadTab both go through TabBtn, which raises the chosen
 * button in draw order and then calls Reload to rebuild the visible list and the tabs'
 * new-markers. Purchase notifications reload the current tab, and a failed purchase can also show
 * an alert.
 */
using System;
using System.Collections.Generic;
using Desc_Common;
using FairyGUI;
using UnityEngine;
using QuavoLin.NotificationCenter;
namespace Desc_Shop
{
    public class OnlyShopNode : UI_OnlyShopNode
    {
        /// <summary>
        /// Tab position doubles as the index into ShopData.Products, which supplies each tab's
        /// label and product type.
        /// </summary>
        private List<UI_NormalTabButton3>    _tabs;
        private int                          _tabIndex;
        /// <summary>
        /// Product type of the selected tab; it is handed to every cell and checked by the
        /// item-data reload handler.
        /// </summary>
        private string                       _subTabName;
        private ShopData                     _shopData;
        private List<ShopProductData>        _productDatas;
        /// <summary>
        /// Filtered subset of _productDatas for the current tab; RenderListItem indexes it
        /// directly.
        /// </summary>
        private List<ShopProductData>        _showProductDatas;
        public ShopData ShopData
        {
            get { return _shopData; }
            // _tabs only exists after ConstructFromResource, so ReloadTabs depends on that order;
            // the handler's product list then replaces the empty list created there.
            set
            {
                _shopData = value;
                ReloadTabs();
                _productDatas = DataHandler<ShopDataHandler, Dictionary<string, object>>.Instance.GetShopProducts(_shopData.ShopId);
            }
        }
        public OnlyShopNode():base()
        {
        }
        public override void Dispose()
        {
            // Removes every notification registered with this node as observer, so the lambdas
            // stop reaching a disposed node.
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            _tabs = new List<UI_NormalTabButton3>();
            _productDatas = new List<ShopProductData>();
            _showProductDatas = new List<ShopProductData>();
            _tabs.Add(m_tab1 as UI_NormalTabButton3);
            _tabs.Add(m_tab2 as UI_NormalTabButton3);
            _tabs.Add(m_tab3 as UI_NormalTabButton3);
            m_tab1.onClick.Add(TabBtnEvent);
            m_tab2.onClick.Add(TabBtnEvent);
            m_tab3.onClick.Add(TabBtnEvent);
            // Setting m_list.numItems in Reload makes the list call RenderListItem with each item
            // index.
            m_list.itemRenderer = RenderListItem;
            NotificationCenter.Default.Register("BuyProductNotification", this, msg => BuyProduct(msg));
            NotificationCenter.Default.Register("PurchaseInitialized",    this, msg => PurchaseInitialized(msg));
            NotificationCenter.Default.Register("PurchaseFailed",         this, msg => PurchaseFailed(msg));
            NotificationCenter.Default.Register("ItemDataReloadNotification",   this, msg =>
            {
                // Only a selected "item" tab is rebuilt when item data changes.
                if ("item".Equals(_subTabName))
                {
                    ReloadTab(_subTabName);
                }
            });
        }
        private void ReloadTabs()
        {
            List<object> products = _shopData.Products;
            // Iterates over the tabs, not the products, reading Products by the tab's position.
            for (int i = 0; i < _tabs.Count; i++)
            {
                var tab         = ListConvert.objectValue<UI_NormalTabButton3>(_tabs, i);
                var productData = ListConvert.dictionaryValue(products, i);
                tab.m_title.text = Common.LocalizedStringForKey(DictionaryConvert.stringValue(productData, "tab"), true);
            }
        }
        public void ReloadTab(string tabName)
        {
            this._subTabName = tabName;
            int index = 0;
            List<object> products = _shopData.Products;
            // Picks the first entry whose "type" equals tabName; with no match, index stays 0 and
            // the first tab is chosen. Example: types gem, item, pack and tabName "pack" give
            // index 2.
            for (int i = 0; i < products.Count; i++)
            {
                var productData  = ListConvert.dictionaryValue(products, i);
                var productType  = DictionaryConvert.stringValue(productData, "type");
                if (tabName.Equals(productType))
                {
                    index = i;
                    break;
                }
            }
            var tab = ListConvert.objectValue<UI_NormalTabButton3>(_tabs, index);
            TabBtn(tab);
        }
        private void Reload(int index = 0)
        {
            _tabIndex = index;
            List<object> products = _shopData.Products;
            var productData = ListConvert.dictionaryValue(products, _tabIndex);
            var productType = DictionaryConvert.stringValue(productData, "type");
            _showProductDatas.Clear();
            foreach (ShopProductData p in _productDatas)
            {
                if (p.Type.Equals(productType))
                {
                    _showProductDatas.Add(p);
                }
            }
            m_list.numItems = _showProductDatas.Count;
            // Resets the scroll so a newly shown tab starts at its first item.
            m_list.scrollPane.ScrollLeft();
            ReloadHasNew();
        }
        /// <summary>
        /// For every Products entry, the tab is marked new when any product of that type has a
        /// "shop" message whose "viewed" flag is false or missing.
        /// </summary>
        public void ReloadHasNew()
        {
            List<object> products = _shopData.Products;
            for (int i = 0; i < products.Count; i++)
            {
                var productData = ListConvert.dictionaryValue(products, i);
                var productType = DictionaryConvert.stringValue(productData, "type");
                bool hasNew     = false;
                foreach (ShopProductData p in _productDatas)
                {
                    if (p.Type.Equals(productType))
                    {
                        Dictionary<string, object> message = DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.GetMessageData("shop", ObjectConvert.toString(p.ProductId, null), false);
                        if (!DictionaryConvert.boolValue(message, "viewed", false))
                        {
                            hasNew = true;
                            break;
                        }
                    }
                }

                UI_NormalTabButton3 tab = ListConvert.objectValue<UI_NormalTabButton3>(_tabs, i);
                // Reset first so the selected tab, which skips the check below, shows "NO".
                tab.m_hasNew.selectedPage = "NO";
                if (i != _tabIndex)
                {
                    tab.m_hasNew.selectedPage = hasNew ? "YES" : "NO";
                }
            }
        }
        private void TabBtnEvent(EventContext context)
        {
            var btn = context.sender as UI_NormalTabButton3;
            // The button's position in _tabs selects the Products entry whose type becomes the
            // sub-tab.
            var productData = ListConvert.dictionaryValue(_shopData.Products, _tabs.IndexOf(btn));
            _subTabName = DictionaryConvert.stringValue(productData, "type");
            TabBtn(btn);
        }
        private void TabBtn(UI_NormalTabButton3 btn)
        {
            // 按鈕取上面做變化
            int topIndex = 0;
            // Finds the highest child index among the tab buttons, which is the button drawn on
            // top.
            for (int j = 0; j < _tabs.Count; j++)
            {
                UI_NormalTabButton3 itemBtn = _tabs[j];
                topIndex                    = Mathf.Max(topIndex, GetChildIndex(itemBtn));
            }
            // Example: tabs at child indices 3, 4 and 5; choosing the one at 3 selects it,
            // deselects the one at 5 and swaps the two so the chosen tab renders above. If it is
            // already on top, selection flags are left unchanged.
            if (topIndex != GetChildIndex(btn))
            {
                btn.selected = true;
                GButton swapTarget = GetChildAt(topIndex).asButton;
                swapTarget.selected = false;
                SwapChildren(btn, swapTarget);
            }
            // Reload runs in both cases, using the button's position in _tabs.
            Reload(_tabs.IndexOf(btn));
        }
        private void RenderListItem(int index, GObject obj)
        {
            var node        = obj as ShopCellNode2;
            // Every cell is rendered with the "onlyShop" name, the current type, a back-reference
            // to this node, the shop data and its product.
            node.HasNew     = false;
            node.ShopName   = "onlyShop";
            node.ShopSubName= this._subTabName;
            node.ShopNode   = this;
            node.ShopData   = this._shopData;
            node.ProductData = _showProductDatas[index];
        }
        private void BuyProduct(NotificationMessage msg)
        {
            // Only messages carrying a ShopProductData as UserInfo trigger a reload.
            var m = msg.UserInfo as ShopProductData;
            if (m == null)
            {
                return;
            }
            Reload(_tabIndex);
        }

        private void PurchaseInitialized(NotificationMessage msg)
        {
            Reload(_tabIndex);
        }

        private void PurchaseFailed(NotificationMessage msg)
        {
            // The product comes from Source, and the error details come from UserInfo.
            ShopProductData productData = msg.Source as ShopProductData;
            if (productData == null)
            {
                return;
            }

            // 关闭等待框
            NotificationCenter.Default.Post("OnlyShopShowWebLoadingHide", null);
            Reload(_tabIndex);
            Dictionary<string, object> errorInfo = ObjectConvert.toDictionary(msg.UserInfo, null);
            // A missing "apiErrorCode" reads as 0 and is cast to PurchaseFailureReason.
            UnityEngine.Purchasing.PurchaseFailureReason apiErrorCode = (UnityEngine.Purchasing.PurchaseFailureReason)DictionaryConvert.intValue(errorInfo, "apiErrorCode", 0);
            // The alert is skipped when purchasing is unavailable or the user cancelled, and is
            // shown for every other reason.
            if (apiErrorCode != UnityEngine.Purchasing.PurchaseFailureReason.PurchasingUnavailable && apiErrorCode != UnityEngine.Purchasing.PurchaseFailureReason.UserCancelled)
            {
                var window = new AlertWindow(string.Empty, Common.LocalizedStringForKey("Cannot connect to iTunes Store, please try it later."), AlertWindowStatus.OkTitle, null);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
            }
            // A missing "serverErrorCode" reads as 0 and is cast to ServerErrorCode. Only values
            // other than NoError are logged.
            ServerErrorCode serverErrorCode = (ServerErrorCode)DictionaryConvert.intValue(errorInfo, "serverErrorCode", 0);
            if (serverErrorCode != ServerErrorCode.NoError)
            {
                UnityEngine.Debug.Log("serverErrorCode:" + serverErrorCode);
            }
        }
    }
}
