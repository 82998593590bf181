/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace Desc_SpaceShipAttire
{
	/// <summary>
	/// Binds the popup frame: two images, a close button, a title label and the embedded
	/// UI_SpaceShipAttireInfoNode.
	/// </summary>
	public class UI_SpaceShipAttirePopupNode : GComponent
	{
		public GImage m_background;
		public GImage m_attireBg;
		public GButton m_closeButton;
		public GTextField m_titleLabel;
		public UI_SpaceShipAttireInfoNode m_node;

		public const string URL = "ui://uxeiqo2mbeeo5";

		public static UI_SpaceShipAttirePopupNode CreateInstance()
		{
			return (UI_SpaceShipAttirePopupNode)UIPackage.CreateObject("Desc_SpaceShipAttire", "SpaceShipAttirePopupNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_attireBg = (GImage)GetChildAt(1);
			m_closeButton = (GButton)GetChildAt(2);
			m_titleLabel = (GTextField)GetChildAt(3);
			// The cast to UI_SpaceShipAttireInfoNode holds only if the package builds child 4 as
			// that class; a plain GComponent at that index would make it throw.
			m_node = (UI_SpaceShipAttireInfoNode)GetChildAt(4);
		}
	}
}
