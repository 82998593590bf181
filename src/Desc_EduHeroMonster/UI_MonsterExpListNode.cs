/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// UI_MonsterFeatureNode holds this node as child 2. It binds one controller and five children,
    /// indices 0 to 4.
    /// </summary>
    public class UI_MonsterExpListNode : GComponent
    {
        public Controller m_status;
        public GTextField m_tipsLabel;
        public GList m_itemListNode;
        public GImage m_tipsBackground;
        public GTextField m_tipsText;
        public UI_HeroMonsterResourceButton m_upgradeButton;
		public const string URL = "ui://xwtc9pn8rwqe1p";

		public static UI_MonsterExpListNode CreateInstance()
		{
			return (UI_MonsterExpListNode)UIPackage.CreateObject("Desc_EduHeroMonster","MonsterExpListNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            m_tipsLabel = (GTextField)GetChildAt(0);
            // A GList whose entries are its own children, separate from the five direct children
            // bound here.
            m_itemListNode = (GList)GetChildAt(1);
            m_tipsBackground = (GImage)GetChildAt(2);
            m_tipsText = (GTextField)GetChildAt(3);
            // Uses the same UI_HeroMonsterResourceButton type as UI_HeroUpgradeNode's
            // m_upgradeButton, here at index 4. A change to that type's layout reaches both nodes.
            m_upgradeButton = (UI_HeroMonsterResourceButton)GetChildAt(4);
        }
    }
}
