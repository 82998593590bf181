/*
 * Typed wrappers for the hero-upgrade panel. UI_HeroUpMainNode holds a UI_HeroUpNode, which holds
 * one each of UI_HeroUpUnlockNode, UI_HeroUpGradeNode and UI_HeroUpForHero plus a close button, so
 * building the main node constructs this whole tree through the registered extensions. Every class
 * binds its parts by child and controller index immediately after the base constructor has created
 * them.
 */
namespace Desc_HeroUpMain
{
    using FairyGUI;
    using FairyGUI.Utils;
    using UnityEngine;
    
    public class UI_HeroUpMainNode : GComponent
    {
        public UI_HeroUpNode m_node;
        
        public const string URL = "ui://cqxmwmkkschr0";
        
        public static UI_HeroUpMainNode CreateInstance()
        {
            return (UI_HeroUpMainNode)UIPackage.CreateObject("Desc_HeroUpMain", "HeroUpMainNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            m_node = ((UI_HeroUpNode)(this.GetChildAt(0)));
        }
    }

    public class UI_HeroUpNode : GComponent
    {
        public FairyGUI.Controller m_status;
        public FairyGUI.GImage m_background;
        public FairyGUI.GComponent m_titleBackground;
        public FairyGUI.GTextField m_titleLabel;
        public UI_HeroUpUnlockNode m_unlockNode;
        public UI_HeroUpGradeNode m_grade;
        public UI_HeroUpForHero m_forHeroNode;
        public FairyGUI.GButton m_closeButton;
        
        public const string URL = "ui://cqxmwmkkemof9";
        
        public static UI_HeroUpNode CreateInstance()
        {
            return (UI_HeroUpNode)UIPackage.CreateObject("Desc_HeroUpMain", "HeroUpNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            m_status = this.GetControllerAt(0);
            m_background = ((FairyGUI.GImage)(this.GetChildAt(0)));
            m_titleBackground = ((FairyGUI.GComponent)(this.GetChildAt(1)));
            m_titleLabel = ((FairyGUI.GTextField)(this.GetChildAt(2)));
            // Indices 3, 4 and 5 must hold the three registered sub-node types in this order;
            // swapping two of them in the editor makes both casts throw.
            m_unlockNode = ((UI_HeroUpUnlockNode)(this.GetChildAt(3)));
            m_grade = ((UI_HeroUpGradeNode)(this.GetChildAt(4)));
            m_forHeroNode = ((UI_HeroUpForHero)(this.GetChildAt(5)));
            // m_closeButton is the last bound child, at index 6, so the node needs at least seven
            // children.
            m_closeButton = ((FairyGUI.GButton)(this.GetChildAt(6)));
        }
    }

    /// <summary>
    /// Binds eleven children and no controller. Because fields like m_n5 and m_n8 are named by
    /// number rather than role, the child index on each line is what ties a field to its object.
    /// </summary>
    public class UI_HeroUpUnlockNode : GComponent
    {
        public FairyGUI.GImage m_n5;
        public FairyGUI.GTextField m_n8;
        public FairyGUI.GLoader m_iconNode;
        public FairyGUI.GGroup m_n11;
        public FairyGUI.GImage m_n6;
        public FairyGUI.GTextField m_n9;
        public FairyGUI.GGroup m_n12;
        public FairyGUI.GImage m_n7;
        public FairyGUI.GTextField m_n10;
        public FairyGUI.GGroup m_n13;
        public FairyGUI.GGroup m_unlockGround;
        
        public const string URL = "ui://cqxmwmkkkill3";
        
        public static UI_HeroUpUnlockNode CreateInstance()
        {
            return (UI_HeroUpUnlockNode)UIPackage.CreateObject("Desc_HeroUpMain", "HeroUpUnlockNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            // The children repeat a pattern of image, text field, then group, with a loader
            // (m_iconNode) inserted in the first run at index 2. That gives runs at 0 to 3, 4 to 6
            // and 7 to 9, and m_unlockGround closes the list at index 10.
            m_n5 = ((FairyGUI.GImage)(this.GetChildAt(0)));
            m_n8 = ((FairyGUI.GTextField)(this.GetChildAt(1)));
            m_iconNode = ((FairyGUI.GLoader)(this.GetChildAt(2)));
            m_n11 = ((FairyGUI.GGroup)(this.GetChildAt(3)));
            m_n6 = ((FairyGUI.GImage)(this.GetChildAt(4)));
            m_n9 = ((FairyGUI.GTextField)(this.GetChildAt(5)));
            m_n12 = ((FairyGUI.GGroup)(this.GetChildAt(6)));
            m_n7 = ((FairyGUI.GImage)(this.GetChildAt(7)));
            m_n10 = ((FairyGUI.GTextField)(this.GetChildAt(8)));
            m_n13 = ((FairyGUI.GGroup)(this.GetChildAt(9)));
            m_unlockGround = ((FairyGUI.GGroup)(this.GetChildAt(10)));
        }
    }

