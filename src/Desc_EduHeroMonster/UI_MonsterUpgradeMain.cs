/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// Same child count as UI_HeroUpgradeMain, five, but a different order: the GButton is at index
    /// 1 here instead of 3. Only the GTextField at index 4 matches between the two.
    /// </summary>
    public class UI_MonsterUpgradeMain : GComponent
    {
        public GImage m_background;
        public GButton m_closeButton;
        public UI_MonsterInfoNode m_monsterInfoNode;
        public UI_MonsterFeatureNode m_monsterFeatureNode;
		public GTextField m_tipsText;
		public const string URL = "ui://xwtc9pn8eute17";

		public static UI_MonsterUpgradeMain CreateInstance()
		{
			return (UI_MonsterUpgradeMain)UIPackage.CreateObject("Desc_EduHeroMonster","MonsterUpgradeMain");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_closeButton = (GButton)GetChildAt(1);
            // Children 2 and 3 must be the typed UI_MonsterInfoNode and UI_MonsterFeatureNode
            // classes, or the casts throw.
            m_monsterInfoNode = (UI_MonsterInfoNode)GetChildAt(2);
            m_monsterFeatureNode = (UI_MonsterFeatureNode)GetChildAt(3);
            m_tipsText = (GTextField)GetChildAt(4);
        }
    }
}
