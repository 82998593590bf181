// filename: UI_FriendBossCurrentChallenge.cs

using FairyGUI;
using Desc_Base;
using System.Collections.Generic;

namespace Desc_FriendBoss
{
	/// <summary>
	/// Shows the player's own raid team: leader, crew slots and the combined team score.
	/// </summary>
	public class UI_FriendBossCurrentChallenge:GComponent
	{
		/// <summary>
		/// Set once in Awake and then read by TeamAllScore, UpdateLeaderView and RenderListItem, so
		/// all three show the same snapshot of the raid.
		/// </summary>
		private FriendBossData _friendBossData;
		
		public GImage m_recordBg;
		public GTextField m_challengeLabel;
		public GTextField m_teamScoreLabel;
		public GComponent m_teamScore;
		public GGroup m_scoreGroup;
		public GTextField m_teamLeaderLabel;
		public GTextField m_teamNameLaber;
		public GComponent m_leaderScore;
		public GButton m_leaderAvatar;
		public GList m_crewList;
		public const string URL = "ui://0qndkxbi11td41z";

		public UI_FriendBossCurrentChallenge() : 
				base()
		{
		}
		
		/// <summary>
		/// The base call builds the children and binds the m_ fields; Awake needs them, so it must
		/// run after it.
		/// </summary>
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			this.Awake();
		}
		
		private void Awake()
		{
			
			// Reads the raid data once at construction; this view does not refresh later.
			_friendBossData = DataHandler<FriendDataHandler,Dictionary<string,object>>.Instance.FriendBossOfMine;
	
			// Child 3 has to be a UI_RankScoreNode for its m_title to be reached here.
			UI_RankScoreNode teamScoreNode = this.m_teamScore as UI_RankScoreNode;
			
			teamScoreNode.m_title.text = this.TeamAllScore().toString();
			
			// The leader view mixes two sources: profile details from the user data and the score
			// from the raid data.
			UpdateLeaderView();
			
			// The renderer is set before numItems, since changing numItems draws each slot through
			// it.
			this.m_crewList.itemRenderer = this.RenderListItem;	
			
			// Always four crew slots; slots with no team entry show the "null" page.
			this.m_crewList.numItems = 4;
		}
		
		private void UpdateLeaderView()
		{
			// Name, VIP flag, avatar and id describe the current player, not anything stored in
			// the raid data.
			this.m_teamNameLaber.text = DataHandler<UserDataHandler,Dictionary<string,object>>.Instance.GetUserName();
			
			AvatarNode commomNode = this.m_leaderAvatar as AvatarNode;
			
			bool hadVIP = DataHandler<UserDataHandler,Dictionary<string,object>>.Instance.GetVIP();
			
			string avatar = DataHandler<UserDataHandler,Dictionary<string,object>>.Instance.GetAvatar();
			
			int userId = DataHandler<UserDataHandler,Dictionary<string,object>>.Instance.GetUserId();
			
			commomNode.Reload(userId,avatar,hadVIP,true);
			
			UI_RankScoreNode scoreNode = this.m_leaderScore as UI_RankScoreNode;
			// This is the same raid score that TeamAllScore starts from, so the team total always
			// includes it.
			scoreNode.m_title.text = this._friendBossData.Score.toString();
		}
		
		/// <summary>
		/// Team total is the leader's score plus every crew member's score, e.g. 100 plus crew 30
		/// and 20 gives 150.
		/// </summary>
		private int TeamAllScore(){
			
			int score = this._friendBossData.Score;
			
			foreach(object element in this._friendBossData.TeamList)
			{
				// Each team entry is turned into a dictionary and only its "score" key is read
				// here.
				Dictionary<string,object> crewData = element.toDictionary();
				
				score += DictionaryConvert.intValue(crewData,"score");
			}
			
			return score;
			
		}
		
		/// <summary>
		/// Awake adds no timers or notifications, so there is nothing to remove before the base
		/// dispose.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
		}
		
		
		private void RenderListItem(int index, GObject obj)
		{
			UI_FriendBossCrewCellNode cellNode = obj as UI_FriendBossCrewCellNode;
		
			// The slot index picks the crew status page, so slot order matches controller page
			// order.
			cellNode.m_crewStatus.selectedIndex = index;
			
			// Slot order follows TeamList order, so slot 0 shows the first crew member.
			Dictionary<string,object> crewData = this._friendBossData.TeamList.dictionaryValue(index);
			
			// When no dictionary comes back for this slot, the cell shows its empty page and keeps
			// no crew fields.
			if(crewData == null){
				cellNode.m_status.selectedPage = "null";
			}else{
				
				cellNode.m_status.selectedPage = "haveCrew";
				
				AvatarNode commomNode = cellNode.m_crewAvatar as AvatarNode;
			
				// Crew details come from the team entry itself, with a null name or avatar if the
				// key is absent.
				string name = DictionaryConvert.stringValue(crewData, "userName", null);
				
				bool hadVIP =DictionaryConvert.boolValue(crewData, "hadVIP");
				
				string avatar = DictionaryConvert.stringValue(crewData, "avatar", null);
				
				int userId = DictionaryConvert.intValue(crewData, "userId");
				
				int score =DictionaryConvert.intValue(crewData, "score");
				
				// The last argument is passed as true, the same as for the leader avatar.
				commomNode.Reload(userId,avatar,hadVIP,true);
				
				cellNode.m_userNameLabel.text = name;
				
				UI_RankScoreNode scoreNode = cellNode.m_scoreNode as UI_RankScoreNode;
				
				scoreNode.m_title.text = score.toString();
			
			}
		}


		public static new UI_FriendBossCurrentChallenge CreateInstance()
		{
			return (UI_FriendBossCurrentChallenge)UIPackage.CreateObject("Desc_FriendBoss", "FriendBossCurrentChallenge");
		}
		
		/// <summary>
		/// Child indexes follow the order in the UI package, so a change to that layout breaks
		/// these casts.
		/// </summary>
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			this.m_recordBg = (GImage)this.GetChildAt(0);
			this.m_challengeLabel = (GTextField)this.GetChildAt(1);
			this.m_teamScoreLabel = (GTextField)this.GetChildAt(2);
			this.m_teamScore = (GComponent)this.GetChildAt(3);
			this.m_scoreGroup = (GGroup)this.GetChildAt(4);
			this.m_teamLeaderLabel = (GTextField)this.GetChildAt(5);
			this.m_teamNameLaber = (GTextField)this.GetChildAt(6);
			this.m_leaderScore = (GComponent)this.GetChildAt(7);
			this.m_leaderAvatar = (GButton)this.GetChildAt(8);
			this.m_crewList = (GList)this.GetChildAt(9);
		}
	}
}
