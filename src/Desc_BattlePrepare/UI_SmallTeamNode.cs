/*
 * Wraps the SmallTeamNode component: ConstructFromXML takes controller slot 0 as m_teamStatus and
 * seven children by index, with the hero and monster nodes as buttons and two UI_TeamAttributeNode
 * children at 4 and 5. The binder maps this URL to SmallTeamNode, so the cast in CreateInstance
 * holds only if that type derives from this class.
 */
namespace Desc_BattlePrepare
{
	using FairyGUI;

	public class UI_SmallTeamNode : GComponent
	{
		public Controller m_teamStatus;
		public GImage m_background;
		public GButton m_heroNode;
		public GButton m_monsterNode;
		public GTextField m_titleLabel;
		public UI_TeamAttributeNode m_attributeNode;
		public UI_TeamAttributeNode m_attributeNode2;
		public GLoader m_teamIcon;

		public const string URL = "ui://xw18hkfkeuteo";

		public static UI_SmallTeamNode CreateInstance()
		{
			return (UI_SmallTeamNode)UIPackage.CreateObject("Desc_BattlePrepare", "SmallTeamNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_teamStatus = GetControllerAt(0);
			m_background = (GImage)(GetChildAt(0));
			m_heroNode = (GButton)(GetChildAt(1));
			m_monsterNode = (GButton)(GetChildAt(2));
			m_titleLabel = (GTextField)(GetChildAt(3));
			m_attributeNode = (UI_TeamAttributeNode)(GetChildAt(4));
			m_attributeNode2 = (UI_TeamAttributeNode)(GetChildAt(5));
			m_teamIcon = (GLoader)(GetChildAt(6));
		}
	}
}
