/*
 * Typed handle on the Desc_Fosterage VisitNode component, which has four other generated component
 * classes as its children and exposes them as typed fields.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace Desc_Fosterage
{
    public class UI_VisitNode : FairyGUI.GComponent
    {
        public UI_PlayerInfoNode m_playerInfoNode;
        public UI_BattleTeamInfoNode m_battleTeamInfoNode;
        public UI_SpaceShipInfoNode m_spaceShipNode;
        public UI_FosterageNode m_fosterageNode;
        public const string URL = "ui://za25eug3tcpse";

        public static UI_VisitNode CreateInstance()
        {
            return (UI_VisitNode)FairyGUI.UIPackage.CreateObject("Desc_Fosterage", "VisitNode");
        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            // These casts to generated classes succeed only if each child's package item was
            // created as that class, which depends on extension registration done before this
            // component is built.
            m_playerInfoNode = (UI_PlayerInfoNode)this.GetChildAt(0);
            m_battleTeamInfoNode = (UI_BattleTeamInfoNode)this.GetChildAt(1);
            m_spaceShipNode = (UI_SpaceShipInfoNode)this.GetChildAt(2);
            m_fosterageNode = (UI_FosterageNode)this.GetChildAt(3);
        }
    }
}
