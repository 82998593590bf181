/*
 * Versus row with two mirrored sides, blue and red, each holding a background, an avatar button, a
 * user name, a score icon and score text, plus a cup label per side. Fields are filled purely by
 * child position, and the sides are not laid out identically. The blue avatar (2) comes before the
 * blue name (3), but the red name (6) comes before the red avatar (7).
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_PvpBattleMainPrepare
{
    public class UI_VSItemNode : GComponent
    {
        public GComponent m_blueBackground;
        public GComponent m_redBackground;
        public GButton m_blueAvatarNode;
        public GTextField m_blueUserName;
        public GImage m_blueScoreIcon;
        public GTextField m_blueScoreText;
        public GTextField m_redUserName;
        public GButton m_redAvatarNode;
        public GImage m_redScoreIcon;
        public GTextField m_redScoreText;
        public GLabel m_blueCupNode;
        public GLabel m_redCupNode;
        public const string URL = "ui://2xo4bx3ovpub4";

        public static UI_VSItemNode CreateInstance()
        {
            return (UI_VSItemNode)UIPackage.CreateObject("Desc_PvpBattleMainPrepare", "VSItemNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Both backgrounds come first, at indices 0 and 1, ahead of either side's content.
            m_blueBackground = (GComponent)GetChildAt(0);
            m_redBackground = (GComponent)GetChildAt(1);
            m_blueAvatarNode = (GButton)GetChildAt(2);
            m_blueUserName = (GTextField)GetChildAt(3);
            m_blueScoreIcon = (GImage)GetChildAt(4);
            m_blueScoreText = (GTextField)GetChildAt(5);
            m_redUserName = (GTextField)GetChildAt(6);
            m_redAvatarNode = (GButton)GetChildAt(7);
            m_redScoreIcon = (GImage)GetChildAt(8);
            m_redScoreText = (GTextField)GetChildAt(9);
            // The cup labels sit at the end of the child list, at indices 10 and 11, after both
            // score groups.
            m_blueCupNode = (GLabel)GetChildAt(10);
            m_redCupNode = (GLabel)GetChildAt(11);
        }
    }
}
