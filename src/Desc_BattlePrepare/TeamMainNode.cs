/*
 * Coordinates three team slots for battle preparation: one big slot and two small ones. SetData
 * binds the slots to a mode and reads how many teams that mode allows. ReloadTeamData fills each
 * allowed slot's hero and monster, then refreshes all three and bans small slots past the limit.
 * ReloadOpponentView mirrors the icons and marks empty sides for an opponent's team. SetData must
 * run before the other methods and before IsOpponent is set, because they use the slot references
 * it assigns.
 */
using System;
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;
using Desc_Icon;
using Desc_Common;

namespace Desc_BattlePrepare
{
    public class TeamMainNode : UI_TeamMainNode
    {
        /// <summary>
        /// The slots in team order, big then second then third, so list index = team position - 1.
        /// </summary>
        List<object> _teamNodeList;
        string _modelType;
        /// <summary>
        /// The number of teams the mode allows. It bounds the fill loop and decides which small
        /// slots are banned.
        /// </summary>
        int _modelTeamCount;
        /// <summary>
        /// Passed to GetBattleInstanceData when ReloadTeamData is given no data.
        /// </summary>
        bool _checkFriend;
        BigTeamNode _firstTeamNode;
        SmallTeamNode _secondTeamNode;
        SmallTeamNode _thirdTeamNode;
        bool _isOpponent;
        public int ModelTeamCount {
            get {
                return _modelTeamCount;
            }
        }
        public BigTeamNode FirstTeamNode {
            get {
                return _firstTeamNode;
            }
        }
        public SmallTeamNode SecondTeamNode {
            get {
                return _secondTeamNode;
            }
        }
        public SmallTeamNode ThirdTeamNode {
            get {
                return _thirdTeamNode;
            }
        }

