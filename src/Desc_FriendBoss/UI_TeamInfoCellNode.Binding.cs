/*
 * Binds the team info cell's two controllers and six children from the FairyGUI package component
 * to fields, and offers a factory that creates that component. ConstructFromXML fills them by
 * index after the base build, so each cast depends on the child order in the package.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_FriendBoss
{
    public partial class UI_TeamInfoCellNode : GComponent
    {
        public Controller m_teamIndex;
        public Controller m_status;
        public GLoader m_teamNumIcon;
        public GButton m_heroInfoNode;
        public GButton m_monsterNodeInfo;
        public UI_TeamAttrNode m_fuelAttrNode;
        public UI_TeamAttrNode m_attackAttrNode;
        public GTextField m_tipsLabel;
        public const string URL = "ui://0qndkxbiaq8bi";

        public static UI_TeamInfoCellNode CreateInstance()
        {
            return (UI_TeamInfoCellNode)UIPackage.CreateObject("Desc_FriendBoss", "TeamInfoCellNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // The update methods use controller 0 to select the team page and controller 1 to
            // choose between the friend and player pages.
            m_teamIndex = GetControllerAt(0);
            m_status = GetControllerAt(1);
            m_teamNumIcon = (GLoader)GetChildAt(0);
            m_heroInfoNode = (GButton)GetChildAt(1);
            m_monsterNodeInfo = (GButton)GetChildAt(2);
            m_fuelAttrNode = (UI_TeamAttrNode)GetChildAt(3);
            m_attackAttrNode = (UI_TeamAttrNode)GetChildAt(4);
            m_tipsLabel = (GTextField)GetChildAt(5);
        }
    }
}
