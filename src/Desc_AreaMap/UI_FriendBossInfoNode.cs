/*
 * Binds the FriendBossInfoNode item. After base construction, ConstructFromXML stores controller 0
 * as m_status and eleven children at indexes 0 to 10. Among them are three tips labels with a
 * group, and a time title and time label with a second group.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_FriendBossInfoNode : GComponent
    {
        public Controller m_status;
        public GComponent m_titleBg;
        public GImage m_background;
        public GTextField m_titleLabel;
        public GTextField m_tipsLabel1;
        public GTextField m_tipsLabel2;
        public GTextField m_tipsLabel3;
        public GGroup m_tipsGrounp;
        public GTextField m_timeTitleLabel;
        public GTextField m_timeLabel;
        public GGroup m_timeGrounp;
        public GTextField m_n30;
        public const string URL = "ui://xdp1cklcg4t31y";

        public static UI_FriendBossInfoNode CreateInstance()
        {
            return (UI_FriendBossInfoNode)UIPackage.CreateObject("Desc_AreaMap", "FriendBossInfoNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            m_titleBg = (GComponent)GetChildAt(0);
            m_background = (GImage)GetChildAt(1);
            m_titleLabel = (GTextField)GetChildAt(2);
            // The tips labels run 3, 4 and 5 in number order, followed by their group at 6. The
            // time fields follow at 7 to 9.
            m_tipsLabel1 = (GTextField)GetChildAt(3);
            m_tipsLabel2 = (GTextField)GetChildAt(4);
            m_tipsLabel3 = (GTextField)GetChildAt(5);
            m_tipsGrounp = (GGroup)GetChildAt(6);
            m_timeTitleLabel = (GTextField)GetChildAt(7);
            m_timeLabel = (GTextField)GetChildAt(8);
            m_timeGrounp = (GGroup)GetChildAt(9);
            // m_n30 is the last child, index 10, a text field.
            m_n30 = (GTextField)GetChildAt(10);
        }
    }
}
