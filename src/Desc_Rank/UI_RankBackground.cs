/*
 * Background component with a status controller and three image loaders at child indices 0 to 2;
 * Desc_RankBinder.BindAll registers it through its URL constant.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{
    public class UI_RankBackground : GComponent
    {
        public Controller m_status;
        public GLoader m_n3;
        public GLoader m_n4;
        public GLoader m_n5;
        public const string URL = "ui://eoglv0npuj1ja";

        public static UI_RankBackground CreateInstance()
        {
            return (UI_RankBackground)UIPackage.CreateObject("Desc_Rank", "RankBackground");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            m_n3 = (GLoader)GetChildAt(0);
            m_n4 = (GLoader)GetChildAt(1);
            m_n5 = (GLoader)GetChildAt(2);
        }
    }
}
