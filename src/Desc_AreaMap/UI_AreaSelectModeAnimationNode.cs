/*
 * Binds the AreaSelectModeAnimationNode item of Desc_AreaMap. CreateInstance builds it, and
 * ConstructFromXML stores its single child, a GGraph, in m_spaceShipNode after base construction.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_AreaSelectModeAnimationNode : GComponent
    {
        public GGraph m_spaceShipNode;
        public const string URL = "ui://xdp1cklcuk8yt";

        public static UI_AreaSelectModeAnimationNode CreateInstance()
        {
            return (UI_AreaSelectModeAnimationNode)UIPackage.CreateObject("Desc_AreaMap", "AreaSelectModeAnimationNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_spaceShipNode = (GGraph)GetChildAt(0);
        }
    }
}
