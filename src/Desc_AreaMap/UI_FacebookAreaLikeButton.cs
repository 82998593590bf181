/*
 * Extends GButton for the FacebookAreaLikeButton item. CreateInstance builds it from Desc_AreaMap,
 * and ConstructFromXML, after base construction, keeps child 0, a GGraph, in m_facebookLikeSaNode.
 */
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_AreaMap
{
    public class UI_FacebookAreaLikeButton : GButton
    {
        public GGraph m_facebookLikeSaNode;
        public const string URL = "ui://xdp1cklcs1pt4v";

        public static UI_FacebookAreaLikeButton CreateInstance()
        {
            return (UI_FacebookAreaLikeButton)UIPackage.CreateObject("Desc_AreaMap", "FacebookAreaLikeButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_facebookLikeSaNode = (GGraph)GetChildAt(0);
        }
    }
}
