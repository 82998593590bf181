/*
 * Wraps the TeamAttributeNode component, which the binder maps to this class itself, binding
 * controller slot 0 as m_status and a background image, icon loader and value text at child
 * indices 0 to 2.
 */
namespace Desc_BattlePrepare
{
	using FairyGUI;

	public class UI_TeamAttributeNode : GComponent
	{
		public Controller m_status;
		public GImage m_background;
		public GLoader m_icon;
		public GTextField m_valueLabel;

		public const string URL = "ui://xw18hkfkvpub18";

		public static UI_TeamAttributeNode CreateInstance()
		{
			return (UI_TeamAttributeNode)UIPackage.CreateObject("Desc_BattlePrepare", "TeamAttributeNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			m_status = GetControllerAt(0);
			m_background = (GImage)(GetChildAt(0));
			m_icon = (GLoader)(GetChildAt(1));
			m_valueLabel = (GTextField)(GetChildAt(2));
		}
	}
}
