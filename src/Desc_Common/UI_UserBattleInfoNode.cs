/*
 * Binds the UserBattleInfoNode from the Desc_Common package: hero and monster components, two
 * unnamed images, attack and fuel icons, and fuel and attack labels, assigned from children 0 to
 * 7.
 */
namespace Desc_Common
{
		public class UI_UserBattleInfoNode : FairyGUI.GComponent
	{
		public FairyGUI.GComponent m_heroNode;
		public FairyGUI.GComponent m_monsterNode;
		public FairyGUI.GImage m_n7;
		public FairyGUI.GImage m_n8;
		public FairyGUI.GImage m_attackIcon;
		public FairyGUI.GImage m_fuelIcon;
		public FairyGUI.GTextField m_fuelLabel;
		public FairyGUI.GTextField m_attackLabel;
		public const string URL = "ui://xg7sz14v7oqa1f";

		public static UI_UserBattleInfoNode CreateInstance()
		{
			return (UI_UserBattleInfoNode)FairyGUI.UIPackage.CreateObject("Desc_Common", "UserBattleInfoNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// The hero and monster nodes are typed only as GComponent, so their inner parts are
			// reached through general child lookups.
			this.m_heroNode = (FairyGUI.GComponent)this.GetChildAt(0);
			this.m_monsterNode = (FairyGUI.GComponent)this.GetChildAt(1);
			this.m_n7 = (FairyGUI.GImage)this.GetChildAt(2);
			this.m_n8 = (FairyGUI.GImage)this.GetChildAt(3);
			this.m_attackIcon = (FairyGUI.GImage)this.GetChildAt(4);
			this.m_fuelIcon = (FairyGUI.GImage)this.GetChildAt(5);
			// The fuel label comes before the attack label in child order (6 then 7), the reverse
			// of their icons at 4 and 5.
			this.m_fuelLabel = (FairyGUI.GTextField)this.GetChildAt(6);
			this.m_attackLabel = (FairyGUI.GTextField)this.GetChildAt(7);
		}
	}
}
