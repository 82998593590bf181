/*
 * Small badge made of a background image, an icon loader and a value text field, cached at child
 * indices 0, 1 and 2 after base construction; CreateInstance builds it from the PvP prepare
 * package.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_PvpBattleMainPrepare
{
    public class UI_TeamAttributeNode : GComponent
    {
        public GImage m_background;
        public GLoader m_icon;
        public GTextField m_valueLabel;
        public const string URL = "ui://2xo4bx3ovhaac";

        public static UI_TeamAttributeNode CreateInstance()
        {
            return (UI_TeamAttributeNode)UIPackage.CreateObject("Desc_PvpBattleMainPrepare", "TeamAttributeNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_icon = (GLoader)GetChildAt(1);
            m_valueLabel = (GTextField)GetChildAt(2);
        }
    }
}
