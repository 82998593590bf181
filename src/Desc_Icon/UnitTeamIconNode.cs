/*
 * One team slot holding a hero icon and a monster icon. Empty or invalid data switches the child's
 * m_isAdd page to an add placeholder. Tapping either icon opens HeroMonsterComponentWindow for
 * this team index, with true for the hero side and false for the monster side.
 * ConstructFromResource must run before the setters, since it caches the two child nodes they use.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Desc_Icon
{
    public class UnitTeamIconNode : UI_UnitTeamIconNode, IUnitIconNode
    {

        private EduHeroData _heroData;
        private MonsterInstanceData _monsterData;
        /// <summary>
        /// Passed to the picker window and shown through the m_team page.
        /// </summary>
        private int _teamIndex;

        private UnitIconNode _heroIconNode;
        private UnitIconNode _monsterIconNode;

        public UnitTeamIconNode()
        {

        }

        public EduHeroData HeroData
        {
            get
            {
                return _heroData;
            }
            set
            {
                _heroData = value;
                // Placeholder page "Hero" is shown; the child's previous HeroData is not cleared.
                if (_heroData == null || _heroData.config == null)
                {
                    _heroIconNode.m_isAdd.selectedPage = "Hero";
                }
                else
                {
                    _heroIconNode.m_isAdd.selectedPage = "NO";
                    _heroIconNode.HeroData = _heroData;

                }

            }
        }

        public MonsterInstanceData MonsterData
        {
            get
            {
                return _monsterData;
            }
            set
            {
                _monsterData = value;

                // All three levels must be present for the monster to display; otherwise the
                // "Monster" placeholder page is shown.
                if (_monsterData == null || _monsterData.monsterData == null || _monsterData.monsterData.config == null)
                {
                    _monsterIconNode.m_isAdd.selectedPage = "Monster";
                }
                else
                {
                    _monsterIconNode.m_isAdd.selectedPage = "NO";
                    _monsterIconNode.MonsterData = _monsterData;
                }


            }
        }

        public int TeamIndex
        {
            get
            {
                return _teamIndex;
            }
            set
            {
                _teamIndex = value;

                // The page name is the index as text, for example 2 selects page "2".
                m_team.selectedPage = _teamIndex.ToString();
            }
        }


        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            // m_hero and m_monster must be UnitIconNode instances for the setters and click
            // handlers to work.
            _heroIconNode = m_hero as UnitIconNode;
            _monsterIconNode = m_monster as UnitIconNode;

            _heroIconNode.onClick.Add(HeroEvent);
            _monsterIconNode.onClick.Add(MonsterEvent);
        }


        private void HeroEvent()
        {
            HeroMonsterComponentWindow win = new HeroMonsterComponentWindow("main", _teamIndex, true);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(win);
        }

        private void MonsterEvent()
        {
            HeroMonsterComponentWindow win = new HeroMonsterComponentWindow("main", _teamIndex, false);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(win);
        }


    }
}
