/*
 * Turns a monster into a mount for its hero and runs the ride as a status machine driven by the
 * combinerStatus setter and update. startWithUnit enters TransformPrepare, whose action chains
 * straight into Transform. update waits out the transform track, then TransformOver applies stat
 * bonuses and takes over the skill box. Combine passes to Riding on the next update, and Riding
 * lasts until checkUncombine holds, when Over marks the skill done. stop reverses the stat
 * bonuses, the cooldown override and the skill box listener. Subclasses hook in through
 * playTransformOverAction and triggerBossSkill.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class Combiner : MonsterGroupSkill, SkillBoxDelegate
	{
		public static string ItemBoxDisabledTouchNotification = "ItemBoxDisabledTouchNotification";
		public static string BossTrackRidingMode = "RidingMode";
		/// <summary>
		/// _health, _attackRate and _defenseRate come from the "number" config. They are added to
		/// the monster's base stats in playTransformOverAction and taken off again in stop.
		/// </summary>
		protected float _health;
		protected float _attackRate;
		protected float _defenseRate;
		/// <summary>
		/// _attackCooldown replaces the hero's attack cooldown while riding unless it is zero;
		/// _originCooldown keeps the hero's own value so stop can put it back.
		/// </summary>
		protected float _attackCooldown;
		protected float _originCooldown;
		protected float _combinerSpeed;
		protected float _combinerEffectTime;
		/// <summary>
		/// Counts seconds in Combine and then in Riding, and is reset to zero on leaving each of
		/// them.
		/// </summary>
		protected float _combinerCurrentDelay;
		protected float _combinerAnimateTime;
		private Hero _combineHero;
		private SkillBox _skillBox;
		private HeroDirect _direct;
		private MonsterCombinerStatus _combinerStatus;
		/// <summary>
		/// _transformDelay ends up as the length of the pet-combine track; _currentTransformDelay
		/// accumulates update time during Transform until it reaches that length.
		/// </summary>
		private float _currentTransformDelay;
		private float _transformDelay;
		private Spine.Unity.SkeletonAnimation _effectNode;
		/// <summary>
		/// Set to the skill box's attack button in playTransformOverAction and cleared in stop;
		/// subclasses read its enable flag to decide whether to attack.
		/// </summary>
		public AttackUI.AttackBoxSprite attackBox;
		public HeroDirect direct
		{
			get
			{
				return _direct;
			}
			set
			{
				// A fixed direction on the hero overrides the requested one, and the result is
				// pushed to both the hero and the monster so they face the same way.
				HeroDirect newDirect = value;
				if (_combineHero.fixDirect != HeroDirect.None)
					newDirect = _combineHero.fixDirect;
				_direct = newDirect;
				if (_combineHero != null) {
					_combineHero.direct = _direct;
				}
				Monster monster = (Monster)unit;
				monster.direct = _direct;
			}
		}
		public MonsterCombinerStatus combinerStatus
		{
			get
			{
				return _combinerStatus;
			}
			set
			{
				// Assigning the current status again is ignored, so each status action runs once
				// per entry. Actions that assign the next status themselves recurse into this
				// setter, and _combinerStatus is already updated by then.
				if (_combinerStatus == value)
					return;
				_combinerStatus = value;
				Monster monster = (Monster)unit;
				BattleData battleData = (BattleData)unit.baseNode.baseData;
				if (_combinerStatus == MonsterCombinerStatus.TransformPrepare) {
					playTransformPrepareAction();
				} else if (_combinerStatus == MonsterCombinerStatus.Transform) {
					playTransformAction();
				} else if (_combinerStatus == MonsterCombinerStatus.TransformOver) {
					playTransformOverAction();
				} else if (_combinerStatus == MonsterCombinerStatus.Combine) {

					// Combine: the monster stops, takes its combined fixture and one fewer sensor,
					// and becomes the hero's combineMonster, which updateCombine needs before it
					// moves the hero.
					monster.removeLinearVelocity();
					monster.createCombineFixture();
					_combineHero.stopInitiativeSkill();
					_combineHero.direct = monster.scaleX > 0f ? HeroDirect.Right : HeroDirect.Left;
					monster.needUpdateFixture = true;
					monster.fixtureSensorCount--;
					monster.triggerShowBodyDisplay();
					_combineHero.combineMonster = (Monster)unit;

					// Recenters the space rule on the monster, since input now steers the monster.
					SpaceRuleUpdateObject spaceRuleUpdateHeroObject = new SpaceRuleUpdateObject();
					spaceRuleUpdateHeroObject.centerUnit = monster;
					ruleMgr.updateSpace(spaceRuleUpdateHeroObject);
				} else if (_combinerStatus == MonsterCombinerStatus.Riding) {
					monster.triggerLivesDisplay(_combinerEffectTime);
					// The hero's cooldown is saved before any override so stop can restore it; a
					// zero _attackCooldown leaves the cooldown unchanged.
					_originCooldown = _combineHero.data.attackCooldownData.cooldown;
					if (!FloatConvert.isZero(_attackCooldown))
						_combineHero.data.attackCooldownData.cooldown = _attackCooldown;
					// Facing remembered here is handed back to the hero when the ride ends.
					_direct = monster.scaleX > 0f ? HeroDirect.Right : HeroDirect.Left;

					Vector3 point = monster.bodyCenter;
					Rect space = battleData.spaceBox;
					// Keeps the body above the space's bottom edge. With space.y 0 and a collision
					// height of 4, a body center at y 1.5 is lifted to y 2.
					if (point.y < space.y + monster.data.collisionSize.y / 2f) {
						Vector3 correctP = new Vector3(point.x, space.y + monster.data.collisionSize.y / 2f);
						monster.setBodyPosition(correctP);
					}
					monster.addFixNextFunc("triggerFlyFloat", null);
					// Snaps the hero onto the monster at once instead of waiting for the next
					// update.
					updateCombine(0f);
				} else if (_combinerStatus == MonsterCombinerStatus.Over) {
					// Over undoes the Combine step: the sensor count goes back up, fixture updates
					// stop and combineMonster is cleared. It then recenters the space on the hero
					// and lets isDone report true.
					_combineHero.direct = _direct;
					monster.fixtureSensorCount++;
					monster.needUpdateFixture = false;
					_combineHero.combineMonster = null;

					SpaceRuleUpdateObject spaceRuleUpdateMonsterObject = new SpaceRuleUpdateObject();
					spaceRuleUpdateMonsterObject.centerUnit = _combineHero;
					ruleMgr.updateSpace(spaceRuleUpdateMonsterObject);
					_normalOver = true;
				}
			}
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			// Missing speed, attackCooldown and effectTime fall back to 0, so a missing effectTime
			// ends the ride on its first Riding update. Missing health, attackRate and defenseRate
			// fall back to 1.
			skillId = _config.intValue("skillId", 0);
			skillData = _config["skillData"] as MutableSkillData;
			tag = CommonDefine.MonsterCombiner;
			Dictionary<string, object> stopConfig = _config.dictionaryValue("stop", null);
			Dictionary<string, object> effectConfig = _config.dictionaryValue("effect", null);
			Dictionary<string, object> numberConfig = _config.dictionaryValue("number", null);

			_combinerSpeed = effectConfig.floatValue("speed", 0f);
			_attackCooldown = effectConfig.floatValue("attackCooldown", 0f);
			_combinerEffectTime = stopConfig.floatValue("effectTime", 0f);
			_health = numberConfig.floatValue("health", 1f);
			_attackRate = numberConfig.floatValue("attackRate", 1f);
			_defenseRate = numberConfig.floatValue("defenseRate", 1);

			_combinerAnimateTime = 0f;
			_normalOver = false;

			_otherConfigName = "combiner";
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			// Stops item cooldowns for the ride; CombinerOver.stop posts the matching start
			// notification.
			noticeCenter.Post(AttackUI.ItemBoxSprite.ItemBoxCooldownStopNotification);

			Monster monster = (Monster)this.unit;
			monster.status = MonsterStatus.Combiner;

			monster.speed = _combinerSpeed;
			_combineHero = monster.hero;
			// Runs the whole prepare step and chains into Transform within this single call.
			combinerStatus = MonsterCombinerStatus.TransformPrepare;
		}

		public override void update(float dt)
		{
			base.update(dt);
			// During Transform the effect and the monster stay pinned to the hero until the track
			// duration has passed.
			if (_combinerStatus == MonsterCombinerStatus.Transform) {
				_currentTransformDelay += dt;
				_effectNode.position = unit.position;
				Monster monster = (Monster)unit;
				monster.setBodyPositionByHero();
				if (_currentTransformDelay >= _transformDelay) {
					combinerStatus = MonsterCombinerStatus.TransformOver;
				}
			} else if (_combinerStatus == MonsterCombinerStatus.Combine) {
				// With _combinerAnimateTime left at 0, this reaches Riding on the first update in
				// Combine.
				_combinerCurrentDelay += dt;
				if (_combinerCurrentDelay >= _combinerAnimateTime) {
					_combinerCurrentDelay = 0;
					combinerStatus = MonsterCombinerStatus.Riding;
				}
			} else if (_combinerStatus == MonsterCombinerStatus.Riding) {
				// Ride time counts from entering Riding. For example, an effectTime of 8 at 60
				// updates per second ends the ride after about 480 updates, or sooner if the
				// monster runs out of lives.
				_combinerCurrentDelay += dt;
				updateCombine(dt);
				if (checkUncombine()) {
					_combinerCurrentDelay = 0;
					combinerStatus = MonsterCombinerStatus.Over;
				}
			}
		}

		public override void stop()
		{
			Monster monster = (Monster)unit;
			// Must be read before forcing Over: only rides that reached Riding saved
			// _originCooldown, so only they restore it.
			bool ridingEntered = _combinerStatus == MonsterCombinerStatus.Riding || _combinerStatus == MonsterCombinerStatus.Over;
			combinerStatus = MonsterCombinerStatus.Over;

			if (ridingEntered)
				_combineHero.data.attackCooldownData.cooldown = _originCooldown;
			// Hands skill box input back to the hero, but only if this skill still holds it.
			if (_skillBox != null && _skillBox.listener == this) {
				_skillBox.listener = _combineHero;
			}
			attackBox = null;
			// Takes back the bonuses added in playTransformOverAction and refills health to max.
			// The attack and defense amounts are recomputed here from the hero's current stats.
			monster.unitData.originHealth -= _health;
			monster.unitData.health = monster.unitData.maxHealth;
			monster.unitData.originAttack -= _attackRate * _combineHero.unitData.attack;
			monster.unitData.originDefense -= _defenseRate * _combineHero.unitData.defense;
			monster.removeProgressDisplay();
			_combineHero = null;
			// Queues triggerCombinerOver on the monster before the base stop runs.
			monster.addFixNextFunc("triggerCombinerOver", null);
			base.stop();
		}

		public override bool isDone()
		{
			return _normalOver;
		}
		protected virtual bool checkUncombine()
		{
			Monster monster = (Monster)unit;
			// Ends the ride once ride time reaches _combinerEffectTime or the monster's lives are
			// zero; subclasses can override the rule.
			return _combinerCurrentDelay >= _combinerEffectTime || FloatConvert.isZero(monster.currentLives);
		}

		private bool checkCanUseSkill()
		{
			return _combineHero.checkCanTriggerSkill();
		}

		private bool checkCanOperate()
		{
			Monster monster = (Monster)unit;
			// Both the hero and the monster must be non-static for input to steer the monster.
			return !_combineHero.isStatic && !monster.isStatic;
		}

		private void updateCombine(float dt)
		{
			// Does nothing until the Combine step has linked the monster to the hero.
			if (_combineHero.combineMonster == null) {
				return;
			}
			updateHeroLocation(dt);
		}
		#region SkillBoxDelegate implementation
		public void skillBoxMoveStart(Vector3 start, Vector3 vector)
		{
			// Touch movement steers the monster only while riding and operable; skillBoxMove
			// reuses this method for every drag update.
			if (_combinerStatus != MonsterCombinerStatus.Riding) {
				return;
			}
			if (!checkCanOperate()) {
				return;
			}
			Monster monster = (Monster)unit;
			FlyMoveTargetTouchData flyMoveTargetTouchData = new FlyMoveTargetTouchData();
			flyMoveTargetTouchData.updateTouchVector(vector);
			flyMoveTargetTouchData.updateMoving(true);
			monster.triggerFlyMoveTarget(flyMoveTargetTouchData);
		}
		public void skillBoxMove(Vector3 move, Vector3 vector)
		{
			skillBoxMoveStart(move, vector);
		}
		public void skillBoxMoveEnd()
		{
			// Sends a stop whatever the status, so the monster does not keep moving after the
			// touch ends.
			Monster monster = (Monster)unit;
			FlyMoveTargetTouchData flyMoveTargetTouchData = new FlyMoveTargetTouchData();
			flyMoveTargetTouchData.updateMoving(false);
			monster.triggerFlyMoveTarget(flyMoveTargetTouchData);
		}
		public void skillBoxDisabledTouch(AttackUI.SkillBoxSprite sprite)
		{
			if (sprite.operationType == OperationType.Item) {
				noticeCenter.Post(ItemBoxDisabledTouchNotification);
			}
		}
		public void skillBoxTouchEnd(AttackUI.SkillBoxSprite sprite)
		{
			// Attack touches are ignored here; every other operation type goes to the hero's own
			// handler.
			if (sprite.operationType == OperationType.Attack) {
			} else {
				_combineHero.skillBoxTouchEnd(sprite);
			}
		}
		public void skillBoxLongPressTouchEnd(AttackUI.SkillBoxSprite sprite)
		{
		}
		public void skillBoxGCMoveStart(Vector3 vector)
		{
			// Blocked input is sent as a zero vector rather than dropped, so the monster still
			// gets the event but does not move.
			if (!checkCanOperate()) {
				vector = Vector3.zero;
			}
			Monster monster = (Monster)unit;
			monster.triggerGCMoveStart(vector);
		}
		public void skillBoxGCMove(Vector3 vector)
		{
			if (!checkCanOperate()) {
				vector = Vector3.zero;
			}
			Monster monster = (Monster)unit;
			monster.triggerBoxGCMove(vector);
		}
		public void skillBoxGCMoveEnd()
		{
			Monster monster = (Monster)unit;
			monster.triggerBoxGCMoveEnd();
		}
		#endregion

		private bool triggerSkillWithSprite(AttackUI.SkillBoxSprite sprite)
		{
			bool handled = false;
			// Returns true when the attack touch is consumed. If the hero cannot trigger a skill,
			// the touch is swallowed without firing; otherwise triggerBossSkill runs.
			if (sprite.operationType == OperationType.Attack) {
				if (!_combineHero.checkCanTriggerSkill()) {
					return true;
				}
				triggerBossSkill();
				handled = true;
			}

			return handled;
		}

		/// <summary>
		/// Empty hook; subclasses put their ridden attack here.
		/// </summary>
		protected virtual void triggerBossSkill()
		{
		}

		private void updateMonsterFace(Vector3 targetVec)
		{
			Monster monster = (Monster)unit;
			Vector3 bodyCenter = monster.bodyCenter;
			// A 0.5 dead zone avoids flipping on small differences. Against a center at x 3.0, a
			// target at x 3.4 keeps the current facing and one at x 3.6 turns right.
			if (Mathf.Abs(targetVec.x - bodyCenter.x) > 0.5f) {
				if (targetVec.x > bodyCenter.x) {
					direct = HeroDirect.Right;
				} else if (targetVec.x < bodyCenter.x) {
					direct = HeroDirect.Left;
				}
			}
		}

		private void updateHeroLocation(float dt)
		{
			Monster monster = (Monster)unit;
			Vector3 bodyCenter = _combineHero.getAnimateBodyCenter();
			Vector3 monsterAnimateBodyCenter = monster.getAnimateBodyCenter();
			// Moves the hero so its animated body center lands on the monster's. Monster center
			// (5, 3), hero position (1, 0) and hero center (1, 1) give a new hero position of (5,
			// 2).
			Vector3 heroPosition = monsterAnimateBodyCenter + _combineHero.position - bodyCenter;
			_combineHero.position = heroPosition;
		}

		private void updateFlyFloatAnimation()
		{
			Monster monster = (Monster)unit;
			// Switches to the float track only when the monster is not flying under input.
			if (!monster.isFlyMove) {
				monster.track = MonsterTrack.PetCombineFloat;
			}
		}


		private void playTransformPrepareAction()
		{
			Monster monster = (Monster)unit;
			BattleNode battleNode = (BattleNode)monster.baseNode;
			BattleUI battleUi = (BattleUI)battleNode.baseUI;
			battleUi.skillBox.updateSkillBoxOption(SkillBoxOption.DisableAttack);
			soundManager.addSound("BossFatal");

			monster.isFollow = false;
			// Swaps in the collision size configured under the monster's current stage string in
			// the "collisionSize" config.
			Dictionary<string, object> collisionSizeStage = monster.data.getOtherConfig("collisionSize", null).toDictionary();
			string collisionSize = collisionSizeStage.stringValue(monster.stageString, null);
			monster.data.collisionSize = collisionSize.sizeValue().toMP();
			monster.addChangeNormalFixture();
			monster.removeLinearVelocity();

			_combineHero = monster.hero;
			// The hero turns invincible and the monster ignores bullets during the transform;
			// playTransformOverAction undoes both.
			_combineHero.invincibleCount++;
			monster.updateOption(MonsterOption.optAddIgnoreBullet);
			battleUi.skillBox.updateSkillBoxOption(SkillBoxOption.HideItem | SkillBoxOption.DisableItem);
			combinerStatus = MonsterCombinerStatus.Transform;
		}

		protected virtual void playDisappearEffectAnimation()
		{
			// Removes any earlier effect node before fetching a new one, so only one is attached.
			INodeChild.removeFromParent(ref _effectNode);

			string animationName = "eft_petskills_14";
			_effectNode = cacheMgr.getSkeletonAnimationForKey(animationName);
			unit.baseNode.getChild(ShowTag.BattleForeSkeletonNode).addChild(_effectNode, Floor.ThirteenthFloor);
			_effectNode.Skeleton.SetSkin("default");
			Spine.TrackEntry trackEntry = _effectNode.setAnimationForTrack(0, "eft_disappear", false);
			if (trackEntry != null) {
				// playTransformAction replaces this duration with the setTrack result, so the
				// transform waits on the monster's track.
				_transformDelay = trackEntry.Animation.Duration;
			}
			_effectNode.position = unit.position;
		}

		protected virtual void playTransformAction()
		{
			Monster monster = (Monster)unit;
			playDisappearEffectAnimation();
			// 设置position和英雄相同
			monster.setBodyPositionByHero();

			monster.removeLinearVelocity();
			// 设置可见
			monster.visible = true;
			monster.rotation = 0f;

			_transformDelay = monster.setTrack(MonsterActivate.BossTrackPetCombine);

			SpaceRuleUpdateObject spaceRuleUpdateObject = new SpaceRuleUpdateObject();
			spaceRuleUpdateObject.centerUnit = monster;
			// Raises the space rule speed during the transform; playTransformOverAction resets the
			// camera speed.
			spaceRuleUpdateObject.speed = 10f;
			ruleMgr.updateSpace(spaceRuleUpdateObject);

			// The hero is hidden and stops updating its fixture while merged; CombinerOver's hero
			// effect step shows it and turns fixture updates back on.
			_combineHero.needUpdateFixture = false;
			_combineHero.visible = false;

			Spine.Unity.SkeletonAnimation heroEffectAnimation = cacheMgr.getSkeletonAnimationForKey("eft_hero_2", false);
			_combineHero.parent.addChild(heroEffectAnimation, _combineHero.zOrder + 1);
			heroEffectAnimation.runRemoveActionByAnimation("hero2");
		}

		protected virtual void playTransformOverAction()
		{
			Monster monster = (Monster)unit;
			INodeChild.removeFromParent(ref _effectNode);
			BattleNode battleNode = (BattleNode)monster.baseNode;
			BattleUI battleUi = (BattleUI)battleNode.baseUI;
			battleUi.skillBox.updateSkillBoxOption(SkillBoxOption.EnableAttack);
			battleUi.skillBox.updateSkillBoxOption(SkillBoxOption.ShowItem | SkillBoxOption.EnableItem);

			_combineHero.invincibleCount--;
			monster.updateOption(MonsterOption.optRemoveIgnoreBullet);
			monster.removeLinearVelocity();
			monster.setTrack(MonsterTrack.PetCombineFloat, true, false);

			// 恢复摄像头速度
			SpaceRuleUpdateObject spaceRuleUpdateObject = new SpaceRuleUpdateObject();
			spaceRuleUpdateObject.resetCameraSpeed = true;
			ruleMgr.updateSpace(spaceRuleUpdateObject);
			// From here, skill box input goes to this skill's SkillBoxDelegate methods instead of
			// the hero.
			_skillBox = battleUi.skillBox;
			_skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem);
			_skillBox.listener = this;
			attackBox = _skillBox.attackBox;

			// Bonuses scale with the hero's stats: an attackRate of 1.5 and a hero attack of 100
			// add 150 to originAttack.
			monster.unitData.originHealth += _health;
			monster.unitData.health = monster.unitData.maxHealth;
			monster.unitData.originAttack += _attackRate * _combineHero.unitData.attack;
			monster.unitData.originDefense += _defenseRate * _combineHero.unitData.defense;
			// Chains into Combine; overriding subclasses set their own status after this call
			// returns.
			combinerStatus = MonsterCombinerStatus.Combine;
		}
	}
}
