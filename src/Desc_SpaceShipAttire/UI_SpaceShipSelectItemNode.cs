/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipAttire
{
	/// <summary>
	/// Binds the SpaceShipSelectItemNode panel: a status controller, title parts, a close button, a
	/// GList, an icon loader, two tip labels and a go button.
	/// </summary>
	public class UI_SpaceShipSelectItemNode : GComponent
	{
		public Controller m_status;
		public GComponent m_background;
		public GImage m_titleBg;
		public GTextField m_titleLabel;
		public GButton m_closeButton;
		public GList m_list;
		public GLoader m_upsetIcon;
		public GTextField m_tipsLabel1;
		public GTextField m_tipsLabel2;
		public GButton m_goButton;

		public const string URL = "ui://uxeiqo2mbeeo8";

		public static UI_SpaceShipSelectItemNode CreateInstance()
		{
			return (UI_SpaceShipSelectItemNode)UIPackage.CreateObject("Desc_SpaceShipAttire", "SpaceShipSelectItemNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// GetControllerAt(0) throws when the component has no controller, so the package
			// component must keep at least one.
			m_status = GetControllerAt(0);
			// Nine children are read by fixed index 0 to 8; adding or removing a child before any
			// of them shifts every later index.
			m_background = (GComponent)GetChildAt(0);
			m_titleBg = (GImage)GetChildAt(1);
			m_titleLabel = (GTextField)GetChildAt(2);
			m_closeButton = (GButton)GetChildAt(3);
			m_list = (GList)GetChildAt(4);
			m_upsetIcon = (GLoader)GetChildAt(5);
			m_tipsLabel1 = (GTextField)GetChildAt(6);
			m_tipsLabel2 = (GTextField)GetChildAt(7);
			m_goButton = (GButton)GetChildAt(8);
		}
	}
}
