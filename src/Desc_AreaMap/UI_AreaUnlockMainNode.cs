/*
 * Binds the AreaUnlockMainNode item of Desc_AreaMap to sixteen typed fields. CreateInstance builds
 * the item through UIPackage. ConstructFromXML, once the base has built the layout, reads children
 * 0 to 15 by index and reads no controllers. The fields are plain public references, through which
 * other code can show, hide or animate these children.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_AreaUnlockMainNode : GComponent
    {
        public GGraph m_firework;
        public GComponent m_titleLabel;
        public GTextField m_tapLabel;
        public GGraph m_celebrate1;
        public GGraph m_celebrate2;
        public GGraph m_leftFirework1;
        public GGraph m_leftFirework2;
        public GGraph m_leftFirework3;
        public GGraph m_leftFirework4;
        public GGraph m_leftFirework5;
        public GGraph m_rightFirework1;
        public GGraph m_rightFirework2;
        public GGraph m_rightFirework3;
        public GGraph m_rightFirework4;
        public GGraph m_rightFirework5;
        public GList m_list;
        public const string URL = "ui://xdp1cklcemof4s";

        public static UI_AreaUnlockMainNode CreateInstance()
        {
            return (UI_AreaUnlockMainNode)UIPackage.CreateObject("Desc_AreaMap", "AreaUnlockMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // m_firework at 0 is the bottom child in default draw order. The title and tap labels
            // at 1 and 2 draw over it.
            m_firework = (GGraph)GetChildAt(0);
            m_titleLabel = (GComponent)GetChildAt(1);
            m_tapLabel = (GTextField)GetChildAt(2);
            m_celebrate1 = (GGraph)GetChildAt(3);
            m_celebrate2 = (GGraph)GetChildAt(4);
            // The left fireworks take indexes 5 to 9 and the right ones take 10 to 14, each run in
            // numeric order. For example, m_leftFirework3 is child 7 and m_rightFirework3 is child
            // 12.
            m_leftFirework1 = (GGraph)GetChildAt(5);
            m_leftFirework2 = (GGraph)GetChildAt(6);
            m_leftFirework3 = (GGraph)GetChildAt(7);
            m_leftFirework4 = (GGraph)GetChildAt(8);
            m_leftFirework5 = (GGraph)GetChildAt(9);
            m_rightFirework1 = (GGraph)GetChildAt(10);
            m_rightFirework2 = (GGraph)GetChildAt(11);
            m_rightFirework3 = (GGraph)GetChildAt(12);
            m_rightFirework4 = (GGraph)GetChildAt(13);
            m_rightFirework5 = (GGraph)GetChildAt(14);
            m_list = (GList)GetChildAt(15);
        }
    }
}
