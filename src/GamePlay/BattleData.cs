/*
 * Holds the state of one battle: the hero, monster, ship and boss team objects, stage and input
 * data, the playfield geometry, fuel and battle time. The team, fuel and time objects are built
 * once in the constructor and reused. reloadData rebuilds the input from the info dictionary,
 * reloads the teams in a fixed order, fills the spine cache and then initialises fuel. update
 * advances only the hero team and the battle timer, and cleanup clears the teams and drops the
 * per-battle references so the next reloadData can start again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay {
	public class BattleData : BaseData {
		public BattleInput battleInput {get; private set;}
		public Dictionary<string, object> info {get; private set;}
		/// <summary>
		/// Casts baseScene to BattleScene on every read, so this throws InvalidCastException if the
		/// owning scene is of another type.
		/// </summary>
		public BattleCacheManager cacheMgr {
			get {
				BattleScene scene = (BattleScene)baseScene;
				return scene.cacheMgr;
			}
		}

		private int _maxSeqId;
		/// <summary>
		/// Reading this has a side effect: it returns the counter and then advances it, so after
		/// construction or reloadData the first two reads return 1 and then 2.
		/// </summary>
		public int currentSeqId {
			get {
				int currentId = _maxSeqId;
				_maxSeqId++;
				return currentId;
			}
		}

		/// <summary>
		/// BattleStatisticsManager.BattleUploadData uses this to decide whether the upload gets an
		/// "invited" flag.
		/// </summary>
		public static bool CheckModeTypeOver(string type)
		{
			return (type == "friendBoss" || type == "assistFriendBoss" || type == "flightShoot");
		}

		private Vector2 _spaceSize;
		public Vector2 spaceSize {
			get {return _spaceSize;}
			// The box is always anchored at (0,0) and the center is half the size, e.g. (1280,720)
			// gives center (640,360,0); spaceBox and spaceCenter are public fields, so assign
			// spaceSize to keep all three consistent.
			set {
				_spaceSize = value;
				var originX = (float)0;
				var originY = (float)0;
				var width = _spaceSize.x;
				var height = _spaceSize.y;
				spaceBox = new Rect(originX, originY, width, height);
				spaceCenter = new Vector3(originX + width * 0.5f, originY + height * 0.5f);
			}
		}

		public Rect spaceBox;
		public Vector3 spaceCenter;
		public HeroTeamData heroTeamData {get; private set;}
		public MonsterTeamData monsterTeamData {get; private set;}
		public ShipTeamData shipTeamData {get; private set;}
		public BossTeamData bossTeamData {get; private set;}

		public RoomData roomData;
		public StageData stageData {get; private set;}
		public float requireAttack {get; private set;}
		/// <summary>
		/// Reads nested entries of info, which is set only by reloadData and cleared by cleanup.
		/// </summary>
		public bool hasSuperBattleBox {get {
			return info.dictionaryValue("attacker").dictionaryValue("superBattleBox").boolValue("has");
		}}
		public BattleAdaptDeviceData adaptDeviceData;
		public Vector3 adaptDevicePoint {get {return adaptDeviceData.point;}}
		public BattleTime timeObj;
		public BattleFuelData fuelData {get; private set;}
		public Vector3 startPivot {get {return new Vector3(0.1f, 0.5f);}}
		/// <summary>
		/// The start point sits at 10% of the width and half the height of spaceBox, e.g. a
		/// 1280x720 box gives (128,360,0).
		/// </summary>
		public Vector3 startPoint {get {
			var box = spaceBox;
			var pivot = startPivot;
			return new Vector3(box.x + box.width * pivot.x, box.y + box.height * pivot.y);
		}}

		public ChangeHeroRuleState controlState;
		/// <summary>
		/// Each team receives this object as a back-reference; spaceSize starts at zero, so the box
		/// stays empty until a size is assigned.
		/// </summary>
		public BattleData()
		{
			heroTeamData = new HeroTeamData(this);
			monsterTeamData = new MonsterTeamData(this);
			shipTeamData = new ShipTeamData(this);
			bossTeamData = new BossTeamData(this);
			spaceSize = Vector2.zero;
			_maxSeqId = 1;
			fuelData = new BattleFuelData();
			adaptDeviceData = new BattleAdaptDeviceData();
			timeObj = new BattleTime();
		}

		/// <summary>
		/// The info argument is not used; plist data in list form is passed as is, dictionary data
		/// passes its values, and any other type is skipped.
		/// </summary>
		public override void preloadData (Dictionary<string, object> info)
		{
			var preloadKeys = new string[]{
				DataUtils.PlistSpineAnime,
				DataUtils.PlistBossActivateLocus,
				DataUtils.PlistBossCommunity,
				DataUtils.PlistBossOrbit,
				DataUtils.PlistBoomAnime,
				"BulletDeleteAnimate"
			};
			foreach (var key in preloadKeys) {
				var data = SingletonData<DataUtils>.Instance.getPlistData(key);
				if (data is List<object>) {
					var spineDatas = ((List<object>)data).toList(null);
					cacheMgr.addSpineData(spineDatas);
				} else if (data is Dictionary<string, object>) {
					var spineDataMap = (Dictionary<string, object>)data;
					cacheMgr.addSpineData(spineDataMap.getValuesList());
				}
			}
		}

		public override void reloadData (Dictionary<string, object> info)
		{
			_maxSeqId = 1;
			// info must contain "type" and "stageId", or the indexer throws KeyNotFoundException.
			battleInput = new BattleInput(info["type"].toString(), info["stageId"].toInt(), DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.AreaId);
			this.info = battleInput.Info;
			stageData = battleInput.StageData;
			heroTeamData.reloadWithSource(battleInput);
			monsterTeamData.reloadWithSource(battleInput);
			// Hero additions are read from the monster team, so the monsters must be reloaded
			// before this line.
			heroTeamData.reloadAdditionSource(monsterTeamData);
			var bossTeam = bossTeamData;
			// Try stages always clear the boss preload flag, so their boss spine data is loaded at
			// the end of this method.
			if (stageData.stageType.equals(StageType.Try)) {
				bossTeam.hasPreload = false;
			}
			// The flag is captured before preloadWithSource runs, so the boss spine decision below
			// uses the value it had on entry.
			var noPreload = !bossTeam.hasPreload;
			bossTeam.preloadWithSource(battleInput);
			bossTeam.reloadWithSource(battleInput);
			shipTeamData.reloadWithSource(battleInput);
			var attacker = battleInput.attacker;
			requireAttack = attacker.floatValue("requireAttack", 0);
			// Spine loading runs after every team reload because the cache manager reads the team
			// data through this object.
			cacheMgr.preloadHeroSpineData(this);
			cacheMgr.loadHeroSpineData(this);
			cacheMgr.loadMonsterSpineData(this);
			cacheMgr.loadShipSpineData(this);
			if (noPreload) {
				cacheMgr.loadBossSpineData(this);
			}
			fuelData.init(this, stageData.fuelObj);
		}

		public override void update (float dt)
		{
			base.update(dt);
			heroTeamData.update(dt);
			timeObj.update(dt);
		}

		/// <summary>
		/// The team and fuel objects are cleaned but kept for reuse; adaptDeviceData becomes null,
		/// so adaptDevicePoint throws until it is assigned again.
		/// </summary>
		public override void cleanup ()
		{
			heroTeamData.cleanup();
			monsterTeamData.cleanup();
			shipTeamData.cleanup();
			bossTeamData.cleanup();
			fuelData.cleanup();
			battleInput = null;
			info = null;
			stageData = null;
			roomData = null;
			adaptDeviceData = null;
			base.cleanup ();
		}

		public bool needStopBattle()
		{
			// roomData is never set in this class and cleanup nulls it, so it must be assigned
			// from outside before this is called.
			return roomData.needStopBattle();
		}

		/// <summary>
		/// Returns true only when a config exists with a non-zero hinderHeroAttack and the current
		/// hero's attack is lower, e.g. a limit of 500 with attack 420 gives true.
		/// </summary>
		public bool triggerHinderAttack(int round, int wave)
		{
			var config = bossTeamData.getEnemyHealthConfig(round, wave);
			if (config == null || config.hinderHeroAttack.isZero()) {
				return false;
			}
			var hinderAttack = config.hinderHeroAttack;
			var heroData = heroTeamData.currentHeroData;
			return heroData.attack < hinderAttack;
		}
	}
}
