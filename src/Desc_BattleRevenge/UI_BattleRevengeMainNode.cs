/*
 * Wraps the battle-revenge screen, binding a background image, a nested UI_RevengeMainNode and a
 * close button by child index 0 to 2; the binder maps the nested item to that class.
 */
namespace Desc_BattleRevenge
{
	using FairyGUI;

	public class UI_BattleRevengeMainNode : GComponent
	{
		public GImage m_background;
		public UI_RevengeMainNode m_node;
		public GButton m_closeButton;

		public const string URL = "ui://qua4agj8libz3";

		public static UI_BattleRevengeMainNode CreateInstance()
		{
			return (UI_BattleRevengeMainNode)UIPackage.CreateObject("Desc_BattleRevenge", "BattleRevengeMainNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_background = (GImage)(GetChildAt(0));
			m_node = (UI_RevengeMainNode)(GetChildAt(1));
			m_closeButton = (GButton)(GetChildAt(2));
		}
	}
}
