/*
 * Runs a player-controlled ship as a battle unit. Touch drags, virtual-stick input and
 * skill-sprite taps arrive through the SkillBoxDelegate callbacks. They are gated by
 * checkCanBeOperated or checkCanTriggerSkill and become named skill intervals run by the skill
 * manager. prepareCreate reads the speed from the config params. After base creation, createNow
 * starts activation, the fuel display and the initial skills. The staticCount and invincibleCount
 * counters drive isStatic and isInvincible, which gate input and damage. Each finished animation
 * picks the next fly track from stickDirection, and hurtWithObj filters hits before forwarding
 * them to the skill manager and the notice center.
 */
using System.Collections.Generic;

using Spine;
using Spine.Unity;

using UnityEngine;


namespace GamePlay
{
	public class Ship : BattleUnit, SkillBoxDelegate
	{
		private bool							_isStatic;
		/// <summary>
		/// Counter so several freeze sources can overlap; the ship stays static while it is above
		/// zero, e.g. two freezes give 2, one release gives 1, still static.
		/// </summary>
		private int								_staticCount;
		private int								_invincibleCount;
		private HeroDirect 						_direct;
		/// <summary>
		/// When not None, this overrides every value assigned to direct.
		/// </summary>
		private HeroDirect						_fixDirect;
		// прочее

		public ShipStatus						status;
		/// <summary>
		/// Last virtual-stick vector; stateComplete uses the sign of its x to choose FlyBack,
		/// FlyMove or FlyFloat, and it is zeroed when input is blocked or the ship turns static.
		/// </summary>
		public Vector3							stickDirection;
		public float							speed;
		public bool								isFlyFloat;
		public bool								isFlyMove;
		public bool								isInvincible;
		public BoolObject						ignoreHurtObject;
		/// <summary>
		/// Both are read in hurtWithObj; Awake starts beAttackedObject at true and ignoreHurtObject
		/// at false.
		/// </summary>
		public BoolObject						beAttackedObject;

		// 事件
		public static string ShipBgInitNotification	= "ShipBgInitNotification";
		public static string ShipBgBeginNotification= "ShipBgBeginNotification";
		public static string ShipBgEndNotification	= "ShipBgEndNotification";
		public static string ShipBgNextNotification	= "ShipBgNextNotification";

		public bool checkCanBeOperated()
		{
			// Input is accepted only while the ship is not frozen, its node exists and that node
			// is not paused.
			return !isStatic && nodeExist && !node.paused;
		}

		public bool checkCanDeductBlood()
		{
			// Failing here makes hurtWithObj play only the hit effect without animation.
			if(isInvincible) return false;
			if(!beAttackedObject.result) return false;
			return true;
		}

		public bool checkCanBeAttacked()
		{
			// Unlike checkCanDeductBlood, this ignores beAttackedObject; assailable returns it.
			return !isInvincible;
		}

		public bool checkCanPickUp()
		{
			return !waitingDelete;
		}

		// 0代表正常，1代表飞行走动，2代表飞行静止，3代表死亡
		public bool checkCanTriggerSkill()
		{
			// Only the two flying statuses allow the ship skill command.
			return status == ShipStatus.Fly_moving || status == ShipStatus.Fly_static;
		}

		public void presolveContactWithBoss(Contact contact)
		{
			// Any enemy contact already counted disables this boss contact, but the skill manager
			// still receives it.
			if(presolveContactEnemyCount > 0) contact.setEnabled(false);
			skillManager.presolveContactWithBoss(contact);
		}

		public void beginContactWithBoss(Contact contact)
		{
			if(presolveContactEnemyCount > 0) contact.setEnabled(false);
			skillManager.beginContactWithBoss(contact);
		}

		public void endContactWithBoss(Contact contact)
		{
			if(presolveContactEnemyCount > 0) contact.setEnabled(false);
			skillManager.endContactWithBoss(contact);
		}

		protected override void Awake()
		{
			base.Awake();

			group = UnitGroup.Ship;
			sourceGroup = group;
			// Fixing the facing to Right here means direct resolves to Right until fixDirect is
			// set back to None.
			fixDirect = HeroDirect.Right;
			beAttackedObject = new BoolObject(true);
			ignoreHurtObject = new BoolObject(false);
		}

		public override void update(float dt)
		{
			base.update(dt);
		}

