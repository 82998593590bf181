/*
 * Wraps the BigTeamNode component, with six children bound by index, including two
 * UI_TeamAttributeNode children at 3 and 4. The binder maps this item's URL to BigTeamNode, so
 * CreateInstance yields that type, and its cast here holds only if BigTeamNode derives from this
 * class.
 */
namespace Desc_BattlePrepare
{
	using FairyGUI;

	public class UI_BigTeamNode : GComponent
	{
		public GImage m_background;
		public GComponent m_heroNode;
		public GComponent m_monsterNode;
		public UI_TeamAttributeNode m_attributeNode;
		public UI_TeamAttributeNode m_attributeNode2;
		public GImage m_teamIcon;

		public const string URL = "ui://xw18hkfkeutec";

		public static UI_BigTeamNode CreateInstance()
		{
			return (UI_BigTeamNode)UIPackage.CreateObject("Desc_BattlePrepare", "BigTeamNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_background = (GImage)(GetChildAt(0));
			m_heroNode = (GComponent)(GetChildAt(1));
			m_monsterNode = (GComponent)(GetChildAt(2));
			m_attributeNode = (UI_TeamAttributeNode)(GetChildAt(3));
			m_attributeNode2 = (UI_TeamAttributeNode)(GetChildAt(4));
			m_teamIcon = (GImage)(GetChildAt(5));
		}
	}
}
