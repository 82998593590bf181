/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// Maps the seven children of MonsterArchiveMain, indices 0 to 6, to fields; there is no
    /// controller. The two GTextField titles at 3 and 4 are told apart only by position.
    /// </summary>
    public class UI_MonsterArchiveMain : GComponent
    {
        public GImage m_background;
        public GImage m_background1;
        public GButton m_closeButton;
        public GTextField m_title;
        public GTextField m_title1;
        public GTextField m_countlabel;
        public GList m_listNode;
		public const string URL = "ui://xwtc9pn8f6ml3s";

		public static UI_MonsterArchiveMain CreateInstance()
		{
			// Returns null if CreateObject gives null; the cast throws if CreateObject yields any
			// other type.
			return (UI_MonsterArchiveMain)UIPackage.CreateObject("Desc_EduHeroMonster","MonsterArchiveMain");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_background1 = (GImage)GetChildAt(1);
            m_closeButton = (GButton)GetChildAt(2);
            m_title = (GTextField)GetChildAt(3);
            m_title1 = (GTextField)GetChildAt(4);
            m_countlabel = (GTextField)GetChildAt(5);
            // m_listNode is a GList. The entries it shows are the list's own children, reached
            // through the list rather than through GetChildAt on this component.
            m_listNode = (GList)GetChildAt(6);
        }
    }
}
