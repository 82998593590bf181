/*
 * Wraps MateNode and binds a status controller, an avatar button, a name field and an image after
 * base construction.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_MateNode:GComponent
	{
		public Controller m_status;
		public GButton m_avatarNode;
		public GTextField m_mate1Name;
		public GImage m_nullMate;
		public const string URL = "ui://0qndkxbikyzc1k";

		public static UI_MateNode CreateInstance()
		{
			return (UI_MateNode)UIPackage.CreateObject("Desc_FriendBoss","MateNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// No page is selected here. Callers switch states through m_status, and the editor's
			// gears update the children.
			m_status = GetControllerAt(0);
			m_avatarNode = (GButton)GetChildAt(0);
			m_mate1Name = (GTextField)GetChildAt(1);
			m_nullMate = (GImage)GetChildAt(2);
		}
	}
}
