/*
 * Shows the first team slot: one hero and one monster with grade, level and large icon, plus their
 * summed fuel and attack. The owning view calls UpdateHeroData and UpdateMonsterData and then
 * UpdateStatus, which totals the stats and resets any empty side to its add state. Clicks open an
 * info window for an opponent's unit, or a unit selection window for the player's own team at
 * position 1.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;
using Desc_Icon;

namespace Desc_BattlePrepare
{
    public class BigTeamNode : UI_BigTeamNode
    {
        /// <summary>
        /// A null value means that side of the slot is empty.
        /// </summary>
        EduHeroData _heroData;
        MonsterInstanceData _monsterData;
        public Dictionary<string, object> userData;
        /// <summary>
        /// Passed to the selection window when the player taps a unit.
        /// </summary>
        public string modelType;
        public int teamCount;
        /// <summary>
        /// Switches taps between viewing an opponent's unit and picking one for the player's own
        /// team.
        /// </summary>
        public bool IsOpponent;

        public BigTeamNode ()
        {
        }
        public override void ConstructFromResource ()
        {
            base.ConstructFromResource ();
            m_heroNode.onClick.Add (HeroTouchEvent);
            m_monsterNode.onClick.Add (MonsterTouchEvent);
        }
        /// <returns>The hero data.</returns>
        public EduHeroData GetHeroData() {
            return _heroData;
        }
        /// <returns>The monster data.</returns>
        public MonsterInstanceData GetMonsterData() {
            return _monsterData;
        }
        /// <summary>
        /// Called with no argument, this clears the hero side. The value is stored even when its
        /// config is null, so UpdateStatus still adds its stats, because it checks only for null.
        /// </summary>
        public void UpdateHeroData(EduHeroData heroData = null) {
            _heroData = heroData;
            UI_UnitShowNode heroNode = m_heroNode as UI_UnitShowNode;
            // "YES" selects the empty add state on both the node and its icon, and "NO" shows the
            // unit.
            if (_heroData == null || _heroData.config == null) {
                heroNode.m_isAdd.selectedPage = "YES";
                heroNode.m_icon.m_isAdd.selectedPage = "YES";
            } else {
                heroNode.m_isAdd.selectedPage = "NO";
                heroNode.m_icon.m_isAdd.selectedPage = "NO";

                GradeNode heroGradeNode = heroNode.m_gradeNode as GradeNode;
                heroGradeNode.Count = _heroData.grade;

                // The format string is localised first, and the level is turned into text before
                // it is formatted.
                string levelFormat = Common.LocalizedStringForKey("Lv.{0}");
                heroNode.m_levelLabel.text = string.Format(levelFormat, ObjectConvert.toString(_heroData.level));

                // The icon path comes from the skin id; for example, skin 12 resolves
                // "HeroBigIcon12.png" through the file utilities.
                heroNode.m_icon.m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("HeroBigIcon{0}.png", _heroData.skinId));
            }
        }
        /// <param name="monsterData">Monster data.</param>
        public void UpdateMonsterData(MonsterInstanceData monsterData = null) {
            _monsterData = monsterData;
            UI_UnitShowNode monsterNode = m_monsterNode as UI_UnitShowNode;
            if (_monsterData == null || _monsterData.monsterId == 0) {
                monsterNode.m_isAdd.selectedPage = "YES";
                monsterNode.m_icon.m_isAdd.selectedPage = "YES";

            } else {
                monsterNode.m_isAdd.selectedPage = "NO";
                monsterNode.m_icon.m_isAdd.selectedPage = "NO";

                GradeNode monsterGradeNode = monsterNode.m_gradeNode as GradeNode;
                monsterGradeNode.Count = _monsterData.grade;

                string levelFormat = Common.LocalizedStringForKey("Lv.{0}");
                monsterNode.m_levelLabel.text = string.Format(levelFormat, ObjectConvert.toString(_monsterData.level));

                // The skin id is read from the nested monster config, not from the instance
                // itself.
                monsterNode.m_icon.m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("MonsterBigIcon{0}.png", _monsterData.monsterData.skinId));

            }
        }
        /// <summary>
        /// 根据hero monster数据 更新属性视图
        /// </summary>
        public void UpdateStatus()
        {
            // Totals start at zero on each call. For example, hero fuel 10 and attack 5 plus
            // monster addFuel 3 and addAttack 2 give 13 and 7.
            float fuel = 0;
            float attack = 0;
            if (_heroData != null) {
                fuel += _heroData.fuel;
                attack += _heroData.attack;
            }else
            {
                // With no hero, the slot is redrawn in its empty state.
                UpdateHeroData();
            }
            if (_monsterData != null && _monsterData.monsterId != 0) {
                fuel += _monsterData.addFuel;
                attack += _monsterData.addAttack;
            }else
            {
                UpdateMonsterData();
            }
            // Fuel goes through Common.FuelTOIntValue before display, while attack is printed as
            // the raw float.
            m_attributeNode.m_valueLabel.text = string.Format("{0}", Common.FuelTOIntValue(fuel));
            m_attributeNode2.m_valueLabel.text = string.Format("{0}", attack);
        }

        #region Events
        /// <summary>
        /// An opponent's empty hero side ignores taps. For the player's own team, this opens
        /// selection for team 1 with true, meaning the hero side.
        /// </summary>
        void HeroTouchEvent(){

            if (IsOpponent)
            {
                if (_heroData == null){
                    return;
                }
                InfoViewMainWindow window = new InfoViewMainWindow(_heroData, string.Empty);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);

            }
            else
            {
                HeroMonsterComponentWindow window = new HeroMonsterComponentWindow(modelType, 1, true);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
            }
        }

        void MonsterTouchEvent(){
            if (IsOpponent){
                // Uses the same emptiness test as UpdateMonsterData, so a monster with id 0
                // ignores taps.
                if (_monsterData == null || _monsterData.monsterId == 0){
                    return;
                }
                InfoViewMainWindow window = new InfoViewMainWindow(_monsterData, string.Empty);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);

            }else
            {
                HeroMonsterComponentWindow window = new HeroMonsterComponentWindow(modelType, 1, false);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
            }
        }

        #endregion
    }
}
