/*
 * Binds the ability node button, a GButton whose two loaders, background and ability icon, are
 * taken from children 0 and 1 once the base button is built.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SpaceShip
{
    public class UI_ShipAbilityNode : GButton
    {
        public GLoader m_background;
        public GLoader m_abilityIcon;
        public const string URL = "ui://xkglr18wc3s529";

        public static UI_ShipAbilityNode CreateInstance()
        {
            return (UI_ShipAbilityNode)UIPackage.CreateObject("Desc_SpaceShip", "ShipAbilityNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Both are loaders, so their images are set at runtime by URL while the layout fixes
            // only position and size.
            m_background = (GLoader)GetChildAt(0);
            m_abilityIcon = (GLoader)GetChildAt(1);
        }
    }
}
