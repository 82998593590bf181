/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// Derives from GButton rather than GComponent. The base call therefore also performs GButton's
    /// own setup, and the instance gains button behaviour such as click events and a selected
    /// state. Its four fields cover children 0 to 3.
    /// </summary>
    public class UI_MonsterArchiveItemNode : GButton
    {
        public GLoader m_background;
        public GLoader m_icon;
        public GImage m_gradeBackground;
        public GComponent m_gradeIconList;
		public const string URL = "ui://xwtc9pn8f6ml3u";

		public static UI_MonsterArchiveItemNode CreateInstance()
		{
			return (UI_MonsterArchiveItemNode)UIPackage.CreateObject("Desc_EduHeroMonster","MonsterArchiveItemNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // Both m_background and m_icon are GLoaders. What they display depends on their url
            // value, not on a fixed image.
            m_background = (GLoader)GetChildAt(0);
            m_icon = (GLoader)GetChildAt(1);
            m_gradeBackground = (GImage)GetChildAt(2);
            m_gradeIconList = (GComponent)GetChildAt(3);
        }
    }
}
