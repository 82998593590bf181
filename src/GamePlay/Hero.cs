/*
 * Runs the player-controlled battle unit. It turns touch, gamepad and skill-box input into named
 * skills started through triggerSkillInterval. Attack and monster requests are queued on the
 * battle command manager while the attack is cooling down or a summoned monster is still active.
 * The unit tracks the monsters it has summoned, and a combined monster, when set, takes over its
 * position, velocity, facing and collision size. Several counters (static, invincible, decelerate,
 * fixture sensor) each drive a matching boolean. Setup runs in this order: Awake builds the body
 * and gun nodes, prepareCreate loads the hero data, createNode attaches the nodes, and createNow
 * starts the creation and init skills.
 */
namespace GamePlay
{
	using global::System;
	using global::System.Collections.Generic;
	using global::Spine;
	using global::Spine.Unity;
	using global::UnityEngine;

	/// <summary>
	/// Also serves as the skill box's listener and as the listener of its own HeroAttackManager, so
	/// UI touches and attack-manager callbacks both land here.
	/// </summary>
	public class Hero : global::GamePlay.BattleUnit, SkillBoxDelegate, HeroAttackManagerDelegate
	{
		/// <summary>
		/// Holds the last key built by spineKey; the getter rebuilds it on every read unless
		/// forceSpineKey is set.
		/// </summary>
		private string _spineKey;
		/// <summary>
		/// Body width and height come from the "body" config, converted with FloatConvert.toMP and
		/// loaded in the heroId setter. They give the body polygon's half extents and the collision
		/// size when no monster is combined.
		/// </summary>
		private float _width;
		private float _height;
		/// <summary>
		/// _direct is the facing actually applied. _fixDirect, when not None, overrides every value
		/// assigned to direct.
		/// </summary>
		private global::HeroDirect _direct;
		private global::HeroDirect _fixDirect;
		/// <summary>
		/// Cached colliders, so that createFixture builds the body collider only once. Every
		/// destroy and delete path resets them to null so they are rebuilt afterwards.
		/// </summary>
		private global::UnityEngine.PolygonCollider2D _bodyFixture;
		private global::UnityEngine.PolygonCollider2D _gunFixture;
		/// <summary>
		/// Child nodes created in Awake, attached in createNode and given their own layers in
		/// updateLayer. The body and gun colliders live on them.
		/// </summary>
		private global::GamePlay.UnitNode _bodyNode;
		private global::GamePlay.UnitNode _gunNode;
		/// <summary>
		/// Only written through the fixtureSensorCount setter; the sensor is on while the count is
		/// above zero.
		/// </summary>
		private bool _fixtureSensor;
		private int _fixtureSensorCount;
		/// <summary>
		/// _isStatic follows _staticCount the same way; _invincibleCount and _decelerateCount drive
		/// isInvincible and isDecelerate.
		/// </summary>
		private bool _isStatic;
		private int _staticCount;
		private int _invincibleCount;
		private int _decelerateCount;
		private global::HeroId _heroId;

		/// <summary>
		/// Copied from the hero data's gun object in the heroId setter. When it is false, no gun
		/// collider is made and a change of facing does not ask for a gun rebuild.
		/// </summary>
		protected bool hasGun;
		/// <summary>
		/// Set by changeSpine. When not null, it replaces the skin-based key returned by spineKey.
		/// </summary>
		protected string forceSpineKey;
		public global::HeroStatus status;
		/// <summary>
		/// Joystick vector read by the fly-move skill. It is forced to zero when the hero becomes
		/// static, gets a combined monster, or cannot be operated.
		/// </summary>
		public global::UnityEngine.Vector3 stickDirection;
		/// <summary>
		/// Filled from the "defaultSpeed" entry of the source data's "params"; it becomes 0 when
		/// the entry is missing.
		/// </summary>
		public float speed;
		private Monster _combineMonster;
		/// <summary>
		/// Monsters summoned by this hero. The loops here read each element as a Monster. New
		/// monster skills start directly only while the list is empty.
		/// </summary>
		public global::System.Collections.Generic.List<global::GamePlay.Unit> monsters;
		public int presolveMonsterContactBossCount;
		/// <summary>
		/// Raised by the direct setter when the hero has a gun. resetGunFixture clears it after
		/// rebuilding the gun collider.
		/// </summary>
		public bool isResetGunFixture;
		public bool isFlyFloat;
		public bool isFlyMove;
		public bool isInvincible;
		/// <summary>
		/// While its result is true, every hurt that would otherwise land is counted in
		/// otherData.ignoreHurtCount and dropped.
		/// </summary>
		public global::BoolObject ignoreHurtObject;
		/// <summary>
		/// Awake gives it a default of 3. The heroId setter then overwrites it with "reviveTime"
		/// from params, or 0 if that entry is missing.
		/// </summary>
		public float changeTime;
		public bool limitInSpace;
		public global::UnityEngine.Vector3 decelerateValue;
		/// <summary>
		/// When true, checkCanResetAnimate refuses even in Normal status.
		/// </summary>
		public bool animationFixed;

		/// <summary>
		/// Player movement input is accepted only when no monster is combined, the hero is not
		/// static, its node exists and that node is not paused.
		/// </summary>
		public bool checkCanBeOperated()
		{
			return this.combineMonster == null && this.isStatic == false && this.nodeExist == true && this.node.paused == false;
		}

		/// <summary>
		/// Damage is refused while invincible, once health is at or below zero, or while merged
		/// with a monster. hurtWithObj checks this first.
		/// </summary>
		public bool checkCanDeductBlood()
		{
			if (this.isInvincible == true)
			{
				return false;
			}
			if (this.data.health <= 0f)
			{
				return false;
			}
			if (this.combineMonster != null)
			{
				return false;
			}
			return true;
		}

		public bool checkCanBeAttacked()
		{
			return this.isInvincible == false;
		}

		/// <summary>
		/// checkCanPickUp applies the same rule: Normal status and lives above zero.
		/// </summary>
		public bool checkCanTriggerSkill()
		{
			return this.status == global::HeroStatus.Normal && this.currentLives > 0f;
		}

		public bool checkCanPickUp()
		{
			return this.status == global::HeroStatus.Normal && this.currentLives > 0f;
		}

		/// <summary>
		/// The data argument is not read. The answer depends only on whether any summoned monster
		/// is still in the list.
		/// </summary>
		public bool checkCanTriggerMonster(MonsterUnitData data)
		{
			return this.monsters.Count == 0;
		}

		public bool checkCanResetAnimate()
		{
			return this.status == global::HeroStatus.Normal && this.animationFixed == false;
		}

		/// <summary>
		/// Events are blocked when the hero is out of electricity or out of time, and when it is
		/// marked for deletion.
		/// </summary>
		public bool checkCanTriggerEvent()
		{
			return this.status != global::HeroStatus.OutOfElectricity && this.status != global::HeroStatus.OutOfTime && this.waitingDelete == false;
		}

		/// <summary>
		/// While presolveContactEnemyCount is positive, the boss contact is disabled. The skill
		/// manager is still told about it in every case, and the begin and end handlers below
		/// follow the same rule.
		/// </summary>
		public void presolveContactWithBoss(Contact contact)
		{
			if (this.presolveContactEnemyCount > 0)
			{
				contact.setEnabled(false);
			}
			this.skillManager.presolveContactWithBoss(contact);
		}

		public void beginContactWithBoss(Contact contact)
		{
			if (this.presolveContactEnemyCount > 0)
			{
				contact.setEnabled(false);
			}
			this.skillManager.beginContactWithBoss(contact);
		}

		public void endContactWithBoss(Contact contact)
		{
			if (this.presolveContactEnemyCount > 0)
			{
				contact.setEnabled(false);
			}
			this.skillManager.endContactWithBoss(contact);
		}

