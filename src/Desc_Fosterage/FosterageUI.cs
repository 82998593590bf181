/*
 * Builds cells for a fosterage feature. BattleTeamInfoNode fills three team slots with hero and
 * monster data taken by index from a battle-team dictionary. FosterOverCellNode shows a finished
 * fosterage: the monster's icon, grade, level, exp and the total exp gained. FosterageCellNode
 * shows a live slot; its Status page decides whether Reload draws a fostered monster or an unlock
 * offer. For a monster, a one-second FairyGUI timer keeps the simulated level, exp and remaining
 * time current until the cell is reloaded or disposed.
 */
namespace Desc_Fosterage
{
	using FairyGUI;
	using FairyGUI.Utils;

	using QuavoLin.NotificationCenter;

	public class BattleTeamInfoNode : UI_BattleTeamInfoNode{

		private System.Collections.Generic.Dictionary<string, object> _data;

		public BattleTeamInfoNode(){
		}

		public System.Collections.Generic.Dictionary<string, object> Data{
			get{ return _data;}
			set{
				_data = value;
				Reload();
			}
		}

		public override void ConstructFromResource ()
		{
			base.ConstructFromResource ();
		}
		
		private void Reload(){
			// Slots 0, 1 and 2 read entries 0, 1 and 2 of the "heros" and "monsters" lists. A
			// missing entry clears just that half of the slot.
			ReloadTeam(m_team1 as TeamNode, _data, 0);
			ReloadTeam(m_team2 as TeamNode, _data, 1);
			ReloadTeam(m_team3 as TeamNode, _data, 2);
		}

		private void ReloadTeam(TeamNode team, System.Collections.Generic.Dictionary<string, object> battleTeam, int teamIndex){
			if(battleTeam == null){
				team.HeroData = null;
				team.MonsterData = null;
			}else{
				System.Collections.Generic.Dictionary<string, object> hero = ListConvert.dictionaryValue(DictionaryConvert.listValue(battleTeam, "heros"), teamIndex);
				System.Collections.Generic.Dictionary<string, object> monster = ListConvert.dictionaryValue(DictionaryConvert.listValue(battleTeam, "monsters"), teamIndex);
				if(hero == null){
					team.HeroData = null;
				}else{
					EduHeroData heroData = DataHandler<HeroDataHandler, System.Collections.Generic.Dictionary<string, object>>.Instance.GetHeroData(DictionaryConvert.intValue(hero, "heroId"));
					if(heroData == null){
						team.HeroData = null;
					}else{
						// The shared hero data is copied before grade and level are overridden, so
						// the handler's own hero record is left unchanged.
						EduHeroData data = heroData.copy() as EduHeroData;
						data.grade = DictionaryConvert.intValue(hero, "grade");
						data.level = DictionaryConvert.intValue(hero, "level");
						team.HeroData = data;
					}
				}
				if(monster == null){
					team.MonsterData = null;
				}else{
					MonsterInstanceData instanceData = new MonsterInstanceData();
					instanceData.ReloadData(monster);
					team.MonsterData = instanceData;
				}
			}
		}
	}

	public class FosterOverCellNode : UI_FosterOverCellNode{
		
		private FosterageData _data;
		
		public FosterOverCellNode(){
		}
		
		public FosterageData Data{
			get{ return _data;}
			set{
				_data = value;
				Reload();
			}
		}
		
		public override void Dispose ()
		{
			base.Dispose ();
		}
		
