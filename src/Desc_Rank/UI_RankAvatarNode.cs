/*
 * Avatar slot cast to by the team positions of the friend ranking rows. After base construction it
 * binds a status controller, an avatar button, a name field and add and null icons by position.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{
    public class UI_RankAvatarNode : GComponent
    {
        public Controller m_status;
        public GButton m_avatar;
        public GTextField m_nameLabel;
        public GImage m_addIcon;
        public GImage m_nullIcon;
        public const string URL = "ui://eoglv0npfj3316";

        public static UI_RankAvatarNode CreateInstance()
        {
            return (UI_RankAvatarNode)UIPackage.CreateObject("Desc_Rank", "RankAvatarNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // The controller comes from the controller list, independent of the child indices 0 to
            // 3.
            m_status = GetControllerAt(0);
            m_avatar = (GButton)GetChildAt(0);
            m_nameLabel = (GTextField)GetChildAt(1);
            m_addIcon = (GImage)GetChildAt(2);
            m_nullIcon = (GImage)GetChildAt(3);
        }
    }
}
