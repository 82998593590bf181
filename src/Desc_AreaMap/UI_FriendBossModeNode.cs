/*
 * Binds the FriendBossModeNode item, which stacks two nested classes. After base construction,
 * ConstructFromXML stores a UI_ModeBottomNode at child 0 and a UI_FriendBossModeButton at child 1.
 * By default the button therefore draws above the bottom node.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_FriendBossModeNode : GComponent
    {
        public UI_ModeBottomNode m_bottom;
        public UI_FriendBossModeButton m_top;
        public const string URL = "ui://xdp1cklcpx481b";

        public static UI_FriendBossModeNode CreateInstance()
        {
            return (UI_FriendBossModeNode)UIPackage.CreateObject("Desc_AreaMap", "FriendBossModeNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_bottom = (UI_ModeBottomNode)GetChildAt(0);
            m_top = (UI_FriendBossModeButton)GetChildAt(1);
        }
    }
}
