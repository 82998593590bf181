/*
 * Wraps the area map unlock screen: a background, a nested list node, a close button and a mask
 * graph, bound by child index once the base class has built the children.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace AreaMapUI
{
    public class UI_AreaMapUnlockMain : GComponent
    {
        public GImage m_bg;
        public UI_AreaMapListNode m_listNode;
        public GButton m_closeButton;
        public GGraph m_maskNode;
        public const string URL = "ui://rmi7hyewxnag8";

        public static UI_AreaMapUnlockMain CreateInstance()
        {
            return (UI_AreaMapUnlockMain)UIPackage.CreateObject("AreaMapUI", "AreaMapUnlockMain");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            m_bg = (GImage)GetChildAt(0);
            // This child is cast to UI_AreaMapListNode, so the AreaMapUI binder must have
            // registered that class before this screen is built.
            m_listNode = (UI_AreaMapListNode)GetChildAt(1);
            m_closeButton = (GButton)GetChildAt(2);
            m_maskNode = (GGraph)GetChildAt(3);
        }
    }
}
