/*
 * GLabel subclass for TeamAttrNode. It binds a status controller plus a background image, an icon
 * loader and a count field, each by position, after base construction.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_TeamAttrNode:GLabel
	{
		public Controller m_status;
		public GImage m_background;
		public GLoader m_icon;
		public GTextField m_countLabel;
		public const string URL = "ui://0qndkxbiaq8bk";

		public static UI_TeamAttrNode CreateInstance()
		{
			return (UI_TeamAttrNode)UIPackage.CreateObject("Desc_FriendBoss","TeamAttrNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_background = (GImage)GetChildAt(0);
			m_icon = (GLoader)GetChildAt(1);
			m_countLabel = (GTextField)GetChildAt(2);
		}
	}
}
