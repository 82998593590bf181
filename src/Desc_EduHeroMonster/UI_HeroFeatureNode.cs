/*
 * Wraps the HeroFeatureNode item: a status controller, a background and four nested nodes, each
 * cast by child index to its UI_ class.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_EduHeroMonster
{
	public class UI_HeroFeatureNode : GComponent
	{
		public Controller m_status;
		public GImage m_background;
		public UI_HeroMonsterTabNode m_tabNode;
		public UI_HeroUnlockNode m_lockNode;
		public UI_HeroExpListNode m_levelNode;
		public UI_HeroUpgradeNode m_upgradeNode;
		public const string URL = "ui://xwtc9pn8eutel";

		public static UI_HeroFeatureNode CreateInstance()
		{
			return (UI_HeroFeatureNode)UIPackage.CreateObject("Desc_EduHeroMonster", "HeroFeatureNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_tabNode = (UI_HeroMonsterTabNode)GetChildAt(1);
			m_lockNode = (UI_HeroUnlockNode)GetChildAt(2);
			// Succeeds only if the factory built this child as UI_HeroExpListNode or a subclass.
			m_levelNode = (UI_HeroExpListNode)GetChildAt(3);
			m_upgradeNode = (UI_HeroUpgradeNode)GetChildAt(4);
		}
	}
}
