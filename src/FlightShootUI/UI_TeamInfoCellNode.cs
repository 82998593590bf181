/*
 * Shows one team slot: a hero button, a monster button, fuel and attack totals, and a tip giving
 * the mode's team limit. The parent sets ModelType and ModelTeamCount, calls the hero and monster
 * update methods, and then calls UpdateValueView, which adds up the values of the stored hero and
 * monster. A slot whose index is above ModelTeamCount shows the friend page, and its empty entries
 * are banned. Tapping either button opens a hero or monster picker window for this slot's mode and
 * index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace FlightShootUI
{
	public class UI_TeamInfoCellNode : GComponent
	{
		EduHeroData _heroData;
		MonsterInstanceData _monsterData;
		public string ModelType;

		/// <summary>
		/// A 1-based slot number that is reset by each update method and passed to the picker
		/// window.
		/// </summary>
		public int Index;
		public int ModelTeamCount;

		public Controller m_teamIndex;
		public Controller m_status;
		public GLoader m_teamNumIcon;
		public GButton m_heroInfoNode;
		public GButton m_monsterNodeInfo;
		public UI_TeamAttrNode m_fuelAttrNode;
		public UI_TeamAttrNode m_attackAttrNode;
		public GTextField m_tipsLabel;
		public const string URL = "ui://1qgszcx7ovq54";

		public UI_TeamInfoCellNode()
		{
		}

		public override void ConstructFromResource()
		{
            base.ConstructFromResource();
			Awake ();
		}

		void Awake(){
			m_heroInfoNode.onClick.Add (HeroBtnEvent);
			m_monsterNodeInfo.onClick.Add (MonsterBtnEvent);
		}

		public void UpdateTeamNodeViewWithHero(EduHeroData heroData, int index)
		{
			_heroData = heroData;
			Index = index;
			string teamPage = string.Format ("team{0}", index);
			m_teamIndex.selectedPage = teamPage;
			// For example, with ModelTeamCount 2, slot 3 shows the "friend" page, while slots 1
			// and 2 show "player".
			m_status.selectedPage = index > ModelTeamCount ? "friend" : "player";
			Desc_Common.UI_TeamUnitIconButton unitNode = m_heroInfoNode as Desc_Common.UI_TeamUnitIconButton;
			if (heroData == null || heroData.config == null) {
				// An empty slot above the team limit is marked banned; within the limit it shows
				// the empty-hero placeholder.
				if (index > ModelTeamCount) {
					unitNode.m_status.selectedPage = "ban";
				} else {
					unitNode.m_status.selectedPage = "heroNull";
				}
				
			} else {
				unitNode.m_status.selectedPage = "normal";
				Desc_Icon.UnitIconComponent icon = unitNode.m_unitNode as Desc_Icon.UnitIconComponent;
				// Clears the monster first so the shared icon shows only the hero.
				icon.MonsterData = null;
				icon.HeroData = heroData;
			}
		}

		public void UpdateTeamNodeViewWithMonster(MonsterInstanceData instanceData, int index)
		{
			_monsterData = instanceData;
			Index = index;
			Desc_Common.UI_TeamUnitIconButton unitNode = m_monsterNodeInfo as Desc_Common.UI_TeamUnitIconButton;
			// Set back to touchable on every update, because an earlier ban may have turned it
			// off.
			unitNode.touchable = true;
			if (instanceData == null || instanceData.monsterId == 0) {
				if (index > ModelTeamCount) {
					unitNode.m_status.selectedPage = "ban";
					// A banned empty monster slot cannot be tapped, so no picker opens for it.
					unitNode.touchable = false;
				} else {
					unitNode.m_status.selectedPage = "monsterNull";
				}
				
			} else {
				unitNode.m_status.selectedPage = "normal";
				Desc_Icon.UnitIconComponent icon = unitNode.m_unitNode as Desc_Icon.UnitIconComponent;
				icon.HeroData = null;
				icon.MonsterData = instanceData;
			}
		}

		public void UpdateValueView()
		{
			float fuelPercent = 0;
			float attckPercent = 0;
			if (_heroData != null) {
				fuelPercent += _heroData.fuel;
				attckPercent += _heroData.attack;
			}
			// The totals are the hero's base values plus the monster's bonuses; for example,
			// attack 10 with addAttack 5 shows 15.
			if (_monsterData != null && _monsterData.monsterId != 0) {
				fuelPercent += _monsterData.addFuel;
				attckPercent += _monsterData.addAttack;
			}

			// Fuel passes through Common.FuelTOIntValue before display, while attack is shown as
			// summed.
			m_fuelAttrNode.m_countLabel.text = string.Format ("{0}", Common.FuelTOIntValue(fuelPercent));
			m_attackAttrNode.m_countLabel.text = string.Format ("{0}", attckPercent);
			// Localized tip showing ModelTeamCount as the team limit.
			m_tipsLabel.text = string.Format (Common.LocalizedStringForKey("该模式只能携带{0}队", true),ModelTeamCount);
		}

		void HeroBtnEvent()
		{
			HeroMonsterComponentWindow window = new HeroMonsterComponentWindow (ModelType, Index, true);
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (window);
		}

		void MonsterBtnEvent()
		{
			HeroMonsterComponentWindow window = new HeroMonsterComponentWindow (ModelType, Index, false);
			DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow (window);
		}

		public override void Dispose ()
		{
            base.Dispose();
		}

		public static UI_TeamInfoCellNode CreateInstance()
		{
			return (UI_TeamInfoCellNode)UIPackage.CreateObject("FlightShootUI", "TeamInfoCellNode");
		}

		public override void ConstructFromXML(XML xml) 
		{
			base.ConstructFromXML(xml);

			// Indices follow the child and controller order of the package component, and each
			// cast depends on that order.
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
