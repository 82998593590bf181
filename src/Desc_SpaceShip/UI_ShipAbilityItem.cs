/*
 * Binds a ship ability list item. ConstructFromXML stores one controller, an inner
 * UI_ShipAbilityNode, two count labels and two images. The binder maps this item's URL to
 * ShipAbilityItem, so package-built instances are of that type.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SpaceShip
{
    public class UI_ShipAbilityItem : GComponent
    {
        public Controller m_status;
        public UI_ShipAbilityNode m_abilityNode;
        public GTextField m_countLabel;
        public GTextField m_upgradeCountLabel;
        public GImage m_selectedIcon;
        public GImage m_effectIcon;
        public const string URL = "ui://xkglr18wc3s528";

        public static UI_ShipAbilityItem CreateInstance()
        {
            return (UI_ShipAbilityItem)UIPackage.CreateObject("Desc_SpaceShip", "ShipAbilityItem");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            // The inner node's URL is registered to UI_ShipAbilityNode itself, so this cast
            // matches the created type.
            m_abilityNode = (UI_ShipAbilityNode)GetChildAt(0);
            m_countLabel = (GTextField)GetChildAt(1);
            m_upgradeCountLabel = (GTextField)GetChildAt(2);
            m_selectedIcon = (GImage)GetChildAt(3);
            m_effectIcon = (GImage)GetChildAt(4);
        }
    }
}