		public HeroDirect						direct
		{
			get {return _direct;}
			set
			{
				HeroDirect result = value;
				// E.g. fixDirect Right and value Left gives Right; if _direct is already Right the
				// setter returns without touching the scale.
				if(_fixDirect != HeroDirect.None)
				{
					result = _fixDirect;
				}

				if(_direct == result) return;
				// Right mirrors to scale x +1; Left or None gives -1.
				updateScaleX(result == HeroDirect.Right ? 1 : -1);
				_direct = result;
			}
		}

		public HeroDirect						fixDirect
		{
			get {return _fixDirect;}
			set
			{
				if(_fixDirect == value) return;
				_fixDirect = value;
				// Reassigning direct to itself reruns its setter so a new fixed direction takes
				// effect at once.
				direct = direct;
			}
		}

		public string							spineKey
		{
			// E.g. shipId 3 gives "SpaceShip3"; createSkeletonAnimation uses this key to load the
			// skeleton.
			get {return "SpaceShip" + data.shipId;}
		}

		public ShipData data
		{
			get
			{
				// The explicit cast throws InvalidCastException if unitData is not a ShipData.
				return (ShipData)unitData;
			}
		}

		public bool								isStatic
		{
			get {return _isStatic;}
			set
			{
				if(_isStatic == value) return;
				_isStatic = value;

				// Entering the static state clears velocity and the stick; leaving it restores
				// neither.
				if(_isStatic)
				{
					removeLinearVelocity();
					stickDirection = Vector3.zero;
				}
			}
		}

		public int								staticCount
		{
			get {return _staticCount;}
			set
			{
				_staticCount = value;
				isStatic = _staticCount > 0;
			}
		}

		public int								invincibleCount
		{
			get{ return _invincibleCount;}
			set
			{
				_invincibleCount = value;
				// Same counting rule as staticCount: invincible while the count is above zero.
				isInvincible = _invincibleCount > 0;
			}
		}

		protected override string				parentName
		{
			get {return ShowTag.BattleForeSkeletonNode;}
		}
		
		protected override int					sortingOrder
		{
			get {return Floor.TwelfthFloor;}
		}

		public override Dictionary<string, SkillConfigObject> skillConfigPlist
		{
			get {return SingletonData<DataUtils>.Instance.shipSkillConfig;}
		}

		public override bool					assailable
		{
			get{return checkCanBeAttacked();}
		}

		public override IUnitConfigData configData
		{
			get {return data;}
		}

		protected override float			mass
		{
			get{return UnitMass.Boss;}
		}

		public override string				unitType
		{
			get{return "Ship";}
		}

		protected override bool				sensor
		{
			get {return false;}
		}

		public override RigidbodyType2D		bodyType
		{
			get {return RigidbodyType2D.Dynamic;}
		}

		public override UnitLayer			originLayer
		{
			get {return UnitLayer.Hero;}
		}

		///////////////////////////create data///////////////////////////
		public override void createNow(Dictionary<string, object> parameters)
		{
			base.createNow(parameters);

			triggerCreateSkill();
			triggerInitSkill();
		}

		protected override void prepareCreate()
		{
			base.prepareCreate();

			// unitData must be assigned before data is read on the next line; params must hold
			// defaultSpeed.
			unitData = _config["unitData"] as BattleUnitData;
			Dictionary<string, object> otherData = data.sourceData.toDictionary();
			Dictionary<string, object> others = otherData.dictionaryValue<string, object>("params");
			float defaultSpeed = others.floatValue<string, object>("defaultSpeed");
			speed = defaultSpeed;
		}

		protected override void createNode()
		{
			base.createNode();
			needUpdateFixture = true;
		}

		protected override void createSkeletonNode()
		{
			base.createSkeletonNode();

			sa = createSkeletonAnimation(node);
		}

		private SkeletonAnimation createSkeletonAnimation(INode node)
		{
			// Records the spine key and ship id in the shared battle data's shipTeamData before
			// the skeleton is built.
			BattleData data = (BattleData)baseNode.baseData;
			data.shipTeamData.shipSpineKey = spineKey;
			data.shipTeamData.shipId = this.data.shipId;
			SkeletonAnimation sa = createSkeletonAnimation(node, spineKey);
			// Each animation completion goes through stateComplete, which chains the next fly
			// track.
			sa.state.Complete += delegate(TrackEntry trackEntry)
			{
				stateComplete(trackEntry);
			};
			_skeletonBody.updateUserBody(sa, Lowercase.Center);
			return sa;
		}

