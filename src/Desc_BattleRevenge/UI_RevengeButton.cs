/*
 * Wraps the RevengeButton GButton, binding controller slot 0 as m_status and four children by
 * index: a background loader, title and count texts, and an icon loader. Controllers and children
 * are numbered separately.
 */
namespace Desc_BattleRevenge
{
	using FairyGUI;

	public class UI_RevengeButton : GButton
	{
		public Controller m_status;
		public GLoader m_background;
		public GTextField m_title;
		public GTextField m_countLabel;
		public GLoader m_icon;

		public const string URL = "ui://qua4agj8libz5";

		public static UI_RevengeButton CreateInstance()
		{
			return (UI_RevengeButton)UIPackage.CreateObject("Desc_BattleRevenge", "RevengeButton");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_status = GetControllerAt(0);
			m_background = (GLoader)(GetChildAt(0));
			m_title = (GTextField)(GetChildAt(1));
			m_countLabel = (GTextField)(GetChildAt(2));
			m_icon = (GLoader)(GetChildAt(3));
		}
	}
}
