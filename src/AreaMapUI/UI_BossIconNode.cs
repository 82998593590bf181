/*
 * Extends GLabel so the boss icon node keeps label behavior, and binds its background image and
 * icon loader by child index.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace AreaMapUI
{
    public class UI_BossIconNode : GLabel
    {
        public GImage m_bg;

        public GLoader m_icon;
        public const string URL = "ui://rmi7hyewxnagc";

        public static UI_BossIconNode CreateInstance()
        {
            return (UI_BossIconNode)UIPackage.CreateObject("AreaMapUI", "BossIconNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_bg = (GImage)GetChildAt(0);
            // The icon is a GLoader, so its picture can be changed at runtime by setting its url.
            m_icon = (GLoader)GetChildAt(1);
        }
    }
}
