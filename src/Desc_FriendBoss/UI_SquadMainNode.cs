// filename: UI_SquadMainNode.cs

using System;
using FairyGUI;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

namespace Desc_FriendBoss
{
	
		public class UI_SquadMainNode:GComponent
	{
		/// <summary>
		/// Stored by UploadData, so a ReloadTeamData triggered by notification fetches data for the
		/// same mode.
		/// </summary>
		private String _modelType;
		
		private bool _checkFriend;
		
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
		public const string URL = "ui://0qndkxbiaq8bh";
		
		private List<UI_TeamInfoCellNode> _teamNodeList =  new List<UI_TeamInfoCellNode>();

		public UI_SquadMainNode() : 
				base()
		{
		}
		
		public override void Dispose()
		{
			NotificationCenter.Default.RemoveRegister(this);
		
			base.Dispose();
		}
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			this.Awake();
		}
		
		private void Awake()
		{
			// Passing null makes ReloadTeamData fetch fresh data for the stored mode and flag,
			// which depends on UploadData having run first.
			NotificationCenter.Default.Register("ReloadTeamDataNotification", this, msg => {
			                
							this.ReloadTeamData(null);
                			});
		}
		
		public void UploadData(String modelType,bool checkFriend)
		{
			this._modelType = modelType;
			
			this._checkFriend =  checkFriend;
			
			int battleTeamCount = DataHandler<BattlePrepareDataHandler,Dictionary<string,object>>.Instance.GetBattleTeamCount(_modelType);
			
			// Cleared before the three nodes are added again, so calling UploadData more than once
			// still leaves exactly three entries.
			this._teamNodeList.Clear();
			
			this.m_team1Node.ModelType = this._modelType;
			this.m_team1Node.ModelTeamCount = battleTeamCount;
			// Each node gets its 1-based slot number along with the mode's team count.
			this.m_team1Node.Index = 1;
			
			this.m_team2Node.ModelType = this._modelType;
			this.m_team2Node.ModelTeamCount = battleTeamCount;
			this.m_team2Node.Index = 2;
			
			this.m_team3Node.ModelType = this._modelType;
			this.m_team3Node.ModelTeamCount = battleTeamCount;
			this.m_team3Node.Index = 3;
			
			this._teamNodeList.Add(this.m_team1Node);
			this._teamNodeList.Add(this.m_team2Node);
			this._teamNodeList.Add(this.m_team3Node);
			
			this.ReloadTeamData();
		}
		
		public void ReloadTeamData(Dictionary<string,object> teamData=null)
		{
			// When no data is passed, the team is fetched for the stored mode and friend-check
			// flag.
			if(teamData == null)
			{
				teamData = DataHandler<BattlePrepareDataHandler,Dictionary<string,object>>.Instance.GetBattleInstanceData(this._modelType,this._checkFriend);
			}
			
			// Entries in the heros and monsters lists are paired with slots by index.
			List<EduHeroData> teamHeroData = DictionaryConvert.listValue<string, object ,EduHeroData >(teamData,"heros", null);
			List<MonsterInstanceData> teamMonsterData = DictionaryConvert.listValue<string, object ,MonsterInstanceData >(teamData,"monsters", null);
			
			for(int i = 0 ; i < _teamNodeList.Count; i ++)
			{
				
				EduHeroData  eduHeroData = null;
				
				MonsterInstanceData  monsterInstanceData = null;
				
				// Lists shorter than three leave the later slots empty. For example, with 2 heroes
				// and 3 monsters, slot 3 gets no hero but still gets its monster.
				if(i < teamHeroData.Count)
				{
					eduHeroData = teamHeroData[i];	
				}
				
				if(i < teamMonsterData.Count)
				{
					monsterInstanceData = teamMonsterData[i];	
				}
				

				
				UI_TeamInfoCellNode teamNode = _teamNodeList[i];
				
				// A locked hero is shown as an empty slot, the same as a missing one.
				if(eduHeroData != null && eduHeroData.isUnlock)
				{
					teamNode.UpdateTeamNodeViewWithHero(eduHeroData,i+1);
				}else
				{
					teamNode.UpdateTeamNodeViewWithHero(null,i + 1);	
				}
				
				// An instance id or monster id of 0 counts as no monster, and null is passed to
				// clear the slot.
				if(monsterInstanceData != null && monsterInstanceData.instanceId !=0 && monsterInstanceData.monsterId != 0)
				{
					teamNode.UpdateTeamNodeViewWithMonster(monsterInstanceData,i+1);
				}else
				{
					teamNode.UpdateTeamNodeViewWithMonster(null,i + 1);	
				}
				
				// Runs after both hero and monster are set, so the values shown reflect the whole
				// slot.
				teamNode.UpdateValueView();
			
			}
			
		}
		
		public static new UI_SquadMainNode CreateInstance()
		{
			return (UI_SquadMainNode)UIPackage.CreateObject("Desc_FriendBoss", "SquadMainNode");
		}
		
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// Child indices follow the resource's child order, and the casts throw if that order
			// changes.
			this.m_background = (GImage)this.GetChildAt(0);
			this.m_titleBg = (GComponent)this.GetChildAt(1);
			this.m_titleLabel = (GTextField)this.GetChildAt(2);
			this.m_team1Node = (UI_TeamInfoCellNode)this.GetChildAt(3);
			this.m_team2Node = (UI_TeamInfoCellNode)this.GetChildAt(4);
			this.m_team3Node = (UI_TeamInfoCellNode)this.GetChildAt(5);
			this.m_line1 = (GImage)this.GetChildAt(6);
			this.m_line2 = (GImage)this.GetChildAt(7);
			this.m_line3 = (GImage)this.GetChildAt(8);
			this.m_goBtn = (UI_MultifunctionBigButton)this.GetChildAt(9);
		}
	}
	
}
