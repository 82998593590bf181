/*
 * Builds the battle scene. Awake prepares the data and stage config, creates the SpaceNode and a
 * BattleNode under "ShakeNode", and links the scene, the battle node and the space node to each
 * other. onEnable starts the battle, and in Operator or Observer mode it also marks the network
 * side ready. onEnter registers three end-result notifications, each of which destroys the
 * director and loads the GameOver scene. Two static helpers map an area id and a play mode to the
 * area and background ids used by changeBgByType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QuavoLin.NotificationCenter;

namespace GamePlay
{	
	//战斗场景类
	public class BattleScene : BaseScene
	{	
		/// <summary>
		/// Linked both ways with the scene and the battle node; onDestroy clears those links.
		/// </summary>
		private SpaceNode _nodeObj;
		public SpaceNode nodeObj{get{return this._nodeObj;}}
		private int _nodeObjIndex;
		
		//缓存管理器
		public BattleCacheManager cacheMgr;
		
		protected override void Awake ()
		{
			base.Awake ();
			
			// battlePrepare and battleFinishPrepare bracket the setup, and the stage config
			// allocated next is released at the end of Awake and again in onDestroy.
			SingletonData<DataUtils>.Instance.battlePrepare();
			
			DataHandler<StageDataHandler,Dictionary<string, object>>.Instance.allocConfig(DataHandler<BattleDataHandler,Dictionary<string, object>>.Instance.stageId);
			
			this.cacheMgr = new BattleCacheManager();
			
			this._nodeObj = new SpaceNode();
			this._nodeObj.baseScene = this;

			string type = DataHandler<BattleDataHandler,Dictionary<string, object>>.Instance.stageType;
			int stageId = DataHandler<BattleDataHandler,Dictionary<string, object>>.Instance.stageId;
			Dictionary<string,object> battleInfo = new Dictionary<string, object>(){{"type", type}, {"stageId", stageId}};
			// Data is preloaded before initBattleNode because BattleNode.initMgr casts baseData to
			// BattleData and reads it.
			this.baseData.preloadData(battleInfo);
			
			this.initBattleNode(battleInfo);
			
			SingletonData<DataUtils>.Instance.battleFinishPrepare();
			
			DataHandler<StageDataHandler,Dictionary<string, object>>.Instance.deallocConfig();
		}
		
		public override void onDestroy ()
		{
			this._nodeObj.baseNode = null;
			this._nodeObj.baseScene = null;
			this.cacheMgr.purgeSpineData();
			this.cacheMgr = null;
			SingletonData<CacheUtils>.Instance.battleClear();
			SingletonData<DataUtils>.Instance.battleClear();
			SingletonData<ProtocolUtils>.Instance.battleClear();
			
			DataHandler<StageDataHandler,Dictionary<string, object>>.Instance.deallocConfig();
			
			base.onDestroy ();
		}

		public override void onEnable ()
		{
			base.onEnable ();

			if(SingletonData<Director>.Instance.operateMode == OperateMode.Operator
			   || SingletonData<Director>.Instance.operateMode == OperateMode.Observer)
			{
				// Only Operator and Observer modes send the presence protocol and set LocalReady.
				// onDisable sets Finished for any mode other than Normal.
				this.onExistProtocol();
				SingletonData<PhotonUtils>.Instance.status = PhotonUtilsStatus.LocalReady;
			}
			
			BattleNode battleNode = (BattleNode)this.baseNode;
			// Each enable calls start, which adds the rules again.
			battleNode.start();
		}
		
		public override void onDisable ()
		{
			base.onDisable ();

			if(SingletonData<Director>.Instance.operateMode != OperateMode.Normal)
			{
				SingletonData<PhotonUtils>.Instance.status = PhotonUtilsStatus.Finished;
			}
		}
		
		public override void onEnter() 
		{
			base.onEnter();

			// All three results end in uploadFinishWithData, which ignores the message and loads
			// the GameOver scene.
			NotificationCenter.Default.Register ("FriendBossEndResultNotification", this, (msg) => {
				this.uploadFinishWithData(msg);
			});
			NotificationCenter.Default.Register ("SpeceShipEndResultNotification", this, (msg) => {
				this.uploadFinishWithData(msg);
			});
			NotificationCenter.Default.Register ("FlightShootEndNotification", this, (msg) => {
				this.uploadFinishWithData(msg);
			});
			// playGameEduBGM unpauses the sound manager and removes all BGM, including
			// GameBattleBGM if it is still playing.
			playGameEduBGM ();
			Debug.Log ("battleScene onEnter");
		}
		
		public override void onExit()
		{	
			this._nodeObj.clean(true);
			// Removes the registrations added in onEnter.
			NotificationCenter.Default.RemoveRegister(this);
			Debug.Log ("battleScene onExit");

			base.onExit();
		}
		
		private void uploadFinishWithData(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			loadGameOverScene ();
		}

		public float getSpaceSpeed()
		{
			return this._nodeObj.speed;
		}
		
		public int getBgId()
		{
			return this._nodeObj.extraNode.bgId;
		}
		
		//初始化战斗节点
		public void initBattleNode (Dictionary<string, object> battleInfo)
		{
			INode shakeNode = this.getChild("ShakeNode");
			
			BattleNode battleNode = CCNode.node<BattleNode>("Node");
			shakeNode.addChild(battleNode,Floor.FifthFloor,"BattleNode");
			battleNode.baseScene = this;
			battleNode.shakeNode = shakeNode;
			this.baseNode = battleNode;
			this.baseNode.spaceNode = this._nodeObj;
			
			this._nodeObj.baseNode = battleNode;
			
			// The links are set first because initMgr and the steps after it go through baseNode
			// and baseData.
			this.baseNode.initMgr(battleInfo);
			
			this.changeBgByType();

			this.playNormalBattleBGM();
		}
		
		//根据类型切换背景
		private void changeBgByType()
		{
			BattleData battleData = (BattleData)this.baseData;

			BattleInput battleInput = battleData.battleInput;
			// Example: an AreaId of 3 in a mode other than spaceShipDash gives area 2 and
			// background 5.
			int areId = BattleScene.getAreaId(battleInput.AreaId,battleInput.Type);
			int bgId = BattleScene.getBgId(battleInput.AreaId,battleInput.Type);

			this._nodeObj.change(bgId, areId);
			
			// The ship background notification is posted only when a ship is present.
			if(!battleData.shipTeamData.shipExist)
			{
				return;
			}
			
			BattleNode battleNode = (BattleNode)this.baseNode;
			battleNode.noticeCenter.Post(Ship.ShipBgInitNotification, areId);
		}
		
		public override string getBaseDataClass()
		{
			return "BattleData";
		}
		
		public void playNormalBattleBGM()
		{
			soundManager.removeAllBgm();
			SoundInfo soundOne = new SoundInfo("GameBattleBGM", Sound.SoundDataTypeBGMLoop);
			soundManager.addSound(soundOne);
		}
		
		public void playHeroDashBGM()
		{
			// Unlike playNormalBattleBGM, this removes only the battle track and keeps any other
			// BGM.
			soundManager.removeSoundByName("GameBattleBGM");
			SoundInfo soundOne = new SoundInfo("HeroDash", Sound.SoundDataTypeBGMLoop);
			soundManager.addSound(soundOne);
		}
		private void playGameEduBGM()
		{
			soundManager.paused = false;
			soundManager.removeAllBgm ();
			SoundInfo soundOne = new SoundInfo("GameEduBGM", Sound.SoundDataTypeBGMLoop);
			soundManager.addSound(soundOne);
		}
		private void loadGameOverScene()
		{
			SingletonData<Director>.Instance.destroy();
			DataHandler<PopupDataHandler,Dictionary<string, object>>.Instance.ReloadTransitionScene(SceneManagerName.GameOver);
		}
		
		/// <summary>
		/// The id is 1-based and clamped to the table. For spaceShipDash, 3 maps to 3, 9 maps to 6
		/// and 0 maps to 1; every other mode gives 2.
		/// </summary>
		public static int getAreaId (int areaId, string playMode) {
			int index = areaId - 1;
			int[] areaArray = playMode == "spaceShipDash" ? new[]{ 1, 2, 3, 4, 5, 6 } : new[]{ 2 };
			return areaArray[Mathf.Clamp (index, 0, areaArray.Length - 1)];
		}
		
		/// <summary>
		/// spaceShipDash always gives 1. Other modes clamp: 2 maps to 4, 0 maps to 3 and 10 maps to
		/// 8.
		/// </summary>
		public static int getBgId (int areaId, string playMode) {
			int index = areaId - 1;
			//数组对应背景ID
			int[] bgArray = playMode == "spaceShipDash" ? new[]{ 1 } : new[]{ 3, 4, 5, 6, 7, 8 };
			return bgArray[Mathf.Clamp (index, 0, bgArray.Length - 1)];
		}
	}
}
