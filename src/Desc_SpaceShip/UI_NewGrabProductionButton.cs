/*
 * Binds the grab production button. Once the base GButton is built, ConstructFromXML keeps its
 * controller and its two children, a background loader and a text field, in typed fields.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SpaceShip
{
    public class UI_NewGrabProductionButton : GButton
    {
        public Controller m_status;
        public GLoader m_background;
        public GTextField m_n2;
        public const string URL = "ui://xkglr18wnmwo22";

        public static UI_NewGrabProductionButton CreateInstance()
        {
            return (UI_NewGrabProductionButton)UIPackage.CreateObject("Desc_SpaceShip", "NewGrabProductionButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // m_status is the button's only controller, at index 0, and its pages are set in the
            // package.
            m_status = GetControllerAt(0);
            m_background = (GLoader)GetChildAt(0);
            m_n2 = (GTextField)GetChildAt(1);
        }
    }
}
