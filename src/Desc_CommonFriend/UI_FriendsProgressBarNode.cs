/*
 * Wraps the FriendsProgressBarNode item, a component whose only cached child is the image m_bar at
 * index 0; UI_FriendsProgressBar holds one as its own m_bar.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_CommonFriend
{
	public class UI_FriendsProgressBarNode : GComponent
	{
		public GImage m_bar;
		public const string URL = "ui://ost329htix5l1";

		public static UI_FriendsProgressBarNode CreateInstance()
		{
			return (UI_FriendsProgressBarNode)UIPackage.CreateObject("Desc_CommonFriend", "FriendsProgressBarNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_bar = (GImage)GetChildAt(0);
		}
	}
}
