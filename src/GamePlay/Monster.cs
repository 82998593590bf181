/*
 * Drives a battle monster unit: it builds the monster's config, skeleton, fixtures and skills from
 * creation parameters, then runs its per-frame update, damage, cure and animation handling.
 * Creation runs prepareCreate (hero, copied unit data, config by index), then Awake-time setup,
 * node and skeleton creation, extra parts (notification handlers, displays, follow-master skill)
 * and finally activation. Many states are reference counters (static, disappear, shields, stealth,
 * sensor, counter lock) whose setters turn the count into a boolean and apply side effects only
 * when that boolean flips. Physical fixture swaps are deferred through addFixNextFunc, and skill
 * behaviour is delegated to skillManager and the list of common skills.
 */
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using QuavoLin;

namespace GamePlay
{
	public class Monster : BattleUnit
	{
		public Monster ()	{}

		/// <summary>
		/// The cast gives null when unitData is not a MonsterUnitData; callers such as
		/// checkCanDeactivated use the result without a null check.
		/// </summary>
		public MonsterUnitData monsterData
		{
			get{ return unitData as MonsterUnitData; }
		}

		private bool _isFollow;
		/// <summary>
		/// Changing the value also pushes it to the lives-display skill, if one is attached;
		/// setting the same value again does nothing.
		/// </summary>
		public bool isFollow
		{
			get{ return _isFollow; }
			set{
				if (_isFollow == value) {
					return;
				}
				_isFollow = value;
				MonsterLivesDisplay liveSkill = skillManager.getSkillByTag (CommonDefine.LivesDisplay) as MonsterLivesDisplay;
				if (liveSkill != null) {
					liveSkill.isFollow = isFollow;
				}
			}
		}
		public bool isFaceFollow;
		private MonsterActivateStatus _activateStatus;
		public virtual MonsterActivateStatus activateStatus
		{
			get{ return _activateStatus; }
			set{
				_activateStatus = value;
			}
		}
		public MonsterStatus status;

		public Vector3 stickDirection = Vector3.zero;
		public float speed = 0;
		public bool isFlyFloat = false;
		public bool isFlyMove = false;
		public Bone followBone = null;

		protected int _lv1DefenseCount = 0;
		protected int _lv2DefenseCount = 0;
		protected int _disappearCount = 0;
		private HeroDirect _direct;
		/// <summary>
		/// Only HeroDirect.Right gives a positive X scale; every other value mirrors the unit with
		/// -1. Assigning the current value skips the rescale.
		/// </summary>
		public HeroDirect direct
		{
			get{ return _direct; }
			set{
				if (_direct == value) {
					return;
				}
				_direct = value;
				if(_direct == HeroDirect.Right){
					updateScaleX (1);
				}else{
					updateScaleX (-1);
				}
			}
		}
		private string _fixDirection = null;
		protected int _stage;
		public string stageString = null;
		/// <summary>
		/// The setter keeps stageString in step because animation lookups in getAnimateConfig key
		/// on the string form.
		/// </summary>
		public int stage
		{
			get{ return _stage; }
			protected set{
				_stage = value;
				stageString = ObjectConvert.toString (_stage, null);
			}
		}

		private bool _isStatic;
		/// <summary>
		/// Becoming static also zeroes the linear velocity and stickDirection, so a pending stick
		/// move does not resume later; turning static off restores neither.
		/// </summary>
		public bool isStatic
		{
			get{ return _isStatic; }
			set{
				if (_isStatic == value) {
					return;
				}
				_isStatic = value;
				if (_isStatic) {
					removeLinearVelocity ();
					stickDirection = Vector3.zero;
				}
			}
		}
		private int _staticCount = 0;
		/// <summary>
		/// Counter form of isStatic: each effect adds or removes one, and the unit stays static
		/// while any remain, e.g. 2 adds then 1 remove leaves 1, so it is still static.
		/// </summary>
		public int staticCount
		{
			get{ return _staticCount; }
			set{
				_staticCount = value;
				isStatic = _staticCount > 0;
			}
		}
		public int lv1DefenseCount = 0;
		public int lv2DefenseCount = 0;
		/// <summary>
		/// The unit is visible only while the count is exactly 0, so nested hide effects must each
		/// remove their own count.
		/// </summary>
		public int disappearCount
		{
			get{ return _disappearCount; }
			set{
				_disappearCount = value;
				visible = _disappearCount == 0;
			}
		}
		public int ignoreBulletCount = 0;
		public int stealthCount = 0;
		private int _index;
		/// <summary>
		/// Setting the index looks up the team's monster config for that index and stores a copy,
		/// so per-unit edits do not touch the team data. baseNode.baseData must already be a
		/// BattleData.
		/// </summary>
		public int index
		{
			get{ return _index; }
			set{
				_index = value;
				BattleData bd = baseNode.baseData as BattleData;
				data = bd.monsterTeamData.getMonsterConfigDataForIndex (_index).copy() as MonsterConfigData;
			}
		}
		public MonsterConfigData data = null;
		protected string _spineKey;
		private string forceSpineKey;
		/// <summary>
		/// Resolution order: a key forced by changeSpine, then the cached key, then data.spineKey,
		/// replaced by the "key" of the first entry in the quality type's config list when that key
		/// is present. The computed value is cached in _spineKey, so later config changes are not
		/// seen; data must already be set through index.
		/// </summary>
		public string spineKey{
			get{ 
				if (forceSpineKey != null) {
					return forceSpineKey;
				}
				if (_spineKey != null) {
					return _spineKey;
				}
				_spineKey = data.spineKey;
				// 如果技能配置有spine
				if (monsterData.qualityType != null) {
					List<object> spines = data.getOtherConfig (monsterData.qualityType, null).toList ();
					Dictionary<string, object> spineConfig = spines[0].toDictionary ();
					string spineKey = spineConfig.stringValue ("key");
					if (spineKey != null) {
						_spineKey = spineKey;
					}
				}
				return _spineKey; 
			}
		}
		protected int _fixtureSensorCount;
		protected bool _fixtureSensor;
		/// <summary>
		/// A change is not applied at once; addChangeFixtureSensor queues the fixture update for
		/// the physics step.
		/// </summary>
		public bool fixtureSensor
		{
			get{ return _fixtureSensor; }
			set{
				if (_fixtureSensor == value) {
					return;
				}
				_fixtureSensor = value;
				addChangeFixtureSensor ();
			}
		}
		/// <summary>
		/// Counter behind fixtureSensor: the fixtures are sensors while the count is above 0. Awake
		/// adds 1, so a new monster starts as a sensor.
		/// </summary>
		public int fixtureSensorCount
		{
			get{ return _fixtureSensorCount; }
			set{
				if (_fixtureSensorCount == value) {
					return;
				}
				_fixtureSensorCount = value;
				fixtureSensor = _fixtureSensorCount > 0;
			}
		}
		private int _disableCounterCount = 0;
		private bool _disableCounter;
		/// <summary>
		/// Flipping the flag removes or re-triggers the follow-attack skill through
		/// addChangeDisableCounter.
		/// </summary>
		public bool disableCounter
		{
			get{ return _disableCounter; }
			set{
				if (_disableCounter == value) {
					return;
				}
				_disableCounter = value;
				addChangeDisableCounter ();
			}
		}
		/// <summary>
		/// Counter behind disableCounter: counter attacks stay off while any holder keeps the count
		/// above 0.
		/// </summary>
		public int disableCounterCount
		{
			get{ return _disableCounterCount; }
			set{
				if (_disableCounterCount == value) {
					return;
				}
				_disableCounterCount = value;
				disableCounter = _disableCounterCount > 0;
			}
		}
		public Hero hero = null;
		private UnitNode _combinerNode = null;
		public bool needDeactivate = false;

