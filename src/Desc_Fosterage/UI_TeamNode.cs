/*
 * Typed handle on the Desc_Fosterage TeamNode component. ConstructFromXML caches three controllers
 * and seven children by index, so callers can change state through the controllers and reach the
 * hero and monster buttons, the team icon loader, the two placeholder images and the two nested
 * components directly.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Fosterage
{
    public class UI_TeamNode : FairyGUI.GComponent
    {
        public FairyGUI.Controller m_team;
        public FairyGUI.Controller m_hasHero;
        public FairyGUI.Controller m_hasMonster;
        public FairyGUI.GButton m_heroNode;
        public FairyGUI.GButton m_monsterNode;
        public FairyGUI.GLoader m_teamIcon;
        public FairyGUI.GImage m_noHeroIcon;
        public FairyGUI.GImage m_noMonsterIcon;
        public FairyGUI.GComponent m_attributeNode;
        public FairyGUI.GComponent m_attributeNode2;
        public const string URL = "ui://za25eug3tcps8";

        public static UI_TeamNode CreateInstance()
        {
            return (UI_TeamNode)FairyGUI.UIPackage.CreateObject("Desc_Fosterage", "TeamNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            // Has to come before the lookups, because the base call creates both the controller
            // list and the child list.
            base.ConstructFromXML(xml);

            // Controllers are read from their own list in declaration order 0 to 2, independent of
            // the child indices that follow.
            m_team = this.GetControllerAt(0);
            m_hasHero = this.GetControllerAt(1);
            m_hasMonster = this.GetControllerAt(2);
            m_heroNode = (FairyGUI.GButton)this.GetChildAt(0);
            m_monsterNode = (FairyGUI.GButton)this.GetChildAt(1);
            m_teamIcon = (FairyGUI.GLoader)this.GetChildAt(2);
            m_noHeroIcon = (FairyGUI.GImage)this.GetChildAt(3);
            m_noMonsterIcon = (FairyGUI.GImage)this.GetChildAt(4);
            m_attributeNode = (FairyGUI.GComponent)this.GetChildAt(5);
            m_attributeNode2 = (FairyGUI.GComponent)this.GetChildAt(6);
        }
    }
}
