/*
 * Wraps a button item from the Desc_FacebookInvite package in a typed class. CreateInstance builds
 * the item by name. ConstructFromXML caches its first controller and four image children so
 * callers can reach them without looking them up.
 */
using FairyGUI;

namespace Desc_FacebookInvite
{
    public class UI_ClearButton : GButton
    {
        public Controller m_button;
        public GImage m_n1;
        public GImage m_n2;
        public GImage m_n3;
        public GImage m_n4;

        public const string URL = "ui://hwv4xlj0nmyue";

        public static UI_ClearButton CreateInstance()
        {
            return (UI_ClearButton)UIPackage.CreateObject("Desc_FacebookInvite", "ClearButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // The base call builds the controllers and children, so every lookup below must come
            // after it.
            base.ConstructFromXML(xml);

            m_button = GetControllerAt(0);
            // The indexes follow the item's child order, so reordering children in the editor
            // changes which object each field gets and can make a cast throw.
            m_n1 = (GImage)GetChildAt(0);
            m_n2 = (GImage)GetChildAt(1);
            m_n3 = (GImage)GetChildAt(2);
            m_n4 = (GImage)GetChildAt(3);
        }
    }
}
