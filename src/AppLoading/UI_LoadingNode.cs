/*
 * Wraps the loading node component and exposes its background image and progress bar as typed
 * fields.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace AppLoading
{
    public class UI_LoadingNode : GComponent
    {
        public GImage m_background;

        public GProgressBar m_progressBar;
        public const string URL = "ui://sj9rti7clxg81";

        public static UI_LoadingNode CreateInstance()
        {
            return (UI_LoadingNode)UIPackage.CreateObject("AppLoading", "LoadingNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // Children are bound by index after base.ConstructFromXML builds them, so the package
            // must keep the image first and the progress bar second.
            m_background = (GImage)GetChildAt(0);
            m_progressBar = (GProgressBar)GetChildAt(1);
        }
    }
}