		protected override void createBody()
		{
			base.createBody();
		}

		protected override void createExtraParts()
		{
			base.createExtraParts();

			BattleFuelData fuelData = this.data.fuelData;
			fuelData.increaseSpeedRate();
			fuelData.increaseScore();
		}

		public override void midUpdate(float dt)
		{
			Vector3 bodyHead = getAnimateBodyHead();
			bodyHead = skillManager.updatePosition(bodyHead);
			base.midUpdate(dt);
		}

		///////////////////////////delete data///////////////////////////
		protected override void deleteExtraParts()
		{
			BattleNode node = (BattleNode)baseNode;
			BattleUI ui = (BattleUI)node.baseUI;
			// Clears the listener only if it still points to this ship, so a different listener is
			// left in place.
			if(ui.skillBox.listener == this)
			{
				ui.skillBox.listener = null;
			}

			// Asks the rule manager to drop the centre unit before the base cleanup runs.
			SpaceRuleUpdateObject spaceUpdate = new SpaceRuleUpdateObject();
			spaceUpdate.removeCenterUnit = true;
			ruleMgr.updateSpace(spaceUpdate);
			base.deleteExtraParts();
		}

		protected override void deleteNode()
		{
			base.deleteNode();
		}

		protected override void deleteBody()
		{
			base.deleteBody();
		}

		// 角色被撞死
		public void death()
		{
			triggerDie(null);
		}

		protected override void stateComplete(TrackEntry trackEntry)
		{
			base.stateComplete(trackEntry);

			// Death and Floating keep their current track instead of chaining a fly animation.
			if(status == ShipStatus.Death || status == ShipStatus.Floating)
				return;

			if(isFlyMove)
			{
				// E.g. stick x -0.5 gives FlyBack, 0.5 gives FlyMove, 0 gives FlyFloat; with force
				// false, setTrack returns without restarting a track that is already playing.
				if(stickDirection.x < 0)
				{
					setTrack(HeroTrack.FlyBack, false, false);
				}
				else if(stickDirection.x > 0)
				{
					setTrack(HeroTrack.FlyMove, false, false);
				}
				else
				{
					setTrack(HeroTrack.FlyFloat, false, false);
				}

			}
			else if(isFlyFloat)
			{
				setTrack(HeroTrack.FlyFloat, false, false);
			}
		}

		///////////////////////////data control///////////////////////////
		private void triggerCreateSkill()
		{
			triggerActivate();
			loadDisplay();
		}

		private void triggerCleanSkills()
		{
			// Skills whose tags are in ShipRemoveSkillsExceptTags survive; triggerDie runs this
			// before starting ShipDie.
			HashSet<string> tags = DataUtils.ShipRemoveSkillsExceptTags;
			skillManager.removeSkillsExceptTags(tags);
		}

		#region 状态控制
		// 战斗状态下默认跳转模式
		public void triggerFlyMove()
		{
			triggerSkillInterval("ShipFlyMove", CommonDefine.JetPack, true, null);
		}

		// 战斗状态下默认悬浮模式
		public void triggerFlyFloat()
		{
			triggerSkillInterval("ShipFlyFloat", CommonDefine.JetPackFloat, false, null);
		}

		// 控制角色往target位置移动
		public void triggerFlyMoveTarget(FlyMoveTargetTouchData parameters)
		{
			Dictionary<string, object> moveParams = new Dictionary<string, object>();
			moveParams["touchData"] = parameters;
			triggerSkillInterval("ShipFlyMoveTarget", CommonDefine.JetPackMove, true, moveParams);
		}

		public void triggerSprint()
		{
			triggerSkillInterval("ShipSprint", CommonDefine.HeroSprint, false, null);
		}

		public void triggerActivate()
		{
			triggerSkillInterval("ShipActivate", CommonDefine.HeroActivate, false, null);
		}

		// 载入吸引道具的键值
		public void triggerAttract(Dictionary<string, object> parameters)
		{
			// A null parameter dictionary is ignored, so no attract interval starts.
			if(parameters == null) return;
			triggerSkillInterval("HeroAttract", CommonDefine.HeroAttract, true, parameters);
		}

