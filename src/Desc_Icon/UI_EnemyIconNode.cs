/*
 * Gives a label typed access to its background image and icon loader, read at child indices 0 and
 * 1 right after the base XML build creates them.
 */
using FairyGUI;

namespace Desc_Icon
{
	public class UI_EnemyIconNode : GLabel
	{
		public GImage m_background;
		public GLoader m_icon;
		public const string URL = "ui://xm0bjz54p48qs";

		public static UI_EnemyIconNode CreateInstance()
		{
			return (UI_EnemyIconNode)UIPackage.CreateObject("Desc_Icon", "EnemyIconNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_icon = (GLoader)GetChildAt(1);
		}
	}
}
