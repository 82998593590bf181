/*
 * Shows up to three team slots for one battle mode, each pairing a hero with a monster. UploadData
 * stores the mode and friend flag, passes the mode's allowed team count and a 1-based index to
 * each slot, and then loads the data. ReloadTeamData can run again later, either with supplied
 * data or when ReloadTeamDataNotification fires. That listener is registered at construction and
 * removed in Dispose. UploadData must run first, because it fills the slot list and sets the mode
 * that the reloads depend on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace FlightShootUI
{
	public class UI_SquadMainNode : GComponent
	{
		/// <summary>
		/// Holds the slots in display order, so entry i is team i + 1.
		/// </summary>
		List<UI_TeamInfoCellNode> _teamNodeList = new List<UI_TeamInfoCellNode>();

		string _modelType;
		bool _checkFriend;

		public GImage m_background;
		public GComponent m_titleBg;
		public GTextField m_titleLabel;
		public UI_TeamInfoCellNode m_team1Node;
		public UI_TeamInfoCellNode m_team2Node;
		public UI_TeamInfoCellNode m_team3Node;
		public GImage m_line1;
		public GImage m_line2;
		public GImage m_line3;
		public UI_MultifunctionBigButton m_goBtn;
		public const string URL = "ui://1qgszcx7ovq53";

		public UI_SquadMainNode()
		{
		}

		public override void Dispose ()
		{
			QuavoLin.NotificationCenter.NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
		}

		public override void ConstructFromResource()
		{
            base.ConstructFromResource();
			Awake ();
		}

		void Awake ()
		{
			// On each notification, refetches the data using the last stored mode and friend flag.
			QuavoLin.NotificationCenter.NotificationCenter.Default.Register("ReloadTeamDataNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg) => {
				ReloadTeamData();
			});
		}

		public void UploadData(string modelType, bool checkFriend)
		{
			_modelType = modelType;
			_checkFriend = checkFriend;
			int teamCount = DataHandler<BattlePrepareDataHandler, Dictionary<string, object>>.Instance.GetBattleTeamCount (_modelType);
			// Clearing first stops repeated UploadData calls from adding the same three slots
			// again.
			_teamNodeList.Clear ();

			m_team1Node.ModelType = _modelType;
			m_team1Node.ModelTeamCount = teamCount;
			m_team1Node.Index = 1;

			m_team2Node.ModelType = _modelType;
			m_team2Node.ModelTeamCount = teamCount;
			m_team2Node.Index = 2;

			m_team3Node.ModelType = _modelType;
			m_team3Node.ModelTeamCount = teamCount;
			m_team3Node.Index = 3;

			_teamNodeList.Add(m_team1Node);
			_teamNodeList.Add(m_team2Node);
			_teamNodeList.Add(m_team3Node);

			ReloadTeamData();
		}

		public void ReloadTeamData(Dictionary<string, object> teamData = null)
		{
			// Without supplied data, fetches the current team data for the stored mode and friend
			// flag.
			if (teamData == null) {
				teamData = DataHandler<BattlePrepareDataHandler, Dictionary<string, object>>.Instance.GetBattleInstanceData (_modelType, _checkFriend);
			}

			List<EduHeroData> heroDataList = DictionaryConvert.listValue<string, object, EduHeroData>(teamData, "heros");
			List<MonsterInstanceData> monsterDataList = DictionaryConvert.listValue<string, object, MonsterInstanceData>(teamData, "monsters");

			// Shorter lists leave the remaining slots empty; for example, two heroes fill slots 1
			// and 2, and slot 3 gets null.
			for (int i = 0; i < _teamNodeList.Count; i++) {
				
				EduHeroData heroData = null;
				MonsterInstanceData monsterData = null;
				if (i < heroDataList.Count) {
					 heroData = heroDataList [i];
				}

				if (i < monsterDataList.Count) {
					 monsterData = monsterDataList [i];
				}
				UI_TeamInfoCellNode teamNode = _teamNodeList [i];

				// A locked hero is shown the same way as an empty slot.
				if (heroData != null && heroData.isUnlock) {
					teamNode.UpdateTeamNodeViewWithHero (heroData, i + 1);
				} else {
					teamNode.UpdateTeamNodeViewWithHero (null, i + 1);
				}

				// A monster whose instance id or monster id is zero counts as no monster.
				if (monsterData != null && monsterData.instanceId != 0 && monsterData.monsterId != 0) {
					teamNode.UpdateTeamNodeViewWithMonster (monsterData, i + 1);
				} else {
					teamNode.UpdateTeamNodeViewWithMonster(null, i + 1);
				}
					
				// Runs after both updates because the totals read the hero and monster that were
				// just stored.
				teamNode.UpdateValueView ();
			}
		}

		public static UI_SquadMainNode CreateInstance()
		{
			return (UI_SquadMainNode)UIPackage.CreateObject("FlightShootUI", "SquadMainNode");
		}

		public override void ConstructFromXML(XML xml) 
		{
			base.ConstructFromXML(xml);

			m_background = (GImage)GetChildAt(0);
			m_titleBg = (GComponent)GetChildAt(1);
			m_titleLabel = (GTextField)GetChildAt(2);
			m_team1Node = (UI_TeamInfoCellNode)GetChildAt(3);
			m_team2Node = (UI_TeamInfoCellNode)GetChildAt(4);
			m_team3Node = (UI_TeamInfoCellNode)GetChildAt(5);
			m_line1 = (GImage)GetChildAt(6);
			m_line2 = (GImage)GetChildAt(7);
			m_line3 = (GImage)GetChildAt(8);
			m_goBtn = (UI_MultifunctionBigButton)GetChildAt(9);
		}
	}
}
