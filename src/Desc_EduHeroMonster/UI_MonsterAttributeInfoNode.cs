/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// Reused as a typed child: UI_MonsterArchiveDetailMain and UI_MonsterInfoUpgradeLevelNode both
    /// cast a child to this class for their m_cdNode fields. Any change to its layout affects both.
    /// </summary>
    public class UI_MonsterAttributeInfoNode : GComponent
    {
        public Controller m_status;
        public GImage m_background;
        public GLoader m_icon;
        public GTextField m_title;
		public const string URL = "ui://xwtc9pn8d8ja1z";

		public static UI_MonsterAttributeInfoNode CreateInstance()
		{
			return (UI_MonsterAttributeInfoNode)UIPackage.CreateObject("Desc_EduHeroMonster","MonsterAttributeInfoNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Controller 0 and child 0 come from separate lists. Changing controller order in the
            // package does not move the children bound below.
            m_status = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_icon = (GLoader)GetChildAt(1);
            m_title = (GTextField)GetChildAt(2);
        }
    }
}
