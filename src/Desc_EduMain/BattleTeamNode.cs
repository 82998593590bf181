/*
 * Shows the main team's three hero/monster slots and the hero and monster entry buttons with their
 * new-content badges. ConstructFromResource wires the slots and binds the button clicks. It fills
 * everything once, then subscribes to data notifications that refresh the team or a badge.
 * ReloadTeamData pairs the main battle data's hero and monster lists with the slots by position.
 * The two badge methods combine several data handler checks into a YES/NO page and an icon
 * animation, and Dispose removes the subscriptions.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Spine.Unity;

namespace Desc_EduMain
{
    public class BattleTeamNode : UI_BattleTeamNode
    {
        /// <summary>
        /// Slots in display order; ReloadTeamData fills them by list position, so the order here
        /// decides which hero and monster each slot shows.
        /// </summary>
        private List<Desc_Icon.IUnitIconNode> _teamNodes;
        /// <summary>
        /// The first slot is a UnitTeamShowNode and the other two are UnitTeamIconNode, all handled
        /// through IUnitIconNode.
        /// </summary>
        private UnitTeamShowNode _team1Node;
        private Desc_Icon.UnitTeamIconNode _team2Node;
        private Desc_Icon.UnitTeamIconNode _team3Node;
        private UI_EducationButton _heroButton;
        private UI_EducationButton _monsterButton;
        public BattleTeamNode()
        {

        }

        public override void Dispose()
        {
            QuavoLin.NotificationCenter.NotificationCenter.Default.RemoveRegister(this);

            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            _teamNodes = new List<Desc_Icon.IUnitIconNode>();

            _team1Node = m_teams.m_team1 as UnitTeamShowNode;
            // TeamIndex numbers slots from 1, while positions in _teamNodes start at 0.
            _team1Node.TeamIndex = 1;
            _teamNodes.Add(_team1Node);

            _team2Node = m_teams.m_team2 as Desc_Icon.UnitTeamIconNode;
            _team2Node.TeamIndex = 2;
            _teamNodes.Add(_team2Node);

            _team3Node = m_teams.m_team3 as Desc_Icon.UnitTeamIconNode;
            _team3Node.TeamIndex = 3;
            _teamNodes.Add(_team3Node);

            _heroButton = m_heroButton;
            _monsterButton = m_monsterButton;

            _heroButton.onClick.Add(HeroEvent);
            _monsterButton.onClick.Add(MonsterEvent);

            // Runs after _teamNodes is filled, because ReloadTeamData iterates it.
            ReloadTeamData();
            ReloadHeroButtonStatus();
            ReloadMonsterButtonStatus();

            // Each subscription maps a data change to the view it affects. Team data refreshes the
            // slots, hero and hero piece data the hero badge, and monster and egg data the monster
            // badge. Item or resource changes refresh both badges.
            QuavoLin.NotificationCenter.NotificationCenter.Default.Register("ReloadTeamDataNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                ReloadTeamData();
            });
            QuavoLin.NotificationCenter.NotificationCenter.Default.Register("CheckHeroStatusNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                ReloadHeroButtonStatus();
            });
            QuavoLin.NotificationCenter.NotificationCenter.Default.Register("HeroPieceDataReloadNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                ReloadHeroButtonStatus();
            });
            QuavoLin.NotificationCenter.NotificationCenter.Default.Register("ItemDataReloadNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                ReloadHeroButtonStatus();
                ReloadMonsterButtonStatus();
            });
            QuavoLin.NotificationCenter.NotificationCenter.Default.Register("ResourcesDataReloadNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                ReloadHeroButtonStatus();
                ReloadMonsterButtonStatus();
            });
            QuavoLin.NotificationCenter.NotificationCenter.Default.Register("CheckMonsterStatusNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                ReloadMonsterButtonStatus();
            });
            QuavoLin.NotificationCenter.NotificationCenter.Default.Register("ReloadMonsterDataNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                ReloadMonsterButtonStatus();
            });
            QuavoLin.NotificationCenter.NotificationCenter.Default.Register("ReloadHeroPiecePackDataNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                ReloadHeroButtonStatus();
            });
            QuavoLin.NotificationCenter.NotificationCenter.Default.Register("ReloadMonsterEggDataNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) =>
            {
                ReloadMonsterButtonStatus();
            });
        }

        /// <summary>
        /// The badge shows YES when a hero can be upgraded or unlocked, when
        /// CheckHeroCanUpgradeLevel(0) is true, or when a hero piece pack is unread or any is held.
        /// PlayUI1 plays only for an unread pack and PlayUI2 otherwise, so a held pack that was
        /// already seen lights the badge with the second animation.
        /// </summary>
        private void ReloadHeroButtonStatus()
        {
            bool hasUpgradeHero = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.CheckHeroCanUpgrade();
            bool hasUnclockHero = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.CheckHeroCanUnlock();
            bool hasUpgradeSkill = DataHandler<HeroDataHandler, Dictionary<string, object>>.Instance.CheckHeroCanUpgradeLevel(0);
            bool hasUnreadHeroPiece = DataHandler<HeroPiecePackDataHandler, Dictionary<string, object>>.Instance.GetHeroPiecePackNew();
            int heroPieceCount = DataHandler<HeroPiecePackDataHandler, Dictionary<string, object>>.Instance.GetHeroPiecePackCount();

            bool hasUpgrade = hasUnreadHeroPiece || heroPieceCount > 0;

            _heroButton.m_hasNew.selectedPage = (hasUpgradeHero || hasUnclockHero || hasUpgradeSkill || hasUpgrade) ? "YES" : "NO";

            Desc_Base.NewIconNode icon = _heroButton.m_icon as Desc_Base.NewIconNode;
            if (hasUnreadHeroPiece)
            {
                icon.PlayUI1();
            }
            else
            {
                icon.PlayUI2();
            }
        }

        /// <summary>
        /// Same rule for monsters: YES when one can be upgraded or any monster egg is unread or
        /// held. PlayUI1 plays only when an egg is unread.
        /// </summary>
        private void ReloadMonsterButtonStatus()
        {
            bool hasUpgradeMonster = DataHandler<MonsterDataHandler, Dictionary<string, object>>.Instance.CheckCanUpgrade();
            bool hasUnreadMonsterPiece = DataHandler<MonsterEggDataHandler, Dictionary<string, object>>.Instance.GetMonsterEggDataNew();
            int monsterPieceCount = DataHandler<MonsterEggDataHandler, Dictionary<string, object>>.Instance.GetMonsterEggDataCount();
            bool hasUpgrade = hasUnreadMonsterPiece || monsterPieceCount > 0;

            _monsterButton.m_hasNew.selectedPage = (hasUpgradeMonster || hasUpgrade) ? "YES" : "NO";

            Desc_Base.NewIconNode icon = _monsterButton.m_icon as Desc_Base.NewIconNode;
            if (hasUnreadMonsterPiece)
            {
                icon.PlayUI1();
            }
            else
            {
                icon.PlayUI2();
            }
        }

        /// <summary>
        /// Slot i gets hero i and monster i from the "main" battle data, and a list shorter than
        /// the slot count leaves later slots with null. Example: two heroes and three monsters give
        /// the third slot a null hero and the third monster.
        /// </summary>
        private void ReloadTeamData()
        {
            Dictionary<string, object> battleData = DataHandler<BattlePrepareDataHandler, Dictionary<string, object>>.Instance.GetBattleInstanceData("main", false);
            List<EduHeroData> heroDatas = battleData["heros"].toList<EduHeroData>();
            List<MonsterInstanceData> monsterDatas = battleData["monsters"].toList<MonsterInstanceData>();

            for (int i = 0; i < _teamNodes.Count; i++)
            {
                Desc_Icon.IUnitIconNode teamNode = _teamNodes[i];
                EduHeroData hd = null;
                if (i < heroDatas.Count)
                    hd = heroDatas[i];
                MonsterInstanceData md = null;
                if (i < monsterDatas.Count)
                    md = monsterDatas[i];
                // Nulls are assigned as well, so a slot whose unit is gone since the last reload
                // is cleared.
                teamNode.HeroData = hd;
                teamNode.MonsterData = md;
            }
        }

        /// <summary>
        /// Both buttons open the same window type, differing only in the last constructor argument.
        /// The badge is refreshed right away, and later changes arrive through the notifications.
        /// </summary>
        private void HeroEvent()
        {
            HeroMonsterComponentWindow window = new HeroMonsterComponentWindow("main", 1, true);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
            ReloadHeroButtonStatus();
        }

        private void MonsterEvent()
        {
            HeroMonsterComponentWindow window = new HeroMonsterComponentWindow("main", 1, false);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
            ReloadMonsterButtonStatus();
        }
    }
}
