/*
 * Wraps the shop purchase button as a typed GButton. ConstructFromXML fetches two controllers and
 * nine children by index, giving code access to the count and price labels, the icon loader and
 * the two groups m_buy and m_iap.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Shop
{
    public class UI_ShopPurchaseButton : GButton
    {
        public Controller m_status;
        public Controller m_resourceEnough;
        public GLoader m_background;
        public GTextField m_titleLabel;
        public GLoader m_icon;
        public GTextField m_countLabel;
        public GGroup m_buy;
        public GTextField m_iapLabel;
        public GTextField m_iapPriceLabel;
        public GGroup m_iap;
        public GTextField m_title;
        public const string URL = "ui://u5an8lfktymer";

        public static UI_ShopPurchaseButton CreateInstance()
        {
            return (UI_ShopPurchaseButton)UIPackage.CreateObject("Desc_Shop", "ShopPurchaseButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Controllers 0 and 1 are taken in layout order. Which pages they hold is defined in
            // the package, not here.
            m_status = GetControllerAt(0);
            m_resourceEnough = GetControllerAt(1);
            // m_background and m_icon are loaders, so their images are chosen at runtime by
            // setting a URL rather than being fixed in the layout.
            m_background = (GLoader)GetChildAt(0);
            m_titleLabel = (GTextField)GetChildAt(1);
            m_icon = (GLoader)GetChildAt(2);
            m_countLabel = (GTextField)GetChildAt(3);
            m_buy = (GGroup)GetChildAt(4);
            m_iapLabel = (GTextField)GetChildAt(5);
            m_iapPriceLabel = (GTextField)GetChildAt(6);
            m_iap = (GGroup)GetChildAt(7);
            m_title = (GTextField)GetChildAt(8);
        }
    }
}
