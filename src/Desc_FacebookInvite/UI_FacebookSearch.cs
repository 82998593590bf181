/*
 * Wraps the invite search bar in a typed class. CreateInstance builds it from the package by name.
 * ConstructFromXML caches its three images, the text input and the clear button in child order
 * once the base construction has created them.
 */
using FairyGUI;

namespace Desc_FacebookInvite
{
    public class UI_FacebookSearch : GComponent
    {
        public GImage m_background;
        public GImage m_inputBackground;
        public GImage m_searchIcon;
        public GTextInput m_inputName;
        public GButton m_clearButton;

        public const string URL = "ui://hwv4xlj0q7vu9";

        public static UI_FacebookSearch CreateInstance()
        {
            return (UI_FacebookSearch)UIPackage.CreateObject("Desc_FacebookInvite", "FacebookSearch");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_inputBackground = (GImage)GetChildAt(1);
            m_searchIcon = (GImage)GetChildAt(2);
            m_inputName = (GTextInput)GetChildAt(3);
            // This child is cast only to GButton, so members added by UI_ClearButton cannot be
            // reached through this field without a further cast.
            m_clearButton = (GButton)GetChildAt(4);
        }
    }
}
