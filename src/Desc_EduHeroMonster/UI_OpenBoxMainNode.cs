/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// Binds nine children, indices 0 to 8, with no controller. Three of them are GGraph
    /// placeholders, and a GGroup sits among them.
    /// </summary>
    public class UI_OpenBoxMainNode : GComponent
    {
        public GImage m_background1;
        public GTextField m_titleLabel;
        public GTextField m_openLabel;
        public GGraph m_boxSaNode;
        public GGraph m_touchGuideNode;
        public GGraph m_boxEffectSaNode;
        public GGroup m_boxGroup;
        public GButton m_openButton;
		public GButton m_closeButton;
		public const string URL = "ui://xwtc9pn8ft3e4e";

		public static UI_OpenBoxMainNode CreateInstance()
		{
			return (UI_OpenBoxMainNode)UIPackage.CreateObject("Desc_EduHeroMonster","OpenBoxMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            m_background1 = (GImage)GetChildAt(0);
            m_titleLabel = (GTextField)GetChildAt(1);
            m_openLabel = (GTextField)GetChildAt(2);
            // Three GGraphs at 3, 4 and 5 share one type. Reordering them in the package would
            // pass every cast and quietly bind each field to a different graph.
            m_boxSaNode = (GGraph)GetChildAt(3);
            m_touchGuideNode = (GGraph)GetChildAt(4);
            m_boxEffectSaNode = (GGraph)GetChildAt(5);
            // The GGroup is itself a child and takes index 6. Both GButtons therefore come after
            // it, at 7 and 8.
            m_boxGroup = (GGroup)GetChildAt(6);
            m_openButton = (GButton)GetChildAt(7);
            m_closeButton = (GButton)GetChildAt(8);
        }
    }
}
