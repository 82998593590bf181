/*
 * Runs the enemy waves of a battle room. Each frame it counts down delayed spawns, a per-wave stay
 * timer, and flags that move on to the next wave or level. startWave reads the current RoomInfo
 * and queues BossCreateObject entries, and the update turns each finished entry into a unit.
 * removeBoss drops dead units. Once the wave list and the main queue are both empty, it either
 * posts a stop notification for the room type or requests the next wave. _canChangeBossCount gates
 * spawning: startChangeRound raises it, and the round banner's end or startRound lowers it.
 * completeRate reports event progress as a kill fraction or as the monitored boss's health share.
 */
using System;
using System.Collections.Generic;

namespace GamePlay 
{
	public class ChangeBossRule : Rule
	{
		/// <summary>
		/// Gate counter: updateNextWave does nothing while this is above zero. stopChangeBoss
		/// raises it when a level ends, and startChangeBoss lowers it when the banner finishes or
		/// is skipped.
		/// </summary>
		private int _canChangeBossCount;
		/// <summary>
		/// Set by startChangeWave. It stays set across frames until updateNextWave can spawn.
		/// </summary>
		private bool _needChangeBoss;
		/// <summary>
		/// Time left before the next wave is forced; zero means no countdown is running.
		/// </summary>
		private float _changeBossStayTime;
		/// <summary>
		/// Default target list for spawned wave units; its emptiness is half of the wave-cleared
		/// test in removeBoss.
		/// </summary>
		private List<Unit> _currentMinions;
		/// <summary>
		/// Main spawn queue. Only its entries get this rule as manageRule and count event minions,
		/// and it must be empty for a wave to count as cleared.
		/// </summary>
		private ExtendList<BossCreateObject> _prepareCreateMinions;
		/// <summary>
		/// Queue for spawns requested with the extra flag. It is updated every frame but plays no
		/// part in deciding that a wave is cleared.
		/// </summary>
		private ExtendList<BossCreateObject> _extraPrepareCreateMinions;
		/// <summary>
		/// Set by startChangeRound and consumed by updateNextLevel, which passes _nextLevel to
		/// startRound.
		/// </summary>
		private bool _needNextLevel;
		private int _nextLevel;
		private RoomData _roomData;
		/// <summary>
		/// Number of event minions in the first main-queue batch after initEvent; it is the divisor
		/// of completeRate in non-boss events.
		/// </summary>
		private int _maxMinionCount;
		private int _curKillMinionCount;
		/// <summary>
		/// Armed by initEvent and disarmed after the next batch is queued, so only that one batch
		/// marks event minions.
		/// </summary>
		private bool _needEventMinion;
		private Unit _monitorUnit;
		/// <summary>
		/// Health share saved when the monitored unit is removed, so completeRate still reports it
		/// afterwards; initEvent resets it to 1.
		/// </summary>
		private float _monitorUnitLivesPercentage;
		/// <summary>
		/// True while a boss event still needs a unit to monitor.
		/// </summary>
		private bool _needReceiveMonitor;
		private byte _eventType;
		private ChangeRoundObject _changeRoundObject;

