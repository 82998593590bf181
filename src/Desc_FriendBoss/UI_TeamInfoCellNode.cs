/*
 * Shows one team slot with a hero button, a monster button, its attribute totals and a slot-limit
 * tip. The update methods store the hero or monster and the slot index. UpdateValueView then sums
 * whatever is stored, so callers update the units before calling it. ModelTeamCount decides which
 * slots belong to the player and which show as friend or banned slots. Both buttons open the
 * selection window for this slot, using ModelType and Index.
 */
using UnityEngine;
using FairyGUI;
using Desc_Icon;
using Desc_Common;

namespace Desc_FriendBoss
{
    public partial class UI_TeamInfoCellNode
    {
        public string ModelType;
        public int Index = 0;
        public int ModelTeamCount;
        private EduHeroData _heroData;
        private MonsterInstanceData _monsterData;

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            Awake();
        }

        private void Awake()
        {
            m_heroInfoNode.onClick.Add(HeroBtnEvent);
            m_monsterNodeInfo.onClick.Add(MonsterBtnEvent);
        }

        public void UpdateTeamNodeViewWithHero(EduHeroData heroData, int index)
        {
            _heroData = heroData;
            Index = index;

            string teamIndex = string.Format("team{0}", index);
            m_teamIndex.selectedPage = teamIndex;
            // Slots with an index above ModelTeamCount are friend slots. For example, with
            // ModelTeamCount 2, index 3 shows "friend" and, when empty, a "ban" hero button. Index
            // 2 shows "player" and "heroNull".
            m_status.selectedPage = index > ModelTeamCount ? "friend" : "player";
            var heroBtn = m_heroInfoNode as UI_TeamUnitIconButton;
            if (heroData == null || heroData.config == null)
            {
                if (index > ModelTeamCount)
                {
                    heroBtn.m_status.selectedPage = "ban";
                }
                else
                {
                    heroBtn.m_status.selectedPage = "heroNull";
                }
            }
            else
            {
                var unitIcon = heroBtn.m_unitNode as UnitIconComponent;
                // The unit icon takes one of the two data kinds, so the other kind is cleared
                // first.
                unitIcon.MonsterData = null;
                unitIcon.HeroData = heroData;
            }
        }

        public void UpdateTeamNodeViewWithMonster(MonsterInstanceData instanceData, int index)
        {
            _monsterData = instanceData;
            Index = index;
            var monsterBtn = m_monsterNodeInfo as UI_TeamUnitIconButton;
            // This is reset on every update because an empty banned slot below sets it to false.
            // Without the reset, a slot that stops being banned would stay untouchable.
            monsterBtn.touchable = true;
            if (instanceData == null || instanceData.monsterId == 0)
            {
                if (index > ModelTeamCount)
                {
                    monsterBtn.m_status.selectedPage = "ban";
                    monsterBtn.touchable = false;
                }
                else
                {
                    monsterBtn.m_status.selectedPage = "heroNull";
                }
            }
            else
            {
                var unitIcon = monsterBtn.m_unitNode as UnitIconComponent;
                unitIcon.HeroData = null;
                unitIcon.MonsterData = instanceData;
            }
        }

        public void UpdateValueView()
        {
            float fuel = 0f;
            float attack = 0f;
            if (_heroData != null)
            {
                fuel += _heroData.fuel;
                attack += _heroData.attack;
            }
            // A monster with id 0 counts as no monster, which matches the empty check in
            // UpdateTeamNodeViewWithMonster.
            if (_monsterData != null && _monsterData.monsterId != 0)
            {
                fuel += _monsterData.addFuel;
                attack += _monsterData.addAttack;
            }
            // Fuel goes through Common.FuelTOIntValue, while attack is printed as the raw float
            // sum.
            m_fuelAttrNode.m_countLabel.text = string.Format("{0}", Common.FuelTOIntValue(fuel));
            m_attackAttrNode.m_countLabel.text = string.Format("{0}", attack);
            // The localized format string takes ModelTeamCount as its {0} placeholder.
            m_tipsLabel.text = string.Format(Common.LocalizedStringForKey("该模式只能携带{0}队"), ModelTeamCount);
        }

        private void HeroBtnEvent()
        {
            HeroMonsterComponentWindow window = new HeroMonsterComponentWindow(ModelType, Index, true);
            PopupDataHandler.Instance.ShowWindow(window);
        }

        private void MonsterBtnEvent()
        {
            HeroMonsterComponentWindow window = new HeroMonsterComponentWindow(ModelType, Index, false);
            PopupDataHandler.Instance.ShowWindow(window);
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
