/*
 * Button wrapper that, once FairyGUI has built it from XML, caches four images and a title text
 * field by child indices 0 to 4. These indices must match the child order in the package layout,
 * or the casts throw.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_PvpBattleMainPrepare
{
    public class UI_ReplaceButton : GButton
    {
        public GImage m_n1;
        public GImage m_n2;
        public GImage m_n3;
        public GImage m_n4;
        public GTextField m_title;
        public const string URL = "ui://2xo4bx3ovhaaa";

        public static UI_ReplaceButton CreateInstance()
        {
            return (UI_ReplaceButton)UIPackage.CreateObject("Desc_PvpBattleMainPrepare", "ReplaceButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_n1 = (GImage)GetChildAt(0);
            m_n2 = (GImage)GetChildAt(1);
            m_n3 = (GImage)GetChildAt(2);
            m_n4 = (GImage)GetChildAt(3);
            m_title = (GTextField)GetChildAt(4);
        }
    }
}
