/*
 * Typed wrapper for a FairyGUI package component that holds a reward component as its first child:
 * CreateInstance builds it from the package, and ConstructFromXML then caches that child as a
 * UI_PVPRewardComponent.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_PvpBattleMainPrepare
{
    public class UI_PVPRewardMainNode : GComponent
    {
        public UI_PVPRewardComponent m_mainNode;
        public const string URL = "ui://2xo4bx3okvdrt";

        public static UI_PVPRewardMainNode CreateInstance()
        {
            return (UI_PVPRewardMainNode)UIPackage.CreateObject("Desc_PvpBattleMainPrepare", "PVPRewardMainNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_mainNode = (UI_PVPRewardComponent)GetChildAt(0);
        }
    }
}
