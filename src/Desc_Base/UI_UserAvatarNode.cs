/*
 * Wraps the UserAvatarNode GButton, binding a name background image, a UI_AvatarNode child and a
 * name text field by child index 0 to 2; CreateInstance returns the package item cast to this
 * class.
 */
namespace Desc_Base
{
    using FairyGUI;
    using FairyGUI.Utils;

    public class UI_UserAvatarNode : GButton
    {
        public GImage m_nameBg;
        public UI_AvatarNode m_avatar;
        public GTextField m_name;
        public const string URL = "ui://rism5asz745iw";

        public static UI_UserAvatarNode CreateInstance()
        {
            return (UI_UserAvatarNode)UIPackage.CreateObject("Desc_Base", "UserAvatarNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            this.m_nameBg = (GImage)base.GetChildAt(0);
            this.m_avatar = (UI_AvatarNode)base.GetChildAt(1);
            this.m_name = (GTextField)base.GetChildAt(2);
        }
    }
}
