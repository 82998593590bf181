/*
 * Wraps the buff display and binds its buff skill box icon, time bar, energy label and cooldown
 * bar by child index after the base builds the children.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace AttackUI
{
    public class UI_BuffNode : GComponent
    {
        public UI_BuffSkillBoxSprite m_icon;

        public UI_ProgressBar m_timeBar;

        public GTextField m_energyLabel;

        public UI_CutProgressBar m_cooldownBar;
        public const string URL = "ui://x4mpde7cq9864m";

        public static UI_BuffNode CreateInstance()
        {
            return (UI_BuffNode)UIPackage.CreateObject("AttackUI", "BuffNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_icon = (UI_BuffSkillBoxSprite)GetChildAt(0);
            m_timeBar = (UI_ProgressBar)GetChildAt(1);
            m_energyLabel = (GTextField)GetChildAt(2);
            // The cooldown bar uses the cut progress bar class, unlike the time bar at index 1,
            // which is a UI_ProgressBar.
            m_cooldownBar = (UI_CutProgressBar)GetChildAt(3);
        }
    }
}
