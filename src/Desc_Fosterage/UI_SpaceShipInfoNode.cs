/*
 * Typed handle on the Desc_Fosterage SpaceShipInfoNode component that caches its four children by
 * index: a background image, two nested components and a graph between them.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Fosterage
{
    public class UI_SpaceShipInfoNode : FairyGUI.GComponent
    {
        public FairyGUI.GImage m_background;
        public FairyGUI.GComponent m_gradeNode;
        public FairyGUI.GGraph m_graph;
        public FairyGUI.GComponent m_emotionNode;
        public const string URL = "ui://za25eug3tcps6";

        public static UI_SpaceShipInfoNode CreateInstance()
        {
            return (UI_SpaceShipInfoNode)FairyGUI.UIPackage.CreateObject("Desc_Fosterage", "SpaceShipInfoNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // Base construction has to finish first; after it, the casts throw if the package
            // reorders or retypes any of these four children.
            base.ConstructFromXML(xml);

            m_background = (FairyGUI.GImage)this.GetChildAt(0);
            m_gradeNode = (FairyGUI.GComponent)this.GetChildAt(1);
            m_graph = (FairyGUI.GGraph)this.GetChildAt(2);
            m_emotionNode = (FairyGUI.GComponent)this.GetChildAt(3);
        }
    }
}
