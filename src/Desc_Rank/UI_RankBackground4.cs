/*
 * Background made of three images at child indices 0 to 2 with no controller;
 * UI_FriendRankMySelfCellNode reads its own first child as this type.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{
    public class UI_RankBackground4 : GComponent
    {
        public GImage m_n7;
        public GImage m_n8;
        public GImage m_n9;
        public const string URL = "ui://eoglv0npuj1jb";

        public static UI_RankBackground4 CreateInstance()
        {
            return (UI_RankBackground4)UIPackage.CreateObject("Desc_Rank", "RankBackground4");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_n7 = (GImage)GetChildAt(0);
            m_n8 = (GImage)GetChildAt(1);
            m_n9 = (GImage)GetChildAt(2);
        }
    }
}
