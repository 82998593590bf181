/*
 * Binds the UserHeadInfoNode from the Desc_Common package, exposing an avatar button at child 0
 * and a name text field at child 1.
 */
namespace Desc_Common
{
		public class UI_UserHeadInfoNode : FairyGUI.GComponent
	{
		public FairyGUI.GButton m_avatar;
		public FairyGUI.GTextField m_nameLabel;
		public const string URL = "ui://xg7sz14v7oqa1g";

		public static UI_UserHeadInfoNode CreateInstance()
		{
			return (UI_UserHeadInfoNode)FairyGUI.UIPackage.CreateObject("Desc_Common", "UserHeadInfoNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// The avatar is typed only as the base GButton, so any specific button class it is
			// built as is not exposed here.
			this.m_avatar = (FairyGUI.GButton)this.GetChildAt(0);
			this.m_nameLabel = (FairyGUI.GTextField)this.GetChildAt(1);
		}
	}
}
