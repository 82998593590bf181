/*
 * Shared icon and small indicator components, each a FairyGUI subclass with typed fields for its
 * editor children. Several are built from each other: UnitTeamIconNode, BattleTeamIconNode and
 * UI_EnemyIconNode each embed a UnitIconNode, ShieldsNode embeds a UI_ShieldNode, and
 * UI_UnitShowButton embeds a UI_UnitShowNode. Those inner types must therefore be registered as
 * extensions before the outer ones are built. Every class binds by fixed child and controller
 * index after its base constructor has created the display list, and CreateInstance casts whatever
 * UIPackage returns for the Desc_Icon package.
 */
namespace Desc_Icon
{
    using FairyGUI;
    using FairyGUI.Utils;
    using UnityEngine;
    
    /// <summary>
    /// Static unit portrait with three children (icon loader, grade loader and level text at
    /// indices 0 to 2) and no controller.
    /// </summary>
    public class UnitIconComponent : GComponent
    {
        public FairyGUI.GLoader m_icon;
        public FairyGUI.GLoader m_grade;
        public FairyGUI.GTextField m_levelLabel;
        
        /// <summary>
        /// URL constants are the keys the binder passes to SetPackageItemExtension; each must match
        /// its package item exactly for the mapping to apply.
        /// </summary>
        public const string URL = "ui://xm0bjz54w8hjj";
        
        public static UnitIconComponent CreateInstance()
        {
            return (UnitIconComponent)UIPackage.CreateObject("Desc_Icon", "UnitIconComponent");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            m_icon = ((FairyGUI.GLoader)(this.GetChildAt(0)));
            m_grade = ((FairyGUI.GLoader)(this.GetChildAt(1)));
            m_levelLabel = ((FairyGUI.GTextField)(this.GetChildAt(2)));
        }
    }
    
    /// <summary>
    /// A clickable team slot built around an embedded UnitIconNode at child 0, plus three images at
    /// indices 1 to 3.
    /// </summary>
    public class UnitTeamIconNode : GButton
    {
        public FairyGUI.Controller m_teamStatus;
        public UnitIconNode m_unitIcon;
        public FairyGUI.GImage m_teamIcon;
        public FairyGUI.GImage m_squarePromptIcon;
        public FairyGUI.GImage m_squareAriIcon;
        
        public const string URL = "ui://xm0bjz54q6d6q";
        
        public static UnitTeamIconNode CreateInstance()
        {
            return (UnitTeamIconNode)UIPackage.CreateObject("Desc_Icon", "UnitTeamIconNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            // m_teamStatus is taken from controller index 1, not 0, so the component needs at
            // least two controllers, and the one at index 0 is not bound to a field here.
            m_teamStatus = this.GetControllerAt(1);
            m_unitIcon = ((UnitIconNode)(this.GetChildAt(0)));
            m_teamIcon = ((FairyGUI.GImage)(this.GetChildAt(1)));
            m_squarePromptIcon = ((FairyGUI.GImage)(this.GetChildAt(2)));
            m_squareAriIcon = ((FairyGUI.GImage)(this.GetChildAt(3)));
        }
    }
    
    /// <summary>
    /// Battle variant of the team slot, with two controllers and five children: an energy-base
    /// loader, a UI_EnergyNode, a UnitIconNode and two images.
    /// </summary>
    public class BattleTeamIconNode : GButton
    {
        public FairyGUI.Controller m_battleStatus;
        public FairyGUI.Controller m_iconStatus;
        public FairyGUI.GLoader m_energyBase;
        public UI_EnergyNode m_energy;
        public UnitIconNode m_unitIcon;
        public FairyGUI.GImage m_squarePromptIcon;
        public FairyGUI.GImage m_squareAriIcon;
        
        public const string URL = "ui://xm0bjz54jdhsr";
        