    /// <summary>
    /// Ten children, with the loader first at index 0 and m_gradeGround last at index 9; no
    /// controller is read.
    /// </summary>
    public class UI_HeroUpGradeNode : GComponent
    {
        public FairyGUI.GLoader m_iconNode;
        public FairyGUI.GImage m_n17;
        public FairyGUI.GTextField m_n20;
        public FairyGUI.GImage m_n18;
        public FairyGUI.GGroup m_n24;
        public FairyGUI.GImage m_n22;
        public FairyGUI.GTextField m_n23;
        public FairyGUI.GImage m_n19;
        public FairyGUI.GGroup m_n25;
        public FairyGUI.GGroup m_gradeGround;
        public const string URL = "ui://cqxmwmkkkill4";
        
        public static UI_HeroUpGradeNode CreateInstance()
        {
            return (UI_HeroUpGradeNode)UIPackage.CreateObject("Desc_HeroUpMain", "HeroUpGradeNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            // The runs here are image, text, image, group at indices 1 to 4, and again at 5 to 8.
            // The number suffixes do not follow index order: for example, m_n20 sits at index 2,
            // before m_n18 at 3.
            m_iconNode = ((FairyGUI.GLoader)(this.GetChildAt(0)));
            m_n17 = ((FairyGUI.GImage)(this.GetChildAt(1)));
            m_n20 = ((FairyGUI.GTextField)(this.GetChildAt(2)));
            m_n18 = ((FairyGUI.GImage)(this.GetChildAt(3)));
            m_n24 = ((FairyGUI.GGroup)(this.GetChildAt(4)));
            m_n22 = ((FairyGUI.GImage)(this.GetChildAt(5)));
            m_n23 = ((FairyGUI.GTextField)(this.GetChildAt(6)));
            m_n19 = ((FairyGUI.GImage)(this.GetChildAt(7)));
            m_n25 = ((FairyGUI.GGroup)(this.GetChildAt(8)));
            m_gradeGround = ((FairyGUI.GGroup)(this.GetChildAt(9)));
        }
    }

    /// <summary>
    /// Hero-specific section with one controller and eight children: a loader, four text fields, an
    /// image, a text field and a closing group at index 7.
    /// </summary>
    public class UI_HeroUpForHero : GComponent
    {
        public FairyGUI.Controller m_status;
        public FairyGUI.GLoader m_n17;
        public FairyGUI.GTextField m_n18;
        public FairyGUI.GTextField m_n19;
        public FairyGUI.GTextField m_n20;
        public FairyGUI.GTextField m_n21;
        public FairyGUI.GImage m_n22;
        public FairyGUI.GTextField m_n23;
        public FairyGUI.GGroup m_n24;
        
        public const string URL = "ui://cqxmwmkkrixx8";
        
        public static UI_HeroUpForHero CreateInstance()
        {
            return (UI_HeroUpForHero)UIPackage.CreateObject("Desc_HeroUpMain", "HeroUpForHero");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            // This m_status belongs to this sub-node and is separate from the m_status controller
            // of its parent UI_HeroUpNode.
            m_status = this.GetControllerAt(0);
            m_n17 = ((FairyGUI.GLoader)(this.GetChildAt(0)));
            m_n18 = ((FairyGUI.GTextField)(this.GetChildAt(1)));
            m_n19 = ((FairyGUI.GTextField)(this.GetChildAt(2)));
            m_n20 = ((FairyGUI.GTextField)(this.GetChildAt(3)));
            m_n21 = ((FairyGUI.GTextField)(this.GetChildAt(4)));
            m_n22 = ((FairyGUI.GImage)(this.GetChildAt(5)));
            m_n23 = ((FairyGUI.GTextField)(this.GetChildAt(6)));
            m_n24 = ((FairyGUI.GGroup)(this.GetChildAt(7)));
        }
    }
}
