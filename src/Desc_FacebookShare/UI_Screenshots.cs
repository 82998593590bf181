/*
 * Wraps the share screenshot layout in a typed class. CreateInstance builds it from the package.
 * ConstructFromXML then caches six children by index: images, two plain components, and a loader
 * used for the ship icon.
 */
using FairyGUI;

namespace Desc_FacebookShare
{
    public class UI_Screenshots : GComponent
    {
        public GImage m_background;
        public GComponent m_soildLabel;
        public GLoader m_shipIcon;
        public GImage m_logo;
        public GComponent m_grade;
        public GImage m_codeImage;

        public const string URL = "ui://tjwszx47iest3";

        public static UI_Screenshots CreateInstance()
        {
            return (UI_Screenshots)UIPackage.CreateObject("Desc_FacebookShare", "Screenshots");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // Children exist only after the base call, so the cached fields below are filled only
            // from this point on.
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_soildLabel = (GComponent)GetChildAt(1);
            // A GLoader is used here rather than a GImage, which lets its content be set at run
            // time by URL.
            m_shipIcon = (GLoader)GetChildAt(2);
            m_logo = (GImage)GetChildAt(3);
            m_grade = (GComponent)GetChildAt(4);
            // The last index read is 5, so the item needs six children in this type order.
            m_codeImage = (GImage)GetChildAt(5);
        }
    }
}
