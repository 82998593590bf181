/*
 * Component whose single bound child is a text field at index 0; CreateInstance builds it from the
 * rank package's NoOneNode item.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_Rank
{
    public class UI_NoOneNode : GComponent
    {
        public GTextField m_n20;
        public const string URL = "ui://eoglv0npk7ih1f";

        public static UI_NoOneNode CreateInstance()
        {
            return (UI_NoOneNode)UIPackage.CreateObject("Desc_Rank", "NoOneNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_n20 = (GTextField)GetChildAt(0);
        }
    }
}
