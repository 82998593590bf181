/*
 * Small component whose only bound child is a title text field at index 0, created from the rank
 * package's FriendScorllUpNode item.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{
    public class UI_FriendScorllUpNode : GComponent
    {
        public GTextField m_title;
        public const string URL = "ui://eoglv0npbywl18";

        public static UI_FriendScorllUpNode CreateInstance()
        {
            return (UI_FriendScorllUpNode)UIPackage.CreateObject("Desc_Rank", "FriendScorllUpNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_title = (GTextField)GetChildAt(0);
        }
    }
}
