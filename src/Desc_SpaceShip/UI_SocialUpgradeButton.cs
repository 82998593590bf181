/*
 * Binds the social upgrade element: one controller plus a background image, an icon loader and a
 * text field. It derives from GComponent rather than GButton, and the binder registers this class
 * itself for its URL.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SpaceShip
{
    public class UI_SocialUpgradeButton : GComponent
    {
        public Controller m_status;
        public GImage m_background;
        public GLoader m_icon;
        public GTextField m_n2;
        public const string URL = "ui://xkglr18whzfj18";

        public static UI_SocialUpgradeButton CreateInstance()
        {
            return (UI_SocialUpgradeButton)UIPackage.CreateObject("Desc_SpaceShip", "SocialUpgradeButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // m_status is the only controller, so index 0 refers to it, and adding a controller
            // before it in the package would shift it.
            m_status = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_icon = (GLoader)GetChildAt(1);
            m_n2 = (GTextField)GetChildAt(2);
        }
    }
}