		// 触控操作开始
		public void triggerOperationStart(Vector3 start, Vector3 vector)
		{
			if(!checkCanBeOperated()) return;

			// Carries the drag vector with moving set to true into the ShipFlyMoveTarget interval.
			FlyMoveTargetTouchData parameters = new FlyMoveTargetTouchData();
			parameters.updateTouchVector(vector);
			parameters.updateMoving(true);
			triggerFlyMoveTarget(parameters);

		}

		// 反馈键值操作结束
		public void triggerOperationMoveEnd()
		{
			if(!checkCanBeOperated()) return;

			FlyMoveTargetTouchData parameters = new FlyMoveTargetTouchData();
			// A touch-data object with moving false and no vector marks the end of the drag.
			parameters.updateMoving(false);
			triggerFlyMoveTarget(parameters);
		}

		// 虚拟摇杆开始
		public void triggerGCMoveStart(Vector3 vector)
		{
			if(!checkCanBeOperated())
			{
				// A blocked ship still starts ShipFlyMove, but with a zero stick, so stateComplete
				// falls back to FlyFloat.
				vector = Vector3.zero;
			}

			stickDirection = vector;
			triggerFlyMove();
		}

		// 虚拟摇杆移动中
		public void triggerBoxGCMove(Vector3 vector)
		{
			if(!checkCanBeOperated())
			{
				vector = Vector3.zero;
			}

			stickDirection = vector;
			triggerFlyMove();
		}

		// 虚拟摇杆结束
		public void triggerBoxGCMoveEnd()
		{
			triggerFlyFloat();
		}

		// 角色死亡
		public void triggerDie(Dictionary<string, object> parameters)
		{
			triggerCleanSkills();
			triggerSkillInterval("ShipDie", CommonDefine.HeroDie, false, parameters);
		}

		public void triggerAttackedEffect(bool anime = true)
		{
			battleUI.heroAttackedEffect(anime);
		}

		// 螺旋火箭发动指令
		public void triggerSkillCommand(AttackUI.ShipBoxSprite sprite)
		{
			if(!checkCanTriggerSkill()) return;

			// Uses the sprite, then hands the rule manager the result of copy() on the ship's
			// multiply object.
			sprite.useSkill();
			// 火力全开
			ruleMgr.triggerMultiply(data.multiplyData.multiplyObj.copy() as MultiplyRuleObject);
		}

		public void triggerShowBodyDisplay()
		{
			triggerSkillInterval("ShowBodyDisplay", CommonDefine.ShowBodyDisplay, true, null);
		}
		#endregion

		#region 事件
		// 载入display
		private void loadDisplay()
		{
			triggerSkillInterval("ShipFuel", CommonDefine.HeroFuel, true, null);
		}

		// 载入角色默认携带的道具
		private void triggerInitSkill()
		{
			Dictionary<string, object> value = data.sourceData.dictionaryValue<string, object>("params");
			// The type key is set on the result of copy(), not on the dictionary read from params.
			Dictionary<string, object> aValue = value["attract"].toDictionary();
			aValue = aValue.copy();
			aValue["type"] = AttractType.Resource;
			triggerAttract(aValue);

			List<object> skills = data.getOtherConfig("initSkills").toList();
			// Each entry is cast to string by the foreach, so a non-string entry throws
			// InvalidCastException.
			foreach(string skill in skills)
			{
				addNextFunc(skill);
			}
			loadDisplay("display");
		}

		public void skillBoxDisabledTouch(AttackUI.SkillBoxSprite sprite)
		{
			
		}

		// 道具中心抬起的回调
		public void skillBoxTouchEnd(AttackUI.SkillBoxSprite sprite)
		{
			//攻击道具发动，飞机技能发动
			if(sprite.operationType == OperationType.ShipSkill)
			{
				// The cast to ShipBoxSprite is reached only for sprites of type ShipSkill.
				triggerSkillCommand((AttackUI.ShipBoxSprite)sprite);
			}
		}

		public void skillBoxLongPressTouchEnd(AttackUI.SkillBoxSprite sprite)
		{
			
		}

		public void skillBoxMoveStart(Vector3 start, Vector3 vector)
		{
			triggerOperationStart(start, vector);
		}

