using FairyGUI;
using FairyGUI.Utils;

namespace FlightShootUI
{
    /// <summary>
    /// Typed view over FlightShootPrepareMainNode. It binds background and boss images, title and
    /// rule text fields, a rule list, a battle-info group and a squad panel. The squad panel is
    /// typed as UI_SquadMainNode, whose class FlightShootUIBinder registers by literal URL, so that
    /// registration must succeed before this screen is created.
    /// </summary>
    public class UI_FlightShootPrepareMainNode : GComponent
    {
        public GImage m_background;
        public GButton m_closeButton;
        public GTextField m_titleLabel;
        public GImage m_subBackground;
        public GImage m_friendBossEffect;
        public GTextField m_subTitleLabel;
        public GImage m_friendBossIcon;
        public GImage m_ruleBg;
        public GTextField m_rulesLabel;
        public GList m_ruleList;
        public GGroup m_battleInfoGroup;
        public UI_SquadMainNode m_squadNode;
        public const string URL = "ui://1qgszcx7ovq50";

        public static UI_FlightShootPrepareMainNode CreateInstance()
        {
            // Returns this type only after BindAll; otherwise the cast throws.
            return (UI_FlightShootPrepareMainNode)UIPackage.CreateObject("FlightShootUI", "FlightShootPrepareMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Creates the twelve children that the lookups below read.
            base.ConstructFromXML(xml);

            // Indices 0 to 11 follow the package's display order and must be kept in step with it.
            m_background = (GImage)this.GetChildAt(0);
            m_closeButton = (GButton)this.GetChildAt(1);
            m_titleLabel = (GTextField)this.GetChildAt(2);
            m_subBackground = (GImage)this.GetChildAt(3);
            m_friendBossEffect = (GImage)this.GetChildAt(4);
            m_subTitleLabel = (GTextField)this.GetChildAt(5);
            m_friendBossIcon = (GImage)this.GetChildAt(6);
            m_ruleBg = (GImage)this.GetChildAt(7);
            m_rulesLabel = (GTextField)this.GetChildAt(8);
            // Items of this list are built as UI_RuleCellNode when that class is registered for
            // their package item.
            m_ruleList = (GList)this.GetChildAt(9);
            m_battleInfoGroup = (GGroup)this.GetChildAt(10);
            // If the literal URL registered for UI_SquadMainNode does not match this child's item,
            // the child is a plain component and this cast throws.
            m_squadNode = (UI_SquadMainNode)this.GetChildAt(11);
        }
    }
}