        public static BattleTeamIconNode CreateInstance()
        {
            return (BattleTeamIconNode)UIPackage.CreateObject("Desc_Icon", "BattleTeamIconNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            m_battleStatus = this.GetControllerAt(0);
            m_iconStatus = this.GetControllerAt(1);
            m_energyBase = ((FairyGUI.GLoader)(this.GetChildAt(0)));
            // Child 1 must be created as UI_EnergyNode and child 2 as UnitIconNode; each explicit
            // cast throws InvalidCastException if the factory produced any other type.
            m_energy = ((UI_EnergyNode)(this.GetChildAt(1)));
            // m_unitIcon sits at index 2 here but at index 0 in UnitTeamIconNode and
            // UI_EnemyIconNode, so code shared across the three cannot assume one position.
            m_unitIcon = ((UnitIconNode)(this.GetChildAt(2)));
            m_squarePromptIcon = ((FairyGUI.GImage)(this.GetChildAt(3)));
            m_squareAriIcon = ((FairyGUI.GImage)(this.GetChildAt(4)));
        }
    }
    
    /// <summary>
    /// A GLoader subclass with no children and no ConstructFromXML override, so it binds no fields
    /// and behaves as a plain loader; registering its URL makes the factory return this type.
    /// </summary>
    public class GradeNode : GLoader
    {
        public const string URL = "ui://xm0bjz54eute4";
        
        public static GradeNode CreateInstance()
        {
            return (GradeNode)UIPackage.CreateObject("Desc_Icon", "GradeNode");
        }
    }
    
    /// <summary>
    /// The unit icon embedded by three other classes in this file. It has one controller and eleven
    /// children at indices 0 to 10, including a UI_ProgressBarNode at index 0 and a group,
    /// m_iconGroup, at index 6.
    /// </summary>
    public class UnitIconNode : GButton
    {
        public FairyGUI.Controller m_iconStatus;
        public UI_ProgressBarNode m_loaderProgressBarNode;
        public FairyGUI.GLoader m_skillNode;
        public FairyGUI.GTextField m_isNoneLabel;
        public FairyGUI.GLoader m_icon;
        public FairyGUI.GLoader m_grade;
        public FairyGUI.GTextField m_levelLabel;
        public FairyGUI.GGroup m_iconGroup;
        public FairyGUI.GImage m_selectedIcon;
        public FairyGUI.GImage m_availableFlagIcon;
        public FairyGUI.GImage m_squareBackground;
        public FairyGUI.GLoader m_squareAriImage;
        
        public const string URL = "ui://xm0bjz54eute1";
        
        public static UnitIconNode CreateInstance()
        {
            return (UnitIconNode)UIPackage.CreateObject("Desc_Icon", "UnitIconNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            m_iconStatus = this.GetControllerAt(0);
            // Index 0 is a UI_ProgressBarNode, so that type has to be registered as an extension
            // too; otherwise this first cast throws and no later field is set.
            m_loaderProgressBarNode = ((UI_ProgressBarNode)(this.GetChildAt(0)));
            m_skillNode = ((FairyGUI.GLoader)(this.GetChildAt(1)));
            m_isNoneLabel = ((FairyGUI.GTextField)(this.GetChildAt(2)));
            m_icon = ((FairyGUI.GLoader)(this.GetChildAt(3)));
            m_grade = ((FairyGUI.GLoader)(this.GetChildAt(4)));
            m_levelLabel = ((FairyGUI.GTextField)(this.GetChildAt(5)));
            m_iconGroup = ((FairyGUI.GGroup)(this.GetChildAt(6)));
            m_selectedIcon = ((FairyGUI.GImage)(this.GetChildAt(7)));
            m_availableFlagIcon = ((FairyGUI.GImage)(this.GetChildAt(8)));
            m_squareBackground = ((FairyGUI.GImage)(this.GetChildAt(9)));
            m_squareAriImage = ((FairyGUI.GLoader)(this.GetChildAt(10)));
        }
    }
    
    /// <summary>
    /// Single-loader wrapper: m_icon is child 0, and there is no controller.
    /// </summary>
    public class VIPNode : GComponent
    {
        public FairyGUI.GLoader m_icon;
        
        public const string URL = "ui://xm0bjz54wex1v";
        
        public static VIPNode CreateInstance()
        {
            return (VIPNode)UIPackage.CreateObject("Desc_Icon", "VIPNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            m_icon = ((FairyGUI.GLoader)(this.GetChildAt(0)));
        }
    }
    
