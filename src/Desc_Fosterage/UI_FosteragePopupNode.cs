/*
 * Wraps the fosterage visit popup in a typed class. CreateInstance builds it from the package.
 * ConstructFromXML caches two controllers and five children: a background, close and add buttons,
 * a visit node and a reward button.
 */
using FairyGUI;

namespace Desc_Fosterage
{
    public class UI_FosteragePopupNode : GComponent
    {
        public Controller m_status;
        public Controller m_hasReward;
        public GImage m_background;
        public GButton m_closeButton;
        public UI_VisitNode m_visitNode;
        public GButton m_addButton;
        public UI_VisitRewardButton m_rewardButton;

        /// <summary>
        /// Desc_FosterageBinder registers this class through this constant, so CreateInstance
        /// returns this exact class.
        /// </summary>
        public const string URL = "ui://za25eug3qjiw4";

        public static UI_FosteragePopupNode CreateInstance()
        {
            return (UI_FosteragePopupNode)UIPackage.CreateObject("Desc_Fosterage", "FosteragePopupNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_status = GetControllerAt(0);
            // The controllers are read by index, 0 then 1, so swapping their order in the item
            // swaps what each field controls.
            m_hasReward = GetControllerAt(1);
            m_background = (GImage)GetChildAt(0);
            m_closeButton = (GButton)GetChildAt(1);
            // The binder builds the visit node's item as UI_VisitNode, which this cast needs.
            m_visitNode = (UI_VisitNode)GetChildAt(2);
            m_addButton = (GButton)GetChildAt(3);
            // The binder maps the reward button's item to VisitRewardButton, so this cast needs
            // that type to be assignable to UI_VisitRewardButton.
            m_rewardButton = (UI_VisitRewardButton)GetChildAt(4);
        }
    }
}
