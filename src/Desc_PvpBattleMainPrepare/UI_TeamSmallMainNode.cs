/*
 * Holder whose only bound child, at index 0, is kept as a plain GComponent, so callers reach that
 * child's contents through generic FairyGUI lookups rather than typed fields.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_PvpBattleMainPrepare
{
    public class UI_TeamSmallMainNode : GComponent
    {
        public GComponent m_teamNode;
        public const string URL = "ui://2xo4bx3ovhaak";

        public static UI_TeamSmallMainNode CreateInstance()
        {
            return (UI_TeamSmallMainNode)UIPackage.CreateObject("Desc_PvpBattleMainPrepare", "TeamSmallMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_teamNode = (GComponent)GetChildAt(0);
        }
    }
}