    /// <summary>
    /// Button whose only bound part is an embedded UI_UnitShowNode at child 0, so the button's
    /// visuals and state are reached through m_unitShow.
    /// </summary>
    public class UI_UnitShowButton : GButton
    {
        public UI_UnitShowNode m_unitShow;
        
        public const string URL = "ui://xm0bjz54eute7";
        
        public static UI_UnitShowButton CreateInstance()
        {
            return (UI_UnitShowButton)UIPackage.CreateObject("Desc_Icon", "UnitShowButton");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            m_unitShow = ((UI_UnitShowNode)(this.GetChildAt(0)));
        }
    }

    /// <summary>
    /// Shows a unit, with two controllers (m_openState at 0 and m_statusControl at 1), a
    /// UI_HealthBarNode at child 2, and images at 4 and 5.
    /// </summary>
    public class UI_UnitShowNode : GComponent
    {
        public FairyGUI.Controller m_openState;
        public FairyGUI.Controller m_statusControl;
        public FairyGUI.GLoader m_unitIcon;
        public FairyGUI.GTextField m_levelLable;
        public UI_HealthBarNode m_healthBarNode;
        public FairyGUI.GTextField m_killOrDeadLable;
        public FairyGUI.GImage m_backgroundImage;
        public FairyGUI.GImage m_selectIcon;
        public const string URL = "ui://xm0bjz54eute6";
        
        public static UI_UnitShowNode CreateInstance()
        {
            return (UI_UnitShowNode)UIPackage.CreateObject("Desc_Icon", "UnitShowNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            m_openState = this.GetControllerAt(0);
            m_statusControl = this.GetControllerAt(1);
            m_unitIcon = ((FairyGUI.GLoader)(this.GetChildAt(0)));
            m_levelLable = ((FairyGUI.GTextField)(this.GetChildAt(1)));
            m_healthBarNode = ((UI_HealthBarNode)(this.GetChildAt(2)));
            m_killOrDeadLable = ((FairyGUI.GTextField)(this.GetChildAt(3)));
            m_backgroundImage = ((FairyGUI.GImage)(this.GetChildAt(4)));
            m_selectIcon = ((FairyGUI.GImage)(this.GetChildAt(5)));
        }
    }

    /// <summary>
    /// Rank badge: one controller and one loader, each at index 0.
    /// </summary>
    public class UI_MatchRankIcon : GComponent {
        public FairyGUI.Controller m_rankStatus;
        public FairyGUI.GLoader m_rankIcon;
        
        public const string URL = "ui://xm0bjz54mvzxi";
        
        public static UI_MatchRankIcon CreateInstance()
        {
            return (UI_MatchRankIcon)UIPackage.CreateObject("Desc_Icon", "MatchRankIcon");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            m_rankStatus = this.GetControllerAt(0);
            m_rankIcon = ((FairyGUI.GLoader)(this.GetChildAt(0)));
        }
    }

    /// <summary>
    /// Item slot with an icon, a count, a choice button and countdown text grouped at index 4; no
    /// controller is bound.
    /// </summary>
    public class ItemUseNode : GComponent
    {
        public FairyGUI.GLoader m_icon;
        public FairyGUI.GTextField m_countLabel;
        public FairyGUI.GButton m_choiceButton;
        public FairyGUI.GTextField m_countdownLabel;
        public FairyGUI.GGroup m_countdownGroup;
        public const string URL = "ui://xm0bjz54r0u4t";
        
        public static ItemUseNode CreateInstance()
        {
            return (ItemUseNode)UIPackage.CreateObject("Desc_Icon", "ItemUseNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            m_icon = ((FairyGUI.GLoader)(this.GetChildAt(0)));
            m_countLabel = ((FairyGUI.GTextField)(this.GetChildAt(1)));
            m_choiceButton = ((FairyGUI.GButton)(this.GetChildAt(2)));
            m_countdownLabel = ((FairyGUI.GTextField)(this.GetChildAt(3)));
            m_countdownGroup = ((FairyGUI.GGroup)(this.GetChildAt(4)));
        }
    }
    