		/// <summary>
		/// Besides the checks in getAssailable, a stealthed monster (stealthCount above 0) cannot
		/// be targeted.
		/// </summary>
		public override bool assailable
		{
			get{
				return getAssailable () && stealthCount == 0;
			}
		}
		/// <summary>
		/// Reads health from unitData on every access and refreshes the cached base field, so the
		/// value cannot go stale after damage or cure.
		/// </summary>
		public override float currentLives
		{
			get{ 
				_currentLives = unitData.health;
				return _currentLives;
			}
		}
		public override float maxLives
		{
			get{ 
				_maxLives = unitData.maxHealth;
				return _maxLives;
			} 
		}
		protected override string parentName
		{
			get{ return ShowTag.BattleForeSkeletonNode; }
		}
		protected override int sortingOrder
		{
			get{ return Floor.FirstFloor; }
		}	
		public override string unitType
		{
			get{ return "Monster"; }
		}
		public override Vector2 collisionSize
		{
			get{ return data.collisionSize; }
		}
		protected override bool sensor
		{
			get{
				return false;
			}
		}
		public override RigidbodyType2D bodyType
		{
			get{ return RigidbodyType2D.Dynamic; }
		}	
		public override Dictionary<string, SkillConfigObject> skillConfigPlist
		{
			get{
				return DataUtils.Instance.monsterSkillConfig;
			}
		}
		/// <summary>
		/// A monster whose health reaches zero counts as waiting for deletion even before the base
		/// marks it.
		/// </summary>
		public override bool waitingDelete
		{
			get{ return base.waitingDelete || currentLives.isZero (); }
		}
		public override IUnitConfigData configData
		{
			get{ return data; }
		}
		public override UnitLayer originLayer
		{
			get{ return UnitLayer.HeroCenter; }
		}

