/*
 * Binds a component from the Desc_AreaMap package to typed fields. CreateInstance asks UIPackage
 * to build the AreaMapNode item and casts the result. FairyGUI then calls ConstructFromXML, which,
 * after base construction, looks up two controllers and fifteen children by position and stores
 * them in public fields. Each field holds whatever child sits at its index, so the order here must
 * match the layout's child order. The fields stay null until construction has run.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_AreaMapNode : GComponent
    {
        public Controller m_status;
        public Controller m_area;
        public UI_AreaMapBackgroundNode m_backgroundSaDownNode;
        public GGraph m_particleGraphDown;
        public UI_AreaMapBackgroundNode m_backgroundSaUpNode;
        public UI_FriendBossModeNode m_friendBoss;
        public UI_ExploreModeButton m_exploreButton;
        public UI_AutoExploreButton m_autoButton;
        public GButton m_goldBuffButton;
        public GButton m_areaAdsNode;
        public GGroup m_unlocked;
        public UI_AreaLockSaNode m_lockIcon;
        public GComponent m_areaLabel;
        public GGraph m_cover;
        public GGroup m_locked;
        public GGraph m_particleGraphUp;
        public UI_FacebookAreaLikeButton m_facebookLikeBtn;
        /// <summary>
        /// Package item URL for this component, kept as an opaque string and not parsed in this
        /// class.
        /// </summary>
        public const string URL = "ui://xdp1cklcdz1ef";

        public static UI_AreaMapNode CreateInstance()
        {
            // Returns null when the package is not loaded. The cast throws InvalidCastException
            // when the built object is not this class, which happens unless this type is
            // registered as the item's extension.
            return (UI_AreaMapNode)UIPackage.CreateObject("Desc_AreaMap", "AreaMapNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // Must run first, because it builds the children and controllers from the package data
            // that the lookups below depend on.
            base.ConstructFromXML(xml);

            // Controllers are counted apart from children, so controller 0 and child 0 are
            // different objects.
            m_status = GetControllerAt(0);
            m_area = GetControllerAt(1);
            // By default, child index is also draw order, so m_backgroundSaDownNode at 0 lies
            // under m_particleGraphUp at 13. A cast that does not match the child's real type
            // throws.
            m_backgroundSaDownNode = (UI_AreaMapBackgroundNode)GetChildAt(0);
            m_particleGraphDown = (GGraph)GetChildAt(1);
            m_backgroundSaUpNode = (UI_AreaMapBackgroundNode)GetChildAt(2);
            m_friendBoss = (UI_FriendBossModeNode)GetChildAt(3);
            m_exploreButton = (UI_ExploreModeButton)GetChildAt(4);
            m_autoButton = (UI_AutoExploreButton)GetChildAt(5);
            m_goldBuffButton = (GButton)GetChildAt(6);
            m_areaAdsNode = (GButton)GetChildAt(7);
            m_unlocked = (GGroup)GetChildAt(8);
            m_lockIcon = (UI_AreaLockSaNode)GetChildAt(9);
            m_areaLabel = (GComponent)GetChildAt(10);
            m_cover = (GGraph)GetChildAt(11);
            m_locked = (GGroup)GetChildAt(12);
            m_particleGraphUp = (GGraph)GetChildAt(13);
            m_facebookLikeBtn = (UI_FacebookAreaLikeButton)GetChildAt(14);
        }
    }
}
