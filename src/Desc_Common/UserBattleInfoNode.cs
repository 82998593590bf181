/*
 * Shows a team's hero and monster icons along with its combined fuel and hero attack, read from a
 * dictionary with "hero" and "monster" entries. Assigning FriendTeamData triggers Reload. Reload
 * returns early on null data and otherwise refreshes both icon nodes and both labels.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using Desc_Icon;

namespace Desc_Common
{
    ///<summary>
    /// 用户的战斗信息 
    ///</summary>
    public class UserBattleInfoNode : UI_UserBattleInfoNode
    {
        private Dictionary<string, object> _friendTeamData;

        public UserBattleInfoNode()
        {
        }

        public Dictionary<string, object> FriendTeamData { 
            get { 
                return _friendTeamData;
            } 
            set {
                _friendTeamData = value;
                Reload ();
            }
        }

        public void Reload() {
            if (_friendTeamData == null)
                return;

            // Both keys must be present, because the dictionary indexer throws on a missing key. A
            // value of the wrong type becomes null through as, which hides that icon.
            var heroData = _friendTeamData ["hero"] as EduHeroData;
            var monsterData = _friendTeamData ["monster"] as MonsterInstanceData;

            var _heroUnit = m_heroNode as UnitIconComponent;
            // Each icon node clears the other kind of data before it is set, so a node reused
            // across reloads does not keep a stale hero or monster.
            _heroUnit.MonsterData = null;
            if (heroData == null)
            {
                _heroUnit.visible = false;
            }
            else
            {
                _heroUnit.visible = true;
                _heroUnit.HeroData = heroData;
            }

            var _monsterUnit = m_monsterNode as UnitIconComponent;
            _monsterUnit.HeroData = null;
            if (monsterData == null || monsterData.monsterData == null || monsterData.monsterData.config == null) {
                _monsterUnit.visible = false;
            }
            else
            {
                _monsterUnit.visible = true;
                _monsterUnit.MonsterData = monsterData;
            }

            // 能量 
            float fuel = 0;
            if (heroData != null)
                fuel += heroData.fuel;
            // Monster fuel counts only when monsterId is nonzero. For example, hero fuel 3 plus
            // monster addFuel 2 gives 5 before FuelTOIntValue converts it.
            if(monsterData != null && monsterData.monsterId != 0)
                fuel += monsterData.addFuel;
            m_fuelLabel.text = string.Format ("{0}",Common.FuelTOIntValue (fuel));


            // 攻击力
            float attack = 0;
            if (heroData != null)
                attack += heroData.attack;
            // Attack comes from the hero alone; the monster adds nothing here.
            m_attackLabel.text = ObjectConvert.toString(attack, null);
        }
    }
}
