/*
 * Typed view over an avatar node: a status controller over a background, an avatar loader, a mask
 * image and a reached icon, bound by child index.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_FriendBoss
{
    public class UI_FriendBossAvatarNode : GComponent
    {
        public Controller m_status;
        public GImage m_background;
        public GLoader m_avatarIcon;
        public GImage m_mask;
        public GImage m_reachedIcon;
        public const string URL = "ui://0qndkxbiaq8be";

        public UI_FriendBossAvatarNode() { }
        public static UI_FriendBossAvatarNode CreateInstance()
        {
            return (UI_FriendBossAvatarNode)UIPackage.CreateObject("Desc_FriendBoss", "FriendBossAvatarNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            // The avatar is a GLoader, so its picture can be supplied through its url at runtime.
            // The mask image is the next child and is drawn above it.
            m_avatarIcon = (GLoader)GetChildAt(1);
            m_mask = (GImage)GetChildAt(2);
            m_reachedIcon = (GImage)GetChildAt(3);
        }
    }
}
