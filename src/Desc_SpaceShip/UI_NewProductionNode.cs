/*
 * Binds the new production panel. ConstructFromXML stores one controller and thirteen children,
 * among them count labels, two GLabel nodes for icon and time, an ads button and a grab button of
 * type UI_NewGrabProductionButton. The binder registers a different type, NewProductionNode, for
 * this item's URL, so instances the package creates are of that type rather than this class
 * directly.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SpaceShip
{
    public class UI_NewProductionNode : GComponent
    {
        public Controller m_status;
        public GImage m_background;
        public GTextField m_title;
        public GLabel m_iconNode;
        public GTextField m_storageCount;
        public GTextField m_currentCountLabel;
        public GTextField m_currentCount;
        public GGroup m_countGroup;
        public GTextField m_storageCountLabel;
        public GTextField m_everydayCount;
        public GTextField m_everydayCountLabel;
        public GLabel m_timeNode;
        public GButton m_productionAdsButton;
        public UI_NewGrabProductionButton m_grabButton;
        public const string URL = "ui://xkglr18wnmwo21";

        public static UI_NewProductionNode CreateInstance()
        {
            // Because the item's URL is registered to NewProductionNode, this cast works only if
            // that type is assignable to UI_NewProductionNode.
            return (UI_NewProductionNode)UIPackage.CreateObject("Desc_SpaceShip", "NewProductionNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_title = (GTextField)GetChildAt(1);
            m_iconNode = (GLabel)GetChildAt(2);
            m_storageCount = (GTextField)GetChildAt(3);
            m_currentCountLabel = (GTextField)GetChildAt(4);
            m_currentCount = (GTextField)GetChildAt(5);
            m_countGroup = (GGroup)GetChildAt(6);
            m_storageCountLabel = (GTextField)GetChildAt(7);
            m_everydayCount = (GTextField)GetChildAt(8);
            m_everydayCountLabel = (GTextField)GetChildAt(9);
            m_timeNode = (GLabel)GetChildAt(10);
            m_productionAdsButton = (GButton)GetChildAt(11);
            // The grab button's URL is registered to UI_NewGrabProductionButton itself, so this
            // cast matches what the package creates.
            m_grabButton = (UI_NewGrabProductionButton)GetChildAt(12);
        }
    }
}
