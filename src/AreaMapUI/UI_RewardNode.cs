/*
 * Binds the reward node's four children, an image, two text fields and a loader, to fields by
 * index after base construction.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace AreaMapUI
{
    public class UI_RewardNode : GComponent
    {
        public GImage m_n11;
        public GTextField m_n12;
        public GLoader m_n13;
        public GTextField m_n14;
        public const string URL = "ui://rmi7hyewxnagd";

        public static UI_RewardNode CreateInstance()
        {
            return (UI_RewardNode)UIPackage.CreateObject("AreaMapUI", "RewardNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // The fields keep their numbered names, and each cast relies on the child at that
            // index having exactly that type.
            m_n11 = (GImage)GetChildAt(0);
            m_n12 = (GTextField)GetChildAt(1);
            m_n13 = (GLoader)GetChildAt(2);
            m_n14 = (GTextField)GetChildAt(3);
        }
    }
}
