/*
 * Shows team slot 2 or 3: hero and monster icon buttons, summed fuel and attack, and a banned
 * state for slots the mode does not allow. The owning view sets index, modelType, teamCount and
 * Ban. It then calls UpdateHeroData and UpdateMonsterData, and then UpdateStatus, which recomputes
 * the totals and calls UpdateDataView to choose pages and visibility. Taps do nothing while
 * canTouch is false.
 */
using UnityEngine;
using FairyGUI;
using System.Collections.Generic;
using Desc_Icon;
using Desc_Common;

namespace Desc_BattlePrepare
{
    public class SmallTeamNode : UI_SmallTeamNode
    {
        EduHeroData _heroData;
        MonsterInstanceData _monsterData;
        /// <summary>
        /// The team position, which picks the team icon and is passed to the selection window.
        /// </summary>
        int _index;
        public Dictionary<string, object> userData;
        public string modelType;
        public int teamCount;
        /// <summary>
        /// Read by UpdateDataView, so it must be set before UpdateStatus runs.
        /// </summary>
        public bool Ban;
        /// <summary>
        /// Totals cached by UpdateStatus; UpdateDataView uses them to show or hide the attribute
        /// panels.
        /// </summary>
        float _fuel;
        float _attack;
        //用于阻止点击事件
        public bool canTouch = true;

        public bool IsOpponent;

        /// <summary>
        /// Typed copies of the two buttons, stored in ConstructFromResource. Every update method
        /// dereferences them, so construction must come first.
        /// </summary>
        UI_TeamUnitIconButton _mMonsterNode;
        UI_TeamUnitIconButton _mHeroNode;

        public int index{
            get{
                return _index;
            }
            set{
                _index = value;
                string url = string.Format("ui://Resource_Base/TeamIcon{0}", _index);
                m_teamIcon.url = UIPackage.NormalizeURL(url);
            }
        }

        public SmallTeamNode ()
        {
        }

        public EduHeroData GetHeroData() {
            return _heroData;
        }
        /// <returns>The monster data.</returns>
        public MonsterInstanceData GetMonsterData() {
            return _monsterData;
        }

        public void UpdateHeroData(EduHeroData heroData = null) {
            _heroData = heroData;
            // Clearing the monster before setting the hero leaves this shared component holding
            // only one unit.
            UnitIconComponent hNode = _mHeroNode.m_unitNode as UnitIconComponent;
			hNode.MonsterData = null;
            hNode.HeroData = heroData;

        }
        public void UpdateMonsterData(MonsterInstanceData monsterData = null) {
            _monsterData = monsterData;
            UnitIconComponent mNode = _mMonsterNode.m_unitNode as UnitIconComponent;
			mNode.HeroData = null;
            mNode.MonsterData = monsterData;
        }
        /// <summary>
        /// 更新状态
        /// </summary>
        void UpdateDataView() {
            // The title states the mode's team limit; for example, teamCount 2 fills {0} with 2.
            m_titleLabel.text = string.Format(Common.LocalizedStringForKey("该模式只能携带{0}队"), teamCount);

            // A banned slot blocks taps, hides both attribute panels and shows "ban" on both
            // buttons.
            if (Ban) {
                m_teamStatus.selectedPage = "ban";
                m_heroNode.touchable = false;
                m_monsterNode.touchable = false;
                m_attributeNode.visible = false;
                m_attributeNode2.visible = false;
                _mHeroNode.m_status.selectedPage = "ban";
                _mMonsterNode.m_status.selectedPage = "ban";
            } else {
                m_teamStatus.selectedPage = "normal";
                // Each panel shows only when its total is positive, so an empty slot with 0 fuel
                // hides it.
                m_attributeNode.visible = (_fuel > 0) ? true : false;
                m_attributeNode2.visible = (_attack > 0) ? true : false;
                m_heroNode.touchable = true;
                m_monsterNode.touchable = true;
                // Each side starts on its empty page and moves to "normal" only when data is
                // present. The hero needs only to be non-null, while the monster also needs a
                // nonzero monsterId.
                _mHeroNode.m_status.selectedPage = "heroNull";
                if (_heroData != null) {
                    _mHeroNode.m_status.selectedPage = "normal";
                }
                _mMonsterNode.m_status.selectedPage = "monsterNull";
                if (_monsterData != null && _monsterData.monsterId != 0) {
                    _mMonsterNode.m_status.selectedPage = "normal";
                }
            }
        }
        /// <summary>
        /// 仅更新数值视图 
        /// </summary>
        public void UpdateStatus() {
            // Resetting the totals keeps repeated calls from adding up. Hero fuel 10 plus monster
            // addFuel 3 always gives 13.
            _fuel = 0;
            _attack = 0;
            if (_heroData != null) {
                _fuel += _heroData.fuel;
                _attack += _heroData.attack;
            }else
            {
                // An absent hero, or a monster with id 0, clears that side through the update
                // method with no argument.
                UpdateHeroData();
            }
            if (_monsterData != null && _monsterData.monsterId != 0) {
                _fuel += _monsterData.addFuel;
                _attack += _monsterData.addAttack;
            }else
            {
                UpdateMonsterData();
            }
            m_attributeNode.m_valueLabel.text = string.Format("{0}", Common.FuelTOIntValue( _fuel));
            m_attributeNode2.m_valueLabel.text = string.Format("{0}", _attack);
            // Runs last because page choice depends on the totals and data set above.
            UpdateDataView();
        }

        #region Events
        public override void ConstructFromResource ()
        {
            base.ConstructFromResource ();

            // The typed references are stored before the handlers are added, and the update
            // methods need them.
            _mMonsterNode = m_monsterNode as UI_TeamUnitIconButton;
            _mHeroNode = m_heroNode as UI_TeamUnitIconButton;

            m_heroNode.onClick.Add (HeroTouchEvent);
            m_monsterNode.onClick.Add (MonsterTouchEvent);
        }
        void HeroTouchEvent()
        {
            // The canTouch gate is checked before anything else, so it also blocks viewing an
            // opponent's units.
            if (!canTouch)
            {
                return;
            }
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
                // Passes this slot's position, with true for the hero side; the monster handler
                // passes false.
                HeroMonsterComponentWindow window = new HeroMonsterComponentWindow(modelType, index, true);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
            }
        }

        void MonsterTouchEvent(){
            if (!canTouch)
            {
                return;
            }
            if (IsOpponent){
                if (_monsterData == null || _monsterData.monsterId == 0){
                    return;
                }
                InfoViewMainWindow window = new InfoViewMainWindow(_monsterData, string.Empty);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);

            }else
            {
                HeroMonsterComponentWindow window = new HeroMonsterComponentWindow(modelType, index, false);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(window);
            }
        }

        #endregion
    }
}
