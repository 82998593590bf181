/*
 * Wraps one fosterage slot as a button. Its children cover several slot states: a normal occupied
 * view with avatar, name, level, grade, experience and remaining-time parts, an add view, and a
 * locked view with an unlock button. A recall button and a next-slot node are also exposed.
 * CreateInstance builds the item from the package, and ConstructFromXML caches the status
 * controller and twenty-three children by position for callers to fill.
 */
using FairyGUI;

namespace Desc_Fosterage
{
    public class UI_FosterageCellNode : GButton
    {
        public Controller m_status;
        public GImage m_normalBackground;
        public GLoader m_icon;
        public GButton m_avatarNode;
        public GTextField m_nameLabel;
        public GTextField m_fosterLabel;
        public GTextField m_levelLabel;
        public GComponent m_gradeNode;
        public GProgressBar m_expBar;
        public GTextField m_remainLabel;
        public GTextField m_timeLabel;
        public GGroup m_remain;
        public GGroup m_normal;
        public GImage m_addIcon;
        public GTextField m_addLabel;
        public GGroup m_add;
        public GImage m_cover;
        public GTextField m_lockLabel;
        public GImage m_lockIcon;
        public GGroup m_locked;
        public GTextField m_unlockLabel;
        public UI_UnlockSlotButton m_unlockButton;
        public UI_RecallButton m_recallButton;
        public UI_NextSlotNode m_nextNode;

        /// <summary>
        /// The binder maps this URL to FosterageCellNode, so the CreateInstance cast needs that
        /// type to derive from this class.
        /// </summary>
        public const string URL = "ui://za25eug3tcpsa";

        public static UI_FosterageCellNode CreateInstance()
        {
            return (UI_FosterageCellNode)UIPackage.CreateObject("Desc_Fosterage", "FosterageCellNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // The base call must create every child before the index lookups below run.
            base.ConstructFromXML(xml);

            // Only controller 0 is cached. Switching its page is left to callers and is not done
            // here.
            m_status = GetControllerAt(0);
            m_normalBackground = (GImage)GetChildAt(0);
            m_icon = (GLoader)GetChildAt(1);
            // The avatar is typed only as GButton, so none of its own parts are cached.
            m_avatarNode = (GButton)GetChildAt(2);
            m_nameLabel = (GTextField)GetChildAt(3);
            m_fosterLabel = (GTextField)GetChildAt(4);
            m_levelLabel = (GTextField)GetChildAt(5);
            m_gradeNode = (GComponent)GetChildAt(6);
            m_expBar = (GProgressBar)GetChildAt(7);
            m_remainLabel = (GTextField)GetChildAt(8);
            m_timeLabel = (GTextField)GetChildAt(9);
            // The groups are read from their own child slots (10, 11, 14 and 18), just as the
            // other children are.
            m_remain = (GGroup)GetChildAt(10);
            m_normal = (GGroup)GetChildAt(11);
            m_addIcon = (GImage)GetChildAt(12);
            m_addLabel = (GTextField)GetChildAt(13);
            m_add = (GGroup)GetChildAt(14);
            m_cover = (GImage)GetChildAt(15);
            m_lockLabel = (GTextField)GetChildAt(16);
            m_lockIcon = (GImage)GetChildAt(17);
            m_locked = (GGroup)GetChildAt(18);
            m_unlockLabel = (GTextField)GetChildAt(19);
            // The binder registers the item ending in tcpsd as UI_UnlockSlotButton, matching this
            // cast.
            m_unlockButton = (UI_UnlockSlotButton)GetChildAt(20);
            // These two casts match the binder entries for the items ending in mfbyo and mfbyp,
            // which build UI_RecallButton and UI_NextSlotNode.
            m_recallButton = (UI_RecallButton)GetChildAt(21);
            // Index 22 is the highest read, so the item needs at least twenty-three children in
            // exactly this order.
            m_nextNode = (UI_NextSlotNode)GetChildAt(22);
        }
    }
}
