/*
 * Runs a monster counterattack in which spawned rat animations strike randomly picked targets a
 * configured number of times, and then the monster returns. After the base preparation, the skill
 * switches straight to the effect phase, and update then drives a private cycle. In AttackPrepare
 * it picks a target and spawns a NinjaRatNode; 0.1 s later, Attack deals damage and may drop gold;
 * after a further delay the cycle either repeats or ends in AttackOver. AttackOver waits until
 * every spawned node has finished and been removed, then Back repositions the monster and waits
 * out its track before Over. Item use in the skill box is disabled from start until stop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
	// 反击忍者鼠
	internal class NinjaRatNode : SkeletonAnimation
	{
		/// <summary>
		/// Set once the animation has played for its full duration; the owning skill then removes
		/// flagged nodes from the scene and from its list.
		/// </summary>
		public bool deleteLater;
		public Unit targetUnit;

		/// <summary>
		/// Last known target position; once targetUnit is cleared the node stays here instead of
		/// jumping.
		/// </summary>
		Vector3 _targetPos;
		float _currentDelay;
		float _delay;

		/// <summary>
		/// Plays the given track once on track 0 and uses that animation's duration as the node's
		/// lifetime, resetting the timer and flag so a cached node can be reused.
		/// </summary>
		public void start(string track)
		{
			Spine.TrackEntry entry = this.setAnimationForTrack(0, track, false);
			_delay = entry.Animation.Duration;
			deleteLater = false;
			_currentDelay = 0;
		}

		public override void update(float dt)
		{
			base.update(dt);

			// Once flagged, the node stops following and timing and waits for the skill to remove
			// it.
			if (deleteLater) {
				return ;
			}

			if (targetUnit != null) {
				this._targetPos = targetUnit.position;
			}

			// Applied every frame even without a target, so the node holds its last position.
			position = this._targetPos;

			_currentDelay += dt;
			if (_currentDelay >= _delay) {
				deleteLater = true;
			}
		}

		/// <summary>
		/// Drops the target reference when the node is disabled, so a reused node does not follow a
		/// stale unit.
		/// </summary>
		public override void onDisable()
		{
			targetUnit = null;
			base.onDisable();
		}
	}

	public class MonsterSkill280 : MonsterToEnemyOnce
	{
		/// <summary>
		/// Elapsed time within the current private status; every status change resets it.
		/// </summary>
		private float _currentDelay;
		private float _delay;
		/// <summary>
		/// Time from spawning a rat in AttackPrepare to the hit in Attack.
		/// </summary>
		private float _attackDelay;
		/// <summary>
		/// Hits completed so far; this also picks the rat animation variant.
		/// </summary>
		private int _currentCount;
		private int _count;
		private float _probability;
		/// <summary>
		/// Advances with each gold coin, so successive coins cycle through locus values 1 to 6.
		/// </summary>
		private int _locusIndex;
		private float _interval;
		private List<NinjaRatNode> _nodes;

		private MonsterSkill280Status _status;
		/// <summary>
		/// Assigning the current value does nothing. Otherwise the timer resets, and entering
		/// AttackPrepare or Attack runs its action at once, which may change the status again.
		/// </summary>
		private MonsterSkill280Status status
		{
			set
			{
				if (_status == value) {
					return;
				}

				_status = value;
				_currentDelay = 0;

				if (_status == MonsterSkill280Status.AttackPrepare) {
					playAttackPrepareAction();
				} else if (_status == MonsterSkill280Status.Attack) {
					playAttackAction();
				}
			}
			get
			{
				return _status;
			}
		}

		/// <reward>
		/// 獎勵
		/// </reward>
		public BossResourceType resourceType;
		public int score;
		/// <value> 反擊時生成的金幣數量 </value>
		public int gold;
		/// <value> 金幣獎勵是否發光 </value>
		public bool goldAnime;
		/// <value> 金幣獎勵顯示時間 </value>
		public float goldDuration;
		/// <value> 反擊時生成的能量道具配置</value>
		public Dictionary<string, object> energyConfig;
		/// <value> 反擊時生成的道具配置 </value>
		public Dictionary<string, object> itemConfig;

		/// <summary>
		/// Reads the hit count and gold drop probability from the parameters; the two timings are
		/// fixed, so each hit cycle lasts 0.2 s.
		/// </summary>
		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_attackDelay = 0.1f;
			_interval = 0.2f;
			_count = DictionaryConvert.intValue(parameters, "count");
			_probability = DictionaryConvert.floatValue(parameters, "probability");
			_nodes = new List<NinjaRatNode>();
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			this.loadResourceData();
			this.skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem);
		}

		/// <summary>
		/// 加载Boss掉落物
		/// </summary>
		private void loadResourceData()
		{
			// Rebuilds the reward flags from the optional "resource" section of the config. Each
			// key that is present sets its value and ORs in its flag, so "score" plus "gold"
			// yields Score | Gold; with no section the type stays None.
			resourceType = BossResourceType.None;

			Dictionary<string, object> resourceData = DictionaryConvert.dictionaryValue(_config, "resource");
			if (resourceData == null) {
				return;
			}

			if (resourceData.ContainsKey("score")) {
				this.score = DictionaryConvert.intValue(resourceData, "score");
				this.resourceType |= BossResourceType.Score;
			}
			if (resourceData.ContainsKey("gold")) {
				this.gold = DictionaryConvert.intValue(resourceData, "gold");
				this.goldAnime = DictionaryConvert.boolValue(resourceData, "goldAnime");
				this.goldDuration = DictionaryConvert.floatValue(resourceData, "goldDuration");
				this.resourceType |= BossResourceType.Gold;
			}
			if (resourceData.ContainsKey("item")) {
				this.itemConfig = ObjectConvert.toDictionary(resourceData["item"]);
				this.resourceType |= BossResourceType.Item;
			}
			if (resourceData.ContainsKey("energy")) {
				this.energyConfig = ObjectConvert.toDictionary(resourceData["energy"]);
				this.resourceType |= BossResourceType.Energy;
			}
		}

		/// <summary>
		/// updateTargetUnit runs first each frame, so a deleted target is released before any
		/// attack step uses it.
		/// </summary>
		public override void update(float dt)
		{
			base.update(dt);
			this.updateTargetUnit();

			if (skillStatus == MonsterToEnemyOnceStatus.Effect) {
				if (_status == MonsterSkill280Status.AttackPrepare) {
					this.updateAttack(dt);

					_currentDelay += dt;
					if (_currentDelay >= _attackDelay) {
						status = MonsterSkill280Status.Attack;
					}
				} else if (_status == MonsterSkill280Status.Attack) {
					this.updateAttack(dt);

					_currentDelay += dt;
					if (_currentDelay >= _delay) {
						// Example with count 3: hits at counts 0, 1 and 2 bring the counter to 3,
						// which ends in AttackOver; below that, a new AttackPrepare begins.
						_currentCount++;
						if (_currentCount >= _count) {
							status = MonsterSkill280Status.AttackOver;
						} else {
							status = MonsterSkill280Status.AttackPrepare;
						}
					}
				} else if (_status == MonsterSkill280Status.AttackOver) {
					this.updateAttack(dt);

					// Waits until every rat node has finished its animation, so the return does
					// not cut them off.
					if (_nodes.Count == 0) {
						skillStatus = MonsterToEnemyOnceStatus.Back;
					}
				}
			} else if (skillStatus == MonsterToEnemyOnceStatus.Back) {
				_currentSkillDelay += dt;
				if (_currentSkillDelay >= _skillDelay) {
					skillStatus = MonsterToEnemyOnceStatus.Over;
				}
			}
		}

		/// <summary>
		/// Removes every remaining rat node whatever its animation state, and restores item use
		/// before the base stop.
		/// </summary>
		public override void stop()
		{
			foreach (NinjaRatNode node in _nodes) {
				node.removeFromParent();
			}
			_nodes.Clear();
			this.skillBox.updateSkillBoxOption(SkillBoxOption.EnableItem);
			base.stop();
		}

		/// <summary>
		/// Stops following, rotation and movement, and stores the prepare track's returned duration
		/// in _skillDelay.
		/// </summary>
		protected override void playPrepareAction()
		{
			Monster me = (Monster)this.unit;
			me.isFollow = false;
			me.node.rotation = 0;
			me.removeLinearVelocity();
			_skillDelay = me.setTrack(MonsterTrack.PetSkill1);
		}

		/// <summary>
		/// Skips any approach and goes straight to the effect phase.
		/// </summary>
		protected override void playTowardAction()
		{
			skillStatus = MonsterToEnemyOnceStatus.Effect;
		}

		protected override void playEffectAction()
		{
			base.playEffectAction();
			this.status = MonsterSkill280Status.AttackPrepare;
		}

		/// <summary>
		/// Moves the body to the back target and plays the return track; its duration becomes the
		/// wait counted in the Back branch of update.
		/// </summary>
		protected override void playBackAction()
		{
			Monster me = (Monster)this.unit;
			me.setBodyPosition(me.getBackTargetVec());
			me.removeLinearVelocity();
			_skillDelay = me.setTrack(MonsterTrack.PetSkill3);
		}

		/// <summary>
		/// With no targets, the cycle ends at once in AttackOver. Otherwise a random target is
		/// chosen and a rat node is placed one layer above the monster. The track variant is
		/// _currentCount % 5 + 2, so counts 0 to 4 use "petmode_atk1_2" to "petmode_atk1_6" and
		/// count 5 wraps back to "petmode_atk1_2".
		/// </summary>
		private void playAttackPrepareAction()
		{
			List<Unit> targetUnits = this._target.getTargets();
			if (targetUnits == null || targetUnits.Count == 0) {
				this.status = MonsterSkill280Status.AttackOver;
				return ;
			}
			int indexArray = IntConvert.toWDRandomIndex(targetUnits.Count);
			targetUnit = targetUnits[indexArray];

			string track = "petmode_atk1_" + (_currentCount % 5 + 2);

			Monster me = (Monster)this.unit;
			NinjaRatNode node = cacheMgr.getSkeletonAnimationForKey<NinjaRatNode>(me.spineKey, "NinjaRatNode", false);
			me.node.parent.addChild(node, me.node.zOrder + 1);
            node.targetUnit = this.targetUnit;
			node.start(track);
			this._nodes.Add(node);
		}

		/// <summary>
		/// Plays the hit sound and damages a valid target with one of two random contact effects.
		/// If gold is among the rewards and a random roll is within the probability, it also drops
		/// a coin. The next wait becomes _interval minus _attackDelay, 0.2 - 0.1 = 0.1 s, so spawn
		/// plus hit take 0.2 s per cycle.
		/// </summary>
		private void playAttackAction()
		{
			soundManager.addSound("MonsterCounterNinjaRatAttack");

			if (checkTargetUnit()) {
				triggerTargetDamage(targetUnit);
				string anime = "ratContact" + (IntConvert.toWDRandomIndex(2) + 1);
				this.targetUnit.triggerSkillEffectDisplay(anime);
				if (FloatConvert.toWDRandom01(1.0f) <= this._probability && (resourceType & BossResourceType.Gold) > 0) {
					this.createGoldCoin();
				}
			}

			// delay a little to attack.
			_delay = _interval - this._attackDelay;
		}

		/// <summary>
		/// Flagged nodes are removed from the scene inside the loop and from the list afterwards,
		/// because the list cannot change while it is being enumerated.
		/// </summary>
		private void updateAttack(float dt)
		{
			bool hasDeleteLater = false;
			foreach (NinjaRatNode node in _nodes) {
				if (node.deleteLater) {
					node.removeFromParent();
					hasDeleteLater = true;
				}
			}
			if (hasDeleteLater) {
				_nodes.RemoveAll(delegate(NinjaRatNode x){
					return x.deleteLater;
				});
			}
		}

		/// <summary>
		/// When the target is marked for deletion, each node following it is detached so it freezes
		/// at its last position, and the skill's own target is cleared.
		/// </summary>
		private void updateTargetUnit()
		{
			if (targetUnit == null) {
				return ;
			}
			if (! targetUnit.waitingDelete) {
				return ;
			}

			foreach(NinjaRatNode node in _nodes) {
				if (node.targetUnit == this.targetUnit)
					node.targetUnit = null;
			}
			targetUnit = null;
		}

		/// <summary>
		/// Queues a resource unit at the target's position carrying the configured gold, adds an
		/// extra contact effect on the target, and advances the locus.
		/// </summary>
		private void createGoldCoin()
		{
			if (targetUnit == null) {
				return;
			}
			
			Dictionary<string, object> goldObj = new Dictionary<string, object>();
			goldObj["gold"] = this.gold;
			goldObj["sourceUnit"] = this.unit;
			goldObj["stayTime"] = 0;
			goldObj["locus"] = (_locusIndex % 6) + 1;
			goldObj["point"] = this.targetUnit.position;
			this.unit.baseNode.unitMgr.prepareCreateUnit(UnitGroup.Resource, "PigKingGoldCoin", goldObj);
			this.targetUnit.triggerSkillEffectDisplay("ratContact4");
			_locusIndex++;
		}

	}
}
