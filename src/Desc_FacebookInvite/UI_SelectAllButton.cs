/*
 * Wraps a toggle-style button from the invite package in a typed class. CreateInstance builds it
 * by name, and ConstructFromXML caches the button's first controller plus a background image and a
 * point icon image.
 */
using FairyGUI;

namespace Desc_FacebookInvite
{
    public class UI_SelectAllButton : GButton
    {
        public Controller m_button;
        public GImage m_background;
        public GImage m_pointIcon;

        public const string URL = "ui://hwv4xlj0q7vu7";

        public static UI_SelectAllButton CreateInstance()
        {
            return (UI_SelectAllButton)UIPackage.CreateObject("Desc_FacebookInvite", "SelectAllButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // The controller is read from index 0 and the images from child indexes 0 and 1. These
            // are separate index spaces.
            m_button = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_pointIcon = (GImage)GetChildAt(1);
        }
    }
}
