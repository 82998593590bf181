/*
 * Wraps a list child at index 0. This class only caches the list reference; it adds no items to
 * the list.
 */
using FairyGUI;

namespace Desc_Icon
{
	public class UI_ShieldsNode : GComponent
	{
		public GList m_shields;
		public const string URL = "ui://xm0bjz54euteb";

		public static UI_ShieldsNode CreateInstance()
		{
			return (UI_ShieldsNode)UIPackage.CreateObject("Desc_Icon", "ShieldsNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_shields = (GList)GetChildAt(0);
		}
	}
}
