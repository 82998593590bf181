/*
 * Pairs a hasShield controller with two images. The controller is read from the controller list
 * and the images from the child list, so both start at index 0 without clashing.
 */
using FairyGUI;

namespace Desc_Icon
{
	public class UI_ShieldNode : GComponent
	{
		public Controller m_hasShield;
		public GImage m_n0;
		public GImage m_n1;
		public const string URL = "ui://xm0bjz54eutec";

		public static UI_ShieldNode CreateInstance()
		{
			return (UI_ShieldNode)UIPackage.CreateObject("Desc_Icon", "ShieldNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_hasShield = GetControllerAt(0);
			m_n0 = (GImage)GetChildAt(0);
			m_n1 = (GImage)GetChildAt(1);
		}
	}
}