		/// <summary>
		/// Only the collections are built here; the room data and the banner are created in start.
		/// </summary>
		public ChangeBossRule(Dictionary<string, object> parameters) : base(parameters)
		{
			this._currentMinions = new List<Unit>();
			this._prepareCreateMinions = new ExtendList<BossCreateObject>();
			this._extraPrepareCreateMinions = new ExtendList<BossCreateObject>();
			return;
		}
		/// <summary>
		/// Non-boss events divide kills by the max, so 3 kills of 4 event minions gives 0.75, and a
		/// max of 0 gives 0. Boss events use the monitored unit's current over max lives, or the
		/// saved share once that unit is gone.
		/// </summary>
		public float completeRate 
		{
			get 
			{
				float result;
				if (this._eventType != EventScene.Boss)
				{
					if (this._maxMinionCount == 0)
					{
						result = 0f;
						return result;
					}
					result = (float)this._curKillMinionCount/(float)this._maxMinionCount;
					return result;
				}
				if (this._monitorUnit != null)
				{
					Unit mMonitorUnit = this._monitorUnit;
					result = mMonitorUnit.currentLives / mMonitorUnit.maxLives;
					return result;
				}
				result = this._monitorUnitLivesPercentage;
				return result;
			}
			
		}
		public override void start()
		{
			base.start();
			// The room type comes from the config's "type" entry and defaults to 0 when it is
			// missing.
			EnemySceneType sceneType = (EnemySceneType)ObjectConvert.toInt(this._config["type"], 0);
			this._roomData = new RoomData(this.baseNode.baseData, sceneType);
			this._roomData.initialize();
			// Only Normal rooms publish their room data here. createBoss and completeCreateBoss
			// ignore calls unless BattleData.roomData is this rule's room, so other room types
			// stay inactive until refreshRoomData runs.
			if (sceneType == EnemySceneType.Normal)
			{
				BattleData data = (BattleData)this.baseNode.baseData;
				data.roomData = this._roomData;
			}
			this._canChangeBossCount = 0;
			this._needChangeBoss = false;
			this._changeRoundObject = new ChangeRoundObject();
			this._changeRoundObject.battleNode = this.battleNode;
			this._changeRoundObject.initUI();
			// When the banner animation ends, the gate counter drops, which lets updateNextWave
			// spawn the pending wave.
			this._changeRoundObject.onStopCall = new Action(this.startChangeBoss);
			return;
		}
		/// <summary>
		/// Requests a new wave. If the level has no further batch, it also arms the next level and
		/// raises the gate, so the wave waits for the round start.
		/// </summary>
		public void startChangeWave()
		{
			this._needChangeBoss = true;
			this.startChangeRound();
			return;
		}
		/// <summary>
		/// Order matters. Spawns finish first, then the stay timer may request a wave,
		/// updateNextWave may spawn it, updateNextLevel may start the round, and last the banner
		/// advances. With no level change, a wave requested by the timer spawns in the same frame.
		/// With a level change, it waits until the gate counter falls.
		/// </summary>
		public override void progressUpdate(float dt)
		{
			this.updateCreateBoss(dt);
			this.updateStayTime(dt);
			this.updateNextWave(dt);
			this.updateNextLevel(dt);
			this._changeRoundObject.update(dt);
			return;
		}
		private void updateCreateBoss(float dt)
		{
			this.updateCreateBoss(dt, this._prepareCreateMinions);
			this.updateCreateBoss(dt, this._extraPrepareCreateMinions);
			return;
		}
		private void updateCreateBoss(float dt, ExtendList<BossCreateObject> prepareMinions)
		{
			// Spawn timers follow the battle speed multiplier but never run slower than real time.
			// With dt 0.1, a multiplier of 0.5 gives 0.1 and a multiplier of 2 gives 0.2.
			float scaledDt = dt*UnityEngine.Mathf.Max(1f, MultiplyRule.speedMultiply);
			bool anyCreated = false;
			// Iterates a snapshot, so the queue can be pruned afterwards. Done entries are removed
			// only in frames where at least one unit was created.
			foreach (BossCreateObject createObject in prepareMinions.ToArray)
			{
				createObject.update(scaledDt);
				if (!createObject.isDone())
				{
					continue;
				}
				Unit unit = this.unitMgr.createUnit(createObject.unitGroup, createObject.className, createObject.parameters, createObject.index);
				if (createObject.needManage)
				{
					unit.otherData.manageRule = this;
				}
				unit.otherData.eventMinion = createObject.eventMinion;
				// The target list is _currentMinions for waves or a list supplied through
				// createBoss; null skips tracking.
				if (createObject.bosses != null)
				{
					createObject.bosses.Add(unit);
				}
				createObject.end();
				anyCreated = true;
			}
			if (!anyCreated)
			{
				return;
			}
			prepareMinions.RemoveAll(new Predicate<BossCreateObject>(x => x.isDone()));
		}
		/// <summary>
		/// When the countdown reaches zero or goes below, it is reset to 0 and the next wave is
		/// forced even if units are still alive, unless the room says the battle should stop.
		/// Example: 0.3 left with dt 0.5 gives -0.2, which resets to 0 and fires.
		/// </summary>
		private void updateStayTime(float dt)
		{
			if (FloatConvert.isZero(this._changeBossStayTime) == true)
			{
				return;
			}
			this._changeBossStayTime -= dt;
			if (this._changeBossStayTime > 0f && FloatConvert.isZero(this._changeBossStayTime) == false)
			{
				return;
			}
			this._changeBossStayTime = 0f;
			if (this._roomData.needStopBattle() == true)
			{
				return;
			}
			this.startChangeWave();
			return;
		}
		private void updateNextWave(float dt)
		{
			if (this._canChangeBossCount > 0)
			{
				return;
			}
			if (this._needChangeBoss == false)
			{
				return;
			}
			this._needChangeBoss = false;
			this.startWave();
			return;
		}
		/// <summary>
		/// Consumed in the same frame it is set when the request comes from inside progressUpdate.
		/// </summary>
		private void updateNextLevel(float dt)
		{
			if (this._needNextLevel == false)
			{
				return;
			}
			this._needNextLevel = false;
			this.startRound();
			return;
		}
		public override void stop()
		{
			this._roomData.stop();
			this._changeRoundObject.cleanUI();
			base.stop();
			return;
		}
		private void createBoss(RoomInfo config, List<Unit> bosses, List<Unit> bs)
		{
			this.createBoss(config.enemys, bosses, bs, this._prepareCreateMinions);
			return;
		}
		/// <summary>
		/// A missing "enemy" key, or a list that converts to null, queues nothing and leaves
		/// _needEventMinion armed for the next batch.
		/// </summary>
		private void createBoss(Dictionary<string, object> config, List<Unit> bosses, List<Unit> bs, ExtendList<BossCreateObject> prepareMinions)
		{
			object enemyValue;
			if (config.TryGetValue("enemy", out enemyValue) == false)
			{
				return;
			}
			List<Dictionary<string, object>> enemys = ObjectConvert.toList<Dictionary<string, object>>(enemyValue, null);
			this.createBoss(enemys, bosses, bs, prepareMinions);
			return;
		}
		/// <summary>
		/// Each entry must hold "unitData" as BossUnitData and "bossData" as BossData. The spawn
		/// delay is the activation delay plus the extra-group delay when one exists, for example
		/// 1.5 + 0.5 = 2.
		/// </summary>
		private void createBoss(List<Dictionary<string, object>> enemys, List<Unit> bosses, List<Unit> bs, ExtendList<BossCreateObject> prepareMinions)
		{
			if (enemys == null)
			{
				return;
			}
			int eventMinionCount = 0;
			// Only main-queue entries count event minions and receive this rule as manageRule.
			bool isMainList = prepareMinions == this._prepareCreateMinions;
			foreach (Dictionary<string, object> enemy in enemys.ToArray())
			{
				Dictionary<string, object> parameters = DictionaryConvert.copy<string, object>(enemy);
				BossUnitData unitData = parameters["unitData"] as BossUnitData;
				float delay = unitData.activateObj.delay;
				if (unitData.extraGroupObj != null)
				{
					delay += unitData.extraGroupObj.delay;
				}
				BossData bossData = parameters["bossData"] as BossData;
				BossCreateObject createObject = new BossCreateObject();
				createObject.unitGroup = UnitGroup.Boss;
				createObject.className = bossData.getStringFromOtherConfig("class", null);
				createObject.parameters = parameters;
				createObject.delay = delay;
				createObject.index = 0;
				createObject.baseNode = this.baseNode;
				createObject.bosses = bosses;
				createObject.needManage = isMainList;
				createObject.begin();
				prepareMinions.Add(createObject);
				// Enemy entries become event minions only while initEvent's flag is armed.
				if (bossData.isEnemy == true)
				{
					if (this._needEventMinion == true)
					{
						createObject.eventMinion = true;
						eventMinionCount++;
					}
				}
			}
			// Kill progress is reset only by a main-queue batch. An extra batch still disarms the
			// flag below without setting a max.
			if (isMainList == true && this._needEventMinion == true)
			{
				this._maxMinionCount = eventMinionCount;
				this._curKillMinionCount = 0;
			}
			this._needEventMinion = false;
			return;
		}
		/// <summary>
		/// Handles a spawn request. "config" holds the enemy list, "bosses" is an optional target
		/// list that defaults to _currentMinions, and "extra" picks the extra queue. The request is
		/// ignored unless this rule's room is the active one on BattleData.
		/// </summary>
		public override void createBoss(Dictionary<string, object> userInfo)
		{
			base.createBoss(userInfo);
			if (this.battleData.roomData == null)
			{
				return;
			}
			if (this.battleData.roomData != this._roomData)
			{
				return;
			}
			Dictionary<string, object> config = ObjectConvert.toDictionary(userInfo["config"], null);
			List<Unit> bosses = DictionaryConvert.listValue<Unit>(userInfo, "bosses", null);
			if (bosses == null)
			{
				bosses = this._currentMinions;
			}
			List<Unit> returnBosses = DictionaryConvert.listValue<Unit>(userInfo, "returnBosses", null);
			bool extra = DictionaryConvert.boolValue<string, object>(userInfo, "extra", false);
			ExtendList<BossCreateObject> prepareMinions = this._prepareCreateMinions;
			if (extra == true)
			{
				prepareMinions = this._extraPrepareCreateMinions;
			}
			this.createBoss(config, bosses, returnBosses, prepareMinions);
			return;
		}
		/// <summary>
		/// Removes every reference to the unit from the wave list and saves the monitored unit's
		/// share. A kill is counted only for enemy event minions that did not suicide. When the
		/// wave list and the main queue are both empty, the wave ends.
		/// </summary>
		public void removeBoss(Unit unit)
		{
			this._currentMinions.RemoveAll(new Predicate<Unit>(x => x == unit));
			if (this._monitorUnit == unit)
			{
				// Uses UnitSuicideHealth over maxLives, so completeRate keeps the last share after
				// the unit is gone.
				this._monitorUnitLivesPercentage = this._monitorUnit.otherData.UnitSuicideHealth/this._monitorUnit.maxLives;
				this._monitorUnit = null;
			}
			// Non-suicide units are cast to Boss, so any unit passed here that did not suicide
			// must be a Boss.
			if (unit.otherData.UnitSuicide == false)
			{
				Boss boss = (Boss)unit;
				if (boss.data.isEnemy == true && boss.otherData.eventMinion == true)
				{
					this._curKillMinionCount++;
				}
			}
			bool allCleared = false;
			// Extra-queue spawns that are still pending do not hold the wave open.
			if (this._currentMinions.Count == 0 && this._prepareCreateMinions.Count == 0)
			{
				allCleared = true;
			}
			if (allCleared == false)
			{
				return;
			}
			this.stopWave();
			// Room types other than Normal, Reward and Sprint post nothing, yet still return
			// without requesting a new wave.
			if (this._roomData.needStopBattle() == true)
			{
				if (this._roomData.type == EnemySceneType.Normal)
				{
					this.noticeCenter.Post(TimeRule.TimeRulePrepareOverNotification, null, null, false);
				}
				else if (this._roomData.type == EnemySceneType.Reward)
				{
					this.noticeCenter.Post(EnemyRule.RewardStopNotification, null, null, false);
				}
				else if (this._roomData.type == EnemySceneType.Sprint)
				{
					this.noticeCenter.Post(EnemyRule.SprintStopNotification, null, null, false);
				}
				return;
			}
			this.startChangeWave();
			return;
		}
		private void startChangeBoss()
		{
			this._canChangeBossCount--;
			return;
		}
		private void stopChangeBoss()
		{
			this._canChangeBossCount++;
			return;
		}
		/// <summary>
		/// Does nothing while the level has more batches. On the last batch it schedules level
		/// actualLevel + 2 (actualLevel 0 gives 2) and raises the gate, so the next wave waits for
		/// startRound.
		/// </summary>
		private void startChangeRound()
		{
			BattleData data = (BattleData)this.baseNode.baseData;
			RoomInfo info = this._roomData.getCurrentInfo();
			int nextBatch = info.nextBatch;
			if (nextBatch > 0)
			{
				return;
			}
			this._nextLevel = info.actualLevel+1+1;
			this._needNextLevel = true;
			this.stopChangeBoss();
			return;
		}
		/// <summary>
		/// In Hero control the banner shows the level number and lowers the gate when it ends; in
		/// other control states the gate is lowered at once. Levels above 1 also play a one-shot
		/// effect on the top floor.
		/// </summary>
		private void startRound()
		{
			if (this.battleData.controlState == ChangeHeroRuleState.Hero)
			{
				this._changeRoundObject.startAnime(this._nextLevel);
			}
			else
			{
				this.startChangeBoss();
			}
			if (this._nextLevel > 1)
			{
				Spine.Unity.SkeletonAnimation effect = this.cacheMgr.getSkeletonAnimationForKey("eft_resource_15", false);
				this.baseNode.addChild(effect, Floor.TopFloor);
				effect.runRemoveActionByAnimation("resource1");
			}
			return;
		}
		private void stopRound()
		{
			return;
		}
		/// <summary>
		/// Queues the current info's enemies into the main queue and starts its stay timer. It then
		/// advances the room data and drives the wave UI from the re-read info.
		/// </summary>
		private void startWave()
		{
			RoomInfo info = this._roomData.getCurrentInfo();
			this.createBoss(info, this._currentMinions, null);
			this._changeBossStayTime = info.stayTime;
			BattleUI ui = (BattleUI)this.baseNode.baseUI;
			if (ui.waveLabel != null)
			{
				ui.waveLabel.text = "wave:" + info.waveId + ", stage:" + this.battleData.battleInput.StageId;
			}
			// From here on, info is the value re-read after updateRoomInfo; the notification and
			// the batch checks below use it.
			this._roomData.updateRoomInfo();
			info = this._roomData.getCurrentInfo();
			this.noticeCenter.Post(GamePlayNoticeDefine.BattleCompleteUpdateWaveNotification, null, info, false);
			int currLevel = info.currLevel;
			int currBatch = info.currBatch;
			int room = info.room;
			int currMaxBatch = info.currMaxBatch;
			// Last batch of the level (currBatch + 1 == currMaxBatch, for example batch 2 of 3
			// counted from 0): boss team data is updated and the wave UI is stopped. Batch 0
			// starts the wave UI with the batch count and _nextLevel, and any other batch steps it
			// forward. The UI calls run only in Hero control.
			if (currMaxBatch == currBatch+1)
			{
				BattleData data = (BattleData)this.baseNode.baseData;
				BossTeamData bossTeamData = data.bossTeamData;
				bossTeamData.updateBossEnemeyUserData(room, currLevel, currBatch, this._roomData.type);
				if (this.battleData.controlState == ChangeHeroRuleState.Hero)
				{
					AttackUI.WaveNode waveNode = (AttackUI.WaveNode)this.battleUI.uiNode.m_waveNode;
					waveNode.stopWave();
				}
			}
			else if (currBatch == 0)
			{
				if (this.battleData.controlState == ChangeHeroRuleState.Hero)
				{
					AttackUI.WaveNode waveNode = (AttackUI.WaveNode)this.battleUI.uiNode.m_waveNode;
					waveNode.startWave(this._roomData.getCurrentInfo().currMaxBatch, this._nextLevel);
				}
			}
			else if (this.battleData.controlState == ChangeHeroRuleState.Hero)
			{
				AttackUI.WaveNode waveNode = (AttackUI.WaveNode)this.battleUI.uiNode.m_waveNode;
				waveNode.updateNextWave();
			}
			return;
		}
		/// <summary>
		/// Reaches stopRound only when the current info has no next batch.
		/// </summary>
		private void stopWave()
		{
			BattleData data = (BattleData)this.baseNode.baseData;
			RoomInfo info = this._roomData.getCurrentInfo();
			int nextBatch = info.nextBatch;
			if (nextBatch > 0)
			{
				return;
			}
			this.stopRound();
			return;
		}
		/// <summary>
		/// Reinitializes and republishes the room data, resets the gate, and empties both queues.
		/// Queued entries are dropped without end() being called on them.
		/// </summary>
		public void initialize()
		{
			this._roomData.initialize();
			this.refreshRoomData();
			this._canChangeBossCount = 0;
			this._needChangeBoss = false;
			this._prepareCreateMinions.Clear();
			this._extraPrepareCreateMinions.Clear();
			return;
		}
		/// <summary>
		/// Boss events wait for the next non-minion boss to monitor; other events count kills from
		/// the next main-queue batch.
		/// </summary>
		public void initEvent(byte type)
		{
			this._eventType = type;
			this._monitorUnitLivesPercentage = 1f;
			this._needReceiveMonitor = this._eventType == EventScene.Boss;
			this._maxMinionCount = 0;
			this._curKillMinionCount = 0;
			this._needEventMinion = true;
			return;
		}
		/// <summary>
		/// Ends and drops every pending main-queue spawn; extra-queue entries keep running.
		/// </summary>
		public void over()
		{
			foreach (BossCreateObject createObject in this._prepareCreateMinions)
			{
				createObject.end();
			}
			this._prepareCreateMinions.Clear();
			return;
		}
		public void refreshRoomData()
		{
			BattleData data = (BattleData)this.baseNode.baseData;
			data.roomData = this._roomData;
			return;
		}
		/// <summary>
		/// Picks the unit to monitor in boss events, and only while this rule's room is the active
		/// one.
		/// </summary>
		public override void completeCreateBoss(Boss boss)
		{
			if (this.battleData.roomData == null)
			{
				return;
			}
			if (this.battleData.roomData != this._roomData)
			{
				return;
			}
			if (this._needReceiveMonitor == false)
			{
				return;
			}
			// Minion and EliteMinion bosses are never chosen as the monitored unit. Only the first
			// other boss after initEvent is chosen.
			if (boss.getBasicType() == BossType.Minion)
			{
				return;
			}
			if (boss.getBasicType() == BossType.EliteMinion)
			{
				return;
			}
			this._monitorUnit = boss;
			this._needReceiveMonitor = false;
			return;
		}
	}
}
