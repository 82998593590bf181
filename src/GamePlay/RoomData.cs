/*
 * Tracks wave progress per room. A RoomInfo holds a room's current level and batch, the level and
 * batch that follow, and the enemy config of the wave being loaded. RoomData keeps one RoomInfo
 * per room number, creating it and filling its config from BossTeamData the first time that room
 * becomes current. initialize must run before getCurrentInfo, updateRoomInfo or needStopBattle,
 * since those index the dictionary by the current room. Each updateRoomInfo call moves the "next"
 * wave into "current" and loads the config for the one after it.
 */
using System;
using System.Collections.Generic;

namespace GamePlay
{
	public class RoomInfo : NSObject
	{
		public int currLevel = 0;
		/// <summary>
		/// Starts at -1 so the first updateRoomInfo call, which sees nextBatch 0, raises it to 0.
		/// </summary>
		public int actualLevel = -1;
		public int currBatch = 0;
		public int currMaxBatch = 0;

		public int nextLevel = 0;
		public int nextBatch = 0;

		public int room = 0;
		public bool loopLastLevel = false;

		public float stayTime = 0.0f;
		public List<Dictionary<string,object>> enemys;
		public string waveId;

		/// <summary>
		/// Missing keys give a null enemy list, a stayTime of 0 and a null waveId.
		/// </summary>
		public void updateEnemyConfig(Dictionary<string,object> ec)
		{
			this.enemys = DictionaryConvert.listValue(ec , "enemy" , (List<Dictionary<string,object>>)null);
			this.stayTime = DictionaryConvert.floatValue(ec , "stayTime" , 0);
			this.waveId = DictionaryConvert.stringValue(ec , "waveId" , null);
		}


		/// <summary>
		/// The enemy list goes through ListConvert.copy, while every other field is assigned
		/// directly.
		/// </summary>
		public override System.Object copy()
		{
			var info = base.copy() as RoomInfo;

			info.currBatch = currBatch;
			info.currLevel = currLevel;
			info.currMaxBatch = currMaxBatch;

			info.nextBatch = nextBatch;
			info.nextLevel = nextLevel;

			info.actualLevel = actualLevel;

			info.room = room;
			info.loopLastLevel = loopLastLevel;

			info.stayTime = stayTime;
			info.enemys = ListConvert.copy(enemys);
			info.waveId = waveId;

			return info;
		}
	}
	
	public class RoomData
	{
		Dictionary<Int32 , RoomInfo> _infos;
		BaseData baseData;
		int _currentRoom;

		public RoomData()
		{
			_infos = new Dictionary<int, RoomInfo>();
		}

		public RoomData(BaseData baseData , EnemySceneType type) : this()
		{
			this.baseData = baseData;
			this.type = type;
		}


		int currentRoom
		{
			get{
				return _currentRoom;
			}
			// A RoomInfo is only created and prepared for a room not seen before; switching back
			// to a known room keeps its progress.
			set{
				_currentRoom = value;

				int currentRoom = _currentRoom;

				if(! _infos.ContainsKey(currentRoom))
				{
					RoomInfo info = new RoomInfo();

					info.room = _currentRoom;

					_infos[currentRoom] = info;

					this.prepareRoomInfo();
				}
			}
		}

		public EnemySceneType type
		{
			get; private set;
		}

		public void stop()
		{
			this.baseData = null;
		}


		/// <summary>
		/// Clears all rooms and enters room 1, which loads the config for level 0, batch 0.
		/// </summary>
		public void initialize()
		{
			_infos.Clear();

			this.currentRoom = 1;
		}

		public RoomInfo getCurrentInfo()
		{
			return _infos[_currentRoom];
		}

		void prepareRoomInfo()
		{
			BattleData battleData = baseData as BattleData;
			BossTeamData bossDataTeam = battleData.bossTeamData;

			Int32 currentRoom = _currentRoom;
			RoomInfo info = _infos[currentRoom];


			int currLevel = info.currLevel;
			int currBatch = info.currBatch;

			Dictionary<string,object> ec = bossDataTeam.getEnemyConfig(currentRoom , currLevel ,currBatch , type);

			info.updateEnemyConfig(ec);
		}



		/// <summary>
		/// Example: with nextLevel 0, nextBatch 2 and maxBatch 3, the following batch would be 3,
		/// which is not below 3, so it moves to level 1, batch 0. If maxLevel is 1, the level stays
		/// 0 and loopLastLevel is set, so the last level repeats. actualLevel rises whenever the
		/// wave being taken starts at batch 0.
		/// </summary>
		public void updateRoomInfo()
		{
			Int32 currentRoom = _currentRoom;
			RoomInfo info = _infos[currentRoom];

			BattleData battleData = baseData as BattleData;
			BossTeamData bossDataTeam = battleData.bossTeamData;

			int nextLevel = info.nextLevel;
			int nextBatch = info.nextBatch;

			int tmpNextLevel = nextLevel;
			int tmpNextBatch = nextBatch + 1;
			int tmpActualLevel = info.actualLevel;

			if(nextBatch == 0)
			{
				tmpActualLevel ++;
			}

			int maxBatch = bossDataTeam.getMaxBatch(currentRoom , nextLevel , type);

			if(tmpNextBatch >= maxBatch)
			{
				int maxLevel = bossDataTeam.getMaxLevel(currentRoom , type);

				tmpNextLevel ++;
				if(tmpNextLevel >= maxLevel)
				{
					tmpNextLevel = nextLevel;
					info.loopLastLevel = true;
				}

				tmpNextBatch = 0;

				bossDataTeam.cleanAppearMinions(tmpNextLevel);

			}

			Dictionary<string,object> ec = bossDataTeam.getEnemyConfig(currentRoom , tmpNextLevel, tmpNextBatch , type);
			info.updateEnemyConfig(ec);

			info.currBatch = nextBatch;
			info.currLevel = nextLevel;
			info.currMaxBatch = maxBatch;

			info.nextBatch = tmpNextBatch;
			info.nextLevel = tmpNextLevel;
			info.actualLevel = tmpActualLevel;
		}

		/// <summary>
		/// For the Normal scene type, only Event and Guide stages can ever stop; other stage types
		/// return false. Every other case stops once the last level has started looping.
		/// </summary>
		public Boolean needStopBattle()
		{
			if(type == EnemySceneType.Normal)
			{
				BattleData battleData = baseData as BattleData;
				if(!StringConvert.equals(battleData.stageData.stageType, StageType.Event) && !StringConvert.equals(battleData.stageData.stageType, StageType.Guide))
				{
					return false;
				}
			}

			return this.getCurrentInfo().loopLastLevel;
		}
	}
}