		public override global::GamePlay.UnitAnimeObject getAnimateConfig(string track)
		{
			return this.data.getAnimeConfig(track, null);
		}

		public global::System.Collections.Generic.Dictionary<string, object> getAttackConfig(string key)
		{
			return ObjectConvert.toDictionary(this.data.getWeaponConfig(key), null);
		}

		/// <summary>
		/// Uses the bullet's own shoot bone and falls back to the gun bone from the hero data when
		/// the bullet gives none.
		/// </summary>
		private string getShootBoneNameByData(global::GamePlay.HeroBulletData data)
		{
			string boneName = data.shootBone;
			if (boneName == null)
			{
				boneName = this.data.otherGunObject.gunBone;
			}
			return boneName;
		}

		/// <summary>
		/// Reads the bone's skeleton coordinates, converts them to world space through the skeleton
		/// animation, then into the battle node's space. The bullet offset is added with X mirrored
		/// by scaleX. For example, shootOffsetX 10 with scaleX -1 adds -10.
		/// </summary>
		private global::UnityEngine.Vector3 getShootPositionByData(global::GamePlay.HeroBulletData data)
		{
			float scaleX = this.scaleX;
			string name = this.getShootBoneNameByData(data);
			Spine.Bone bone = this.sa.skeleton.FindBone(name);
			Vector3 position = new Vector3(bone.WorldX, bone.WorldY);
			Vector3 local = this.sa.convertToWorldSpace(position);
			local = this.baseNode.convertToNodeSpace(local);
			Vector3 shootPosition = new Vector3(data.shootOffsetX * scaleX, data.shootOffsetY) + local;
			return shootPosition;
		}