        public bool IsOpponent{
            get{
                return _isOpponent;
            }
            // Pushes the flag to all three slots, which are null until SetData has run.
            set{
                _isOpponent = value;
                _firstTeamNode.IsOpponent = _isOpponent;
                _secondTeamNode.IsOpponent = _isOpponent;
                _thirdTeamNode.IsOpponent = _isOpponent;
            }
        }
        public TeamMainNode ()
        {
        }
        public override void ConstructFromResource ()
        {
            base.ConstructFromResource ();
        }
        public void SetData(string modelType, bool checkFriend) {
            _modelType = modelType;
            _checkFriend = checkFriend;

            // The team count comes from the battle-prepare data handler for this mode.
            _modelTeamCount = DataHandler<BattlePrepareDataHandler, Dictionary<string, object>>.Instance.GetBattleTeamCount(_modelType);
            // A new list on each call keeps a repeated SetData from adding the slots twice.
            _teamNodeList = new List<object>();

            _firstTeamNode = m_bigTeamNode as BigTeamNode;
            _firstTeamNode.modelType = _modelType;
            _firstTeamNode.teamCount = _modelTeamCount;
            _teamNodeList.Add(_firstTeamNode);

            _secondTeamNode = m_secondTeamNode as SmallTeamNode;
            // Setting index also loads this slot's team icon.
            _secondTeamNode.index = 2;
            _secondTeamNode.modelType = _modelType;
            _secondTeamNode.teamCount = _modelTeamCount;
            _teamNodeList.Add(_secondTeamNode);

            _thirdTeamNode = m_thirdTeamNode as SmallTeamNode;
            _thirdTeamNode.index = 3;
            _thirdTeamNode.modelType = _modelType;
            _thirdTeamNode.teamCount = _modelTeamCount;
            _teamNodeList.Add(_thirdTeamNode);
        }
        public void ReloadTeamData(Dictionary<string, object> teamData = null) {

            // Without explicit data, the stored team for this mode is loaded.
            if (teamData == null)
            {
                teamData = DataHandler<BattlePrepareDataHandler, Dictionary<string, object>>.Instance.GetBattleInstanceData(_modelType, _checkFriend);
            }
            // Heroes and monsters are matched to slots by position in these lists.
            List<EduHeroData> heros = DictionaryConvert.listValue<string, object, EduHeroData> (teamData, "heros");
            List<MonsterInstanceData> monsters = DictionaryConvert.listValue<string, object, MonsterInstanceData>(teamData, "monsters");

            // Only the allowed slots are filled. A list shorter than the count leaves later slots
            // empty, and slots past the count keep their earlier data.
            for (int index = 0; index < _modelTeamCount; index++) {
                EduHeroData heroData = null;
                MonsterInstanceData monsterData = null;
                if (index < heros.Count) {
                    heroData = heros[index];
                }
                if (index < monsters.Count) {
                    monsterData = monsters[index];
                }

                object node = _teamNodeList[index];
                if (node is BigTeamNode) {
                    BigTeamNode bigNode = node as BigTeamNode;
                    //update hero data
                    if (heroData != null && heroData.isUnlock) {
                        bigNode.UpdateHeroData(heroData);
                    }else
                    {
                        bigNode.UpdateHeroData();
                    }
                    //update monster data
                    if (monsterData != null && monsterData.instanceId != 0 && monsterData.monsterId != 0) {
                        bigNode.UpdateMonsterData(monsterData);
                    }else
                    {
                        bigNode.UpdateMonsterData();
                    }
                } else if (node is SmallTeamNode) {
                    SmallTeamNode smallNode = node as SmallTeamNode;
                    //update hero data
                    if (heroData != null && heroData.isUnlock) {
                        smallNode.UpdateHeroData(heroData);
                    }else
                    {
                        smallNode.UpdateHeroData();
                    }
                    //update monster data
                    if (monsterData != null && monsterData.instanceId != 0 && monsterData.monsterId != 0) {
                        smallNode.UpdateMonsterData(monsterData);
                    }else
                    {
                        smallNode.UpdateMonsterData();
                    }

                }

            }
            // Runs over all three slots, banned ones included. With a team count of 2, the third
            // slot has countIndex 2, which is greater than 1, so it is banned.
            int countIndex = 0;
            foreach (var node in _teamNodeList)
            {
                if (node is BigTeamNode) {
                    BigTeamNode bigNode = node as BigTeamNode;
                    bigNode.UpdateStatus();
                } else if (node is SmallTeamNode) {
                    SmallTeamNode smallNode = node as SmallTeamNode;
                    // Ban is reset to false first, so moving to a mode with more teams unbans the
                    // slot.
                    smallNode.Ban = false;
                    if (countIndex > _modelTeamCount - 1)
                    {
                        smallNode.Ban = true;
                    }
                    smallNode.UpdateStatus();
                }
                countIndex += 1;
            }
        }
        public void ReloadOpponentView()
        {
            //更新第一个队伍,默认会开启
            UI_UnitShowNode firstHero = _firstTeamNode.m_heroNode as UI_UnitShowNode;
            // A scaleX of -1 flips the icon horizontally so the opponent's units face the other
            // way.
            firstHero.m_icon.m_icon.scaleX = -1;
            UI_UnitShowNode firstMonster = _firstTeamNode.m_monsterNode as UI_UnitShowNode;
            firstMonster.m_icon.m_icon.scaleX = -1;
            // Cleared sides hold null, so an empty first monster shows only its frame.
            if (_firstTeamNode.GetMonsterData() == null) {
                firstMonster.m_icon.m_isAdd.selectedPage = "OnlyFrame";
            }

            //更新第二第三个队伍
            UI_TeamUnitIconButton secondHero = _secondTeamNode.m_heroNode as UI_TeamUnitIconButton;
            UI_TeamUnitIconButton secondMonster = _secondTeamNode.m_monsterNode as UI_TeamUnitIconButton;
            // Banned slots are left on their "ban" pages. This method should follow ReloadTeamData
            // so that Ban and the unit data are current.
            if (!_secondTeamNode.Ban)
            {
                if (_secondTeamNode.GetHeroData() != null)
                {
                    UnitIconComponent component = secondHero.m_unitNode as UnitIconComponent;
                    component.m_icon.scaleX = -1; 
                }
                else
                {
                    // An empty side gets the "null" page, not the add state used for the player's
                    // own team.
                    secondHero.m_status.selectedPage = "null";
                }

                if (_secondTeamNode.GetMonsterData() != null)
                {
                    UnitIconComponent component = secondMonster.m_unitNode as UnitIconComponent;
                    component.m_icon.scaleX = -1; 
                }
                else
                {
                    secondMonster.m_status.selectedPage = "null";
                }
            }


            UI_TeamUnitIconButton thirdHero = _thirdTeamNode.m_heroNode as UI_TeamUnitIconButton;
            UI_TeamUnitIconButton thirdMonster = _thirdTeamNode.m_monsterNode as UI_TeamUnitIconButton;
            // The third slot gets the same treatment as the second.
            if (!_thirdTeamNode.Ban)
            {
                if (_thirdTeamNode.GetHeroData() != null)
                {
                    UnitIconComponent component = thirdHero.m_unitNode as UnitIconComponent;
                    component.m_icon.scaleX = -1; 
                }
                else
                {
                    thirdHero.m_status.selectedPage = "null";
                }

                if (_thirdTeamNode.GetMonsterData() != null)
                {
                    UnitIconComponent component = thirdMonster.m_unitNode as UnitIconComponent;
                    component.m_icon.scaleX = -1; 
                }
                else
                {
                    thirdMonster.m_status.selectedPage = "null";
                }
            }
        }
    }
}
