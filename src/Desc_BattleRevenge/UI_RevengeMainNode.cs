/*
 * Wraps the revenge panel, binding two background images, a title text, a nested
 * UI_RevengeListNode and a tips text by child index 0 to 4; the nested cast holds because the
 * binder maps that item to UI_RevengeListNode.
 */
namespace Desc_BattleRevenge
{
	using FairyGUI;

	public class UI_RevengeMainNode : GComponent
	{
		public GImage m_background;
		public GImage m_background1;
		public GTextField m_titleLabel;
		public UI_RevengeListNode m_node;
		public GTextField m_tipsLabel;

		public const string URL = "ui://qua4agj8r7y4f";

		public static UI_RevengeMainNode CreateInstance()
		{
			return (UI_RevengeMainNode)UIPackage.CreateObject("Desc_BattleRevenge", "RevengeMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_background = (GImage)(GetChildAt(0));
			m_background1 = (GImage)(GetChildAt(1));
			m_titleLabel = (GTextField)(GetChildAt(2));
			m_node = (UI_RevengeListNode)(GetChildAt(3));
			m_tipsLabel = (GTextField)(GetChildAt(4));
		}
	}
}
