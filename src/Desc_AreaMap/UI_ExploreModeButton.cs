/*
 * Extends GButton for ExploreModeButton, which nests three other Desc_AreaMap classes. After base
 * construction, ConstructFromXML stores a UI_ExploreCostNode, a UI_SelectModeCostNode, a
 * UI_SelectModeNode and a graph at children 0 to 3.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_ExploreModeButton : GButton
    {
        public UI_ExploreCostNode m_exploreCostNode;
        public UI_SelectModeCostNode m_costNode;
        public UI_SelectModeNode m_selectModeNode;
        public GGraph m_spaceShipNode;
        public const string URL = "ui://xdp1cklceute4";

        public static UI_ExploreModeButton CreateInstance()
        {
            return (UI_ExploreModeButton)UIPackage.CreateObject("Desc_AreaMap", "ExploreModeButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Nested children are built during base construction, so their own fields are already
            // set when these references are taken.
            m_exploreCostNode = (UI_ExploreCostNode)GetChildAt(0);
            m_costNode = (UI_SelectModeCostNode)GetChildAt(1);
            m_selectModeNode = (UI_SelectModeNode)GetChildAt(2);
            m_spaceShipNode = (GGraph)GetChildAt(3);
        }
    }
}
