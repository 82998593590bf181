/*
 * Wraps the RevengeListNode component, binding its GList at child index 0 and a graph at index 1;
 * the binder maps this item to this class.
 */
namespace Desc_BattleRevenge
{
	using FairyGUI;

	public class UI_RevengeListNode : GComponent
	{
		public GList m_listNode;
		public GGraph m_n25;

		public const string URL = "ui://qua4agj8gzxmh";

		public static UI_RevengeListNode CreateInstance()
		{
			return (UI_RevengeListNode)UIPackage.CreateObject("Desc_BattleRevenge", "RevengeListNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_listNode = (GList)(GetChildAt(0));
			m_n25 = (GGraph)(GetChildAt(1));
		}
	}
}
