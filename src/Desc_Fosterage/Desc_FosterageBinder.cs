/*
 * Registers class extensions for sixteen items of the Desc_Fosterage package so that
 * UIPackage.CreateObject builds them as those classes. BindAll must run before any of these items
 * is created, or they are built as plain FairyGUI objects. Only two entries use a URL constant;
 * the rest pass literal URLs.
 */
using FairyGUI;

namespace Desc_Fosterage
{
    public class Desc_FosterageBinder
    {
        public static void BindAll()
        {
            // Each literal must match its item's URL exactly; a mismatch leaves that item unbound
            // without any error here.
            UIObjectFactory.SetPackageItemExtension("ui://za25eug3mfbyo", typeof(UI_RecallButton));
            UIObjectFactory.SetPackageItemExtension("ui://za25eug3mfbyp", typeof(UI_NextSlotNode));
            UIObjectFactory.SetPackageItemExtension(UI_FosteragePopupNode.URL, typeof(UI_FosteragePopupNode));
            // Several literal URLs here equal URL constants of UI_ classes in this namespace,
            // mapped to other types. For example, the one below equals UI_BattleTeamInfoNode.URL
            // but is mapped to BattleTeamInfoNode. The UI_ casts on such items succeed only if the
            // registered type can be assigned to the UI_ class.
            UIObjectFactory.SetPackageItemExtension("ui://za25eug3tcps5", typeof(PlayerInfoNode));
            UIObjectFactory.SetPackageItemExtension("ui://za25eug3tcps6", typeof(SpaceShipInfoNode));
            UIObjectFactory.SetPackageItemExtension("ui://za25eug3tcps7", typeof(BattleTeamInfoNode));
            UIObjectFactory.SetPackageItemExtension("ui://za25eug3tcps8", typeof(TeamNode));
            UIObjectFactory.SetPackageItemExtension("ui://za25eug3tcps9", typeof(FosterageNode));
            UIObjectFactory.SetPackageItemExtension("ui://za25eug3tcpsa", typeof(FosterageCellNode));
            UIObjectFactory.SetPackageItemExtension("ui://za25eug3tcpsd", typeof(UI_UnlockSlotButton));
            UIObjectFactory.SetPackageItemExtension("ui://za25eug3tcpse", typeof(UI_VisitNode));
            UIObjectFactory.SetPackageItemExtension("ui://za25eug3tcpsg", typeof(VisitRewardButton));
            UIObjectFactory.SetPackageItemExtension(UI_FosterOverPopupNode.URL, typeof(UI_FosterOverPopupNode));
            UIObjectFactory.SetPackageItemExtension("ui://za25eug3tcpsk", typeof(UI_FosterageSelectPopupNode));
            UIObjectFactory.SetPackageItemExtension("ui://za25eug3tcpsm", typeof(FosterageMonsterNode));
            UIObjectFactory.SetPackageItemExtension("ui://za25eug3tcpsn", typeof(FosterOverCellNode));
        }
    }
}
