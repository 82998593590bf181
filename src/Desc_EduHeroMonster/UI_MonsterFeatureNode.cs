/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
    /// <summary>
    /// Middle layer of the monster upgrade screen. UI_MonsterUpgradeMain holds it at child 2, and
    /// it in turn holds the UI_MonsterExpListNode at child 2.
    /// </summary>
    public class UI_MonsterFeatureNode : GComponent
    {
        public GImage m_background;
        public UI_HeroMonsterTabNode m_tabNode;
        public UI_MonsterExpListNode m_monsterExpListNode;
		public const string URL = "ui://xwtc9pn8rwqe1o";

		public static UI_MonsterFeatureNode CreateInstance()
		{
			return (UI_MonsterFeatureNode)UIPackage.CreateObject("Desc_EduHeroMonster","MonsterFeatureNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            // Index 1 must be a UI_HeroMonsterTabNode; the cast throws if the package places
            // another type there.
            m_tabNode = (UI_HeroMonsterTabNode)GetChildAt(1);
            m_monsterExpListNode = (UI_MonsterExpListNode)GetChildAt(2);
        }
    }
}
