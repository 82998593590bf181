/*
 * Binds the ship information panel held by the production popup. ConstructFromXML stores a title
 * text, an effect image, a graph and a grade component, in that child order.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_SpaceShip
{
    public class UI_NewShipInfoNode : GComponent
    {
        public GTextField m_titleLabel;
        public GImage m_effect;
        public GGraph m_icon;
        public GComponent m_grade;
        public const string URL = "ui://xkglr18wnmwo23";

        public static UI_NewShipInfoNode CreateInstance()
        {
            return (UI_NewShipInfoNode)UIPackage.CreateObject("Desc_SpaceShip", "NewShipInfoNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_titleLabel = (GTextField)GetChildAt(0);
            m_effect = (GImage)GetChildAt(1);
            // m_icon is a GGraph rather than a loader, so no image URL can be assigned to it the
            // way it can with GLoader.
            m_icon = (GGraph)GetChildAt(2);
            m_grade = (GComponent)GetChildAt(3);
        }
    }
}