		/// <summary>
		/// Returns the first summoned monster whose unitData is the same reference as data, or null
		/// when none matches.
		/// </summary>
		private Monster getMonsterByData(MonsterUnitData data)
		{
			Monster result = null;
			foreach (Monster monster in this.monsters)
			{
				if (data == monster.unitData)
				{
					result = monster;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// While merged, the combined monster's size is used, so collision checks follow the body
		/// the player actually sees.
		/// </summary>
		public override Vector2 collisionSize
		{
			get
			{
				if (this.combineMonster != null)
				{
					return this.combineMonster.collisionSize;
				}
				return new Vector2(this._width, this._height);
			}
		}

		public Dictionary<string, object> getBaseAttackConfig(string key)
		{
			return this.getAttackConfig(key);
		}

		/// <summary>
		/// A "location" entry in the bullet config puts the bullet at a room location. Otherwise
		/// the shoot-bone position is used, raised by the instance's hOffset after
		/// FloatConvert.toMP.
		/// </summary>
		public global::GamePlay.HeroBulletPostionObject getBulletPositionConfig(global::GamePlay.HeroAttackInstance instance)
		{
			global::System.Collections.Generic.Dictionary<string, object> bulletConfig = instance.bulletData.config;
			global::System.Collections.Generic.Dictionary<string, object> location = DictionaryConvert.dictionaryValue<string, object>(bulletConfig, "location", null);
			if (location != null)
			{
				Vector3 roomLocationVec = this.getRoomLocationVec(location, false);
				return new global::GamePlay.HeroBulletPostionObject(roomLocationVec, this.scaleX);
			}
			float hOffset = instance.hOffset;
			Vector3 shootPosition = this.getShootPositionByData(instance.bulletData);
			float scaleX = this.scaleX;
			shootPosition = new Vector3(shootPosition.x, shootPosition.y + FloatConvert.toMP(hOffset));
			return new global::GamePlay.HeroBulletPostionObject(shootPosition, scaleX);
		}

		/// <summary>
		/// The order matters. The deduct and ignore gates come first. A BattleHurtObj must then
		/// pass the base hurt logic, while other hurt kinds skip it. A zero actual change, or a
		/// refused attacked event, ends the call with false. Only a hurt that got this far plays
		/// sound, shows the effect and notifies listeners.
		/// </summary>
		public override bool hurtWithObj(global::GamePlay.HurtObj obj)
		{
			if (!this.checkCanDeductBlood())
			{
				return false;
			}
			if (this.ignoreHurtObject.result)
			{
				this.otherData.ignoreHurtCount++;
				return false;
			}
			if (obj is global::GamePlay.BattleHurtObj)
			{
				global::GamePlay.BattleHurtObj battleHurtObj = (global::GamePlay.BattleHurtObj)obj;
				float actualChange = battleHurtObj.actualChange;
				if (!base.hurtWithObj(obj))
				{
					return false;
				}
			}
			if (FloatConvert.isZero(obj.actualChange))
			{
				return false;
			}
			if (!this.triggerAttackedEvent(obj))
			{
				return false;
			}
			string sex = this.data.getStringFromOtherConfig("sex", null);
			if (sex == "male")
			{
				// CCRANDOM % 2 + 1 gives 1 or 2 when CCRANDOM is non-negative, so the key ends in
				// "_01" or "_02". The sound set is chosen by the "sex" entry of the other config.
				this.soundManager.addSound(string.Format("HeroHurt_{0:00}", global::RandomSync.CCRANDOM % 2 + 1));
			}
			else
			{
				this.soundManager.addSound(string.Format("HeroineHurt_{0:00}", global::RandomSync.CCRANDOM % 2 + 1));
			}
			this.triggerAttackedEffect();
			global::GamePlay.UnitUnderAttackObject underAttackObj = new global::GamePlay.UnitUnderAttackObject(obj.type, this.sa);
			this.skillManager.unitUnderAttack(underAttackObj);
			this.noticeCenter.Post(GamePlayNoticeDefine.UnitUnderAttackNotification, this, underAttackObj, false);
			return true;
		}

		/// <summary>
		/// Sends the damage to the hero's skill manager and also to the combined monster's skill
		/// manager, so skills on both bodies react.
		/// </summary>
		private bool triggerAttackedEvent(global::GamePlay.HurtObj obj)
		{
			this.skillManager.triggerDamage(obj);
			if (this.combineMonster != null)
			{
				this.combineMonster.skillManager.triggerDamage(obj);
			}
			return true;
		}

		public override void hurt(float change)
		{
		}

		/// <summary>
		/// Wraps the raw change in a BattleHurtObj with the trigger unit as source, so it goes
		/// through all the gates in hurtWithObj.
		/// </summary>
		public override void hurt(float change, global::GamePlay.Unit triggerUnit)
		{
			global::GamePlay.BattleHurtObj hurtObj = new global::GamePlay.BattleHurtObj(triggerUnit, this, change);
			this.hurtWithObj(hurtObj);
		}

		/// <summary>
		/// changeLives returns the amount actually applied. The lives display gets the requested
		/// change, while the floating text shows the applied amount and appears only when
		/// hasBloodDisplay is set.
		/// </summary>
		public override bool cureWithObj(global::GamePlay.CureObj obj)
		{
			float actualChange = this.data.changeLives(obj.actualChange);
			global::GamePlay.UnitLivesDisplayObject unitLivesDisplayObject;
			unitLivesDisplayObject = new global::GamePlay.UnitLivesDisplayObject();
			unitLivesDisplayObject.change = obj.actualChange;
			this.skillManager.refreshLives(unitLivesDisplayObject);
			if (obj.hasBloodDisplay)
			{
				global::GamePlay.TextDisplayObject textDisplayObject = new global::GamePlay.TextDisplayObject();
				textDisplayObject.change = actualChange;
				textDisplayObject.mode = global::GamePlay.ComputeMode.Add;
				this.skillManager.addTextDisplay(textDisplayObject);
			}
			return true;
		}

		public override void cure(float change)
		{
			this.cureWithObj(new global::GamePlay.CureObj(this, this, change));
		}

		/// <summary>
		/// Returns the new animation's duration, or 0 when nothing changed. A request is skipped
		/// when there is no skeleton, when the track is the same and force is off, or when no
		/// config exists. With needCheckPrevent, it is also refused if the current track is in the
		/// config's preventBy list.
		/// </summary>
		public override float setTrack(string track, bool force, bool needCheckPrevent)
		{
			if (this.sa == null)
			{
				return 0f;
			}
			if (!force && StringConvert.equals(this._track, track))
			{
				return 0f;
			}
			global::GamePlay.UnitAnimeObject animateConfig = this.getAnimateConfig(track);
			if (animateConfig == null)
			{
				return 0f;
			}
			if (this._track != null)
			{
				if (needCheckPrevent && animateConfig.preventByExist && !IntConvert.isNotFound(animateConfig.preventBy.IndexOf(this._track)))
				{
					return 0f;
				}
				this._track = null;
			}
			this._track = track;
			this._animes[this._track] = animateConfig;
			// A config without an animation name only resets the skin to "default". No Spine track
			// is started, and 0 is returned.
			if (!animateConfig.animateNameExist)
			{
				this.sa.skeleton.SetSkin("default");
				return 0f;
			}
			string animateName = this.getAnimateName(animateConfig);
			int trackIndex = 0;
			bool loop = animateConfig.loop;
			float timeScale = animateConfig.timeScale;
			global::Spine.TrackEntry trackEntry = this.setTrack(trackIndex, animateName, loop, timeScale, this._track);
			if (trackEntry == null)
			{
				return 0f;
			}
			// The duration is stored per track name so delays can be looked up later, and is also
			// returned to the caller.
			this._trackDelayInfo[this._track] = trackEntry.Animation.Duration;
			return trackEntry.Animation.Duration;
		}

		/// <summary>
		/// While merged, position changes move the combined monster instead of the hero's own body.
		/// </summary>
		public override void setBodyPosition(global::UnityEngine.Vector3 position)
		{
			if (this.combineMonster != null)
			{
				this.combineMonster.setBodyPosition(position);
			}
			else
			{
				base.setBodyPosition(position);
			}
		}

		/// <summary>
		/// When merged, the monster keeps the size of its scale and only flips the sign. For
		/// example, scaleX 0.8 facing Left gives -0.8.
		/// </summary>
		public void setBodyDirect(global::HeroDirect direct)
		{
			if (this.combineMonster != null)
			{
				this.direct = direct;
				if (this.direct == global::HeroDirect.Left)
				{
					this.combineMonster.updateScaleX(-1f * Mathf.Abs(this.combineMonster.scaleX));
				}
				else
				{
					this.combineMonster.updateScaleX(Mathf.Abs(this.combineMonster.scaleX));
				}
			}
			else
			{
				this.direct = direct;
			}
		}

		public void triggerFlyMove()
		{
			// Every trigger below starts a skill by key and tag through triggerSkillInterval. The
			// key picks the skill config and the tag groups skills for later removal.
			this.triggerSkillInterval("FlyMove", CommonDefine.JetPack, true, null);
		}

		public void triggerFlyFloat()
		{
			this.triggerSkillInterval("FlyFloat", CommonDefine.JetPackFloat, false, null);
		}

		public void triggerFlyMoveTarget(global::GamePlay.FlyMoveTargetTouchData parameters)
		{
			this.triggerSkillInterval("FlyMoveTarget", CommonDefine.JetPackMove, true, new Dictionary<string, object>
			{
				{
					"touchData",
					parameters
				}
			});
		}

		/// <summary>
		/// Its name matches the "triggerAttack" selector that triggerAttackCommand stores in a
		/// queued command.
		/// </summary>
		private void triggerAttack(object o)
		{
			this.triggerAttackByBox(o as AttackUI.AttackBoxSprite);
		}

		private void triggerAttackByBox(AttackUI.AttackBoxSprite box)
		{
			if (!this.checkCanTriggerSkill())
			{
				return;
			}
			this.triggerSkillInterval("HeroAttack", CommonDefine.DamageJetPack, true, null);
		}

		/// <summary>
		/// The item box is cleared first because that lookup goes through monsters and needs the
		/// monster still in the list. Then the combined link is dropped, and last the monster is
		/// removed.
		/// </summary>
		public void triggerRemoveMonster(Monster monster)
		{
			this.triggerRemovePropSkillBoxByMonster(monster);
			if (this.combineMonster == monster)
			{
				this.combineMonster = null;
			}
			this.monsters.Remove(monster);
		}

		/// <summary>
		/// Clears the item box, marks every summoned monster for deletion, empties the list, and
		/// also marks every MonsterRayBullet in the bullet group for deletion.
		/// </summary>
		public void triggerRemoveMonsters()
		{
			this.triggerPropSkillBox(null);
			foreach (Monster monster in this.monsters)
			{
				monster.deleteLater = true;
				this.combineMonster = null;
			}
			this.monsters.Clear();
			global::System.Collections.Generic.List<global::GamePlay.Unit> units = this.baseNode.unitMgr.getUnits(global::UnitGroup.Bullet);
			foreach (global::GamePlay.Unit unit in units)
			{
				if (unit is global::GamePlay.MonsterRayBullet)
				{
					unit.deleteLater = true;
				}
			}
		}

		private void triggerSkinWeapon()
		{
			// The skill key includes skinId, so each skin maps to its own weapon skill config.
			this.triggerSkillInterval("HeroSkinWeapon" + this.data.skinId, CommonDefine.HeroSkinWeapon, false, null);
		}

		public void triggerShield()
		{
			this.triggerSkillInterval("HeroShield", CommonDefine.HeroShield, true, null);
		}

		public void triggerSprint()
		{
			this.triggerSkillInterval("HeroSprint", CommonDefine.HeroSprint, false, null);
		}

		/// <summary>
		/// A null parameter dictionary is ignored here and in triggerWeapon.
		/// </summary>
		public void triggerAttract(global::System.Collections.Generic.Dictionary<string, object> parameters)
		{
			if (parameters == null)
			{
				return;
			}
			this.triggerSkillInterval("HeroAttract", CommonDefine.HeroAttract, true, parameters);
		}

		public void triggerWeapon(global::System.Collections.Generic.Dictionary<string, object> parameters)
		{
			if (parameters == null)
			{
				return;
			}
			this.triggerSkillInterval("HeroWeapon", CommonDefine.HeroWeapon, true, parameters);
		}

		/// <summary>
		/// Starts the weapon skill only if the attack manager provides a default weapon config.
		/// </summary>
		public void triggerDefaultWeapon()
		{
			global::System.Collections.Generic.Dictionary<string, object> defaultWeaponConfig = this.attackManager.getDefaultWeaponConfig();
			if (defaultWeaponConfig != null)
			{
				this.triggerSkillInterval("HeroWeapon", CommonDefine.HeroWeapon, true, defaultWeaponConfig);
			}
		}

		/// <summary>
		/// Its name matches the "triggerMonsterSkill" selector queued by triggerSkillCommand.
		/// </summary>
		private void triggerMonsterSkill(object o)
		{
			this.triggerMonsterSkillByData(o as MonsterUnitData);
		}

		private void triggerMonsterSkillByData(MonsterUnitData monsterData)
		{
			if (!this.checkCanTriggerSkill())
			{
				return;
			}
			if (monsterData == null)
			{
				return;
			}
			// The monster config is copied so that adding "data" and "hero" does not change the
			// shared monsterData.config.
			global::System.Collections.Generic.Dictionary<string, object> monsterConfig = DictionaryConvert.copy<string, object>(monsterData.config);
			monsterConfig["data"] = monsterData;
			monsterConfig["hero"] = this;
			global::GamePlay.BattleData battleData = (global::GamePlay.BattleData)this.baseNode.baseData;
			// robotIndex is at least 1. A missing or zero value picks team slot 1, and the monster
			// class name is read from that slot's config.
			int robotIndex = Math.Max(DictionaryConvert.intValue<string, object>(monsterConfig, "robotIndex", 0), 1);
			MonsterConfigData monsterConfigData = battleData.monsterTeamData.getMonsterConfigDataForIndex(robotIndex);
			Monster monster = (Monster)this.unitMgr.createUnit(global::UnitGroup.Monster, monsterConfigData.getStringFromOtherConfig("class", null), monsterConfig, -1);
			// The new monster takes on the hero's disableDamage before it is tracked and bound to
			// the item box.
			monster.disableDamage = this.disableDamage;
			this.monsters.Add(monster);
			this.triggerPropSkillBox(monster);
		}

		private void triggerRemovePropSkillBoxByMonster(Monster monster)
		{
			global::GamePlay.BattleUI battleUI = (global::GamePlay.BattleUI)this.baseNode.baseUI;
			AttackUI.ItemBoxSprite itemBox = battleUI.skillBox.itemBox;
			if (itemBox.monsterData != null)
			{
				Monster monsterByData = this.getMonsterByData(itemBox.monsterData);
				if (monsterByData == monster)
				{
					itemBox.monsterData = null;
				}
			}
		}

		/// <summary>
		/// Null clears the item box. Otherwise any monster already bound to the box is removed
		/// first (which also clears the box), and the new monster's data is bound.
		/// </summary>
		private void triggerPropSkillBox(Monster monster)
		{
			global::GamePlay.BattleUI battleUI = (global::GamePlay.BattleUI)this.baseNode.baseUI;
			AttackUI.ItemBoxSprite itemBox = battleUI.skillBox.itemBox;
			if (monster == null)
			{
				itemBox.monsterData = null;
				return;
			}
			if (itemBox.monsterData != null)
			{
				Monster monster2 = this.getMonsterByData(itemBox.monsterData);
				this.triggerRemoveMonster(monster2);
			}
			itemBox.monsterData = monster.monsterData;
		}

		/// <summary>
		/// During attack cooldown the press is not lost. It is queued as a command with the box as
		/// userInfo and the box's own operation type.
		/// </summary>
		public void triggerAttackCommand(AttackUI.AttackBoxSprite box)
		{
			if (!this.checkCanTriggerSkill())
			{
				return;
			}
			if (this.data.attackCooldownData.cooldowning == true)
			{
				global::GamePlay.BattleNode battleNode = (global::GamePlay.BattleNode)this.baseNode;
				OperationCommand operationCommand = new OperationCommand();
				operationCommand.target = this;
				operationCommand.selector = "triggerAttack";
				operationCommand.userInfo = box;
				operationCommand.type = box.operationType;
				battleNode.commandManager.addCommand(operationCommand);
			}
			else
			{
				this.triggerAttack(box);
			}
		}

		/// <summary>
		/// While a summoned monster is active, the request is queued and an interrupt notice is
		/// posted. Otherwise the monster is summoned at once.
		/// </summary>
		public void triggerSkillCommand(MonsterUnitData data)
		{
			if (!this.checkCanTriggerSkill())
			{
				return;
			}
			global::GamePlay.BattleNode battleNode = (global::GamePlay.BattleNode)this.baseNode;
			if (!this.checkCanTriggerMonster(data))
			{
				OperationCommand operationCommand = new OperationCommand();
				operationCommand.target = this;
				operationCommand.selector = "triggerMonsterSkill";
				operationCommand.userInfo = data;
				operationCommand.type = global::GamePlay.OperationType.MonsterSkill;
				battleNode.commandManager.addCommand(operationCommand);
				battleNode.noticeCenter.Post(GamePlayNoticeDefine.MonsterSkillInterruptNotification, null, null, false);
			}
			else
			{
				this.triggerMonsterSkill(data);
			}
		}

		/// <summary>
		/// Item use does not check checkCanTriggerSkill. It posts the touch notice and lets the box
		/// run its own skill.
		/// </summary>
		public void triggerItemCommand(AttackUI.ItemBoxSprite box)
		{
			global::GamePlay.BattleNode battleNode = (global::GamePlay.BattleNode)this.baseNode;
			battleNode.noticeCenter.Post(GamePlayNoticeDefine.TouchButtonNotification, box, null, false);
			box.useSkill();
		}

		/// <summary>
		/// The skin weapon needs Normal status, lives above zero and an energy level of at least 1
		/// before the box consumes its use.
		/// </summary>
		public void triggerHeroSkillCommand(AttackUI.HeroSkillBoxSprite box)
		{
			if (!this.checkCanTriggerSkill())
			{
				return;
			}
			if (this.data.currentEnergyLevel <= 0)
			{
				return;
			}
			this.triggerSkinWeapon();
			box.useSkill();
		}

		public void triggerBloodDisplay()
		{
			this.triggerSkillInterval("BloodDisplay", CommonDefine.BloodDisplay, false, null);
		}

		/// <summary>
		/// Each call builds fresh touch data with the drag vector and a moving flag, then restarts
		/// the FlyMoveTarget skill. Input is dropped while the hero cannot be operated.
		/// </summary>
		public void triggerOperationStart(global::UnityEngine.Vector3 start, global::UnityEngine.Vector3 vector)
		{
			if (!this.checkCanBeOperated())
			{
				return;
			}
			global::GamePlay.FlyMoveTargetTouchData flyMoveTargetTouchData = new global::GamePlay.FlyMoveTargetTouchData();
			flyMoveTargetTouchData.updateTouchVector(vector);
			flyMoveTargetTouchData.updateMoving(true);
			this.triggerFlyMoveTarget(flyMoveTargetTouchData);
		}

		/// <summary>
		/// Sends touch data with moving off and no vector, so the fly-move-target skill stops.
		/// </summary>
		public void triggerOperationMoveEnd()
		{
			if (!this.checkCanBeOperated())
			{
				return;
			}
			global::GamePlay.FlyMoveTargetTouchData flyMoveTargetTouchData = new global::GamePlay.FlyMoveTargetTouchData();
			flyMoveTargetTouchData.updateMoving(false);
			this.triggerFlyMoveTarget(flyMoveTargetTouchData);
		}

		/// <summary>
		/// Unlike touch input, a non-operable state does not drop the call. The stick vector
		/// becomes zero and fly-move is still triggered, so motion stops.
		/// </summary>
		public void triggerGCMoveStart(global::UnityEngine.Vector3 vector)
		{
			if (!this.checkCanBeOperated())
			{
				vector = global::UnityEngine.Vector3.zero;
			}
			this.stickDirection = vector;
			this.triggerFlyMove();
		}

		public void triggerBoxGCMove(global::UnityEngine.Vector3 vector)
		{
			if (!this.checkCanBeOperated())
			{
				vector = global::UnityEngine.Vector3.zero;
			}
			this.stickDirection = vector;
			this.triggerFlyMove();
		}

		/// <summary>
		/// Releasing the gamepad stick switches to the float skill.
		/// </summary>
		public void triggerBoxGCMoveEnd()
		{
			this.triggerFlyFloat();
		}

		/// <summary>
		/// Removes every skill except those whose tags are in DataUtils.HeroRemoveSkillsExceptTags.
		/// The end-state triggers below run this before starting their own skill.
		/// </summary>
		private void triggerCleanSkills()
		{
			global::System.Collections.Generic.HashSet<string> heroRemoveSkillsExceptTags = DataUtils.HeroRemoveSkillsExceptTags;
			this.skillManager.removeSkillsExceptTags(heroRemoveSkillsExceptTags);
		}

		public void triggerDie(global::System.Collections.Generic.Dictionary<string, object> parameters)
		{
			this.triggerCleanSkills();
			this.triggerSkillInterval("HeroDie", CommonDefine.HeroDie, false, parameters);
		}

		public void triggerWin()
		{
			this.triggerCleanSkills();
			this.triggerSkillInterval("HeroWin", CommonDefine.HeroWin, false, null);
		}

		public void triggerFail()
		{
			this.triggerCleanSkills();
			this.triggerSkillInterval("HeroFail", CommonDefine.HeroFail, false, null);
		}

		public void triggerDefeated()
		{
			this.triggerCleanSkills();
			this.triggerSkillInterval("HeroDefeated", CommonDefine.HeroDefeated, false, null);
		}

		public void triggerActivate()
		{
			this.triggerSkillInterval("HeroActivate", CommonDefine.HeroActivate, false, null);
		}

		public void triggerActivateAnimation()
		{
			this.triggerSkillInterval("HeroActivateAnimation", CommonDefine.HeroActivate, false, null);
		}

		public void triggerDecelerate(global::System.Collections.Generic.Dictionary<string, object> parameters)
		{
			this.triggerSkillInterval("HeroDecelerate", CommonDefine.HeroDecelerate, true, parameters);
		}

		public void triggerFrog(global::System.Collections.Generic.Dictionary<string, object> parameters)
		{
			this.triggerSkillInterval("HeroFrog", CommonDefine.HeroFrog, true, parameters);
		}

		public void triggerAttackedEffect()
		{
			this.battleUI.heroAttackedEffect(true);
		}

		/// <summary>
		/// Passes the duration as "time" to the invincible skill, which is started under the
		/// attacked-animation tag.
		/// </summary>
		public void triggerInvincibleEffect(float time)
		{
			this.triggerSkillInterval("HeroInvincible", CommonDefine.HeroAttackedAnimateTag, false, new Dictionary<string, object>
			{
				{
					"time",
					time
				}
			});
		}

		public void triggerShowBodyDisplay()
		{
			this.triggerSkillInterval("ShowBodyDisplay", CommonDefine.ShowBodyDisplay, true, null);
		}

		public void skillBoxDisabledTouch(AttackUI.SkillBoxSprite sprite)
		{
		}

		/// <summary>
		/// The casts rely on the sprite subclass matching its operationType: Attack to
		/// AttackBoxSprite, Item to ItemBoxSprite, HeroSkill to HeroSkillBoxSprite. Other types are
		/// ignored.
		/// </summary>
		public void skillBoxTouchEnd(AttackUI.SkillBoxSprite sprite)
		{
			if (sprite.operationType == global::GamePlay.OperationType.Attack)
			{
				this.triggerAttackCommand((AttackUI.AttackBoxSprite)sprite);
			}
			else if (sprite.operationType == global::GamePlay.OperationType.Item)
			{
				this.triggerItemCommand((AttackUI.ItemBoxSprite)sprite);
			}
			else if (sprite.operationType == global::GamePlay.OperationType.HeroSkill)
			{
				this.triggerHeroSkillCommand((AttackUI.HeroSkillBoxSprite)sprite);
			}
		}

		public void skillBoxLongPressTouchEnd(AttackUI.SkillBoxSprite sprite)
		{
		}

		public void skillBoxMoveStart(global::UnityEngine.Vector3 start, global::UnityEngine.Vector3 vector)
		{
			this.triggerOperationStart(start, vector);
		}

		/// <summary>
		/// Both drag start and drag move go through triggerOperationStart, so each move restarts
		/// fly-move-target with the latest vector.
		/// </summary>
		public void skillBoxMove(global::UnityEngine.Vector3 move, global::UnityEngine.Vector3 vector)
		{
			this.triggerOperationStart(move, vector);
		}

		public void skillBoxMoveEnd()
		{
			this.triggerOperationMoveEnd();
		}

		public void skillBoxGCMoveStart(global::UnityEngine.Vector3 vector)
		{
			this.triggerGCMoveStart(vector);
		}

		public void skillBoxGCMove(global::UnityEngine.Vector3 vector)
		{
			this.triggerBoxGCMove(vector);
		}

		public void skillBoxGCMoveEnd()
		{
			this.triggerBoxGCMoveEnd();
		}

		/// <summary>
		/// The sensor change is not applied at once. updateChangeFixtureSensor is queued by name
		/// through addFixNextFunc.
		/// </summary>
		public void addChangeFixtureSensor()
		{
			this.addFixNextFunc("updateChangeFixtureSensor", null, false, 3);
		}

		public void updateChangeFixtureSensor()
		{
			base.updateFixturesSensor(this.fixtureSensor, null);
		}

		/// <summary>
		/// Add and remove calls must be paired. Each state stays on while its count is above zero.
		/// </summary>
		public void addDecelerateCount()
		{
			this.decelerateCount++;
		}

		public void removeDecelerateCount()
		{
			this.decelerateCount--;
		}

		public void addInvincibleCount()
		{
			this.invincibleCount++;
		}

		public void removeInvincibleCount()
		{
			this.invincibleCount--;
		}

		/// <summary>
		/// All three velocity overloads do nothing while merged, so the combined monster alone
		/// controls movement.
		/// </summary>
		public override void updateLinearVelocity(global::UnityEngine.Vector2 speed)
		{
			if (this.combineMonster == null)
			{
				base.updateLinearVelocity(speed);
			}
		}

		public override void updateLinearVelocity(float speed, float radian)
		{
			if (this.combineMonster == null)
			{
				base.updateLinearVelocity(speed, radian);
			}
		}

		public override void updateLinearVelocity(float speed, global::UnityEngine.Vector3 targetVec)
		{
			if (this.combineMonster == null)
			{
				base.updateLinearVelocity(speed, targetVec);
			}
		}

		/// <summary>
		/// When visible, the body and gun nodes get separate layers. When hidden, both share one
		/// layer. The step is skipped while the node does not exist.
		/// </summary>
		protected override void updateLayer()
		{
			base.updateLayer();
			if (this.nodeExist == false)
			{
				return;
			}
			if (this._visible == true)
			{
				this._bodyNode.gameObject.layer = 9;
				this._gunNode.gameObject.layer = 10;
			}
			else
			{
				this._bodyNode.gameObject.layer = 8;
				this._gunNode.gameObject.layer = 8;
			}
		}

		public global::HeroId heroId
		{
			get
			{
				return this._heroId;
			}
			// Reassigning the same id does nothing. A new id reloads speed, revive time, attack
			// config, body size and the gun flag from the hero data, then refreshes the UI hero
			// animation with the next hero's relay flag.
			set
			{
				if (this._heroId == value)
				{
					return;
				}
				this._heroId = value;
				Dictionary<string, object> sourceConfig = ObjectConvert.toDictionary(this.data.sourceData, null);
				Dictionary<string, object> paramsConfig = DictionaryConvert.dictionaryValue<string, object>(sourceConfig, "params", null);
				this.speed = DictionaryConvert.floatValue<string, object>(paramsConfig, "defaultSpeed", 0f);
				this.changeTime = DictionaryConvert.floatValue<string, object>(paramsConfig, "reviveTime", 0f);
				this.attackManager.reloadConfig(this.data.sourceData);
				global::System.Collections.Generic.Dictionary<string, object> bodyConfig = ObjectConvert.toDictionary(this.data.getOtherConfig("body", null), null);
				this._width = FloatConvert.toMP(DictionaryConvert.floatValue<string, object>(bodyConfig, "width", 0f));
				this._height = FloatConvert.toMP(DictionaryConvert.floatValue<string, object>(bodyConfig, "height", 0f));
				this.hasGun = this.data.otherGunObject.hasGun;
				global::GamePlay.HeroData nextHeroData = this.battleData.heroTeamData.nextHeroData;
				this.battleUI.heroNodeUpdateAnimation(this.battleData.heroTeamData.currentIndex, (nextHeroData == null) ? false : nextHeroData.isRelay);
			}
		}

		public global::HeroDirect direct
		{
			get
			{
				return this._direct;
			}
			// A fixed direction replaces the requested one. Right sets scaleX to 1 and any other
			// value sets -1. A real change with a gun marks the gun collider for rebuild.
			set
			{
				global::HeroDirect heroDirect = value;
				if (this._fixDirect != global::HeroDirect.None)
				{
					heroDirect = this._fixDirect;
				}
				if (this._direct == heroDirect)
				{
					return;
				}
				this.updateScaleX((heroDirect == global::HeroDirect.Right) ? 1f : -1f);
				this._direct = heroDirect;
				if (this.hasGun == true)
				{
					this.isResetGunFixture = true;
				}
			}
		}

		public global::HeroDirect fixDirect
		{
			get
			{
				return this._fixDirect;
			}
			// Assigning direct to itself runs the direct setter again so the new fixed direction
			// takes effect immediately.
			set
			{
				if (this._fixDirect == value)
				{
					return;
				}
				this._fixDirect = value;
				this.direct = this.direct;
			}
		}

		public string spineKey
		{
			// Without a forced key, the key is "Hero" plus 1000 + skinId. For example, skinId 5
			// gives "Hero1005".
			get
			{
				if (this.forceSpineKey != null)
				{
					return this.forceSpineKey;
				}
				this._spineKey = "Hero" + (1000 + this.data.skinId);
				return this._spineKey;
			}
		}

		public global::GamePlay.HeroData data
		{
			get;
			private set;
		}

		public global::GamePlay.HeroAttackManager attackManager
		{
			get;
			private set;
		}

		public Monster combineMonster
		{
			get
			{
				return this._combineMonster;
			}
			// Attaching a monster stops the hero's own velocity and clears the stick, since
			// movement passes to the monster. Detaching changes nothing else.
			set
			{
				if (value == this.combineMonster)
				{
					return;
				}
				this._combineMonster = value;
				if (this.combineMonster != null)
				{
					this.removeLinearVelocity();
					this.stickDirection = global::UnityEngine.Vector3.zero;
				}
			}
		}

		public bool fixtureSensor
		{
			get
			{
				return this._fixtureSensor;
			}
			// A real change schedules the deferred collider sensor update.
			protected set
			{
				if (this._fixtureSensor == value)
				{
					return;
				}
				this._fixtureSensor = value;
				this.addChangeFixtureSensor();
			}
		}

		public int fixtureSensorCount
		{
			get
			{
				return this._fixtureSensorCount;
			}
			protected set
			{
				if (this._fixtureSensorCount == value)
				{
					return;
				}
				this._fixtureSensorCount = value;
				this.fixtureSensor = (this._fixtureSensorCount > 0);
			}
		}

		public bool isStatic
		{
			get
			{
				return this._isStatic;
			}
			// Becoming static stops motion and clears the stick. Becoming non-static does not
			// restore them.
			set
			{
				if (this._isStatic == value)
				{
					return;
				}
				this._isStatic = value;
				if (this._isStatic == true)
				{
					this.removeLinearVelocity();
					this.stickDirection = global::UnityEngine.Vector3.zero;
				}
			}
		}

		public int staticCount
		{
			get
			{
				return this._staticCount;
			}
			// There is no equality check, but isStatic is derived from the count. A count of zero
			// or below means not static.
			set
			{
				this._staticCount = value;
				this.isStatic = (this._staticCount > 0);
			}
		}

		public int invincibleCount
		{
			get
			{
				return this._invincibleCount;
			}
			// Invincibility is on while the count is above zero; checkCanBeAttacked and
			// checkCanDeductBlood read the resulting flag.
			set
			{
				this._invincibleCount = value;
				this.isInvincible = (this._invincibleCount > 0);
			}
		}

		public bool isDecelerate
		{
			get;
			protected set;
		}

		public int decelerateCount
		{
			get
			{
				return this._decelerateCount;
			}
			set
			{
				if (this._decelerateCount == value)
				{
					return;
				}
				this._decelerateCount = value;
				this.isDecelerate = (this._decelerateCount > 0);
			}
		}

		protected override string parentName
		{
			get
			{
				return global::ShowTag.BattleForeSkeletonNode;
			}
		}

		protected override int sortingOrder
		{
			get
			{
				return global::Floor.TwelfthFloor;
			}
		}

		public override Dictionary<string, global::SkillConfigObject> skillConfigPlist
		{
			get
			{
				return DataUtils.Instance.heroSkillConfig;
			}
		}

		public override bool assailable
		{
			get
			{
				return this.checkCanBeAttacked();
			}
		}

		public override global::GamePlay.IUnitConfigData configData
		{
			get
			{
				return this.data;
			}
		}

		/// <summary>
		/// Visibility is copied to the combined monster so both bodies show or hide together.
		/// </summary>
		public override bool visible
		{
			get
			{
				return base.visible;
			}
			set
			{
				base.visible = value;
				if (this.combineMonster != null)
				{
					this.combineMonster.visible = this.visible;
				}
			}
		}

		/// <summary>
		/// The setting is pushed to every summoned monster so they stay in step with the hero.
		/// </summary>
		public override bool disableDamage
		{
			get
			{
				return base.disableDamage;
			}
			set
			{
				base.disableDamage = value;
				foreach (Monster monster in this.monsters)
				{
					monster.disableDamage = this.disableDamage;
				}
			}
		}

		protected override float mass
		{
			get
			{
				return global::UnitMass.Boss;
			}
		}

		public override string unitType
		{
			get
			{
				return "Hero";
			}
		}

		protected override bool sensor
		{
			get
			{
				return false;
			}
		}

		public override global::UnityEngine.RigidbodyType2D bodyType
		{
			get
			{
				return global::UnityEngine.RigidbodyType2D.Dynamic;
			}
		}

		public override global::UnitLayer originLayer
		{
			get
			{
				return global::UnitLayer.Hero;
			}
		}

		/// <summary>
		/// Both lives getters refresh the cached base field from unitData on every read.
		/// </summary>
		public override float currentLives
		{
			get
			{
				this._currentLives = this.unitData.health;
				return this._currentLives;
			}
		}

		public override float maxLives
		{
			get
			{
				this._maxLives = this.unitData.maxHealth;
				return this._maxLives;
			}
		}

		/// <summary>
		/// Runs before creation data exists. It builds the nodes, the attack manager and default
		/// values. Setting fixDirect to Right makes every later direct assignment resolve to Right
		/// until fixDirect changes.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			this._bodyNode = GameObjectCreate.createByPrefab<global::GamePlay.UnitNode>(global::GamePlay.UnitNode.className, "HeroBodyNode");
			this._bodyNode.unit = this;
			this._gunNode = GameObjectCreate.createByPrefab<global::GamePlay.UnitNode>(global::GamePlay.UnitNode.className, "HeroGunNode");
			this._gunNode.unit = this;
			this.group = global::UnitGroup.Hero;
			this.sourceGroup = this.group;
			this.attackManager = new global::GamePlay.HeroAttackManager();
			this.attackManager.hero = this;
			this.attackManager.listener = this;
			this.fixtureSensor = false;
			this.limitInSpace = true;
			this.changeTime = 3f;
			this.fixDirect = global::HeroDirect.Right;
			this.monsters = new global::System.Collections.Generic.List<global::GamePlay.Unit>();
			this._bodyFixture = null;
			this._gunFixture = null;
			this.ignoreHurtObject = new global::BoolObject(false);
		}

		/// <summary>
		/// Uses the combined monster's center while merged, so code that follows the hero tracks
		/// the visible body.
		/// </summary>
		public global::UnityEngine.Vector3 heroPosition
		{
			get
			{
				if (this.combineMonster != null)
				{
					return this.combineMonster.bodyCenter;
				}
				return this.bodyCenter;
			}
		}

		/// <summary>
		/// The gun collider is rebuilt only when the base reports no collider update this frame,
		/// and then only if a rebuild was requested.
		/// </summary>
		public override bool lateUpdateFixture(float dt)
		{
			bool updated = base.lateUpdateFixture(dt);
			if (updated == false)
			{
				this.resetGunFixture();
			}
			return updated;
		}

		/// <summary>
		/// The attack manager is updated right after the base update, in the same frame.
		/// </summary>
		public override void update(float dt)
		{
			base.update(dt);
			this.attackManager.update(dt);
		}

		public override void midUpdate(float dt)
		{
			Vector3 animateBodyHead = this.getAnimateBodyHead();
			animateBodyHead = this.skillManager.updatePosition(animateBodyHead);
			base.midUpdate(dt);
		}

		/// <summary>
		/// Creation order is activate, blood display, shield, then the fuel and carry displays.
		/// </summary>
		private void triggerCreateSkill()
		{
			this.triggerActivate();
			this.triggerBloodDisplay();
			this.triggerShield();
			this.loadDisplay();
		}

		private void loadDisplay()
		{
			this.triggerSkillInterval("HeroFuel", CommonDefine.HeroFuel, true, null);
			this.triggerSkillInterval("HeroCarry", CommonDefine.HeroCarry, true, null);
		}

		/// <summary>
		/// Also run by reborn. The "params" entry must hold an "attract" entry, because the
		/// dictionary indexer throws when the key is missing. The copy is given the Resource,
		/// Monster and Energy attract flags. Each "initSkills" element must be a string and is
		/// queued by name.
		/// </summary>
		private void triggerInitSkill()
		{
			this.triggerDefaultWeapon();
			Dictionary<string, object> config = DictionaryConvert.dictionaryValue<string, object>(this.data.sourceData, "params", null);
			config = ObjectConvert.toDictionary(config["attract"], null);
			config = DictionaryConvert.copy<string, object>(config);
			config["type"] = AttractType.Resource | AttractType.Monster | AttractType.Energy;
			this.triggerAttract(config);
			global::System.Collections.Generic.List<object> initSkills = ObjectConvert.toList(this.data.getOtherConfig("initSkills", null), null);
			foreach (string skillKey in initSkills)
			{
				this.addNextFunc(skillKey, null, false, 0);
			}
			this.addHeroDisplay();
			global::GamePlay.UnitLivesDisplayObject unitLivesDisplayObject;
			unitLivesDisplayObject = new global::GamePlay.UnitLivesDisplayObject();
			unitLivesDisplayObject.maxLives = this.data.maxHealth;
			unitLivesDisplayObject.lives = this.data.health;
			this.skillManager.refreshLives(unitLivesDisplayObject);
		}

		/// <summary>
		/// Removing display-tagged skills first means calling this twice does not leave duplicate
		/// displays.
		/// </summary>
		public void addHeroDisplay()
		{
			this.removeHeroDisplay();
			this.loadDisplay("display");
		}

		public void removeHeroDisplay()
		{
			this.removeSkillByTag(CommonDefine.Display);
		}

		/// <summary>
		/// forceSpineKey is set before the skeleton is rebuilt, because createSkeletonAnimation
		/// reads spineKey.
		/// </summary>
		public void changeSpine(string spine)
		{
			this.forceSpineKey = spine;
			this._skeletonBody.removeGroup(this.sa);
			this.sa.removeFromParent<Spine.Unity.SkeletonAnimation>();
			this.sa = this.createSkeletonAnimation(this.node);
		}

		public override void createNow(global::System.Collections.Generic.Dictionary<string, object> parameters)
		{
			base.createNow(parameters);
			this.triggerCreateSkill();
			this.triggerInitSkill();
		}

		/// <summary>
		/// The "unitData" entry must hold a HeroData, otherwise the cast throws. data must be set
		/// before heroId, because the heroId setter reads from data.
		/// </summary>
		protected override void prepareCreate()
		{
			base.prepareCreate();
			this.unitData = this._config["unitData"] as global::GamePlay.BattleUnitData;
			this.data = (global::GamePlay.HeroData)this.unitData;
			this.heroId = this.data.heroId;
		}

		/// <summary>
		/// Attaches the body and gun nodes, posts that the node is complete, and asks for a
		/// collider update so the colliders get built.
		/// </summary>
		protected override void createNode()
		{
			base.createNode();
			this.node.addChild(this._bodyNode);
			this.node.addChild(this._gunNode);
			this.noticeCenter.Post(global::GamePlay.Unit.CompleteCreateUnitNodeNotification, this, null, false);
			this.needUpdateFixture = true;
		}

		protected override void createSkeletonNode()
		{
			base.createSkeletonNode();
			this.sa = this.createSkeletonAnimation(this.node);
		}

		/// <summary>
		/// Each new skeleton forwards its Complete events to stateComplete and is registered with
		/// the skeleton body at the center.
		/// </summary>
		private Spine.Unity.SkeletonAnimation createSkeletonAnimation(global::INode node)
		{
			Spine.Unity.SkeletonAnimation skeletonAnimation = this.createSkeletonAnimation(node, this.spineKey);
			Spine.AnimationState state = skeletonAnimation.state;
			state.Complete += delegate(TrackEntry trackEntry)
			{
				this.stateComplete(trackEntry);
			};
			this._skeletonBody.updateUserBody(skeletonAnimation, Lowercase.Center);
			return skeletonAnimation;
		}

		protected override void createBody()
		{
			base.createBody();
		}

		/// <summary>
		/// Each battle option flag adds one invincibility count, so both flags set give a count of
		/// 2. InvincibleUntilBattleOver also hides the hero. The hero then registers itself with
		/// the unit manager.
		/// </summary>
		protected override void createExtraParts()
		{
			base.createExtraParts();
			if ((DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option & global::BattleOption.InvincibleMonster) > 0)
			{
				this.invincibleCount++;
			}
			if ((DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.option & global::BattleOption.InvincibleUntilBattleOver) > 0)
			{
				this.invincibleCount++;
				this.visible = false;
			}
			this.baseNode.unitMgr.setHero(this);
		}

		/// <summary>
		/// Order matters. Damage is re-enabled, the skin weapon and weapon skills are removed, and
		/// the skeleton is rebuilt. Health is reset to 1 and fuel to full before colliders and init
		/// skills are rebuilt. The space rule then centers on the hero, and the time rule resumes.
		/// </summary>
		public void reborn()
		{
			this.disableDamage = false;
			this.stopInitiativeSkill();
			this.skillManager.removeSkillByTag(CommonDefine.HeroWeapon);
			this._skeletonBody.removeGroup(this.sa);
			this.sa.removeFromParent<Spine.Unity.SkeletonAnimation>();
			this.sa = this.createSkeletonAnimation(this.node);
			this.data.health = 1f;
			this.data.currentFuel = this.data.fuel;
			this.createFixture();
			this.triggerInitSkill();
			this.triggerShowBodyDisplay();
			global::GamePlay.SpaceRuleUpdateObject spaceRuleUpdateObject = new global::GamePlay.SpaceRuleUpdateObject();
			spaceRuleUpdateObject.centerUnit = this;
			spaceRuleUpdateObject.resetCameraSpeed = true;
			this.ruleMgr.updateSpace(spaceRuleUpdateObject);
			this.data.disableCharge = false;
			this.status = global::HeroStatus.Normal;
			this.noticeCenter.Post(GamePlay.TimeRule.TimeRuleResumeNotification, null, null, false);
		}

		/// <summary>
		/// Damage is turned off before the die skill starts, and the time rule is paused.
		/// </summary>
		public void death()
		{
			this.disableDamage = true;
			this.triggerDie(null);
			this.noticeCenter.Post(GamePlay.TimeRule.TimeRulePauseNotification, null, null, false);
		}

		public void stopInitiativeSkill()
		{
			this.skillManager.removeSkillsByTags(new HashSet<string>
			{
				CommonDefine.HeroSkinWeapon
			});
		}

		/// <summary>
		/// The "class" entry picks the bullet class, and the skill manager is told about every
		/// bullet the hero creates.
		/// </summary>
		public void createBulletWithConfig(global::System.Collections.Generic.Dictionary<string, object> parameters)
		{
			string className = DictionaryConvert.stringValue<string, object>(parameters, "class", null);
			global::GamePlay.Unit bullet = this.unitMgr.createUnit(global::UnitGroup.Bullet, className, parameters, -1);
			this.skillManager.heroCreateBullet(bullet);
		}

		/// <summary>
		/// A muzzle-fire node is added only when the attack config has a "fire" entry. It sits on
		/// the hero's parent and follows the shoot bone.
		/// </summary>
		public void createGunFire(global::GamePlay.HeroBulletData bulletData)
		{
			global::System.Collections.Generic.Dictionary<string, object> attackConfig = this.getAttackConfig(bulletData.configType);
			string fireBone = this.getShootBoneNameByData(bulletData);
			global::System.Collections.Generic.Dictionary<string, object> fireConfig = DictionaryConvert.dictionaryValue<string, object>(attackConfig, "fire", null);
			if (fireConfig != null)
			{
				global::GamePlay.HeroGunFireNode heroGunFireNode = CCNode.node<global::GamePlay.HeroGunFireNode>("Node");
				heroGunFireNode.baseNode = this.baseNode;
				heroGunFireNode.animationNode = this.sa;
				heroGunFireNode.fireBone = fireBone;
				heroGunFireNode.heroNode = this.node;
				this.node.parent.addChild(heroGunFireNode, Floor.ThirteenthFloor);
				heroGunFireNode.createGunFire(fireConfig);
			}
		}

		/// <summary>
		/// The body collider uses half the width and height and is built once. The gun is refreshed
		/// on every call.
		/// </summary>
		protected override void createFixture()
		{
			if (this._bodyFixture == null)
			{
				global::GamePlay.PolygonCollider2DShape shape = new global::GamePlay.PolygonCollider2DShape(this._width * 0.5f, this._height * 0.5f);
				this._bodyFixture = this.createFixture(shape, global::Lowercase.Body, this._bodyNode.gameObject, true);
			}
			this.createGun();
		}

		private void removeFixture()
		{
			this._bodyFixture = null;
			this._gunFixture = null;
			this.destroyAllFixtures(true);
		}

		private void createGun()
		{
			if (!this.hasGun)
			{
				return;
			}
			Vector3 gunPos = this.data.otherGunObject.gunPos;
			Vector2 gunSize = this.data.otherGunObject.gunSize;
			// The gun center is the gun position moved by half the gun width. For example, pos
			// (10,5) with size (20,8) gives center (20,5) and half extents 10 and 4. Facing Left
			// mirrors the center to (-20,5).
			global::UnityEngine.Vector3 gunCenter = new global::UnityEngine.Vector3(gunPos.x + gunSize.x / 2f, gunPos.y);
			if (this._gunFixture == null)
			{
				global::GamePlay.PolygonCollider2DShape shape = new global::GamePlay.PolygonCollider2DShape(gunSize.x * 0.5f, gunSize.y * 0.5f);
				this._gunFixture = this.createFixture(shape, global::Lowercase.Gun, this._gunNode.gameObject, true);
			}
			if (this._direct == global::HeroDirect.Left)
			{
				RigidHelper.setPath(this._gunFixture, gunSize.x / 2f, gunSize.y / 2f, new Vector2(-gunCenter.x, gunCenter.y), 0f);
			}
			else
			{
				RigidHelper.setPath(this._gunFixture, gunSize.x / 2f, gunSize.y / 2f, gunCenter, 0f);
			}
		}

		/// <summary>
		/// Does nothing unless a direction change asked for a rebuild, and clears the request
		/// afterwards.
		/// </summary>
		private void resetGunFixture()
		{
			if (this.isResetGunFixture == false)
			{
				return;
			}
			this.createGun();
			this.isResetGunFixture = false;
		}

		/// <summary>
		/// The cached colliders are cleared only for a full delete, so a partial destroy keeps them
		/// for reuse.
		/// </summary>
		public override void destroyAllFixtures(bool deleteAll = true)
		{
			if (deleteAll == true)
			{
				this._bodyFixture = null;
				this._gunFixture = null;
			}
			base.destroyAllFixtures(deleteAll);
		}

		public override void forceDestroyAllFixtures()
		{
			this._bodyFixture = null;
			this._gunFixture = null;
			base.forceDestroyAllFixtures();
		}

		/// <summary>
		/// Unregisters as hero only if still registered, removes the space rule's center, and cuts
		/// the attack manager's links back to this hero.
		/// </summary>
		protected override void deleteExtraParts()
		{
			if (this.baseNode.unitMgr.hero == this)
			{
				this.baseNode.unitMgr.setHero(null);
			}
			global::GamePlay.SpaceRuleUpdateObject spaceRuleUpdateObject = new global::GamePlay.SpaceRuleUpdateObject();
			spaceRuleUpdateObject.removeCenterUnit = true;
			this.ruleMgr.updateSpace(spaceRuleUpdateObject);
			this.attackManager.hero = null;
			this.attackManager.listener = null;
			base.deleteExtraParts();
		}

		/// <summary>
		/// Detaches from the skill box only where it still points to this hero. The nodes are then
		/// renamed, unlinked and dropped before the base delete.
		/// </summary>
		protected override void deleteNode()
		{
			global::GamePlay.BattleNode battleNode = (global::GamePlay.BattleNode)this.baseNode;
			global::GamePlay.BattleUI battleUI = (global::GamePlay.BattleUI)battleNode.baseUI;
			if (battleUI.skillBox.listener == this)
			{
				battleUI.skillBox.listener = null;
			}
			if (battleUI.skillBox.hero == this)
			{
				battleUI.skillBox.hero = null;
			}
			this._bodyNode.name = global::GamePlay.UnitNode.className;
			this._bodyNode.unit = null;
			this._bodyNode = null;
			this._gunNode.name = global::GamePlay.UnitNode.className;
			this._gunNode.unit = null;
			this._gunNode = null;
			base.deleteNode();
		}

		protected override void deleteBody()
		{
			this._bodyFixture = null;
			this._gunFixture = null;
			base.deleteBody();
		}

		/// <summary>
		/// The event name is split on dots, and the first part is the event type. Sfx events are
		/// skipped while hidden. The last part picks the action: play uses the second part as the
		/// sound key, loop goes to the skill manager, and other actions are dropped. Non-Sfx events
		/// go to the skill manager.
		/// </summary>
		public override void runAnimationEvent(Spine.Event eventObject)
		{
			string name = eventObject.Data.Name;
			string[] parts = name.Split(new char[]
			{
				'.'
			});
			string eventType = parts[0];
			if (eventType == SpineEventType.Sfx)
			{
				if (this.visible == false)
				{
					return;
				}
				string action = parts[parts.Length - 1];
				if (action == SpineEventType.SfxActionPlay)
				{
					this.soundManager.addSound(parts[1]);
				}
				else if (action == SpineEventType.SfxActionLoop)
				{
					this.skillManager.runAnimationEvent(eventObject);
				}
			}
			else
			{
				this.skillManager.runAnimationEvent(eventObject);
			}
		}
	}
}