		/// <summary>
		/// Either shield level makes the monster immune to hurtWithObj unless the hurt object sets
		/// ignoreCheck.
		/// </summary>
		public bool checkCanBeAttacked()
		{
			if (lv1DefenseCount > 0) {
				return false;
			}
			if (lv2DefenseCount > 0) {
				return false;
			}
			return true;
		}
		public BulletHandleState checkBulletHandle(BulletOption option)
		{
			// Order matters: stealth is checked first, so a stealthed monster makes a bullet miss
			// even when it also has a shield, unless the bullet carries IgnoreStealth.
			if ((option & BulletOption.IgnoreStealth) ==  0 && stealthCount > 0) { 
				return BulletHandleState.Pass;
			}
			// A level 2 shield blocks every non-stealth-passing bullet, including those with
			// IgnoreDefense.
			if (lv2DefenseCount > 0) {
				return BulletHandleState.Block;
			}
			// A level 1 shield reflects only bullets without IgnoreDefense.
			if ((option & BulletOption.IgnoreDefense) == 0 && lv1DefenseCount > 0) {
				return BulletHandleState.Block;
			}
			return BulletHandleState.Hit;
		}
		public bool checkInsideLeaveBox()
		{
			return checkInsideLeaveBox (leaveBox);
		}
		public bool checkInsideLeaveBox(Rect leaveBox)
		{
			return leaveBox.Contains(damageCenter);
		}
		public bool checkOutsideLeaveBox()
		{
			return checkOutsideLeaveBox (leaveBox);
		}
		public bool checkOutsideLeaveBox(Rect leaveBox)
		{
			return !leaveBox.Contains (damageCenter);
		}
		/// <summary>
		/// A monster with the FollowAttack skill can always deactivate; otherwise only when its
		/// skill data type lacks the Prop flag.
		/// </summary>
		public bool checkCanDeactivated()
		{
			MonsterSkillData skillData = monsterData.getSkillDataByName (UnitSkill.FollowAttack);
			if (skillData != null) {
				return true;
			}
			return (monsterData.getSkillDataType () & MonsterSkillDataType.Prop) == 0;
		}
		/// <summary>
		/// Quality skill may start only when it exists and is active, the monster is fully
		/// activated, it is in Normal, Move, Alert or ForceMove status, and its cooldown, if any,
		/// has finished.
		/// </summary>
		public bool checkCanTriggerQuality()
		{
			MonsterSkillData skillData = monsterData.getSkillDataByName (UnitSkill.QualitySkill);
			if (skillData == null || !skillData.isActive) {
				return false;
			}
			if (activateStatus != MonsterActivateStatus.Actived) {
				return false;
			}
			if (status != MonsterStatus.Normal && status != MonsterStatus.Move 
				&& status != MonsterStatus.Alert && status != MonsterStatus.ForceMove) {
				return false;
			}
			if (skillData.cooldownData != null && skillData.cooldownData.cooldowning) {
				return false;
			}
			return true;
		}
		/// <summary>
		/// Hero contacts are always disabled, so the physics engine applies no collision response;
		/// the skill manager is told only when a contact begins and ends.
		/// </summary>
		public void beginContactWithHero(Contact contact)
		{
			contact.setEnabled (false);
			skillManager.beginContactWithHero (contact);
		}
		public void presolveContactWithHero(Contact contact)
		{
			contact.setEnabled (false);
		}
		public void endContactWithHero(Contact contact)
		{
			contact.setEnabled (false);
			skillManager.endContactWithHero (contact);
		}
		/// <summary>
		/// Boss contacts are disabled only while the hero's presolveMonsterContactBossCount is
		/// above 0, but the skill manager is notified in every case.
		/// </summary>
		public void presolveContactWithBoss(Contact contact)
		{
			if (hero.presolveMonsterContactBossCount > 0) {
				contact.setEnabled (false);
			}
			skillManager.presolveContactWithBoss (contact);
		}
		public void beginContactWithBoss(Contact contact) {
			if (hero.presolveMonsterContactBossCount > 0) {
				contact.setEnabled (false);
			}
			skillManager.beginContactWithBoss(contact);
		}
		public void endContactWithBoss(Contact contact) {
			if (hero.presolveMonsterContactBossCount > 0) {
				contact.setEnabled (false);
			}
			skillManager.endContactWithBoss(contact);
		}
		/// <summary>
		/// Looks up the animation for the current stage first and falls back to stage "1", e.g.
		/// stage 3 with no stage 3 entry uses the stage 1 animation; at stage 1 a miss returns
		/// null.
		/// </summary>
		public override UnitAnimeObject getAnimateConfig(string track)
		{
			UnitAnimeObject anime = data.getAnimeConfig (track, stageString);
			if (anime != null) {
				return anime;
			}
			if (stage > 1) {
				return data.getAnimeConfig (track, "1");
			}
			return null;
		}
		public override Vector3 getRoomAvailableVec (Vector3 vec)
		{
			// When the hero is not limited to the space, the vector is returned unclamped.
			if (!hero.limitInSpace) {
				return vec;
			}
			return base.getRoomAvailableVec (vec);
		}
		/// <summary>
		/// Position is the hero's followBone converted from hero skeleton space to world space and
		/// then into the hero base node's space; with no followBone it starts from the origin.
		/// </summary>
		public Vector3 getBackTargetVec()
		{
			// 返回的目标坐标点
			BattleData bd = baseNode.baseData as BattleData;
			Hero hero = this.hero;
			Vector3 vec = Vector3.zero;
			if (followBone != null) {
				vec = new Vector3 (followBone.WorldX, followBone.WorldY);
				vec = hero.sa.convertToWorldSpace (vec);
				vec = hero.baseNode.convertToNodeSpace (vec);
			}
			Vector3 pos = new Vector3(vec.x, vec.y);
			// 判断是否不能超出范围
			Rect rect = bd.spaceBox;
			float x = pos.x;
			float y = pos.y;
			Vector2 collisionSize = this.collisionSize;
			// Clamps so the whole collision box stays in spaceBox, e.g. rect x 0, width 10 and
			// collision width 2 give x in [1, 9].
			if (hero.limitInSpace) {
				x = Mathf.Min (x, rect.x + rect.width - collisionSize.x / 2);
				x = Mathf.Max (x, rect.x + collisionSize.x / 2);
				y = Mathf.Min (y, rect.y + rect.height - collisionSize.y / 2);
				y = Mathf.Max (y, rect.y + collisionSize.y / 2);
			}
			return new Vector3 (x, y);
		}
		/// <summary>
		/// The space box is grown by half the collision size on each side, e.g. box (0,0,10,10)
		/// with size 2x4 becomes (-1,-2,12,14), so a monster partly outside the space is still
		/// hittable while its damage centre is inside the grown box.
		/// </summary>
		private bool getAssailable()
		{
			if (waitingDelete) {
				return false;
			}
			bool hittable = disappearCount == 0 && ignoreBulletCount == 0;
			if (!hittable) {
				return false;
			}
			BattleData bd = baseNode.baseData as BattleData;
			Vector2 vec = collisionSize;
			Rect rect = bd.spaceBox;
			rect.x -= vec.x * 0.5f;
			rect.y -= vec.y * 0.5f;
			rect.width += vec.x;
			rect.height += vec.y;
			return checkInsideLeaveBox (rect);
		}
		public string getBasicType()
		{
			// Falls back to MonsterType.Follower when the basic config has no "type".
			Dictionary<string, object> type = data.getOtherConfig ("basic", null).toDictionary();
			return type.stringValue ("type", MonsterType.Follower);
		}
		public override void hurt(float change)
		{
        }
        /// <summary>
        /// Wraps the raw change in a BattleHurtObj so the shield check and side effects in
        /// hurtWithObj apply.
        /// </summary>
        public override void hurt(float change, Unit triggerUnit)
		{
			BattleHurtObj hurtObj = new BattleHurtObj (triggerUnit, this, change);
			hurtWithObj (hurtObj);
		} 
		/// <summary>
		/// Steps: shields (unless ignoreCheck), base damage for battle hurts only, then damage
		/// triggers, the under-attack reaction, a notification carrying the hero, an optional hit
		/// sound and the attacked animation. A negative actualChange stops before any of these
		/// effects and returns false.
		/// </summary>
		public override bool hurtWithObj(HurtObj obj)
		{	
			if (!obj.ignoreCheck) {
				if (!checkCanBeAttacked ()) {
					return false;
				}
			}
            var battleHurtObj = obj as BattleHurtObj;
            if (battleHurtObj != null) {
                if (!base.hurtWithObj(obj)) {
                    return false;
                }
            }
            if (obj.actualChange < 0f) {
				return false;
			}
			skillManager.triggerDamage (obj);
			// 设置动作
            var unitObj = new UnitUnderAttackObject (obj.type, sa);
			skillManager.unitUnderAttack (unitObj);
			// 战斗消息提示
			noticeCenter.Post (GamePlayNoticeDefine.UnitUnderAttackNotification, hero, unitObj, false);
			// 播放声音
			if (obj.hasSoundEffect) {
				soundManager.addSound (new SoundInfo ("EnemyHit", 0.9f));
			}
			// 播放动作
			triggerSkillInterval ("MonsterAttacked", CommonDefine.Attacked, true, null);
			return true;
		}
		public override void cure (float change)
		{
			cureWithObj (new CureObj (this, this, change));
		}
		/// <summary>
		/// Cure changes lives directly with no shield or stealth check, then refreshes the lives
		/// display and, if requested, shows an additive number text.
		/// </summary>
		public override bool cureWithObj(CureObj obj)
		{
            unitData.changeLives(obj.actualChange);
            var livesObj = new UnitLivesDisplayObject();
            livesObj.change = obj.actualChange;
            skillManager.refreshLives(livesObj);
            if (obj.hasBloodDisplay)
            {
                var cureText = new TextDisplayObject();
                cureText.change = obj.actualChange;
                cureText.mode = ComputeMode.Add;
                skillManager.addTextDisplay(cureText);
            }
            return true;
		}
		/// <summary>
		/// Each call adds one stealth count; the opacity is only set when the count is non-zero
		/// after adding.
		/// </summary>
		public void addStealth(float opacityRate = 0.5f)
		{
			updateOption (MonsterOption.optAddStealth);
			if (stealthCount == 0) {
				return;
			}
			this.opacityRate = opacityRate;
		}
		/// <summary>
		/// Opacity returns to full only when the last stealth count is removed.
		/// </summary>
		public void removeStealth()
		{
			updateOption (MonsterOption.optRemoveStealth);
			if (stealthCount > 0) {
				return;
			}
			this.opacityRate = 1f;
		}
		/// <summary>
		/// Loops the count captured before the loop, so it calls removeStealth once per existing
		/// count and ends at 0.
		/// </summary>
		public void removeStealthByForce()
		{
			int count = stealthCount;
			for (int i = 0; i < count; ++i) {
				removeStealth ();
			}
		}
		public float setTrack(string track, bool force, float time)
		{
			return setTrack (track, force, true, time);
		}
		public override float setTrack(string track, bool force, bool needCheckPrevent)
		{
			return setTrack (track, force, needCheckPrevent, 0);
		}
		/// <summary>
		/// Returns the played animation's duration, or 0 when nothing plays: no skeleton, the same
		/// track without force, no config, a block by preventBy, or a config with no animation
		/// name.
		/// </summary>
		public float setTrack(string track, bool force, bool needCheckPrevent, float time)
		{
			if (sa == null) {
				return 0;
			}
			if (!force && StringConvert.equals (_track, track)) {
				return 0;
			}
            var config = getAnimateConfig(track);
            if (config == null) {
				return 0;
			}
			if (_track != null) {
				// The new track is refused when its config lists the current track in preventBy;
				// needCheckPrevent false bypasses this.
				if (needCheckPrevent && config.preventByExist && !IntConvert.isNotFound (config.preventBy.IndexOf (_track))) {
					return 0;
				}
				_track = null;
			}
			_track = track;
			_animes [_track] = config;

			// A config without an animation name only resets the skin to "default" and plays
			// nothing.
			if (!config.animateNameExist) {
				sa.skeleton.SetSkin ("default");
				return 0;
			}
			string name = getAnimateName(config);
			int trackIndex = 0;
			bool loop = config.loop;
			float timeScale = config.timeScale;
			var entry = setTrack(trackIndex, name, loop, timeScale, time, _track);
			if (entry == null) {
				return 0;
			}
			// The duration is stored per track name so other code can wait for the animation to
			// finish.
			_trackDelayInfo [_track] = entry.Animation.Duration;
			return entry.Animation.Duration;
		}
		/// <summary>
		/// Does nothing when the hero's node no longer exists.
		/// </summary>
		public void setBodyPositionByHero()
		{
			if (!hero.nodeExist) {
				return;
			}
			setBodyPosition (hero.getAnimateBodyCenter ());
		}
		/// <summary>
		/// Only a monster that has never been activated can start activation, so repeated calls are
		/// ignored.
		/// </summary>
		public void triggerActivate()
		{
			if (activateStatus != MonsterActivateStatus.NotActivated) {
				return;
			}
			triggerSkillInterval (data.activateObj.className, CommonDefine.Activate, false, data.activateObj.config);
		}
		public void triggerChase()
		{
			BattleData battleData = baseNode.baseData as BattleData;
			StageData stageData = battleData.stageData;
			// Monster sub-type event stages use their own chase skill class; all other stages use
			// the standard chase.
			if (stageData.stageType.equals (StageType.Event) && stageData.stageSubType.equals (StageSubType.Monster)) {
				triggerSkillInterval ("MonsterEventChase", CommonDefine.Chase, false, null);
			} else {
				triggerSkillInterval ("MonsterChase", CommonDefine.Chase, false, null);
			}
		}
		/// <summary>
		/// A follow attack marked as a combiner skill gets no lifetime skill; otherwise the
		/// follow-attack effect config is preferred over the prop skill's.
		/// </summary>
		public void triggerLifeTime()
		{
			MonsterSkillData followAttackData = monsterData.getSkillDataByName(UnitSkill.FollowAttack);
			MonsterSkillData propSkillData = monsterData.getSkillDataByName (UnitSkill.PropSkill);
			if (followAttackData != null && followAttackData.combinerSkill) {
				return;
			}
			if (followAttackData != null) {
				// 生存周期
				triggerSkillInterval ("MonsterLifeTime", CommonDefine.Skill, false, followAttackData.effectData.config);
			} else if (propSkillData != null) {
				triggerSkillInterval ("MonsterLifeTime", CommonDefine.Skill, false, propSkillData.effectData.config);
			}
		}
		public void triggerGameOver()
		{
			// Every skill whose tag is outside the game-over keep set is removed before the
			// game-over skill starts.
			HashSet<string> tags = DataUtils.MonsterGameOverRemoveSkillsExceptTags;
			skillManager.removeSkillsExceptTags (tags);
			triggerSkillInterval ("MonsterGameOver", CommonDefine.MonsterGameOver, false, null);
		}
		/// <summary>
		/// Only monsters with the FollowAttack skill run the init pass of their common skills.
		/// </summary>
		public void triggerCounter()
		{
			MonsterSkillData data = monsterData.getSkillDataByName (UnitSkill.FollowAttack);
			if (data != null) {
				triggerInitSkills ();
			}
		}
		/// <summary>
		/// While counter attacks are disabled, follow-attack skills are not started.
		/// </summary>
		public void triggerFollowAttack()
		{
			if (disableCounter) {
				return;
			}
			MonsterSkillData data = monsterData.getSkillDataByName (UnitSkill.FollowAttack);
			if (data != null) {
				triggerCanTriggerSkills ();
			}
		}
		/// <summary>
		/// Acts only while counter attacks are disabled, so it cannot remove a follow attack that
		/// is meant to run.
		/// </summary>
		public void removeFollowAttack()
		{
			if (!disableCounter) {
				return;
			}
			removeSkillByTag (CommonDefine.MonsterFollowAttack);
		}
		/// <summary>
		/// checkCanTriggerQuality accepts ForceMove, so this early return is what keeps a
		/// force-moving monster from starting a quality skill.
		/// </summary>
		public void triggerQualityPrepare()
		{
			if (status == MonsterStatus.ForceMove) {
				return;
			}
			if (!checkCanTriggerQuality ()) {
				return;
			}
			MonsterSkillData skillData = monsterData.getSkillDataByName (UnitSkill.QualitySkill);
			// The config is copied before "skillData" is added so the shared effect config is not
			// changed.
			Dictionary<string, object> parameters = skillData.effectData.config.copy ();
			parameters ["skillData"] = skillData.effectData;
			// 技能准备
			triggerSkillInterval ("MonsterQualityPrepare", CommonDefine.Skill, false, parameters);
		}
		public void triggerForceDeactivate()
		{
			triggerDeactivate (true);
		}
		/// <summary>
		/// Order matters: the eligibility check (skipped when forced), then deferral while a
		/// CombinerOver skill runs, by setting needDeactivate, then the guard against a
		/// deactivation already under way, then skill cleanup.
		/// </summary>
		public void triggerDeactivate(bool forceOver = false)
		{
			// 延迟remove, combiner合并技能完毕后执行
			if (!forceOver && !checkCanDeactivated ()) {
				return;
			}
			if (skillManager.getSkillByTag (CommonDefine.CombinerOver) != null) {
				needDeactivate = true;
				return;
			}
			// 已经触发消失 or 强制消失
			if (activateStatus == MonsterActivateStatus.DeactiveCanRemoving 
				|| activateStatus == MonsterActivateStatus.Deactiviting) {
				return;
			}
			HashSet<string> tags = DataUtils.MonsterDeactivateRemoveSkillsExceptTags;
			skillManager.removeSkillsExceptTags (tags);
			// 消失
			Dictionary<string, object> parameters = data.activateObj.config;
			triggerSkillInterval ("MonsterDeactivate", CommonDefine.Deactivate, false, parameters);
		}
		public void triggerFollowMaster()
		{
			triggerSkillInterval ("FollowMaster", CommonDefine.MonsterFollowMaster, false, null);
		}
		public void triggerChicken(Dictionary<string, object> parameters)
		{
			// 鸡腿
			triggerSkillInterval ("MonsterChicken", CommonDefine.MonsterChicken, true, parameters);
		}
		public void triggerLivesDisplay (float time)
		{
    	}
		public void triggerFlyMove()
		{
			triggerSkillInterval ("FlyMove", CommonDefine.JetPack, true, null);
		}
		public void triggerFlyFloat()
		{
			triggerSkillInterval ("FlyFloat", CommonDefine.JetPackFloat, false, null);
		}
		public void triggerFlyMoveTarget(FlyMoveTargetTouchData parameters)
		{
			Dictionary<string, object> moveParams = new Dictionary<string, object> ();
			moveParams ["touchData"] = parameters;
			triggerSkillInterval ("FlyMoveTarget", CommonDefine.JetPackMove, true, moveParams);
		}
		/// <summary>
		/// stickDirection is set before the fly-move skill starts so the skill can read the input
		/// direction.
		/// </summary>
		public void triggerGCMoveStart(Vector3 vector)
		{
			stickDirection = vector;
			triggerFlyMove ();
		}
		public void triggerBoxGCMove(Vector3 vector)
		{
			stickDirection = vector;
			triggerFlyMove ();
		}
		public void triggerBoxGCMoveEnd()
		{
			triggerFlyFloat ();
		}
		public void triggerBloodDisplay()
		{
			triggerSkillInterval ("BloodDisplay", CommonDefine.BloodDisplay, false, null);
		}
		public void removeProgressDisplay()
		{
			skillManager.removeSkillsByTags(new HashSet<string>{ CommonDefine.LivesDisplay });
		}				
		public void triggerShowBodyDisplay()
		{
			triggerSkillInterval ("ShowBodyDisplay", CommonDefine.ShowBodyDisplay, true, null);
		}
		public void triggerCombinerOver()
		{
			triggerSkillInterval ("CombinerOver", CommonDefine.CombinerOver, false, null);
		}
		/// <summary>
		/// Called when disableCounter flips; it removes or restarts the follow attack to match the
		/// new value.
		/// </summary>
		public void addChangeDisableCounter()
		{
			if (disableCounter) {
				removeFollowAttack ();
			} else {
				triggerFollowAttack ();
			}
		}
		/// <summary>
		/// Fixture rebuilds are queued and run later, not in the current call.
		/// </summary>
		public void addChangeNormalFixture()
		{
			addFixNextFunc ("createNormalFixture", null, false, FixtureDeal.Distory);
		}
		public void addChangeFixtureSensor()
		{
			addFixNextFunc ("updateChangeFixtureSensor", null, false, FixtureDeal.ConnectWorld);
		}
		public void updateChangeFixtureSensor()
		{
			updateFixturesSensor (fixtureSensor, null);
		}
		public void triggerRemoveSkeletonBody()
		{
			addFixNextFunc ("removeSkeletonBody", null, false, FixtureDeal.ConnectWorld);
		}
		/// <summary>
		/// Takes the current skeleton out of the skeleton body group; triggerRemoveSkeletonBody
		/// defers this call.
		/// </summary>
		public void removeSkeletonBody()
		{
			_skeletonBody.removeGroup (sa);
		}
		//*********呼叫动作
		public void updateOption(MonsterOption option)
		{
			if ((option & MonsterOption.optAddDisappear) > 0) {
				// 消失
				disappearCount += 1;
			}
			if ((option & MonsterOption.optRemoveDisappear) > 0) {
				disappearCount -= 1;
			}
			if ((option & MonsterOption.optAddLv1Defense) > 0) {
				// 第一级防御罩
				lv1DefenseCount += 1;
			}
			if ((option & MonsterOption.optRemoveLv1Defense) > 0) {
				lv1DefenseCount -= 1;
			}
			if ((option & MonsterOption.optAddLv2Defense) > 0) {
				// 第二级防御罩
				lv2DefenseCount += 1;
			}
			if ((option & MonsterOption.optRemoveLv2Defense) > 0) {
				lv2DefenseCount -= 1;
			}
			if ((option & MonsterOption.optAddIgnoreBullet) > 0) {
				// 无视子弹
				ignoreBulletCount += 1;
			}
			if ((option & MonsterOption.optRemoveIgnoreBullet) > 0) {
				ignoreBulletCount -= 1;
			}
			if ((option & MonsterOption.optAddStealth) > 0) {
				// 隐身
				stealthCount += 1;
			}
			if ((option & MonsterOption.optRemoveStealth) > 0) {
				stealthCount -= 1;
			}
		}
		/// <summary>
		/// Follows the skeleton: head position plus the config's timer offset, handed to the skill
		/// manager, which returns the position it uses.
		/// </summary>
		public Vector3 updateNodePosition()
		{
			Vector3 head = getAnimateBodyHead ();
			Vector3 offset = data.timerOffset;
			Vector3 pos = head + offset;
			return skillManager.updatePosition(pos);
		}
		//*********
		protected override void updateLayer ()
		{
			base.updateLayer ();
			if (_visible) {
				_combinerNode.gameObject.layer = 9;
			} else {
				_combinerNode.gameObject.layer = 8;
			}
		}
		// *******
		#region Unit Lifecycle methods
		protected override void Awake()
		{
			base.Awake ();
			// unit basic
			sourceGroup = UnitGroup.Hero;
			_stage = 1;
			stageString = ObjectConvert.toString (_stage, null);
			// Starts the sensor counter at 1, so fixtures are created as sensors until a holder
			// removes the count.
			fixtureSensorCount += 1;
			// The combiner node is created here and linked back to this unit; createNode later
			// attaches it under the unit's node.
			_combinerNode = GameObjectCreate.createByPrefab<UnitNode> (UnitNode.className, "HeroBodyNode");
			_combinerNode.unit = this;
		}
		public override void update (float dt)
		{
			base.update (dt);
			// 跟随movieclip移动
			updateNodePosition ();
			// 技能触发
			BattleUI battleUI = baseNode.baseUI as BattleUI;
			// Quality skills are polled each frame only while the skill box is not being touched;
			// a touch end also triggers them through a notification.
			if (!battleUI.skillBox.operationNode.touching) {
				triggerQualityPrepare ();
			}
		}
		private void loadDisplay()
		{
			triggerBloodDisplay ();
			// 显示
			loadDisplay ("particle");
			loadDisplay ("monsterDisplay");
		}
		#endregion
		/// <summary>
		/// Activation starts only after the base creation has finished.
		/// </summary>
		public override void createNow(Dictionary<string, object> parameters)
		{
			base.createNow (parameters);
			// 激活
			triggerActivate ();
		}
		protected override void prepareCreate()
		{
			base.prepareCreate ();
			// data
			hero = _config["hero"] as Hero;
			// The unit data is copied so this monster's health changes do not affect the data
			// shared through _config.
			unitData = (_config["data"] as BattleUnitData).copy() as BattleUnitData;
			// Config index is at least 1, e.g. a robotIndex of 0 uses 1; it must be set after
			// unitData and hero because later lookups depend on them.
			index = Mathf.Max (_config.intValue ("robotIndex"), 1); 
		}
		protected override  void createNode()
		{
			base.createNode ();
			node.addChild (_combinerNode);
			noticeCenter.Post (Unit.CompleteCreateUnitNodeNotification, this);
		}
		protected override void createSkeletonNode()
		{
			base.createSkeletonNode ();
			sa = createSkeletonAnimation (node);
		}
		private SkeletonAnimation createSkeletonAnimation(INode node)
		{
            var sa = createSkeletonAnimation (node, spineKey);
			// Config scale is doubled against the 0.5 base, e.g. skeletonScale 0.5 gives a scale
			// of 1.
			sa.scale = data.skeletonScale / 0.5f;
			// Completion events from the Spine animation state are forwarded to stateComplete.
			sa.state.Complete += delegate(TrackEntry trackEntry) {
				stateComplete (trackEntry);
			};
            _skeletonBody.updateUserBody (sa, Lowercase.Center);
            return sa;
        }
		protected override void createExtraParts()
		{
			// All end-of-battle, defeat, death and interrupt notifications route to
			// forceStopSkill; deleteExtraParts removes each of these registrations.
			base.createExtraParts ();
            // 监听消息 forceStopSkill
            noticeCenter.Register(HeroWin.HeroWinBeginNotification, this, delegate (QuavoLin.NotificationCenter.NotificationMessage msg) {
                forceStopSkill();
            });
            noticeCenter.Register(HeroFail.HeroFailBeginNotification, this, delegate (QuavoLin.NotificationCenter.NotificationMessage msg) {
                forceStopSkill();
            });
            noticeCenter.Register(HeroDefeated.HeroDefeatedBeginNotification, this, delegate (QuavoLin.NotificationCenter.NotificationMessage msg) {
                forceStopSkill();
            });
            noticeCenter.Register(HeroDie.HeroDieBeginNotification, this, delegate (QuavoLin.NotificationCenter.NotificationMessage msg) {
                forceStopSkill();
            });
            noticeCenter.Register (GamePlayNoticeDefine.MonsterSkillInterruptNotification, this, delegate (QuavoLin.NotificationCenter.NotificationMessage msg) {
                forceStopSkill();
            });
            // 技能释放按钮按下
            noticeCenter.Register (PlayerInput.SkillBoxOperationNodeTouchEndNotification, this, delegate(QuavoLin.NotificationCenter.NotificationMessage msg) {
				triggerQualityPrepare ();
			});
			loadDisplay ();
			triggerFollowMaster ();
		}
		/// <summary>
		/// The normal fixture is a polygon from the half collision size on the unit's own game
		/// object, with the Monster layer.
		/// </summary>
		public void createNormalFixture()
		{
			destroyAllFixtures (true);
			currentLayer = UnitLayer.Monster;
			PolygonCollider2DShape shape = new PolygonCollider2DShape (data.collisionSize.x * 0.5f, data.collisionSize.y * 0.5f);
            createFixture (shape, Lowercase.Body, gameObject);
		}
		/// <summary>
		/// Combined form uses a circle on the combiner node whose radius is half the average size,
		/// e.g. a 2x4 box gives radius 1.5.
		/// </summary>
		public void createCombineFixture()
		{
			destroyAllFixtures (true);
			currentLayer = originLayer;
			CircleCollider2DShape shape = new CircleCollider2DShape ((data.collisionSize.x + data.collisionSize.y) * 0.25f);
            createFixture (shape, Lowercase.Body, _combinerNode.gameObject);
		}
		/// <summary>
		/// Chicken form uses a fixed circle of radius 0.5 on the combiner node.
		/// </summary>
		public void createChickenFixture()
		{
			destroyAllFixtures (true);
			currentLayer = originLayer;
			CircleCollider2DShape shape = new CircleCollider2DShape (0.5f);
            createFixture (shape, Lowercase.Body, _combinerNode.gameObject);
		}
		/// <summary>
		/// The combiner node is unlinked from this unit before the base deletes the node tree.
		/// </summary>
		protected override void deleteNode()
		{
			_combinerNode.name = UnitNode.className;
			_combinerNode.unit = null;
			_combinerNode = null;
			base.deleteNode ();
		}
		protected override void deleteExtraParts()
		{
            noticeCenter.RemoveRegister(HeroWin.HeroWinBeginNotification, this);
            noticeCenter.RemoveRegister(HeroFail.HeroFailBeginNotification, this);
            noticeCenter.RemoveRegister(HeroDefeated.HeroDefeatedBeginNotification, this);
            noticeCenter.RemoveRegister(HeroDie.HeroDieBeginNotification, this);
            noticeCenter.RemoveRegister(GamePlayNoticeDefine.MonsterSkillInterruptNotification, this);
            noticeCenter.RemoveRegister(PlayerInput.SkillBoxOperationNodeTouchEndNotification, this);
            hero = null;
			base.deleteExtraParts ();
		}
		/// <summary>
		/// Any existing common skill with the same name is removed first, so triggering again
		/// replaces the skill instead of stacking it.
		/// </summary>
		public override void triggerCommonSkill(UnitSkillConfigObject parameters)
		{
			// 获取技能名称
			string type = parameters.skill;
			removeCommonSkillByName (type);
			// 解析出技能
			List<object> skillConfigs = parameters.parameters;
			// parsedConfigs is a copy of the list, so the parsed entries replace items in the copy and the
			// shared parameters stay unchanged.
			List<object> parsedConfigs = skillConfigs.copy ();
			for (int i = 0; i < parsedConfigs.Count; ++i) {
				// Each entry gets a "className" taken from its effect's "class" so the skill
				// loader can build the effect.
				Dictionary<string, object> skillConfig = skillConfigs[i].toDictionary ().copy ();
				Dictionary<string, object> effect = skillConfig ["effect"].toDictionary ();
				skillConfig ["className"] = effect.stringValue ("class");
				parsedConfigs [i] = skillConfig;
			}
			UnitSkillConfigObject tmpConfig = new UnitSkillConfigObject (type, parsedConfigs, 0);
			// 获取config data
			MonsterUnitData unitData = (MonsterUnitData)this.unitData;
			MonsterSkillData skillData = unitData.getSkillDataByName (type);
			// The monster's own skill list for this name, when present, is attached as the config
			// data.
			if (skillData.skills != null) {
				tmpConfig.data = skillData.skills;
			}
			// trigger
			CommonSkill commonSkill = new CommonSkill ();
			commonSkill.disableTrigger = disableTrigger;
			commonSkill.unit = this;
			commonSkill.sourceId = unitData.instanceId;
			commonSkill.skillName = type;
			commonSkill.loadConfig (tmpConfig);
			_commonSkills.Add (commonSkill);
		}
		protected override void triggerLoadSkillConfig()
		{
			base.triggerLoadSkillConfig ();
			// qualitySkill
			object skillConfig;
			// Without a quality skill config in the creation parameters only the base skills load.
			if (!_config.TryGetValue ("qualitySkillConfig", out skillConfig)) {
				return;
			}
			Dictionary<string, object> configDic = skillConfig.toDictionary ();
			// Every key except "id" is a skill name whose value lists that skill's configs.
			foreach (KeyValuePair<string, object> iter in configDic) {
				string key = iter.Key;
				if (key.equals ("id")) {
					continue;
				}
				triggerCommonSkill (new UnitSkillConfigObject (key, iter.Value.toList (), 0));
			}
		}
		private void triggerInitSkills()
		{
			foreach (CommonSkill skill in _commonSkills.ToArray) {
				skill.triggerInitSkills ();
			}
		}
		public void triggerCanTriggerSkills()
		{
			foreach (CommonSkill skill in _commonSkills.ToArray) {
				skill.triggerCanTriggerSkills ();
			}
		}
		/// <summary>
		/// The forced key makes spineKey return the new skeleton; the old one is taken out of the
		/// body group and its parent before the new one is created.
		/// </summary>
		public void changeSpine(string spine)
		{
			forceSpineKey = spine;
			_skeletonBody.removeGroup (sa);
			sa.removeFromParent ();
			sa = createSkeletonAnimation (node);
		}

        // 强制结束怪物技能，是怪物bug解除装置 使用场景：怪物和英雄过场动画，怪物播技能，被过场动画打断，导致怪物bug
        private void forceStopSkill() {
            // Activation still in progress is marked failed, a fully active monster is forced to
            // deactivate, and all other states stay unchanged.
            if (this.activateStatus == MonsterActivateStatus.Activiting) {
                this.activateStatus = MonsterActivateStatus.ActiveFail;
            } else if (this.activateStatus == MonsterActivateStatus.Actived) {
                this.triggerDeactivate(true);
            }
        }
    }
}
