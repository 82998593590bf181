/*
 * Binds a FairyGUI shop cell component to typed fields. When the package builds the component,
 * ConstructFromXML resolves four controllers and eighteen children by position and stores them for
 * other code to read and drive. Callers can create it through CreateInstance or receive it as a
 * child of a larger component. Either way, the fields stay null until ConstructFromXML has run.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Shop
{
    public class UI_ShopCellNode2 : GComponent
    {
        public Controller m_status;
        public Controller m_limit;
        public Controller m_effectStatus;
        public Controller m_effectXYStatus;
        public GImage m_ShopShadow;
        public GComponent m_node;
        public GImage m_slotLoackBackground;
        public GImage m_lockIcon1;
        public UI_ShopPurchaseButton2 m_purchaseButton;
        public GTextField m_currentLabel;
        public GTextField m_lockLabel;
        public GTextField m_limitLabel;
        public GTextField m_countLabel;
        public GGroup m_limitGroup;
        public GTextField m_effectLabel;
        public GTextField m_effectValueLabel;
        public GGroup m_effectGroup;
        public GComponent m_cover;
        public GTextField m_unlockLabel;
        public GImage m_lockIcon;
        public GTextField m_timeLabel;
        public GButton m_infoBtn;
        public const string URL = "ui://u5an8lfko3cz1j";

        public static UI_ShopCellNode2 CreateInstance()
        {
            // The cast succeeds only when the ShopCellNode2 item of the Desc_Shop package has been
            // registered to this type through UIObjectFactory before the call.
            return (UI_ShopCellNode2)UIPackage.CreateObject("Desc_Shop", "ShopCellNode2");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The base call builds the controllers and children first, so the index lookups below
            // can find them.
            base.ConstructFromXML(xml);

            // Controller and child indices follow the element order in the package layout.
            // Reordering or inserting an element in the editor shifts every later index and breaks
            // these casts.
            m_status = GetControllerAt(0);
            m_limit = GetControllerAt(1);
            m_effectStatus = GetControllerAt(2);
            m_effectXYStatus = GetControllerAt(3);
            m_ShopShadow = (GImage)GetChildAt(0);
            m_node = (GComponent)GetChildAt(1);
            m_slotLoackBackground = (GImage)GetChildAt(2);
            m_lockIcon1 = (GImage)GetChildAt(3);
            // This child must be built as UI_ShopPurchaseButton2, which depends on that item's
            // extension registration. A plain button at this position makes the cast throw
            // InvalidCastException.
            m_purchaseButton = (UI_ShopPurchaseButton2)GetChildAt(4);
            m_currentLabel = (GTextField)GetChildAt(5);
            m_lockLabel = (GTextField)GetChildAt(6);
            m_limitLabel = (GTextField)GetChildAt(7);
            m_countLabel = (GTextField)GetChildAt(8);
            m_limitGroup = (GGroup)GetChildAt(9);
            m_effectLabel = (GTextField)GetChildAt(10);
            m_effectValueLabel = (GTextField)GetChildAt(11);
            m_effectGroup = (GGroup)GetChildAt(12);
            m_cover = (GComponent)GetChildAt(13);
            m_unlockLabel = (GTextField)GetChildAt(14);
            m_lockIcon = (GImage)GetChildAt(15);
            m_timeLabel = (GTextField)GetChildAt(16);
            m_infoBtn = (GButton)GetChildAt(17);
        }
    }
}
