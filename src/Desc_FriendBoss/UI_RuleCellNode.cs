/*
 * GLabel subclass for RuleCellNode. After base construction it binds an image at index 0 and a
 * text field at index 1.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_RuleCellNode:GLabel
	{
		public GImage m_selectIcon;
		public GTextField m_title;
		public const string URL = "ui://0qndkxbiaq8bg";

		public static UI_RuleCellNode CreateInstance()
		{
			return (UI_RuleCellNode)UIPackage.CreateObject("Desc_FriendBoss","RuleCellNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_selectIcon = (GImage)GetChildAt(0);
			m_title = (GTextField)GetChildAt(1);
		}
	}
}
