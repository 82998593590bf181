/*
 * Exposes the parts of one PVP gold-reward item as typed fields, filled when FairyGUI builds the
 * component from package data after the base constructor has created its children.
 */
namespace Desc_GameOver
{
    using FairyGUI;
    using FairyGUI.Utils;
    using UnityEngine;
    
    public class UI_PVPGoldItemNode : GComponent
    {
        public FairyGUI.Controller m_status;
        public FairyGUI.GImage m_iconBackground;
        public FairyGUI.GLoader m_icon;
        public FairyGUI.GTextField m_countLabel;
        public FairyGUI.GButton m_infoButton;
        public FairyGUI.GTextField m_goldBuffLabel;
        public FairyGUI.GGroup m_allNode;
        public FairyGUI.Transition m_infoShowAnimation;
        
        public const string URL = "ui://xlf6vswhdo2h19";
        
        public static UI_PVPGoldItemNode CreateInstance()
        {
            return (UI_PVPGoldItemNode)UIPackage.CreateObject("Desc_GameOver", "PVPGoldItemNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            // Controllers, children and transitions each have their own index sequence. So
            // m_status is controller 0 and m_infoShowAnimation is transition 0, while
            // m_iconBackground is child 0.
            m_status = this.GetControllerAt(0);
            m_iconBackground = ((FairyGUI.GImage)(this.GetChildAt(0)));
            m_icon = ((FairyGUI.GLoader)(this.GetChildAt(1)));
            m_countLabel = ((FairyGUI.GTextField)(this.GetChildAt(2)));
            m_infoButton = ((FairyGUI.GButton)(this.GetChildAt(3)));
            m_goldBuffLabel = ((FairyGUI.GTextField)(this.GetChildAt(4)));
            // m_allNode is the GGroup at child index 5, the last of the six children bound here.
            m_allNode = ((FairyGUI.GGroup)(this.GetChildAt(5)));
            m_infoShowAnimation = this.GetTransitionAt(0);
        }
    }
}
