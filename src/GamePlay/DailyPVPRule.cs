/*
 * Drives the daily PVP rank and timer display during a battle. Setting rank updates the rank node,
 * queues slide animations for players passed or overtaken, and then copies the current battle list
 * into the previous one. Setting time updates the timer text and shows a countdown image below 10.
 * Each update shows the player one place above, runs the queued slides one at a time, and forces
 * the game to stop once time is zero or less.
 */
using System;
using System.Collections.Generic;
using FairyGUI;

namespace GamePlay 
{
	public class DailyPVPRule : Rule
	{
		private AttackUI.UI_PVPRankNode _rankNode;
		private GImage _timeNode;
		private int _rank;
		private int _time;
		/// <summary>
		/// Makes the forced stop happen only once.
		/// </summary>
		private bool _postNotification;
		private ExtendList<DailyPVPBattleData> _prevBattleList;
		private ExtendList<DailyPVPBattleData> _currBattleList;
		private DailyPVPRuleShowObject _showObject;
		private ExtendList<DailyPVPRuleMoveObject> _moveObjects;
		private ExtendList<DailyPVPRulePrepareMoveObject> _prepareMoveObjects;

		public DailyPVPRule(Dictionary<string, object> parameters) : base(parameters)
		{
			return;
		}
		public int rank 
		{
			get 
			{
				int result;
				result = this._rank;
				return result;
			}
			// The first assignment from 0 queues no slides. Ranks up to 3 select the status and
			// icon by rank; higher ranks use status 0 and a formatted text such as rank 7 in the
			// localized "NO.{0}" pattern.
			set 
			{
				if (this._rank == value)
				{
					return;
				}
				int prevRank = 0;
				if (this._rank != 0)
				{
					prevRank = this._rank;
				}
				this._rank = value;
				if (this._rank <= 3)
				{
					this._rankNode.m_status.selectedIndex = this._rank;
					this._rankNode.m_icon.texture = UIPackage.GetItemAsset("Resource_Base", "MatchRankIcon" + this._rank) as NTexture;
				}
				else
				{
					this._rankNode.m_status.selectedIndex = 0;
					this._rankNode.m_rank.text = string.Format(Common.LocalizedStringForKey("NO.{0}", true), this._rank);
				}
				this.prepareMove(prevRank);
				this.updatePrepareRank();
			}
			
		}
		public int time 
		{
			get 
			{
				int result;
				result = this._time;
				return result;
			}
			// Images are chosen by the time value below 10 and are not hidden again here.
			set 
			{
				if (this._time == value)
				{
					return;
				}
				this._time = value;
				this._rankNode.m_time.text = this.timeFormatTimer(this._time);
				if (this._time < 10)
				{
					this._timeNode.visible = true;
					this._timeNode.texture = UIPackage.GetItemAsset("AttackUI", "PVPTime" + this._time) as NTexture;
				}
			}
			
		}
		public override void start()
		{
			base.start();
			BattleUI ui = (BattleUI)this.baseNode.baseUI;
			this._rankNode = ui.uiNode.m_pvpRankNode;
			this._rankNode.visible = true;
			this._timeNode = ui.uiNode.m_PVPTimeNode;
			this._currBattleList = new ExtendList<DailyPVPBattleData>();
			this._prevBattleList = new ExtendList<DailyPVPBattleData>();
			this._showObject = new DailyPVPRuleShowObject();
			this._showObject.baseNode = this.baseNode;
			this._showObject.start();
			this._moveObjects = new ExtendList<DailyPVPRuleMoveObject>();
			this._prepareMoveObjects = new ExtendList<DailyPVPRulePrepareMoveObject>();
			return;
		}
		public override void progressUpdate(float dt)
		{
			base.progressUpdate(dt);
			this.updateRank(dt);
			return;
		}
		public override void stop()
		{
			this._showObject.stop();
			this._showObject = null;
			this._rankNode = null;
			this._prevBattleList = null;
			this._currBattleList = null;
			base.stop();
			return;
		}
		/// <summary>
		/// time starts at 0, so it must be set above 0 before the first update, or the game is
		/// stopped at once.
		/// </summary>
		private void updateRank(float dt)
		{
			this.updateShow(dt);
			this.updateMove(dt);
			if (this.time <= 0 && this._postNotification == false)
			{
				BattleNode node = (BattleNode)this.baseNode;
				node.stopGameByForce(BattleStopCause.Default);
				this._postNotification = true;
			}
			return;
		}
		/// <summary>
		/// Looks for the entry one place above the player (rank 5 looks for Rank 4) and passes it,
		/// or null when there is none, to the show object.
		/// </summary>
		private void updateShow(float dt)
		{
			int targetRank = this.rank-1;
			DailyPVPBattleData target = null;
			foreach (DailyPVPBattleData data in this._currBattleList)
			{
				if (data.Rank == targetRank)
				{
					target = data;
					break;
				}
			}
			this._showObject.update(dt, target);
			return;
		}
		/// <summary>
		/// Advances the active slides, then stops and removes the finished ones. Only when none
		/// remain does it start the oldest queued move, so moves play one after another.
		/// </summary>
		private void updateMove(float dt)
		{
			if (this._moveObjects.Count > 0)
			{
				foreach (DailyPVPRuleMoveObject moveObject in this._moveObjects.ToArray)
				{
					moveObject.update(dt);
					if (moveObject.deleteLater)
					{
						moveObject.stop();
					}
				}
				this._moveObjects.RemoveAll(new Predicate<DailyPVPRuleMoveObject>(x => x.deleteLater));
			}
			if (this._moveObjects.Count == 0 && this._prepareMoveObjects.Count > 0)
			{
				DailyPVPRulePrepareMoveObject prepareObject = this._prepareMoveObjects[0];
				DailyPVPRuleMoveObject moveObject = new DailyPVPRuleMoveObject();
				moveObject.baseNode = this.baseNode;
				moveObject.direction = prepareObject.direction;
				moveObject.start(prepareObject.data);
				this._moveObjects.Add(moveObject);
				prepareObject.deleteLater = true;
				this._prepareMoveObjects.RemoveAll(new Predicate<DailyPVPRulePrepareMoveObject>(x => x.deleteLater));
			}
			return;
		}
		/// <summary>
		/// Copies fields by index, so _prevBattleList must hold at least as many entries as
		/// _currBattleList.
		/// </summary>
		private void updatePrepareRank()
		{
			for (int i = 0; i < this._currBattleList.Count; i++)
			{
				DailyPVPBattleData current = this._currBattleList[i];
				DailyPVPBattleData previous = this._prevBattleList[i];
				previous.Avatar = current.Avatar;
				previous.Name = current.Name;
				previous.Rank = current.Rank;
				previous.UserId = current.UserId;
				previous.HadVIP = current.HadVIP;
				previous.Score = current.Score;
			}
			return;
		}
		/// <summary>
		/// Replaces the queue with the players whose order changed against the player. Moving up
		/// (prevRank 5 to 3) finds players who were above rank 5 and are now below rank 3, and
		/// slides them Left. Moving down finds players who were below and are now above, and slides
		/// them Right. Matching is by UserId, and the previous entries are queued.
		/// </summary>
		private void prepareMove(int prevRank)
		{
			if (prevRank == 0)
			{
				return;
			}
			this._prepareMoveObjects.Clear();
			int currRank = this.rank;
			List<DailyPVPBattleData> currList;
			List<DailyPVPBattleData> prevList;
			DailyPVPRuleMoveObjectDirection direction;
			if (prevRank > currRank)
			{
				currList = this._currBattleList.FindAll(new Predicate<DailyPVPBattleData>(x => x.Rank > currRank && !(x.Score == IC.NotFound)));
				prevList = this._prevBattleList.FindAll(new Predicate<DailyPVPBattleData>(x => x.Rank < prevRank && !(x.Score == IC.NotFound)));
				direction = DailyPVPRuleMoveObjectDirection.Left;
			}
			else if (prevRank < currRank)
			{
				currList = this._currBattleList.FindAll(new Predicate<DailyPVPBattleData>(x => x.Rank < currRank && !(x.Score == IC.NotFound)));
				prevList = this._prevBattleList.FindAll(new Predicate<DailyPVPBattleData>(x => x.Rank > prevRank));
				direction = DailyPVPRuleMoveObjectDirection.Right;
			}
			else
			{
				return;
			}
			DailyPVPBattleData[] currArray = currList.ToArray();
			DailyPVPBattleData[] prevArray = prevList.ToArray();
			List<DailyPVPBattleData> moved = new List<DailyPVPBattleData>();
			foreach (DailyPVPBattleData current in currArray)
			{
				foreach (DailyPVPBattleData previous in prevArray)
				{
					if (current.UserId == previous.UserId)
					{
						moved.Add(previous);
					}
				}
			}
			// Sorted by previous rank, so the lowest rank number slides first.
			moved.Sort(new Comparison<DailyPVPBattleData>((x, y) => x.Rank.CompareTo(y.Rank)));
			foreach (DailyPVPBattleData data in moved)
			{
				this._prepareMoveObjects.Add(new DailyPVPRulePrepareMoveObject(direction, data));
			}
			return;
		}
		/// <summary>
		/// Splits the total into days, hours, minutes and seconds, but only minutes and seconds are
		/// shown, each followed by a localized unit string. For 3725 that gives 0 days, 1 hour, 2
		/// minutes and 5 seconds, and the text shows 2 and 5.
		/// </summary>
		private string timeFormatTimer(int time)
		{
			int totalSeconds = time;
			int days = totalSeconds/86400;
			int hours = (totalSeconds-days*86400)/3600;
			int minutes = (totalSeconds-days*86400-hours*3600)/60;
			int seconds = totalSeconds-days*86400-hours*3600-minutes*60;
			string result = string.Format("{0}{1}{2}{3}", new object[] {
				minutes,
				Common.LocalizedStringForKey("分", true),
				seconds,
				Common.LocalizedStringForKey("秒", true)
			});
			return result;
		}
	}
}