		public void skillBoxMove(Vector3 move, Vector3 vector)
		{
			// Each move reuses the start path, issuing a fresh ShipFlyMoveTarget with moving set
			// to true.
			triggerOperationStart(move, vector);
		}

		public void skillBoxMoveEnd()
		{
			triggerOperationMoveEnd();
		}

		public void skillBoxGCMoveStart(Vector3 vector)
		{
			triggerGCMoveStart(vector);
		}

		public void skillBoxGCMove(Vector3 vector)
		{
			triggerBoxGCMove(vector);
		}

		public void skillBoxGCMoveEnd()
		{
			triggerBoxGCMoveEnd();
		}
		#endregion

		public override UnitAnimeObject getAnimateConfig(string track)
		{
			return data.getAnimeConfig(track);
		}

		// 不触发角色的hurt动作
		public override bool hurtWithObj(HurtObj obj)
		{
			// 判断无敌状态
			if(!checkCanDeductBlood())
			{
				// A blocked hit plays the effect without animation and reports no damage.
				triggerAttackedEffect(false);
				return false;
			}

			// 判断免伤状态
			if(ignoreHurtObject.result)
			{
				// Hits absorbed by damage immunity are counted in otherData.ignoreHurtCount.
				otherData.ignoreHurtCount ++;
				return false;
			}

			if(obj is BattleHurtObj)
			{
				BattleHurtObj batObj = obj as BattleHurtObj;
				float hurt = batObj.actualChange;
				// Only BattleHurtObj hits pass through the base damage handling; other hit types
				// skip it.
				if(!base.hurtWithObj(obj)) return false;
			}
			// A zero actual change stops before the skill manager, the effects or the
			// notification.
			if(obj.actualChange.isZero()) return false;

			if(!triggerAttackedEvent(obj)) return false;

			triggerAttackedEffect();

			// 触发受击通知
			UnitUnderAttackObject unitObj = new UnitUnderAttackObject(obj.type, sa);
			// The skill manager is told first, then the notice center posts with this ship as
			// sender.
			skillManager.unitUnderAttack(unitObj);
			noticeCenter.Post(GamePlayNoticeDefine.UnitUnderAttackNotification, this, unitObj);
			return true;
		}

		// 飞机受击事件，记录hurt相关数据
		private bool triggerAttackedEvent(HurtObj obj)
		{
			skillManager.triggerDamage(obj);
			return true;
		}

		public override void hurt(float change)
		{
			
		}
		
		// 主角受击，默认不触发hurt动作
		public override void hurt(float change, Unit triggerUnit)
		{
			// Wraps the raw change in a BattleHurtObj; the result of hurtWithObj is dropped.
			BattleHurtObj hurtObj = new BattleHurtObj(triggerUnit, this, change);
			hurtWithObj(hurtObj);
		}

		// 设置动画
		public override float setTrack(string track, bool force, bool needCheckPrevent)
		{
			if(sa == null) return 0f;
			// Without force, asking for the current track returns 0 without restarting it.
			if(!force && _track.equals(track)) return 0f;

			UnitAnimeObject aniObject = getAnimateConfig(track);
			if(aniObject == null) return 0f;

			if(_track != null)
			{
				if(needCheckPrevent && aniObject.preventByExist)
				{
					// The new track is refused when the current track appears in its preventBy
					// list.
					bool blocked = !aniObject.preventBy.IndexOf(_track).isNotFound();
					if(blocked) return 0f;
				}
				_track = null;
			}

			_track = track;
			_animes[_track] = aniObject;
			// With no animation name, the track is still recorded, but only the default skin is
			// applied and the duration is 0.
			if(!aniObject.animateNameExist)
			{
				sa.skeleton.SetSkin("default");
				return 0f;
			}

			string animateName = getAnimateName(aniObject);
			int trackIndex = 0;
			bool loop = aniObject.loop;
			float defaultTimeScale = aniObject.timeScale;
			Spine.TrackEntry trackEntry = setTrack(trackIndex, animateName, loop, defaultTimeScale, _track);
			if(trackEntry == null) return 0f;
			// The duration is stored per track in _trackDelayInfo and returned to the caller.
			_trackDelayInfo[_track] = trackEntry.Animation.Duration;
			return trackEntry.Animation.Duration;
		}
	}
}