    /// <summary>
    /// Enemy slot that, like UnitTeamIconNode, embeds a UnitIconNode at child 0 and reads its one
    /// bound controller from index 1 rather than 0.
    /// </summary>
    public class UI_EnemyIconNode : GButton {
        public FairyGUI.Controller m_iconStatus;
        public UnitIconNode m_unitIcon;
        public FairyGUI.GImage m_squarePromptIcon;
        public FairyGUI.GImage m_squareAriIcon;
        public UI_HealthBarNode m_healthBarnode;
        public FairyGUI.GImage m_squareFlagIcon;
        public const string URL = "ui://xm0bjz54p48qs";
    
        public static UI_EnemyIconNode CreateInstance()
        {
            return (UI_EnemyIconNode)UIPackage.CreateObject("Desc_Icon", "EnemyIconNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            m_iconStatus = this.GetControllerAt(1);
            m_unitIcon = ((UnitIconNode)(this.GetChildAt(0)));
            m_squarePromptIcon = ((FairyGUI.GImage)(this.GetChildAt(1)));
            m_squareAriIcon = ((FairyGUI.GImage)(this.GetChildAt(2)));
            // Child 3 must be a registered UI_HealthBarNode. The field is spelled m_healthBarnode
            // here but m_healthBarNode in UI_UnitShowNode, so searches by name should allow for
            // both.
            m_healthBarnode = ((UI_HealthBarNode)(this.GetChildAt(3)));
            m_squareFlagIcon = ((FairyGUI.GImage)(this.GetChildAt(4)));
        }
    }
    
    /// <summary>
    /// Wraps one GProgressBar at child 0; the cast targets the base FairyGUI type, so it holds for
    /// any progress bar created there.
    /// </summary>
    public class UI_FriendBossHealthNode : GComponent
    {
        public FairyGUI.GProgressBar m_healthBar;
        
        public const string URL = "ui://xm0bjz54g4t3m";
        
        public static UI_FriendBossHealthNode CreateInstance()
        {
            return (UI_FriendBossHealthNode)UIPackage.CreateObject("Desc_Icon", "FriendBossHealthNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            m_healthBar = ((FairyGUI.GProgressBar)(this.GetChildAt(0)));
        }
    }
    
    /// <summary>
    /// Binds no fields, because its ConstructFromXML only calls the base. The component's children
    /// still exist, but they are reachable only through the inherited GComponent API.
    /// </summary>
    public class UI_FriendBossStageNode : GComponent
    {

        public const string URL = "ui://xm0bjz54g4t3l";
        
        public static UI_FriendBossStageNode CreateInstance()
        {
            return (UI_FriendBossStageNode)UIPackage.CreateObject("Desc_Icon", "FriendBossStageNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
        }
    }
    
    public class ShieldsNode : GComponent
    {
        public UI_ShieldNode m_icon;
        
        public const string URL = "ui://xm0bjz54euteb";
        
        public static ShieldsNode CreateInstance()
        {
            return (ShieldsNode)UIPackage.CreateObject("Desc_Icon", "ShieldsNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            // m_icon here is a UI_ShieldNode component at child 0, not a loader as in the other
            // classes.
            m_icon = ((UI_ShieldNode)(this.GetChildAt(0)));
        }
    }
    
    /// <summary>
    /// Avatar selector: a GButton that contains another GButton, m_avatar, at child 0, plus a
    /// selection image, with the m_selected controller at index 0.
    /// </summary>
    public class UI_AvatarIconNode : GButton
    {
        public FairyGUI.Controller m_selected;
        
        public FairyGUI.GButton m_avatar;
        public FairyGUI.GImage m_selectIcon;
        
        public const string URL = "ui://xm0bjz54g4t3o";
        
        public static UI_AvatarIconNode CreateInstance()
        {
            return (UI_AvatarIconNode)UIPackage.CreateObject("Desc_Icon", "AvatarIconNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // The base call comes first so the button's children and its m_selected controller
            // exist before they are read.
            base.ConstructFromXML(xml);
            
            m_selected = this.GetControllerAt(0);
            m_avatar = ((FairyGUI.GButton)(this.GetChildAt(0)));
            m_selectIcon = ((FairyGUI.GImage)(this.GetChildAt(1)));
        }
    }
    
    /// <summary>
    /// Single-text wrapper: m_infoLabel is child 0.
    /// </summary>
    public class UI_GoldBuffInfoNode : GComponent
    {
        public FairyGUI.GTextField m_infoLabel;
        
