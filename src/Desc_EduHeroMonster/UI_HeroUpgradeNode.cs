/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// Binds one controller and eight children of HeroUpgradeNode to typed fields by position
    /// rather than by name, so the field types must match the editor's child order exactly.
    /// </summary>
    public class UI_HeroUpgradeNode : GComponent
    {
        /// <summary>
        /// Controllers are counted in their own list, separate from children. GetControllerAt(0)
        /// and GetChildAt(0) below therefore return different objects even though both use index 0.
        /// </summary>
        public Controller m_maxGrade;
        public GTextField m_needLevelText;
        public GTextField m_levelText;
        public GTextField m_heroPieceText;
        public GLoader m_heroPieceIcon;
        public GTextField m_heroPieceCountText;
        public GGroup m_upgradeNode;
        public GTextField m_maxGradeTips;
        public UI_HeroMonsterResourceButton m_upgradeButton;
		public const string URL = "ui://xwtc9pn8pn9h3b";

		public static UI_HeroUpgradeNode CreateInstance()
		{
			return (UI_HeroUpgradeNode)UIPackage.CreateObject("Desc_EduHeroMonster","HeroUpgradeNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            m_maxGrade = GetControllerAt(0);
            m_needLevelText = (GTextField)GetChildAt(0);
            m_levelText = (GTextField)GetChildAt(1);
            m_heroPieceText = (GTextField)GetChildAt(2);
            m_heroPieceIcon = (GLoader)GetChildAt(3);
            m_heroPieceCountText = (GTextField)GetChildAt(4);
            // A GGroup is itself an entry in the child list. It takes index 5 here, and the two
            // children after it follow at 6 and 7.
            m_upgradeNode = (GGroup)GetChildAt(5);
            m_maxGradeTips = (GTextField)GetChildAt(6);
            // Index 7 must hold a UI_HeroMonsterResourceButton instance. A plain GComponent or any
            // other type there makes this cast throw, and the throw stops construction of the
            // whole node.
            m_upgradeButton = (UI_HeroMonsterResourceButton)GetChildAt(7);
        }
    }
}
