/*
 * Team slot component that binds one status controller and eleven children. Several of those
 * children are themselves typed wrappers: two unit icon buttons, a replace button, an attribute
 * node and a cancel button. ConstructFromXML must run base construction before any lookup, since
 * the children exist only after it.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Desc_PvpBattleMainPrepare
{
    public class UI_SmallTeamNode : GComponent
    {
        public Controller m_teamStatus;
        public GImage m_background;
        public GLoader m_selectedEffect;
        public UI_TeamUnitIconButton m_heroNode;
        public UI_TeamUnitIconButton m_monsterNode;
        public GTextField m_titleLabel;
        public UI_ReplaceButton m_replaceButton;
        public UI_TeamAttributeNode m_attributeNode;
        public GImage m_userNameBackground;
        public GTextField m_userNameText;
        public UI_CancelButton m_cancelButton;
        public GLoader m_teamIcon;
        public const string URL = "ui://2xo4bx3ovhaaf";

        public static UI_SmallTeamNode CreateInstance()
        {
            return (UI_SmallTeamNode)UIPackage.CreateObject("Desc_PvpBattleMainPrepare", "SmallTeamNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Controllers are indexed separately from children, so index 0 here is the first
            // controller, not the background image at child 0.
            m_teamStatus = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_selectedEffect = (GLoader)GetChildAt(1);
            // The casts to nested wrapper types succeed only if those package items were
            // registered as these types before this node was created; otherwise they throw.
            m_heroNode = (UI_TeamUnitIconButton)GetChildAt(2);
            m_monsterNode = (UI_TeamUnitIconButton)GetChildAt(3);
            m_titleLabel = (GTextField)GetChildAt(4);
            m_replaceButton = (UI_ReplaceButton)GetChildAt(5);
            m_attributeNode = (UI_TeamAttributeNode)GetChildAt(6);
            m_userNameBackground = (GImage)GetChildAt(7);
            m_userNameText = (GTextField)GetChildAt(8);
            m_cancelButton = (UI_CancelButton)GetChildAt(9);
            m_teamIcon = (GLoader)GetChildAt(10);
        }
    }
}
