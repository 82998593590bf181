/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// Typed view of the HeroUpgradeMain component in the Desc_EduHeroMonster package. Its five
    /// public child fields stay null until ConstructFromXML runs, then point at whatever objects
    /// sit at child indices 0 to 4.
    /// </summary>
    public class UI_HeroUpgradeMain : GComponent
    {
        public GImage m_background;
        public UI_HeroInfoNode m_heroInfoNode;
        public UI_HeroFeatureNode m_heroFeatureNode;
        public GButton m_closeButton;
		public GTextField m_tipsText;
		public const string URL = "ui://xwtc9pn8eute1";

		public static UI_HeroUpgradeMain CreateInstance()
		{
			// CreateObject builds the component by package and resource name. The cast passes a
			// null result through as null, but throws InvalidCastException if the built object is
			// some other type.
			return (UI_HeroUpgradeMain)UIPackage.CreateObject("Desc_EduHeroMonster","HeroUpgradeMain");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            // These reads must follow the base call, because that call creates the children;
            // before it, GetChildAt would find nothing to return.
            m_background = (GImage)GetChildAt(0);
            m_heroInfoNode = (UI_HeroInfoNode)GetChildAt(1);
            m_heroFeatureNode = (UI_HeroFeatureNode)GetChildAt(2);
            m_closeButton = (GButton)GetChildAt(3);
            m_tipsText = (GTextField)GetChildAt(4);
        }
    }
}