		public override void ConstructFromResource ()
		{
			base.ConstructFromResource ();
		}
		
		
		private void Reload(){
			MonsterInstanceData instanceData = new MonsterInstanceData();
			instanceData.ReloadData(_data.Data);
			m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("MonsterBigIcon{0}.png",instanceData.monsterData.skinId));
			// The handler's current instance with the same instanceId is preferred for grade,
			// level and exp. The snapshot in the fosterage data is used only when the handler has
			// no such instance.
			MonsterInstanceData baseInstanceData = DataHandler<MonsterDataHandler, System.Collections.Generic.Dictionary<string, object>>.Instance.GetMonsterInstanceData(instanceData.instanceId);
			if(baseInstanceData == null){
				baseInstanceData = instanceData;
			}
			Desc_Icon.GradeNode grade = m_gradeNode as Desc_Icon.GradeNode;
			grade.Count = baseInstanceData.grade;
			m_levelLabel.text = string.Format(Common.LocalizedStringForKey("Lv.{0}"),baseInstanceData.level);
			Desc_Common.UI_ExpProgressBar bar = m_expBar as Desc_Common.UI_ExpProgressBar;
			bar.titleType = ProgressTitleType.Value;
			m_expBar.max = baseInstanceData.maxExp;
			m_expBar.value = baseInstanceData.exp;
			// The label shows all exp gained up to the settle time, for example "EXP+350".
			int totalExp = _data.GetTotalAddExp(_data.SettleTime);
			m_expLabel.text = string.Format(Common.LocalizedStringForKey("EXP+{0}"),totalExp);
		}
	}

	public class FosterageCellNode : UI_FosterageCellNode{
		
		private MonsterInstanceData _instanceData;
		private int _userId;
		private string _status;
		private int _slot;
		private FosterageData _data;
		
		
		public FosterageCellNode(){
		}
		
		public int UserId{
			get{ return _userId;}
			set{ _userId = value;}
		}
		
		/// <summary>
		/// Status must be set before Data, because Reload branches on _status. Valid pages for
		/// Reload are "normal", "recall" and "locked".
		/// </summary>
		public string Status{
			get{ return _status;}
			set{ 
				_status = value;
				m_status.selectedPage = _status;
			}
		}
		public bool TouchEnabled{
			set{ 
				touchable = value;
				m_recallButton.touchable = value;
				m_unlockButton.touchable = value;
			}
		}
		/// <summary>
		/// UserId and Slot identify the fosterage slot for the recall request, so both must be set
		/// before the recall button is used.
		/// </summary>
		public int Slot{
			get{ return _slot;}
			set{ _slot = value;}
		}
		
		public FosterageData Data{
			get{ return _data;}
			set{
				_data = value;
				Reload();
			}
		}
		
		public override void Dispose ()
		{
			NotificationCenter.Default.RemoveRegister (this);
			FairyGUI.Timers.inst.Remove(OnUpdating);
			base.Dispose ();
		}
		
		public override void ConstructFromResource ()
		{
			base.ConstructFromResource ();
			m_recallButton.onClick.Add (RecallBtnEvent);
			m_unlockButton.onClick.Add (UnlockBtnEvent);
			NotificationCenter.Default.Register("ExpandSlotResult", this, delegate(NotificationMessage msg){
				m_unlockButton.touchable = true;
			});
		}
		
		private void Reload(){
			// Any previous timer is removed first, so assigning Data repeatedly never stacks
			// several one-second updaters.
			FairyGUI.Timers.inst.Remove(OnUpdating);
			if(_status.Equals("normal") || _status.Equals("recall")){
				Desc_Base.AvatarNode avatar = m_avatarNode as Desc_Base.AvatarNode;
				bool withVIP = _data.HadVIP;
				avatar.Reload(_data.FriendId,ObjectConvert.toString(_data.FriendAvatar),withVIP);
				m_nameLabel.text = _data.FriendName;
				_instanceData = new MonsterInstanceData();
				_instanceData.ReloadData(_data.Data);
				m_icon.url = SingletonData<FileUtils>.Instance.GetFullPath(string.Format("MonsterBigIcon{0}.png",_instanceData.monsterData.skinId));
				Desc_Icon.GradeNode grade = m_gradeNode as Desc_Icon.GradeNode;
				grade.Count = _instanceData.grade;
				Desc_Common.UI_ExpProgressBar bar = m_expBar as Desc_Common.UI_ExpProgressBar;
				bar.titleType = ProgressTitleType.Value;
				_data.GetAddExp(NTPManger.Instance.time);
				// The timer repeats every second with no repeat limit. The immediate call fills in
				// the labels without waiting for the first tick.
				FairyGUI.Timers.inst.Add(1f,0,OnUpdating);
				OnUpdating();
			}else if(_status.Equals("locked")){
				System.Collections.Generic.Dictionary<string, object> costGem = DataHandler<FosterageDataHandler, System.Collections.Generic.Dictionary<string, object>>.Instance.CostGem;
				string objectId = DictionaryConvert.stringValue(costGem,"key");
				System.Collections.Generic.Dictionary<string, object> config = DataHandler<ObjectDataHandler, System.Collections.Generic.Dictionary<string, object>>.Instance.GetObjectUIConfig(objectId);
				m_unlockButton.icon = DictionaryConvert.stringValue(config,"url");
				// The locked page shows the unlock price: the cost item's icon and its count as
				// text.
				m_unlockButton.text = ObjectConvert.toString(DictionaryConvert.intValue(costGem,"count"));
			}
		}

		private void OnUpdating(object param = null){
			int addExp = _data.GetSimulateAddExp(NTPManger.Instance.time);
			// The simulated exp is added to the starting instance to get the current level, exp
			// and exp cap. The bar can therefore roll over to a new level between ticks.
			System.Collections.Generic.Dictionary<string, object> instanceStatus = _instanceData.DataBaseAddExpStatus(addExp);
			int level = DictionaryConvert.intValue(instanceStatus, "level");
			int exp = DictionaryConvert.intValue(instanceStatus, "exp");
			int maxExp = DictionaryConvert.intValue(instanceStatus, "maxExp");
			
			m_levelLabel.text = string.Format(Common.LocalizedStringForKey("Lv.{0}"),level);
			m_expBar.max = maxExp;
			m_expBar.value = exp;
			// Remaining time is LimitTime plus the start time minus now. For example, LimitTime
			// 100, Time 50 and now 120 give 30. After expiry the value goes negative and is
			// clamped to 0.
			int leftTime = DataHandler<FosterageDataHandler, System.Collections.Generic.Dictionary<string, object>>.Instance.LimitTime+_data.Time - NTPManger.Instance.time;
			m_timeLabel.text = Common.RemainingTimeHMS(UnityEngine.Mathf.Max(0,leftTime),3);
		}

		private void UnlockBtnEvent(){
			// The button stays disabled until an "ExpandSlotResult" notification re-enables it,
			// which blocks repeat purchase requests.
			m_unlockButton.touchable = false;
			DataHandler<FosterageDataHandler, System.Collections.Generic.Dictionary<string, object>>.Instance.WebExpandSlot(2);
		}

		private void RecallBtnEvent(){
			// The recall button is not re-enabled here; it becomes touchable again through
			// TouchEnabled.
			m_recallButton.touchable = false;
			DataHandler<FosterageDataHandler, System.Collections.Generic.Dictionary<string, object>>.Instance.WebRemoveMonster(_userId,_slot);
		}
	}
}
