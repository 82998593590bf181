/*
 * Binds the ability info panel: ConstructFromXML takes a menu component, a title text and a
 * description text from children 0 to 2.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SpaceShip
{
    public class UI_SpaceShipAbilityInfoNode : GComponent
    {
        public GComponent m_menu;
        public GTextField m_title;
        public GTextField m_desc;
        public const string URL = "ui://xkglr18wsz971t";

        public static UI_SpaceShipAbilityInfoNode CreateInstance()
        {
            // The binder registers SpaceShipAbilityInfoNode for this URL, so this cast relies on
            // that type being assignable to this class.
            return (UI_SpaceShipAbilityInfoNode)UIPackage.CreateObject("Desc_SpaceShip", "SpaceShipAbilityInfoNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_menu = (GComponent)GetChildAt(0);
            m_title = (GTextField)GetChildAt(1);
            m_desc = (GTextField)GetChildAt(2);
        }
    }
}
