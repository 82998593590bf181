/*
 * Wraps the FriendBossNoAssisted item and exposes its only bound child, a text field at index 0,
 * once base construction has run.
 */
using FairyGUI;
using FairyGUI.Utils;
namespace Desc_FriendBoss
{
	public class UI_FriendBossNoAssisted:GComponent
	{
		public GTextField m_assistedInfoLabel;
		public const string URL = "ui://0qndkxbi11td427";

		public static UI_FriendBossNoAssisted CreateInstance()
		{
			return (UI_FriendBossNoAssisted)UIPackage.CreateObject("Desc_FriendBoss","FriendBossNoAssisted");
		}

		public override void ConstructFromXML(XML xml)
		{
			// The base call must come first, because the children do not exist until it has built
			// them from the XML.
			base.ConstructFromXML(xml);

			m_assistedInfoLabel = (GTextField)GetChildAt(0);
		}
	}
}
