/*
 * Core of the battle boss: identity, stage, defense and visibility state, animation tracks, damage
 * and healing, and the per-frame action loop. prepareCreate loads the boss and unit data through
 * setIndex before the counter and chase managers read their config. update drains nextAction by
 * invoking the matching trigger method, which may set the next action. Defense, disappear, stealth
 * and sensor counters drive visibility and bullet handling. Damage that drops lives to zero leads,
 * once only, through bossUnactive into bossDeath.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace GamePlay {
	public partial class Boss : BattleUnit {
		/// <summary>
		/// Set by setIndex; it selects the data, the sorting slot and the attract behaviour.
		/// </summary>
		public int index { get; private set; }
		/// <summary>
		/// Cached mirror of whether communityUnit is non-null, kept in sync by its setter, so hot
		/// paths test a bool.
		/// </summary>
		public bool communityExist;
		private CommunityUnit _communityUnit;
		public CommunityUnit communityUnit { get {
			return _communityUnit;
		} set {
			_communityUnit = value;
			communityExist = _communityUnit != null;
		}}
		/// <summary>
		/// The three managers are created in Awake, and their back-references to this boss are
		/// cleared in deleteExtraParts.
		/// </summary>
		public BossCounterManager counterMgr { get; private set;}
		public BossChaseManager chaseMgr { get; private set;}
		public BossSuicideManager suicideMgr { get; private set;}
		protected int _stage = 1;
		public int prevStage { get; private set; }
		public int stage { get {
			return _stage;
		} set {
			// Every assignment runs all steps below, even when the value equals the current stage.
			prevStage = _stage;
			_stage = value;
			
			stageString = _stage.ToString();
			// A stage change clears any pending transform request.
			otherData.BossNeedTransform = false;
			
			// Per-stage collision sizes are keyed by stage string, so stage 3 reads entry "3". A
			// missing entry keeps the previous size.
			var collisionSize = ObjectConvert.toDictionary(data.getOtherConfig("collisionSize"));
			var newCollisionSize = DictionaryConvert.stringValue(collisionSize, stageString);
			if(newCollisionSize != null) {
				data.collisionSize = StringConvert.sizeValue(newCollisionSize).toMP();
				// Resets the leave box flag after the size change.
				leaveBoxExist = false;
			}
			
			otherData.LeaveChaseStatus = LeaveChaseStatus.None;
			removeFixNextFuncLocus();
			
			// Listeners and the skill manager are informed only after the stage fields and
			// collision data are updated.
			noticeCenter.Post(PropRule.PropRuleUpdateTimeStageNotification, this);
			skillManager.updateStage(_stage);
		}}
		/// <summary>
		/// Type tier times the floor base, plus three slots per index. For example, a MiniBoss unit with
		/// index 5 gives 3 * BaseFloor + 15, so units of one type stack by index.
		/// </summary>
		protected override int sortingOrder { get {
			// Basic types other than the three listed keep tier 1.
			var index = 1;
			var basicType = getBasicType();
			if(basicType == BossType.Minion) {
				index = 4;
			} else if(basicType == BossType.MiniBoss) {
				index = 3;
			} else if(basicType == BossType.Boss) {
				index = 2;
			}
			return index * Floor.BaseFloor + this.index * 3;
		}}
		public override bool visible { get {
			return base.visible;
		} set {
			base.visible = value;
			// The defense effect is shown only while the boss is visible and at least one defense
			// count is nonzero.
			if(_defenseExist) {
				if(_lv1DefenseCount + _lv2DefenseCount != 0 && value) {
					_defenseSa.visible = true;
				} else {
					_defenseSa.visible = false;
				}
			}
		}}
		public override float opacity { get {
			return base.opacity;
		} set {
			base.opacity = value;
			if(_defenseExist) {
				_defenseSa.opacity = opacity;
			}
		}}
		protected int _lv1DefenseCount;
		public int lv1DefenseCount { get {
			return _lv1DefenseCount;
		} set {
			_lv1DefenseCount = value;
			updateDefenseEffect();
		}}
		protected int _lv2DefenseCount;
		public int lv2DefenseCount { get {
			return _lv2DefenseCount;
		} set {
			_lv2DefenseCount = value;
			updateDefenseEffect();
		}}
		/// <summary>
		/// Any nonzero value, including a negative one from unbalanced decrements, hides the boss;
		/// only exactly zero shows it.
		/// </summary>
		protected int _disappearCount;
		public int disappearCount { set {
			_disappearCount = value;
			visible = _disappearCount == 0;
		} get {
			return _disappearCount;
		}}
		public override Dictionary<string, SkillConfigObject> skillConfigPlist { get {
			return DataUtils.Instance.bossSkillConfig;
		}}
		public BossData data;
		public BossStatus status;
		public string nextAction;
		public bool isRage;
		public int customIndex;
		public string bossIndex;
		public override bool assailable { get {
			// Stealth makes the boss non-assailable on top of the area and activation checks in
			// getAssailable.
			return getAssailable() && stealthCount == 0;
		}}
		public override float currentLives { get {
			// Reads the unit data on every access, so the cached base field is refreshed each
			// time.
			_currentLives = unitData.health;
			return _currentLives;
		}}
		public override float maxLives { get {
			_maxLives = unitData.maxHealth;
			return _maxLives;
		}}
		public override string unitType { get {
			return UnitType.Boss;
		}}
		protected override float mass { get {
			return UnitMass.Boss;
		}}
		protected override bool sensor { get {
			// Every type except Boss uses sensor colliders.
			return !BossType.Boss.Equals(data.basicType);
		}}
		public override RigidbodyType2D bodyType{ get {
			return RigidbodyType2D.Dynamic;
		}}
		public override UnitLayer originLayer { get {
			return UnitLayer.Boss;
		}}
		protected override string parentName { get {
			// Uses the "parent" other-config key, falling back to the fore skeleton node.
			return data.getStringFromOtherConfig("parent", ShowTag.BattleForeSkeletonNode);
		}}
		public override Vector2 collisionSize { get {
			return data.collisionSize;
		}}
		public override Vector3 damageCenter { get {
			// When fixtures need updating, the skeleton body's center is used instead of the base
			// damage center.
			if(needUpdateFixture) {
				return _skeletonBody.getCenter();
			}
			return base.damageCenter;
		}}
		public override bool waitingDelete { get {
			// Zero lives also counts as waiting for deletion, before any death handling runs.
			return base.waitingDelete || FloatConvert.isZero(currentLives);
		}}
		public bool fixtureSensor{ get {
			return _fixtureSensor;
		} set {
			// Only a real change queues a fixture update, and the update is deferred through
			// addFixNextFunc instead of being applied immediately.
			if(_fixtureSensor == value) {
				return;
			}
			_fixtureSensor = value;
			addChangeFixtureSensor();
		}}
		protected bool _fixtureSensor;
		public int fixtureSensorCount{ get {
			return _fixtureSensorCount;
		} set {
			if(_fixtureSensorCount == value) {
				return;
			}
			_fixtureSensorCount = value;
			// The sensor flag follows the count: on while the count is above zero, off at zero or
			// below.
			fixtureSensor = _fixtureSensorCount > 0;
		}}
		protected int _fixtureSensorCount;
		public void addChangeFixtureSensor() {
			addFixNextFunc(Lowercase.UpdateChangeFixtureSensor, null, false, 3);
		}
		public void updateChangeFixtureSensor() {
			// Only the Body fixtures switch sensor mode.
			updateFixturesSensor(fixtureSensor, new List<string>{ Lowercase.Body });
		}
		public override IUnitConfigData configData { get {
			return data;
		}}
		protected string _spineKey;
		public virtual string spineKey { get {
			// Once cached, the key persists until the reset methods clear or replace it.
			if(_spineKey != null) {
				return _spineKey;
			}
			return _spineKey = data.spineKey;
		}}
		public void boomAnimate(ExtendList<BossBoomNode> nodes,  string key) {
			boomAnimate(nodes, key, ObjectConvert.toDictionary(data.getOtherConfig("break")));
		}
		/// <summary>
		/// Plays a break animation for the given key, defaulting to the current stage. If the key
		/// has no entry and the stage is above 1, the stage-one entry is reused; for example, stage
		/// 3 with only a stage-one list plays from that list. Otherwise nothing plays.
		/// </summary>
		public void boomAnimate(ExtendList<BossBoomNode> nodes, string key, Dictionary<string, object> otherConfig) {
			if(key == null) {
				key = stageString;
			}
			Dictionary<string, object> boomAnime = DictionaryConvert.containsKey(otherConfig, Lowercase.BoomAnime) ? 
				ObjectConvert.toDictionary(otherConfig[Lowercase.BoomAnime]) : null;
			object anime = null;
			object stageOneAnime = null;
			if(boomAnime != null) {
				boomAnime.TryGetValue(key, out anime);
				boomAnime.TryGetValue(CCD.Str_1, out stageOneAnime);
			}
			if(anime == null) {
				if(stage > 1 && stageOneAnime != null) {
					anime = stageOneAnime;
				} else {
					return;
				}
			}
			var boomConfigs = ObjectConvert.toList(anime);
			Dictionary<string, object> config = null;
			// With several configs, one is chosen at random by index.
			if(boomConfigs.Count == 1) {
				config = ObjectConvert.toDictionary(boomConfigs[0]);
			} else {
				config = ObjectConvert.toDictionary(boomConfigs[IntConvert.toCCRandomIndex(boomConfigs.Count)]);
			}
			var name = DictionaryConvert.stringValue(config, CCD.Str_Name);
			var scale = DictionaryConvert.floatValue(config, CCD.Str_Scale, 1f);
			var free = DictionaryConvert.boolValue(config, CCD.Str_Free);
			var boomDic = SingletonData<DataUtils>.Instance.bossBoomAnimes;
			BossBoomAnimeObject boomAnimeObj;
			// A name missing from the shared boom animation table plays nothing.
			if(!boomDic.TryGetValue(name, out boomAnimeObj)) {
				return;
			}
			var spineKey = boomAnimeObj.spineKey;
			var animeName = boomAnimeObj.animeName;
			var boneName = boomAnimeObj.boneName;
			
			var sa = cacheMgr.getSkeletonAnimationForKey(spineKey);
			// The boom skeleton is drawn two z-levels above the boss and copies its scale (times
			// the config scale), position, visibility and opacity. It removes itself after its
			// animation.
			parent.addChild(sa, zOrder + 2);
			sa.scaleX = scaleX * scale;
			sa.scaleY = scaleY * scale;
			sa.position = position;
			sa.visible = visible;
			sa.opacity = opacity;
			sa.runRemoveActionByAnimation(animeName);
			
			// The node is handed back for tracking only when a list is supplied and the config is
			// not marked free.
			if(nodes != null && !free) {
				var node = new BossBoomNode();
				node.sa = sa;
				if(boneName != null) {
					node.boneName = boneName;
				}
				nodes.Add(node);
			}
		}
		
		public virtual bool checkWhetherActivate() {
			// Relies on the ordering of BossStatus: only statuses after Suspend count as
			// activated.
			return status > BossStatus.Suspend;
		}
		public BulletHandleState checkBulletHandle(BulletOption option) {
			// Checks run in priority order. Stealth lets the bullet pass unless IgnoreStealth is
			// set. Level-2 defense always blocks. Level-1 defense blocks unless IgnoreDefense is
			// set.
			if((option & BulletOption.IgnoreStealth) == 0 && stealthCount > 0) {
				return BulletHandleState.Pass;
			}
			if(lv2DefenseCount > 0) {
				return BulletHandleState.Block;
			}
			if((option & BulletOption.IgnoreDefense) == 0 && lv1DefenseCount > 0) {
				return BulletHandleState.Block;
			}
			return BulletHandleState.Hit;
		}
		public bool checkCanTriggerCounterSkill(string skill) {
			return true;
		}
		public bool checkContactSpace() {
			return numSpaceBSContacts > 0 || numSpaceLSContacts > 0 || numSpaceRSContacts > 0 || numSpaceTSContacts > 0;
		}
		public bool checkCanBeAttacked() {
			if(lv1DefenseCount > 0) {
				return false;
			}
			if(lv2DefenseCount > 0) {
				return false;
			}
			return true;
		}
		public bool checkInsideLeaveBox() {
			return checkInsideLeaveBox(leaveBox);
		}
		public virtual bool checkInsideLeaveBox(Rect leaveBox) {
			return leaveBox.Contains(damageCenter);
		}
		public bool checkOutsideLeaveBox() {
			return checkOutsideLeaveBox(leaveBox);
		}
		public virtual bool checkOutsideLeaveBox(Rect leaveBox) {
			return !leaveBox.Contains(damageCenter);
		}
		public virtual bool checkDeathAnimation(string name) {
			// Compares against the Die track's animation name after the rage prefix is applied, so
			// rage death animations also match.
			return StringConvert.equals(name, getAnimateName(getTrackByStatus(BossTrack.Die)));
		}
		
		public override UnitAnimeObject getAnimateConfig(string track) {
			// Missing per-stage animation configs fall back to the stage-one config from stage 2
			// upward.
			var animeConfig = data.getAnimeConfig(track, stageString);
			if(animeConfig != null) {
				return animeConfig;
			}
			if(stage > 1) {
				return data.getAnimeConfig(track, CCD.Str_1);
			}
			return null;
		}
		public override string getTrackByStatus(string track) {
			// Rage prefixes the name: track "Die" becomes "RageDie" and anime "idle" becomes
			// "rage_idle".
			return isRage ? "Rage" + track : track;
		}
		public override string getAnimeByStatus(string anime) {
			return isRage ? "rage_" + anime : anime;
		}
		
		/// <summary>
		/// Switches the main animation track and returns the new animation's duration, or 0 when
		/// nothing plays. A Die track is final: no later call replaces it.
		/// </summary>
		public override float setTrack(string track, bool force, bool needCheckPrevent) {
			if(sa == null) {
				return 0f;
			}
			if(StringConvert.equals(_track, BossTrack.Die)) {
				return 0f;
			}
			if(!force && StringConvert.equals(_track, track)) {
				return 0f;
			}
			var animeConfig = getAnimateConfig(track);
			if(animeConfig == null) {
				return 0f;
			}
			if(_track != null) {
				// When prevention checks are requested, a config that lists the current track
				// among its preventers refuses the switch.
				if(needCheckPrevent && animeConfig.preventByExist && !IntConvert.isNotFound(animeConfig.preventBy.IndexOf(_track))) {
					return 0f;
				}
				// The skill manager is told the old track has ended before the new one is
				// recorded.
				skillManager.updateTrack(_track);
				_track = null;
			}
			_track = track;
			_animes[_track] = animeConfig;
			// A config without an animation name keeps the default skin. In that case a Die track
			// calls bossDie at once, because no completion event will follow.
			if(!animeConfig.animateNameExist) {
				sa.skeleton.SetSkin("default");
				if(StringConvert.equals(_track, BossTrack.Die)) {
					bossDie();
				}
				return 0f;
			}
			var animateName = getAnimateName(animeConfig);
			var trackEntry = setTrack(0, animateName, animeConfig.loop, animeConfig.timeScale, _track);
			if(trackEntry == null) {
				return 0f;
			}
			_trackDelayInfo[_track] = trackEntry.Animation.Duration;
			
			if(animeConfig.skillsExist) {
				foreach(Dictionary<string, object> skill in animeConfig.skills) {
					Dictionary<string, object> parameters = null;
					object skillParams;
					if(skill.TryGetValue("params", out skillParams)) {
						// Skill params are copied before the skeleton, scale node and track are
						// added, so the shared animation config is not modified.
						parameters = DictionaryConvert.copy(ObjectConvert.toDictionary(skillParams));
					} else {
						parameters = new Dictionary<string, object>();
					}
					parameters["skeletonAnimation"] = sa;
					parameters["scaleNode"] = node;
					parameters["track"] = _track;
					
					var paramsObj = new TriggerSkillParamsObject();
					paramsObj.className = DictionaryConvert.stringValue(skill, "class");
					paramsObj.tag = DictionaryConvert.stringValue(skill, "tag");
					paramsObj.needReset = DictionaryConvert.boolValue(skill, "needReset");
					paramsObj.needRemove = DictionaryConvert.boolValue(skill, "needRemove");
					paramsObj.parameters = parameters;
					paramsObj.order = DictionaryConvert.intValue(skill, "order");
					triggerFixNextFuncSkill(paramsObj);
				}
			}
			if(animeConfig.effectExist) {
				var effect = animeConfig.effect;
				var effectSa = cacheMgr.getSkeletonAnimationForKey(effect.key);
				node.addChild(effectSa, effect.z);
				effectSa.runRemoveActionByAnimation(effect.animation);
			}
			return trackEntry.Animation.Duration;
		}
		public override void setBodyPosition(Vector3 position) {
			if(communityExist) {
				// The community unit is moved together with the boss body.
				_communityUnit.setBodyPosition(position);
			}
			base.setBodyPosition(position);
		}
		public void setAnimeType(string animeType, string otherConfigKey) {
			if(animeType == null) {
				return;
			}
			var spliceKey = data.getSpliceKey(otherConfigKey);
			if(spliceKey == null) {
				return;
			}
			setOtherInfo(spliceKey, animeType);
		}
		
		public override void hurt(float change) {
		}
		public override void hurt(float change, Unit triggerUnit) {
			var hurtObj = new BattleHurtObj(triggerUnit, this, change);
			hurtWithObj(hurtObj);
		}
		public override bool hurtWithObj(HurtObj obj) {
			// Defense blocks the hit unless the hurt object asks to skip checks.
			if(!obj.ignoreCheck && !checkCanBeAttacked()) {
				return false;
			}
			// Only battle hurts go through the base hurt handling; plain HurtObj instances, such
			// as the one from suicideOfficial, skip it.
			if(obj is BattleHurtObj) {
				if(!base.hurtWithObj(obj)) {
					return false;
				}
			}
			// A negative actual change is rejected after the base step, so no notifications or
			// lives change happen.
			if(obj.actualChange < 0) {
				return false;
			}
			skillManager.triggerDamage(obj);
			var unitUnderAttackObj = new UnitUnderAttackObject(obj.type, sa);
			skillManager.unitUnderAttack(unitUnderAttackObj);
			noticeCenter.Post(GamePlayNoticeDefine.UnitUnderAttackNotification, this, unitUnderAttackObj);
			
			if(obj.hasSoundEffect) {
				soundManager.addSound(new SoundInfo(SoundDefine.EnemyHit, 0.9f));
			}
			if(obj.hasBloodDisplay && (BattleDataHandler.Instance.option & BattleOption.DamageDisplay) > 0) {
				var displayObj = new TextDisplayObject();
				displayObj.change = obj.actualChange;
				displayObj.mode = ComputeMode.Sub;
				displayObj.lighting = true;
				if(obj is BattleHurtObj) {
					var battleHurtObj = (BattleHurtObj)obj;
					// The text display records a source group only when the attacker is in the
					// hero group.
					if(UnitGroup.Hero.Equals(battleHurtObj.triggerUnit.group)) {
						displayObj.sourceGroup = battleHurtObj.triggerUnit.group;
					}
				}
				skillManager.addTextDisplay(displayObj);
			}
			
			// Lives fall by the actual change; for example, an actualChange of 30 applies -30.
			var change = -1f * obj.actualChange;
			unitData.changeLives(change);
			
			var livesDisplayObj = new UnitLivesDisplayObject();
			livesDisplayObj.change = change;
			skillManager.refreshLives(livesDisplayObj);
			
			bossDamage(obj.contact);
			
			// Starts death handling if lives have reached zero and deletion has not started yet.
			bossUnactive();
			
			return true;
		}
		
		public override void cure(float change) {
			// Healing has no defense check and always succeeds. Unlike damage text, heal text does
			// not depend on the damage display option.
			cureWithObj(new CureObj(this, this, change));
		}
		public override bool cureWithObj(CureObj obj) {
			unitData.changeLives(obj.actualChange);
			
			var livesDisplayObj = new UnitLivesDisplayObject();
			livesDisplayObj.change = obj.actualChange;
			skillManager.refreshLives(livesDisplayObj);

			if(obj.hasBloodDisplay) {
				var displayObj = new TextDisplayObject();
				displayObj.change = obj.actualChange;
				displayObj.mode = ComputeMode.Add;
				displayObj.type = TraceDataDefine.sa;
				skillManager.addTextDisplay(displayObj);
			}
			
			return true;
		}
		
		public void suicide() {
			suicideMgr.startSuicide();
		}
		public virtual void suicide(bool byDamage) {
			suicideMgr.startSuicide();
		}
		public virtual void suicideByVisible(bool visible = false) {
			suicideMgr.startSuicide(visible);
		}
		
		public void suicideByFail() {
			// Without a Fail animation the boss suicides plainly; with one, the fail exit type is
			// recorded first.
			var animeConfig = getAnimateConfig(BossTrack.Fail);
			if(animeConfig == null) {
				suicide();
				return;
			}
			suicideByExitType(BossExitType.Fail);
		}
		public void suicideByWin() {
			// Without a Win animation nothing happens at all.
			var animeConfig = getAnimateConfig(BossTrack.Win);
			if(animeConfig == null) {
				return;
			}
			suicideByExitType(BossExitType.Win);
		}
		public void suicideByExitType(BossExitType exitType) {
			// The exit type is stored before the suicide manager starts.
			otherData.exitType = exitType;
			suicide();
		}
		public void suicideOfficial(bool visible) {
			// Lives are recorded before the hurt below brings them to zero.
			otherData.UnitSuicide = true;
			otherData.UnitSuicideHealth = currentLives;
			// Inflicts the full current lives as damage, skipping defense checks and all sound,
			// blood and animation effects.
			var hurtObj = new HurtObj(this, currentLives) {
				hasAnimate = false,
				hasBloodDisplay = false,
				hasSoundEffect = false,
				
				ignoreCheck = true
			};
			hurtWithObj(hurtObj);
			skillManager.removeAllMixAnimation();
			// The boss is hidden if it is outside the leave box or the caller did not ask to keep
			// it visible.
			if(!checkInsideLeaveBox() || !visible) {
				this.visible = false;
			}
		}
		
		/// <summary>
		/// Strips trailing digits: "laser12" gives "laser".
		/// </summary>
		public void resolveName(string skillName, out string name) {
			var end = 0;
			for(int i = skillName.Length - 1; i >= 0; i--) {
				var c = skillName[i];
				if(c < '0' || c > '9') {
					end = i;
					break;
				}
			}
			name = skillName.Substring(0, end + 1);
		}
		/// <summary>
		/// Parses a "stage" prefix, digits and a name: "stage2chase" sets stage to 2 and name to
		/// "chase". Without the prefix or without digits it returns false, sets name to null and
		/// leaves stage unchanged.
		/// </summary>
		public bool resolveName(string chaseName, out string name, ref int stage) {
			name = null;
			if(!chaseName.StartsWith("stage", StringComparison.Ordinal)) {
				return false;
			}
			var start = "stage".Length;
			var end = start;
			while(end < chaseName.Length) {
				var c = chaseName[end];
				if(c < '0' || c > '9') {
					break;
				}
				end++;
			}
			if(start == end) {
				return false;
			}
			var stageText = chaseName.Substring(start, end - start);
			stage = ObjectConvert.toInt(stageText);
			name = chaseName.Substring(end, chaseName.Length - end);
			return true;
		}
		
		public AttractType attractType { get {
			var index = this.index;
			// The listed index values map to Resource or Energy, and every index above 6000 counts
			// as Resource.
			if(index == 2054 || index == 3025 || index == 3026 || index > 6000) {
				return AttractType.Resource;
			} else if(index == 2099) {
				return AttractType.Energy;
			}
			return AttractType.None;
		}}
		public void checkCanAttract(Vector3 targetPosition, AttractType type, float range, bool magnet, Rect magnetBox) {
			// The caller's type flags must overlap this boss's attract type.
			if((type & attractType) == 0) {
				return;
			}
			var position = bodyCenter;
			var screenAttract = MultiplyRule.screenAttract && battleData.spaceBox.Contains(position);
			var forceAttract = magnet && magnetBox.Contains(position);
			// The boss is within reach if the screen-attract rule holds inside the space box, or
			// if it is inside the magnet box, or if it is within range of the target.
			if(!screenAttract && !forceAttract && Vector3.Distance(position, targetPosition) > range) {
				return;
			}
			
			var index = this.index;
			// Each listed index sets its drop flags; indices not listed only get the force-attract
			// mark.
			if(index == 2054 || index == 3025 || index == 3026) {
				otherData.UnitDropGold = true;
			} else if(index == 2099) {
				otherData.UnitDropEventItem = true;
			} else if(index == 6001 || index == 6002 || index == 6005) {
				otherData.UnitDropFuel = true;
			} else if(index == 6003) {
				otherData.UnitDropShipEnergy = true;
			} else if(index == 6004) {
				otherData.UnitDropMagnet = true;
			} else if(index == 6006) {
				otherData.UnitDropGold = true;
				otherData.UnitDropFuel = true;
				otherData.UnitDropShipEnergy = true;
				otherData.UnitDropMagnet = true;
				otherData.UnitDropBoxItem = true;
			} else if(index == 6007 || index == 6008) {
				otherData.UnitDropBoxItem = true;
			}
			otherData.attractByForce = true;
			
			// Ends the boss through the suicide manager with visible left at its default of false.
			suicideByVisible();
		}
		
		public virtual void setIndex(int index) {
			this.index = index;
			var battleData = (BattleData)baseNode.baseData;
			
			object bossData;
			if(_config.TryGetValue(Lowercase.BossData, out bossData)) {
				// Data from the config takes precedence over team data, and either source is
				// copied so per-unit changes stay local.
				this.data = (bossData as BossData).copy() as BossData;
			} else {
				this.data = battleData.bossTeamData.getBossDataForIndex(this.index).copy() as BossData;
			}
			
			object unitData;
			if(_config.TryGetValue(OtherDefine.UnitData, out unitData)) {
				this.unitData = (unitData as BossUnitData).copy() as BossUnitData;
			} else {
				// Falls back to team unit data, which uses bossIndex and customIndex, so those
				// must be set before this call.
				this.unitData = battleData.bossTeamData.getBossUnitData(this.index, bossIndex, customIndex).copy() as BossUnitData;
			}
			
			object collisionSize;
			if(_config.TryGetValue(CCD.Str_CollisionSize, out collisionSize)) {
				var collisionSizeDic = ObjectConvert.toDictionary(collisionSize);
				var width = ObjectConvert.toFloat(collisionSizeDic[CCD.Str_Width]).toMP();
				var height = ObjectConvert.toFloat(collisionSizeDic[CCD.Str_Height]).toMP();
				this.data.collisionSize = new Vector2(width, height);
				
				// Unless resetScale is false, the skeleton scale becomes the larger side over the
				// configured length; for example, a width of 2, a height of 1 and a length of 4
				// give 0.5.
				var resetSkeletonScale = DictionaryConvert.boolValue(collisionSizeDic, Lowercase.ResetScale, true);
				if(resetSkeletonScale) {
					var length = this.data.getFloatFromOtherConfig(CCD.Str_Length, 0f).toMP();
					this.data.skeletonScale = Mathf.Max(width, height) / length;
				}
			}
		}
		
		public override float speedMutiple { set {
			var speedMutiple = value;
			// Missiles never speed up beyond 1; slower multiples pass unchanged.
			if(data.isMissile && speedMutiple > 1f) {
				speedMutiple = 1f;
			}
			base.speedMutiple = speedMutiple;
		}}
		
		protected override void Awake() {
			base.Awake();
			
			group = UnitGroup.Boss;
			sourceGroup = group;
			_stage = 1;
			stageString = ObjectConvert.toString(_stage);
			counterMgr = new BossCounterManager(this);
			chaseMgr = new BossChaseManager(this);
			suicideMgr = new BossSuicideManager(this);
			status = BossStatus.None;
			_fixtureSensor = false;
			_lv1DefenseCount = 0;
			_lv2DefenseCount = 0;
			_fixAngleType = FixAngleType.BehindShoulder;
			currentDelay = 0f;
		}
		
		public override void update(float dt) {
			base.update(dt);
			
			// The delay only accumulates once the boss is past Suspend.
			if((status).CompareTo(BossStatus.Suspend) > 0) {
				currentDelay += dt;
			}
			
			// trigger each frame
			while(nextAction != null) {
				var methodName = CommonDefine.trigger + nextAction;
				nextAction = null;
				
				if(currentLives > 0f) {
					var invoked = invokeMethod(methodName, null);
					if(!invoked) {
						break;
					}
				}
			}
			if(_defenseExist) {
				_defenseSa.position = getAnimateBodyCenter();
			}
			
			suicideMgr.update(dt);
		}
		public override void midUpdate(float dt) {
			updateNodePosition();
			
			if(communityExist) {
				// With a community unit, the skeleton is placed at that unit's bone world
				// position, converted into this node's space.
				_communityUnit.setBodyPosition(position);
				sa.position = Vector3Convert.toTargetV3(
					new Vector3(_communityUnit.bone.WorldX, _communityUnit.bone.WorldY),
					_communityUnit.sa,
					node);
			}
			
			base.midUpdate(dt);
		}
		
		public override void createNow(Dictionary<string, object> parameters) {
			base.createNow(parameters);
			
			// The rule manager is notified only after base creation completes.
			ruleMgr.completeCreateBoss(this);
		}
		protected override void prepareCreate() {
			base.prepareCreate();
			
			// These indices are read first because setIndex uses them to look up unit data.
			customIndex = ObjectConvert.toInt(_config[OtherDefine.CustomIndex]);
			bossIndex = ObjectConvert.toString(_config[Lowercase.BossIndex]);
			
			// The robot index is clamped to at least 1.
			setIndex(Mathf.Max(ObjectConvert.toInt(_config[Lowercase.RobotIndex]), 1));
			
			// The managers load their config after data is set, and resetFixDirection needs both
			// data and unit data.
			counterMgr.loadConfig(_config);
			chaseMgr.loadConfig(_config);
			
			resetFixDirection();
		}
		protected override void createNode() {
			base.createNode();
			
			createCommunity();
		}
		protected override void createSkeletonNode() {
			base.createSkeletonNode();
			
			sa = createSkeletonAnimation(node);
		}
		protected SkeletonAnimation createSkeletonAnimation(INode node) {
			var skeletonAnimation = createSkeletonAnimation(node, spineKey);
			// The data scale is divided by 0.5, so a skeleton scale of 0.5 gives 1.
			skeletonAnimation.scale = data.skeletonScale / 0.5f;
			
			skeletonAnimation.state.Complete += 
				delegate(Spine.TrackEntry trackEntry) {
					// A finished death animation calls bossDie; every other completion goes to
					// stateComplete.
					if(checkDeathAnimation(trackEntry.Animation.Name)) {
						bossDie();
					} else {
						stateComplete(trackEntry);
					}
				};
			return skeletonAnimation;
		}

		protected override void createBody() {
			base.createBody();
			
			// The body switches to kinematic after base creation.
			bodyType = RigidbodyType2D.Kinematic;
		}
		protected override void createExtraParts() {
			base.createExtraParts();
			
			// The space contact counters start at zero and are raised by increaseContactSpace when
			// the unit data ignores contact space.
			presolveContactCSBCount = 0;
			presolveContactCSTCount = 0;
			presolveContactCSLCount = 0;
			presolveContactCSRCount = 0;
			
			var unitData = (BossUnitData)this.unitData;
			if(unitData.ignoreContactSpace) {
				increaseContactSpace();
			}
			
			presolveContactEnemyCount = 0;
			// For every type except Boss, collisions with other units are turned off through this
			// counter.
			if(!BossType.Boss.Equals(getBasicType())) {
				presolveContactEnemyCount = 1;
			}
			
			if(unitData.ignoreBullet) {
				ignoreBulletCount++;
			}
			
			// Each boss gets a fresh per-stage chase counter map.
			otherData.BossStageChaseCount = new Dictionary<string, int>();
			
			isRage = unitData.isRage;
			// Goes through the speedMutiple setter, so missiles stay capped at 1.
			speedMutiple = MultiplyRule.speedMultiply;
		}
		
		protected override void deleteNode() {
			// The defense effect and community unit are removed before base deletion.
			INodeChild.removeFromParent(ref _defenseSa);
			
			removeCommunity();
			
			base.deleteNode();
		}
		protected override void deleteExtraParts() {
			base.deleteExtraParts();
			
			// The managers lose their back-reference to the boss.
			counterMgr.boss = null;
			chaseMgr.boss = null;
			suicideMgr.boss = null;
		}
		
		public float currentDelay;
		
		protected virtual void loadDisplay() {
			triggerBloodDisplay();
			
			triggerLivesDisplay();
			
			loadDisplay(OtherDefine.Particle);
		}
		
		public virtual void bossDeath() {
			// Marks deletion first so bossUnactive will not run death again, then pauses the
			// skeleton body.
			prepareDelete = true;
			skillManager.prepareDeleteUnit();
			noticeCenter.Post(GamePlayNoticeDefine.PrepareDeleteUnitNotification, this);
			
			_skeletonBody.isPause = true;
		}
		public virtual void bossDie() {
		}
		public virtual void bossDamage(Contact contact) {
		}
		public virtual bool bossUnactive() {
			// Death starts only once: at zero lives and before deletion has begun.
			if(currentLives > 0) {
				return false;
			}
			if(prepareDelete) {
				return false;
			}
			bossDeath();
			return true;
		}
	}
}
