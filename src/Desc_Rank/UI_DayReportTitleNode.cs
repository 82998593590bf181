/*
 * Title badge for a daily report row, holding a status controller and two text fields (a rank
 * title and a rank value), bound by controller index 0 and child indices 0 and 1.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{
    public class UI_DayReportTitleNode : GComponent
    {
        public Controller m_status;
        public GTextField m_rankTitleLabel;
        public GTextField m_rankLabel;
        public const string URL = "ui://eoglv0npc01zs";

        public static UI_DayReportTitleNode CreateInstance()
        {
            return (UI_DayReportTitleNode)UIPackage.CreateObject("Desc_Rank", "DayReportTitleNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            m_rankTitleLabel = (GTextField)GetChildAt(0);
            m_rankLabel = (GTextField)GetChildAt(1);
        }
    }
}
