/*
 * Extends GButton for the FriendBossModeButton item. After GButton's construction,
 * ConstructFromXML stores controller 0 as m_status and twelve children at indexes 0 to 11. These
 * include two graphs at 0 and 9, title and time text, two GLoaders, several images, a nested
 * UI_HelpDialogNode and a group.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_FriendBossModeButton : GButton
    {
        public Controller m_status;
        public GGraph m_down;
        public GTextField m_title;
        public GImage m_background;
        public GLoader m_icon;
        public GImage m_cover;
        public GLoader m_timeBg;
        public GTextField m_timeLabel;
        public GImage m_timeIcon;
        public GImage m_lockIcon;
        public GGraph m_up;
        public UI_HelpDialogNode m_newIcon;
        public GGroup m_top;
        public const string URL = "ui://xdp1cklcn1at3i";

        public static UI_FriendBossModeButton CreateInstance()
        {
            return (UI_FriendBossModeButton)UIPackage.CreateObject("Desc_AreaMap", "FriendBossModeButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // GButton looks up its own state controller by name. m_status is simply controller 0.
            m_status = GetControllerAt(0);
            m_down = (GGraph)GetChildAt(0);
            m_title = (GTextField)GetChildAt(1);
            m_background = (GImage)GetChildAt(2);
            m_icon = (GLoader)GetChildAt(3);
            m_cover = (GImage)GetChildAt(4);
            // m_timeBg is a GLoader, not an image, like m_icon at 3, so its content is set through
            // the loader rather than fixed in the layout.
            m_timeBg = (GLoader)GetChildAt(5);
            m_timeLabel = (GTextField)GetChildAt(6);
            m_timeIcon = (GImage)GetChildAt(7);
            m_lockIcon = (GImage)GetChildAt(8);
            m_up = (GGraph)GetChildAt(9);
            // The child at 10 must be built as UI_HelpDialogNode for this cast to pass.
            m_newIcon = (UI_HelpDialogNode)GetChildAt(10);
            // m_top, at 11, is the last child, after m_up at 9 and m_newIcon at 10.
            m_top = (GGroup)GetChildAt(11);
        }
    }
}
