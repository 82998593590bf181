/*
 * Wraps the FriendsProgressBar item as a GProgressBar whose child 1 is a
 * UI_FriendsProgressBarNode; that cast relies on the binder having registered the node's URL
 * first.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_CommonFriend
{
	public class UI_FriendsProgressBar : GProgressBar
	{
		public GImage m_background;
		public UI_FriendsProgressBarNode m_bar;
		public const string URL = "ui://ost329htix5l0";

		public static UI_FriendsProgressBar CreateInstance()
		{
			return (UI_FriendsProgressBar)UIPackage.CreateObject("Desc_CommonFriend", "FriendsProgressBar");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_bar = (UI_FriendsProgressBarNode)GetChildAt(1);
		}
	}
}
