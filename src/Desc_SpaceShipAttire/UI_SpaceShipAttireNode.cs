/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipAttire
{
	/// <summary>
	/// Derives from GButton rather than GComponent, so the node keeps button behaviour on top of
	/// the fields bound here; two controllers, m_hasNew and m_status, are exposed for switching its
	/// pages.
	/// </summary>
	public class UI_SpaceShipAttireNode : GButton
	{
		public Controller m_hasNew;
		public Controller m_status;
		public GImage m_background;
		public GLoader m_icon;
		public GTextField m_timeLabel;
		public GGroup m_show;
		public GImage m_nullIcon;
		public GImage m_addIcon;
		public GTextField m_comingLabel;
		public GGroup m_none;
		public GComponent m_newIcon;
		public GTextField m_title;

		public const string URL = "ui://uxeiqo2mbeeo6";

		public static UI_SpaceShipAttireNode CreateInstance()
		{
			return (UI_SpaceShipAttireNode)UIPackage.CreateObject("Desc_SpaceShipAttire", "SpaceShipAttireNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			// The GButton base setup builds the child and controller lists, so every assignment
			// below depends on it having run first.
			base.ConstructFromXML(xml);

			m_hasNew = GetControllerAt(0);
			m_status = GetControllerAt(1);
			// Children 3 and 7 are groups; GGroup entries take slots in the child list like any
			// other object, which is why later indices count past them.
			m_background = (GImage)GetChildAt(0);
			m_icon = (GLoader)GetChildAt(1);
			m_timeLabel = (GTextField)GetChildAt(2);
			m_show = (GGroup)GetChildAt(3);
			m_nullIcon = (GImage)GetChildAt(4);
			m_addIcon = (GImage)GetChildAt(5);
			m_comingLabel = (GTextField)GetChildAt(6);
			m_none = (GGroup)GetChildAt(7);
			m_newIcon = (GComponent)GetChildAt(8);
			m_title = (GTextField)GetChildAt(9);
		}
	}
}