        public const string URL = "ui://xm0bjz54pa9au";
        
        public static UI_GoldBuffInfoNode CreateInstance()
        {
            return (UI_GoldBuffInfoNode)UIPackage.CreateObject("Desc_Icon", "GoldBuffInfoNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            m_infoLabel = ((FairyGUI.GTextField)(this.GetChildAt(0)));
        }
    }
    
    /// <summary>
    /// Flag icon with one controller and one loader, both at index 0.
    /// </summary>
    public class UI_NationalFlagIconNode : GComponent
    {
        public FairyGUI.Controller m_flagStatus;
        public FairyGUI.GLoader m_icon;
        
        public const string URL = "ui://xm0bjz54px48g";
        
        public static UI_NationalFlagIconNode CreateInstance()
        {
            return (UI_NationalFlagIconNode)UIPackage.CreateObject("Desc_Icon", "NationalFlagIconNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            m_flagStatus = this.GetControllerAt(0);
            m_icon = ((FairyGUI.GLoader)(this.GetChildAt(0)));
        }
    }
    
    /// <summary>
    /// The shield piece used by ShieldsNode: a background image at 0 and a percentage text at 1.
    /// </summary>
    public class UI_ShieldNode : GComponent
    {
        public FairyGUI.GImage m_backgroundImage;
        public FairyGUI.GTextField m_percentageLabel;
        
        public const string URL = "ui://xm0bjz54eutec";
        
        public static UI_ShieldNode CreateInstance()
        {
            return (UI_ShieldNode)UIPackage.CreateObject("Desc_Icon", "ShieldNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            
            m_backgroundImage = ((FairyGUI.GImage)(this.GetChildAt(0)));
            m_percentageLabel = ((FairyGUI.GTextField)(this.GetChildAt(1)));
        }
    }
    
    /// <summary>
    /// Item icon with two controllers (m_keyStatus at 0 and m_unlockStatus at 1) and nine children:
    /// four loaders and a group at 0 to 4, followed by three text fields and a second group at 5 to
    /// 8.
    /// </summary>
    public class UI_ItemIconNode : GComponent
    {
        public FairyGUI.Controller m_keyStatus;
        public FairyGUI.Controller m_unlockStatus;
        public FairyGUI.GLoader m_icon;
        public FairyGUI.GLoader m_lockBackground;
        public FairyGUI.GLoader m_gradeLoader;
        public FairyGUI.GLoader m_lockIcon;
        public FairyGUI.GGroup m_unlockGroup;
        public FairyGUI.GTextField m_countLabel;
        public FairyGUI.GTextField m_descriptionLabel;
        public FairyGUI.GTextField m_lockInfoLabel;
        public FairyGUI.GGroup m_lockGroup;
        
        public const string URL = "ui://xm0bjz54tlofk";
        
        public static UI_ItemIconNode CreateInstance()
        {
            return (UI_ItemIconNode)UIPackage.CreateObject("Desc_Icon", "ItemIconNode");
        }
        
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // Both controllers must exist after the base call; GetControllerAt with a missing
            // index fails before any child is bound.
            base.ConstructFromXML(xml);
            m_keyStatus = this.GetControllerAt(0);
            m_unlockStatus = this.GetControllerAt(1);
            m_icon = ((FairyGUI.GLoader)(this.GetChildAt(0)));
            m_lockBackground = ((FairyGUI.GLoader)(this.GetChildAt(1)));
            m_gradeLoader = ((FairyGUI.GLoader)(this.GetChildAt(2)));
            m_lockIcon = ((FairyGUI.GLoader)(this.GetChildAt(3)));
            m_unlockGroup = ((FairyGUI.GGroup)(this.GetChildAt(4)));
            m_countLabel = ((FairyGUI.GTextField)(this.GetChildAt(5)));
            m_descriptionLabel = ((FairyGUI.GTextField)(this.GetChildAt(6)));
            m_lockInfoLabel = ((FairyGUI.GTextField)(this.GetChildAt(7)));
            // m_lockGroup closes the list at index 8, so the component needs at least nine
            // children.
            m_lockGroup = ((FairyGUI.GGroup)(this.GetChildAt(8)));
        }
    }
}
