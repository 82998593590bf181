/*
 * Runs one battle as a chain of statuses (Start, Progress, Stop, StopOver, Over), with the status
 * setter as the place where each change takes effect. Awake creates the managers, initMgr adds
 * SpaceRule, the UI panel and the Space and BuffHero units, and start adds the remaining rules
 * before setting Start. Every frame, update advances commands and rules and then runs the step for
 * the current status. Stop either ends at once or goes through boss and hero win/fail animations.
 * Stop and StopOver advance to Over once gameOverAnimationEnd is true, and Over stops the music
 * and uploads the results. The stopCause, gameOverAnimationEnd and bossExitTypeWin fields carry
 * state between these steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;
using FairyGUI;

namespace GamePlay
{	
	/* 战斗状态 */
	public class BattleNode : BaseNode
	{	
		/// <summary>
		/// Byte values sent with operator code 26 through ProtocolUtils.addUIOperatorByte, one in
		/// battleBegin and one in stopGame().
		/// </summary>
		public const byte BattleStateBegin = 1;
		public const byte BattleStateStop  = 2;
		
		//命令管理器
		public CommandManager commandManager{get; private set;}
		
		//通知中心
		public NotificationCenter noticeCenter{get; private set;}
		
		//统计管理器
		public BattleStatisticsManager statMgr{get; private set;}

		//动画管理器
		public BattleAnimeManager animeMgr{get; private set;}
		
		//规则管理器
		public RuleManager ruleMgr{get; private set;}
		
		/// <summary>
		/// update reads this field directly, and any write to it that does not go through the
		/// status setter skips the setter's side effects.
		/// </summary>
		internal BattleStatus _status;
		/// <summary>
		/// Bit flags that stopGame(BattleStopCause) combines with OR, and Awake is the only place
		/// that resets them to None; the Default bit makes the stop immediate.
		/// </summary>
		public BattleStopCause stopCause;
		/// <summary>
		/// stopGameNow sets this, and stopUpdate and stopOverUpdate clear it when they switch to
		/// Over, so each true value causes one transition.
		/// </summary>
		public bool gameOverAnimationEnd = false;
		
		//控制相关
		public BattleStatus status
		{
			set
			{
				// Setting the same status again returns here, so for example a second Stop does
				// not run stopGame() again.
				if(this._status == value)
				{
					return;
				}
				this._status = value;
				// Rules learn of the new status before the status-specific work below runs.
				this.ruleMgr.updateBattleStatus(this._status);

				if(this._status == BattleStatus.Start)
				{
					// The network message queue is resumed at Start only in Operator or Observer
					// mode.
					if(SingletonData<Director>.Instance.operateMode == OperateMode.Operator || SingletonData<Director>.Instance.operateMode == OperateMode.Observer)
					{
						PhotonNetwork.isMessageQueueRunning = true;
					}
				}
				else if(this._status == BattleStatus.Progress)
				{
				}
				else if(this._status == BattleStatus.Stop)
				{
					// Stop decides how the battle ends: at once when stopCause has the Default
					// bit, otherwise through the win or fail animation.
					stopGame();
				}
				else if(this._status == BattleStatus.StopOver)
				{
					stopOverGame();
				}
				else if(this._status == BattleStatus.Over)
				{
					overGame();
				}
			}
			get
			{
				return this._status;
			}
		}
		
		//战斗控制界面UI
		public UIPanel uiPanel {get; private set;}
		
		protected override void Awake ()
		{
			base.Awake ();
			
			// The same two packages are removed in onDestroy.
			CacheManager.AddPackage("Other", null);
			CacheManager.AddPackage("BattleOther", null);
			
			// The battle notification center, which onExit clears of this node's registrations;
			// onDestroy does the same for NotificationCenter.Default.
			this.noticeCenter = NotificationCenter.Battle;
			this.stopCause = BattleStopCause.None;
			
			this.commandManager = new CommandManager();
			this.statMgr = new BattleStatisticsManager();
			// This back-reference and the one for ruleMgr are cleared in onDestroy.
			this.statMgr.baseNode = this;
			this.animeMgr = new BattleAnimeManager();
			this.ruleMgr = new RuleManager();
			this.ruleMgr.baseNode = this;
		}
		
	    // 向服务端及时传送战斗相关数据
		private void uploadBattleData()
		{
			// Called only from overGame. It removes the units, hides and stops the battle UI,
			// saves progress, and then sends the result according to stageType.
			this.unitMgr.deleteAllUnits();
			noticeCenter.Post(GamePlayNoticeDefine.GameBattleFinishNotification);
			
			BattleUI battleUI = (BattleUI)this.baseUI;
			battleUI.controlBtn.visible = false;
			battleUI.uiNode.visible = false;
			battleUI.stop();

			BattleData battleData = (BattleData)this.baseData;
			// The stage level and wave from statMgr are added to the boss progress info before it
			// is saved.
			Dictionary<string, object> commonData = DictionaryConvert.copy<string, object>(battleData.bossTeamData.getProgressInfo());
			commonData["stageLevel"] = statMgr.statStageLevel;
			commonData["stageWave"] = statMgr.statStageWave;
			DataHandler<BattleProgressDataHandler,Dictionary<string, object>>.Instance.saveStageProgress(commonData);

			Dictionary<string,object> battleUploadData = statMgr.BattleUploadData();
			// Kept on the handler as well as passed to the end call below; other stage types only
			// get it stored here.
			DataHandler<BattleDataHandler,Dictionary<string, object>>.Instance.battleUploadData = battleUploadData;

			if (DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageType == "friendBoss"||
			    DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageType == "assistFriendBoss") {
				// Outside production the IsTest flag works once: it is cleared, the director is
				// destroyed and EduMain is reloaded instead of sending the end call.
				if(CommonConfig.IsProduction()){
					DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossEnd(battleUploadData);
				}else{
					if (DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.IsTest) {
						DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.IsTest = false;
						SingletonData<Director>.Instance.destroy ();
						DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadTransitionScene(SceneManagerName.EduMain);
					} else {
						DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.FriendBossEnd(battleUploadData);
					}
				}
			} else if (DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageType == "spaceShipDash") {
				// spaceShipDash sends its end call in every configuration.
				DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.SpaceShipDashEnd(battleUploadData);
			} else if (DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.stageType == "flightShoot") {
				if(CommonConfig.IsProduction()){
					DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.WebFlightShootEnd(battleUploadData);
				}else{
					if (DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.IsTest) {
						DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.IsTest = false;
						SingletonData<Director>.Instance.destroy ();
						DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ReloadTransitionScene(SceneManagerName.EduMain);
					} else {
						DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.WebFlightShootEnd(battleUploadData);
					}
				}
				
			}
		}
		
		/// <summary>
		/// Rules are removed and the battle-center registrations dropped before the base class
		/// exits.
		/// </summary>
		public override void onExit ()
		{
			this.ruleMgr.removeAllRules();
			noticeCenter.RemoveRegister(this);

			base.onExit ();
		}
		
		public override void onDestroy ()
		{	
			this.ruleMgr.baseNode = null;
			this.statMgr.baseNode = null;
			
			CacheManager.RemovePackage("Other");
			CacheManager.RemovePackage("BattleOther");

			NotificationCenter.Default.RemoveRegister(this);
			
			base.onDestroy ();
		}
		
		/// <summary>
		/// BattleScene.initBattleNode calls this before start, which runs when the scene is
		/// enabled. As a result SpaceRule is registered ahead of every rule that initRule adds.
		/// </summary>
		public override void initMgr (Dictionary<string, object> parameters)
		{
			base.initMgr (parameters);

			BattleData battleData = (BattleData)this.baseData;
			
			SpaceRule spaceRule = new SpaceRule();
			this.ruleMgr.addRule(spaceRule);
			
			// Example: a view width of 1080 with an origin width of 720 gives a scale of 1.5.
			this.scale = SingletonData<Director>.Instance.viewSize.x/Space.OriginSize.x;
			this.uiPanel = FairyGUIInit.panel ("Packages/AttackUI", "AttackUI", "Node");
			this.uiPanel.transform.SetParent (this.transform, false);
			this.uiPanel.sortingOrder = Floor.TopFloor;
			this.uiPanel.setPosition (new Vector3 (0, battleData.spaceBox.height));
			this.uiPanel.name = "UI";
				
			// Runs after base.initMgr, which initUnit needs because it uses unitMgr.
			initUnit();
		}
		
		//开始
		public void start()
		{
			// Rules and statistics are set up before the status becomes Start, so
			// updateBattleStatus(Start) reaches every rule.
			initRule();
			this.statMgr.Start();
			this.status = BattleStatus.Start;
		}

		//初始化单位
		private void initUnit()
		{
			this.unitMgr.createUnit(UnitGroup.Space, "Space", new Dictionary<string, object>());
			this.unitMgr.createUnit(UnitGroup.BuffHero, "BuffHero", new Dictionary<string, object>());
		}
		
		//初始化规则
		private void initRule()
		{
			// In Observer mode ObserverRule is the only rule added here. In other modes the
			// change-hero rule, three boss-change rules, three prop rules and seven rules built by
			// name are added, plus OperatorRule in Operator mode.
			OperateMode operateMode = SingletonData<Director>.Instance.operateMode;

			if(operateMode != OperateMode.Observer)
			{
				ChangeHeroRule changeHeroRule = new ChangeHeroRule();
				this.ruleMgr.addRule(changeHeroRule);
			}
			if(operateMode != OperateMode.Observer)
			{
				this.ruleMgr.addRule(new ChangeBossRule(new Dictionary<string, object>(){{"type", EnemySceneType.Normal}}));
				// The Reward and Sprint variants are registered under explicit names, and the
				// Normal variant is added without one.
				this.ruleMgr.addRule(new ChangeBossRule(new Dictionary<string, object>(){{"type", EnemySceneType.Reward}}), "RewardChangeBossRule");
				this.ruleMgr.addRule(new ChangeBossRule(new Dictionary<string, object>(){{"type", EnemySceneType.Sprint}}), "SprintChangeBossRule");
			}
			if(operateMode != OperateMode.Observer)
			{
				this.ruleMgr.addRule(new PropRule(new Dictionary<string, object>(){{"type", EnemySceneType.Normal}}));
				this.ruleMgr.addRule(new PropRule(new Dictionary<string, object>(){{"type", EnemySceneType.Reward}}), "RewardPropRule");
				this.ruleMgr.addRule(new PropRule(new Dictionary<string, object>(){{"type", EnemySceneType.Sprint}}), "SprintPropRule");
			}
			if(operateMode != OperateMode.Observer)
			{
				string[] ruleNames = new string[]{"TimeRule", "ScoreRule", "EnemyRule", "GoalRule", "ThroughRule", "MultiplyRule", "PhaseScoreRateRule"};
				foreach(string ruleName in ruleNames)
				{
					// Each name is turned into a type through GamePlayCommon.getClassName and
					// DataUtils.getType, then instantiated by getSkillActivator with no arguments.
					Type ruleType = DataUtils.getType(GamePlayCommon.getClassName(ruleName));
					Rule ruleOne = SingletonData<DataUtils>.Instance.getSkillActivator<Rule>(ruleType, null);
					this.ruleMgr.addRule(ruleOne);
				}
			}

			BattleData battleData = (BattleData)this.baseData;
			if(operateMode == OperateMode.Operator)
			{
				this.ruleMgr.addRule(new OperatorRule());
			}
			else if(operateMode == OperateMode.Observer)
			{
				this.ruleMgr.addRule(new ObserverRule());
			}
		}

		//子管理器的类名
		public override string getChildMgrClass()
		{
			return "ChildManager";
		}
		
		public override string getUnitMgrClass()
		{
			return "UnitManager";
		}
		
		public override string getUIClass()
		{
			return "BattleUI";
		}
		
		public bool getBattleBegin()
		{
			// These compare the enum values, so begin is true at Progress or any later status, and
			// over is true only for statuses after Progress.
			return this.status >= BattleStatus.Progress;	
		}
		
		public bool getBattleOver()
		{
			return this.status > BattleStatus.Progress;
		}
		
		public override void pauseGame()
		{
			base.pauseGame();
		}
		
		public override void resumeGame()
		{
			base.resumeGame();
		}
		
		public void heroDie()
		{
			// The HeroDie cause has no Default bit, so unless Default was already set the stop
			// goes through stopGameByAnimation.
			this.stopGame(BattleStopCause.HeroDie);
		}

		//整体update
		public override void update (float dt)
		{
			// Base, commands and rules advance on every frame, whatever the status.
			base.update (dt);
			this.commandManager.update(dt);
			this.ruleMgr.update(dt);
			
			if(this._status == BattleStatus.Start)
			{
				this.startUpdate(dt);
			}
			else if(this._status == BattleStatus.Progress)
			{
				this.progressUpdate(dt);
			}
			else if(this._status == BattleStatus.Stop)
			{
				this.stopUpdate(dt);
			}
			else if(this._status == BattleStatus.StopOver)
			{
				this.stopOverUpdate(dt);
			}
			else if(this._status == BattleStatus.Over)
			{
				this.overUpdate(dt);
			}
		}
		
		private void startUpdate(float dt)
		{
		}
		
		private void progressUpdate(float dt)
		{
		}

		/// <summary>
		/// stopGameByAnimation sets this for Event and Guide stages; it is true when any boss has
		/// the Win exit type.
		/// </summary>
		public bool bossExitTypeWin = false;
		private void stopUpdate(float dt)
		{
			BattleData parent = (BattleData)baseData;
			StageData stageData = parent.stageData;

			// In guide stages whose boss exits with a win, the battle waits until every Boss
			// unit is gone, then plays the hero's outcome through StopOver.
			if (StringConvert.equals(stageData.stageType, StageType.Guide)&&StringConvert.equals(stageData.stageSubType, StageSubType.Guide)&&bossExitTypeWin) {
				// Boss units are polled every frame; once none remain, StopOver plays the hero's
				// win or fail.
				var warnings = this.unitMgr.getUnits(UnitGroup.Boss);
				if (warnings.Count == 0) {
					this.status = BattleStatus.StopOver;
				}
			} else {
				// In all other stop cases the battle waits for gameOverAnimationEnd.
				if (this.gameOverAnimationEnd) {
					this.status = BattleStatus.Over;
					gameOverAnimationEnd = false;
				}
			}
		}
		
		private void stopOverUpdate(float dt)
		{
			if (gameOverAnimationEnd)
			{
				this.status = BattleStatus.Over;
				gameOverAnimationEnd = false;
			}
		}
		
		private void overUpdate(float dt)
		{
		}
		
		public void battleBegin()
		{	
			// Works only from Start, so calls made later are ignored.
			if(this.status != BattleStatus.Start)
			{
				return;
			}

			this.status = BattleStatus.Progress;
			
			BattleUI battleUI = (BattleUI)this.baseUI;
			battleUI.battleBegin();

			this.ruleMgr.battleBegin();

			SingletonData<ProtocolUtils>.Instance.addUIOperatorByte(
				26, 
				BattleStateBegin
			);
		}
		
		//强制游戏结束，不触发胜负动画
		public void stopGameByForce(BattleStopCause endStatus = BattleStopCause.Default)
		{
			// Does nothing after Progress. From Start or Progress it stops with the Default cause
			// by default, which skips the animations.
			if(this.getBattleOver())
			{
				return;
			}
			
			this.stopGame(endStatus);
		}
		
		private void stopGame(BattleStopCause endStatus)
		{
			// Causes build up, for example HeroDie and then Default. The status setter ignores a
			// repeated Stop, though, so a later cause does not change an end already chosen.
			this.stopCause |= endStatus;
			this.status = BattleStatus.Stop;	
		}
		
		private void stopGame()
		{
			if((this.stopCause & BattleStopCause.Default) > 0)
			{
				this.stopGameNow();
			}
			else
			{
				this.stopGameByAnimation();
			}
			
			// The stop byte is sent whichever branch was taken.
			SingletonData<ProtocolUtils>.Instance.addUIOperatorByte(
				26, 
				BattleStateStop
			);
		}
		
		//停止游戏，通过胜负动画
		private void stopGameByAnimation()
		{
			//胜负判定
			bool statBattleVictory = this.statMgr.statBattleVictory;
			
			// Only Event and Guide stages get boss exits and hero animations; all other stage
			// types end at once.
			BattleData battleData = this.baseData as BattleData;
			StageData stageData = battleData.stageData;
			if(StringConvert.equals(stageData.stageType, StageType.Event) || StringConvert.equals(stageData.stageType, StageType.Guide))
			{
				List<Unit> bosses = this.unitMgr.getUnits(UnitGroup.Boss);
				bossExitTypeWin = false;
				foreach(Boss boss in bosses)
				{
					// A boss does the opposite of the player: a battle victory makes each boss
					// exit by fail.
					if(statBattleVictory)
					{
						boss.suicideByFail();
					}
					else
					{
						boss.suicideByWin();
					}

					if(boss.otherData.exitType == BossExitType.Win){
						bossExitTypeWin = true;
					}
				}
				
				// Hero, King and Monster subtypes play the hero's result now, and other subtypes
				// end at once.
				if(StringConvert.equals(stageData.stageSubType, StageSubType.Hero) || StringConvert.equals(stageData.stageSubType, StageSubType.King))
				{
					stopEventByDefault();
				}
				else if(StringConvert.equals(stageData.stageSubType, StageSubType.Guide))
				{
					// A Guide stage with a winning boss exit defers the hero animation until
					// stopUpdate sees no bosses and sets StopOver.
					if (!bossExitTypeWin) {//guide都是win，不会直接结束
						stopEventByDefault();
					}
				}
				else if(StringConvert.equals(stageData.stageSubType, StageSubType.Monster))
				{
					stopEventByDefault();
				}
				else
				{
					this.stopGameNow();
				}
			}
			else
			{
				stopGameNow();
			}
		}

		/// <summary>
		/// 触发默认的胜负播放
		/// </summary>
		private void stopEventByDefault()
		{
			bool statBattleVictory = this.statMgr.statBattleVictory;
			Hero hero = this.unitMgr.hero;
			
			// Victory makes the hero play its win, otherwise its fail.
			if(statBattleVictory)
			{
				hero.triggerWin();
			}
			else
			{
				hero.triggerFail();
			}
		}

		/// <summary>
		/// 立即停止（关卡中强制按返回停止，走这个逻辑）
		/// </summary>
		public void stopGameNow()
		{
			// The next update in Stop or StopOver turns this into Over.
			this.gameOverAnimationEnd = true;
		}

		private void stopOverGame()
		{
			stopEventByDefault();
		}

		//游戏结束
		private void overGame()
		{
			// Reached only through the Over status, after which the results are uploaded.
			soundManager.removeAllBgm();
			uploadBattleData();
		}
	}
}
