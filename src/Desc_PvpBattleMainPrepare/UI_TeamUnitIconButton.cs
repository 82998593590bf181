/*
 * Unit slot button that binds a status controller, a unit component, ban, null and add images and
 * a title field, all read by position after the base button has been built from XML.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_PvpBattleMainPrepare
{
    public class UI_TeamUnitIconButton : GButton
    {
        public Controller m_status;
        public GComponent m_unitNode;
        public GImage m_ban;
        public GImage m_null;
        public GImage m_addicon;
        public GTextField m_title;
        public const string URL = "ui://2xo4bx3ovhaag";

        public static UI_TeamUnitIconButton CreateInstance()
        {
            return (UI_TeamUnitIconButton)UIPackage.CreateObject("Desc_PvpBattleMainPrepare", "TeamUnitIconButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // This lookup uses the controller list, which is separate from the child list indexed
            // below.
            m_status = GetControllerAt(0);
            m_unitNode = (GComponent)GetChildAt(0);
            m_ban = (GImage)GetChildAt(1);
            m_null = (GImage)GetChildAt(2);
            m_addicon = (GImage)GetChildAt(3);
            m_title = (GTextField)GetChildAt(4);
        }
    }
}
