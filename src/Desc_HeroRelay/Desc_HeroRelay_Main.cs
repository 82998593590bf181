/*
 * Typed wrappers for the hero-relay popup, nested three levels deep: the main node holds a
 * UI_HeroRelayNode, which holds a UI_CountDownBar, which holds a UI_CountdownBackground. Each
 * ConstructFromXML lets the base build its children and then binds them by index, so each nested
 * cast needs its type to be registered first.
 */
namespace Desc_HeroRelay
{
    using FairyGUI;
    using FairyGUI.Utils;
    using UnityEngine;
    
    public class UI_HeroRelayMainNode : GComponent
    {
        public UI_HeroRelayNode m_node;
        
        public const string URL = "ui://scqp9ulvnboy0";
        
        public static UI_HeroRelayMainNode CreateInstance()
        {
            return (UI_HeroRelayMainNode)UIPackage.CreateObject("Desc_HeroRelay", "HeroRelayMainNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            // This is the only field here; all of the popup's detail lives in child 0.
            m_node = ((UI_HeroRelayNode)(this.GetChildAt(0)));
        }
    }

    public class UI_HeroRelayNode : GComponent
    {
        public FairyGUI.Controller m_status;
        public FairyGUI.Controller m_adsStatus;
        public FairyGUI.GImage m_background;
        public FairyGUI.GComponent m_titleBackground;
        public FairyGUI.GTextField m_titleLabel;
        public FairyGUI.GLoader m_icon;
        public FairyGUI.GTextField m_heroLabel;
        public UI_CountDownBar m_countDownBar;
        public FairyGUI.GButton m_costButton;
        public FairyGUI.GButton m_watchAdsButton;
        
        public const string URL = "ui://scqp9ulvs8yz5";
        
        public static UI_HeroRelayNode CreateInstance()
        {
            return (UI_HeroRelayNode)UIPackage.CreateObject("Desc_HeroRelay", "HeroRelayNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            m_status = this.GetControllerAt(0);
            // m_adsStatus is read from controller index 1, so this component must define at least
            // two controllers, with m_status at index 0.
            m_adsStatus = this.GetControllerAt(1);
            m_background = ((FairyGUI.GImage)(this.GetChildAt(0)));
            m_titleBackground = ((FairyGUI.GComponent)(this.GetChildAt(1)));
            m_titleLabel = ((FairyGUI.GTextField)(this.GetChildAt(2)));
            m_icon = ((FairyGUI.GLoader)(this.GetChildAt(3)));
            m_heroLabel = ((FairyGUI.GTextField)(this.GetChildAt(4)));
            // Child 5 must be created as a UI_CountDownBar; if it is a plain progress bar, this
            // cast throws.
            m_countDownBar = ((UI_CountDownBar)(this.GetChildAt(5)));
            m_costButton = ((FairyGUI.GButton)(this.GetChildAt(6)));
            m_watchAdsButton = ((FairyGUI.GButton)(this.GetChildAt(7)));
        }
    }
    
    /// <summary>
    /// Extends GProgressBar, so value and maximum handling come from the base class; this class
    /// only binds its three children by index.
    /// </summary>
    public class UI_CountDownBar : GProgressBar
    {
        public FairyGUI.GImage m_n1;
        public UI_CountdownBackground m_bar;
        public FairyGUI.GTextField m_titleLabel;
        
        public const string URL = "ui://scqp9ulvnboy3";
        
        public static UI_CountDownBar CreateInstance()
        {
            return (UI_CountDownBar)UIPackage.CreateObject("Desc_HeroRelay", "CountDownBar");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            m_n1 = ((FairyGUI.GImage)(this.GetChildAt(0)));
            // This class and UI_CountdownBackground both have a field named m_bar, of different
            // types. Here it is the child component, and that component's own m_bar is the image
            // at its index 0.
            m_bar = ((UI_CountdownBackground)(this.GetChildAt(1)));
            m_titleLabel = ((FairyGUI.GTextField)(this.GetChildAt(2)));
        }
    }
    
    public class UI_CountdownBackground : GComponent
    {
        public FairyGUI.GImage m_bar;
        
        public const string URL = "ui://scqp9ulvnboy2";
        
        public static UI_CountdownBackground CreateInstance()
        {
            return (UI_CountdownBackground)UIPackage.CreateObject("Desc_HeroRelay", "CountdownBackground");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            m_bar = ((FairyGUI.GImage)(this.GetChildAt(0)));
        }
    }
}
