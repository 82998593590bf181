/*
 * Wraps the AreaMapPopupNode item of Desc_AreaMap. CreateInstance builds it through UIPackage, and
 * ConstructFromXML, after the base has built the layout, stores its first four children in typed
 * fields by position.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_AreaMapPopupNode : GComponent
    {
        public UI_AreaMapListNode m_areasList;
        public UI_BackHomeButton m_closeButton;
        public UI_AreaBattleInfoNode m_battleInfo;
        public UI_MapButtonNode m_mapButton;
        public const string URL = "ui://xdp1cklceute0";

        public static UI_AreaMapPopupNode CreateInstance()
        {
            return (UI_AreaMapPopupNode)UIPackage.CreateObject("Desc_AreaMap", "AreaMapPopupNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // No controllers are read here, and each of the four casts requires that nested class
            // to be the one built for that child.
            m_areasList = (UI_AreaMapListNode)GetChildAt(0);
            m_closeButton = (UI_BackHomeButton)GetChildAt(1);
            m_battleInfo = (UI_AreaBattleInfoNode)GetChildAt(2);
            m_mapButton = (UI_MapButtonNode)GetChildAt(3);
        }
    }
}
