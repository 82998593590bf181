/*
 * Binds a full-level ability element with a background image, a fuel icon loader and a count
 * label. Although its name says button, it derives from GComponent, so it has no GButton click
 * state of its own.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SpaceShip
{
    public class UI_ShipPaFullLevelAbilityButton : GComponent
    {
        public GImage m_background;
        public GLoader m_fuelIcon;
        public GTextField m_countLabel;
        public const string URL = "ui://xkglr18wc3s52a";

        public static UI_ShipPaFullLevelAbilityButton CreateInstance()
        {
            // The binder maps this URL to ShipPaFullLevelAbilityButton, so this cast needs that
            // type to be assignable here.
            return (UI_ShipPaFullLevelAbilityButton)UIPackage.CreateObject("Desc_SpaceShip", "ShipPaFullLevelAbilityButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_fuelIcon = (GLoader)GetChildAt(1);
            m_countLabel = (GTextField)GetChildAt(2);
        }
    }
}
