/*
 * Popup wrapper for the bonus details, with the UI_BounsDrtailsMainNode content at child 0 and a
 * close button at child 1. This is the same two-child shape as UI_FriendRequestPopupNode.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_GameOver
{
	public class UI_PVPBonusDetailsNode: GComponent
	{
		public UI_BounsDrtailsMainNode m_node;
		public GButton m_closeButton;
		public const string URL = "ui://xlf6vswhkxav1b";

		public UI_PVPBonusDetailsNode()
		{
		}

		public static UI_PVPBonusDetailsNode CreateInstance()
		{
			return (UI_PVPBonusDetailsNode)UIPackage.CreateObject("Desc_GameOver", "PVPBonusDetailsNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			m_node = (UI_BounsDrtailsMainNode)GetChildAt(0);
			m_closeButton = (GButton)GetChildAt(1);
		}
	}
}
