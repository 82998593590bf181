/*
 * Gold reward badge with an icon image at child 0 and its count label at child 1.
 * UI_GameOverPVPNode reaches it through m_getGoldNode.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_GameOver
{
	public class UI_PVPGetGoldNode: GComponent
	{
		public GImage m_icon;
		public GTextField m_countLabel;
		public const string URL = "ui://xlf6vswhg8a921";

		public UI_PVPGetGoldNode()
		{
		}

		public static UI_PVPGetGoldNode CreateInstance()
		{
			return (UI_PVPGetGoldNode)UIPackage.CreateObject("Desc_GameOver", "PVPGetGoldNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			m_icon = (GImage)GetChildAt(0);
			m_countLabel = (GTextField)GetChildAt(1);
		}
	}
}
