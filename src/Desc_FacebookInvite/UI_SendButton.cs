/*
 * Wraps the invite send button in a typed class. CreateInstance builds it from the package. After
 * the base construction, its first controller, four image children and a title text field are
 * cached by position.
 */
using FairyGUI;

namespace Desc_FacebookInvite
{
    public class UI_SendButton : GButton
    {
        public Controller m_button;
        public GImage m_n1;
        public GImage m_n2;
        public GImage m_n3;
        public GImage m_n4;
        public GTextField m_title;

        public const string URL = "ui://hwv4xlj0nmyuf";

        public static UI_SendButton CreateInstance()
        {
            return (UI_SendButton)UIPackage.CreateObject("Desc_FacebookInvite", "SendButton");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_button = GetControllerAt(0);
            m_n1 = (GImage)GetChildAt(0);
            m_n2 = (GImage)GetChildAt(1);
            m_n3 = (GImage)GetChildAt(2);
            m_n4 = (GImage)GetChildAt(3);
            // The title sits at child index 4, after the four images, so the item needs at least
            // five children with this exact type sequence.
            m_title = (GTextField)GetChildAt(4);
        }
    }
}
