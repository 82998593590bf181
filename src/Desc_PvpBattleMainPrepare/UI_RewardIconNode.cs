/*
 * Reward icon binding: CreateInstance asks UIPackage for the RewardIconNode item, and
 * ConstructFromXML then picks up the background image, the icon loader and two text fields by
 * their child positions.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_PvpBattleMainPrepare
{
    public class UI_RewardIconNode : GComponent
    {
        public GImage m_background;
        public GLoader m_icon;
        public GTextField m_countLabel;
        public GTextField m_titleLabel1;
        public const string URL = "ui://2xo4bx3okvdrq";

        public static UI_RewardIconNode CreateInstance()
        {
            // The cast holds only if this item's URL was registered to this class with
            // UIObjectFactory.SetPackageItemExtension before creation.
            return (UI_RewardIconNode)UIPackage.CreateObject("Desc_PvpBattleMainPrepare", "RewardIconNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            m_background = (GImage)GetChildAt(0);
            m_icon = (GLoader)GetChildAt(1);
            m_countLabel = (GTextField)GetChildAt(2);
            m_titleLabel1 = (GTextField)GetChildAt(3);
        }
    }
}
