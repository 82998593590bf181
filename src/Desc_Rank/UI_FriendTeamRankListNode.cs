/*
 * List container with the same shape as UI_FriendMainListNode: a GList at child 0 and a graph at
 * child 1, created from the rank package's FriendTeamRankListNode item.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{
    public class UI_FriendTeamRankListNode : GComponent
    {
        public GList m_list;
        public GGraph m_n22;
        public const string URL = "ui://eoglv0npuup21g";

        public static UI_FriendTeamRankListNode CreateInstance()
        {
            return (UI_FriendTeamRankListNode)UIPackage.CreateObject("Desc_Rank", "FriendTeamRankListNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_list = (GList)GetChildAt(0);
            m_n22 = (GGraph)GetChildAt(1);
        }
    }
}
