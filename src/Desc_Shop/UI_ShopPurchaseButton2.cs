/*
 * A second purchase button layout, bound the same way as UI_ShopPurchaseButton but with a
 * different child order. Here index 1 is the icon, and indices 7 to 9 add a lock icon, a label and
 * the m_lock group. ConstructFromXML reads two controllers and eleven children.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Shop
{
    public class UI_ShopPurchaseButton2 : GButton
    {
        public Controller m_status;
        public Controller m_resourceEnough;
        public GLoader m_background;
        public GLoader m_icon;
        public GTextField m_countLabel;
        public GGroup m_buy;
        public GTextField m_iapLabel;
        public GTextField m_iapPriceLabel;
        public GGroup m_iap;
        public GImage m_lockIcon;
        public GTextField m_title1;
        public GGroup m_lock;
        public GTextField m_title;
        public const string URL = "ui://u5an8lfko3cz1k";

        public static UI_ShopPurchaseButton2 CreateInstance()
        {
            // UI_ShopCellNode2 casts its child at index 4 to this type, so that child only works
            // when this registration is in place.
            return (UI_ShopPurchaseButton2)UIPackage.CreateObject("Desc_Shop", "ShopPurchaseButton2");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            m_resourceEnough = GetControllerAt(1);
            // Indices are not shared with UI_ShopPurchaseButton, so copying lookups between the
            // two classes would bind the wrong elements.
            m_background = (GLoader)GetChildAt(0);
            m_icon = (GLoader)GetChildAt(1);
            m_countLabel = (GTextField)GetChildAt(2);
            m_buy = (GGroup)GetChildAt(3);
            m_iapLabel = (GTextField)GetChildAt(4);
            m_iapPriceLabel = (GTextField)GetChildAt(5);
            m_iap = (GGroup)GetChildAt(6);
            m_lockIcon = (GImage)GetChildAt(7);
            m_title1 = (GTextField)GetChildAt(8);
            m_lock = (GGroup)GetChildAt(9);
            m_title = (GTextField)GetChildAt(10);
        }
    }
}
