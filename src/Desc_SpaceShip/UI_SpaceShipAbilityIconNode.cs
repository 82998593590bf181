/*
 * Binds the space ship ability icon button. ConstructFromXML reads two controllers, m_comingSoon
 * and m_status, and six children, among them an icon loader, count and upgrade-count texts, and
 * selected and effect images. The binder maps this URL to SpaceShipAbilityIconNode, so package
 * instances are of that type.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SpaceShip
{
    public class UI_SpaceShipAbilityIconNode : GButton
    {
        public Controller m_comingSoon;
        public Controller m_status;
        public GImage m_background;
        public GLoader m_icon;
        public GTextField m_countLabel;
        public GImage m_selectedIcon;
        public GImage m_effectIcon;
        public GTextField m_upgradeCount;
        public const string URL = "ui://xkglr18whotgz";

        public static UI_SpaceShipAbilityIconNode CreateInstance()
        {
            return (UI_SpaceShipAbilityIconNode)UIPackage.CreateObject("Desc_SpaceShip", "SpaceShipAbilityIconNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Here m_comingSoon is controller 0 and m_status is controller 1. The other classes
            // keep m_status at 0, so this order is specific to this layout.
            m_comingSoon = GetControllerAt(0);
            m_status = GetControllerAt(1);
            m_background = (GImage)GetChildAt(0);
            m_icon = (GLoader)GetChildAt(1);
            m_countLabel = (GTextField)GetChildAt(2);
            m_selectedIcon = (GImage)GetChildAt(3);
            m_effectIcon = (GImage)GetChildAt(4);
            m_upgradeCount = (GTextField)GetChildAt(5);
        }
    }
}
