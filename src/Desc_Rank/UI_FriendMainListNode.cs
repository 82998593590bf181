/*
 * List container that keeps its GList at child 0 and a graph at child 1; CreateInstance builds it
 * from the rank package by item name.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{
    public class UI_FriendMainListNode : GComponent
    {
        public GList m_list;
        public GGraph m_n3;
        public const string URL = "ui://eoglv0npbywl19";

        public static UI_FriendMainListNode CreateInstance()
        {
            return (UI_FriendMainListNode)UIPackage.CreateObject("Desc_Rank", "FriendMainListNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_list = (GList)GetChildAt(0);
            m_n3 = (GGraph)GetChildAt(1);
        }
    }
}
