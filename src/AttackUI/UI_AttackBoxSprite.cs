/*
 * Wraps the attack skill box: a background, a hero progress bar, a completion image, an icon, and
 * two mask images for the complete and cooldown states, all bound by child index.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace AttackUI
{
    public class UI_AttackBoxSprite : GComponent
    {
        public GImage m_bg;

        public UI_HeroProgressBar m_progressBar;

        public GImage m_progressComplete;

        public GImage m_icon;

        public GImage m_maskComplete;

        public GImage m_maskCooldown;
        public const string URL = "ui://x4mpde7cexau1y";

        public static UI_AttackBoxSprite CreateInstance()
        {
            return (UI_AttackBoxSprite)UIPackage.CreateObject("AttackUI", "AttackBoxSprite");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_bg = (GImage)GetChildAt(0);
            // This child is cast to UI_HeroProgressBar, so the binder must register that class for
            // the nested bar before this component is built.
            m_progressBar = (UI_HeroProgressBar)GetChildAt(1);
            m_progressComplete = (GImage)GetChildAt(2);
            m_icon = (GImage)GetChildAt(3);
            m_maskComplete = (GImage)GetChildAt(4);
            m_maskCooldown = (GImage)GetChildAt(5);
        }
    }
}
