using FairyGUI;
using FairyGUI.Utils;

namespace FlightShootUI
{
    /// <summary>
    /// Typed view over the end-of-run screen FlightShootEndMainNode. It binds twenty-five children
    /// by display index, among them score and best-score text in their groups, reward and growth
    /// lists, and buttons for home, area and rank. One child is the registered
    /// UI_EndProgressBarListNode subclass. Fields are valid only after ConstructFromXML has run,
    /// and callers update the screen through them.
    /// </summary>
    public class UI_FlightShootEndMainNode : GComponent
    {
        public GImage m_background;
        public GComponent m_toothedSaNode;
        public GGraph m_newRecordParticleNode1;
        public GTextField m_newRecord;
        public GButton m_homeButton;
        public GButton m_areaButton;
        public GGraph m_newRecordParticleNode2;
        public GTextField m_bestLabel;
        public GTextField m_bestScoreLabel;
        public GGroup m_bestGrounp;
        public GTextField m_score;
        public GTextField m_scoreLabel;
        public GGroup m_scoreGrounp;
        public GImage m_GrabBg;
        public GImage m_progressBarBg;
        public GTextField m_grabLabel;
        public GList m_rewardList;
        public GTextField m_upgradeLabel;
        public GList m_growthListNode;
        /// <summary>
        /// Typed as the custom class, so BindAll must have registered it before this screen is
        /// created.
        /// </summary>
        public UI_EndProgressBarListNode m_progressListNode;
        public GImage m_scoreArrow;
        public GButton m_rankBtn;
        public GComponent m_rewardMaskNode;
        public GGraph m_rewardListTempNode;
        public GGraph m_growthListTempNode;
        public const string URL = "ui://1qgszcx7ovq5q";

        public static UI_FlightShootEndMainNode CreateInstance()
        {
            // Succeeds only after FlightShootUIBinder.BindAll, which registers this class and its
            // typed child.
            return (UI_FlightShootEndMainNode)UIPackage.CreateObject("FlightShootUI", "FlightShootEndMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            // The base call builds all twenty-five children from XML; every lookup below depends
            // on it.
            base.ConstructFromXML(xml);

            // Indices 0 to 24 mirror the package's display order. Adding a child in the middle
            // shifts all later indices, and casts such as the GList at 16 would then throw.
            m_background = (GImage)this.GetChildAt(0);
            m_toothedSaNode = (GComponent)this.GetChildAt(1);
            m_newRecordParticleNode1 = (GGraph)this.GetChildAt(2);
            m_newRecord = (GTextField)this.GetChildAt(3);
            m_homeButton = (GButton)this.GetChildAt(4);
            m_areaButton = (GButton)this.GetChildAt(5);
            m_newRecordParticleNode2 = (GGraph)this.GetChildAt(6);
            m_bestLabel = (GTextField)this.GetChildAt(7);
            m_bestScoreLabel = (GTextField)this.GetChildAt(8);
            // Each group sits right after its members: the best-score pair at 7 and 8, and the
            // score pair at 10 and 11.
            m_bestGrounp = (GGroup)this.GetChildAt(9);
            m_score = (GTextField)this.GetChildAt(10);
            m_scoreLabel = (GTextField)this.GetChildAt(11);
            m_scoreGrounp = (GGroup)this.GetChildAt(12);
            m_GrabBg = (GImage)this.GetChildAt(13);
            m_progressBarBg = (GImage)this.GetChildAt(14);
            m_grabLabel = (GTextField)this.GetChildAt(15);
            m_rewardList = (GList)this.GetChildAt(16);
            m_upgradeLabel = (GTextField)this.GetChildAt(17);
            m_growthListNode = (GList)this.GetChildAt(18);
            // Throws if child 19 was built as a plain component, which happens when its extension
            // is not registered.
            m_progressListNode = (UI_EndProgressBarListNode)this.GetChildAt(19);
            m_scoreArrow = (GImage)this.GetChildAt(20);
            m_rankBtn = (GButton)this.GetChildAt(21);
            m_rewardMaskNode = (GComponent)this.GetChildAt(22);
            // The two graphs at 23 and 24 are the last children.
            m_rewardListTempNode = (GGraph)this.GetChildAt(23);
            m_growthListTempNode = (GGraph)this.GetChildAt(24);
        }
    }
}
