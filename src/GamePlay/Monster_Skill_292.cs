/*
 * Runs a monster skill that stays in place and sends shadow duck nodes at its targets. Prepare
 * waits for the PetSkill1 animation, Toward jumps straight to Effect, and Effect spawns one duck
 * every 0.4 s until "count" ducks have been spread across the current targets by assignShadowDuck.
 * Each SwordsDuckNode is a Spine animation that calls back playAttackAction after 0.2 s to damage
 * its target, then marks itself for deletion when its animation ends, and updateAttack removes it.
 * Once all ducks are out and gone, Back puts the monster at its back position and waits for
 * PetSkill2 before Over. A unit-deletion notification clears references to units about to be
 * removed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay {
	// 影鸭领主
	public class MonsterSkill292 : MonsterToEnemyOnce, SwordsDuckNodeDelegate {
		private float _currentDelay = 0;
		private float _delay = 0;
		private int _currentCount = 0;
		private int _count = 0;
		private float _interval = 0;
		private List<SwordsDuckNode> _nodes = null;
		private List<Dictionary<string, object>> _targets = null;
		
		public override void initialize(Dictionary<string, object> parameters) {
			base.initialize(parameters);
			// Seconds between two duck spawns.
			_interval = 0.4f;
			_count = DictionaryConvert.intValue(parameters, "count");
			_nodes = new List<SwordsDuckNode>();
			_targets = new List<Dictionary<string, object>>();
		}
		
		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
			// Unregistered in stop; keeps _targets and nodes from holding units that are being
			// deleted.
			noticeCenter.Register(GamePlayNoticeDefine.PrepareDeleteUnitNotification, this, delegate(QuavoLin.NotificationCenter.NotificationMessage msg) {
				prepareDeleteUnit(msg);
			});
			skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem);
		}
		
		private MonsterSkill292Status _status;
		
		private MonsterSkill292Status status {
			get {
				return _status;
			}
			set {
				if (_status == value) {
					return;
				}
				_status = value;
				_currentDelay = 0;
				if (_status == MonsterSkill292Status.Attack) {
					assignShadowDuck();
					// Starting the timer at the interval makes the first duck spawn on the next
					// update.
					_currentDelay = _interval;
				}
			}
		}

		public override void update(float dt) {
			base.update(dt);
			if (skillStatus == MonsterToEnemyOnceStatus.Effect) {
				// Removes finished duck nodes every Effect frame, in both Attack and AttackOver.
				updateAttack(dt);
				if (_status == MonsterSkill292Status.Attack) {
					_currentDelay += dt;
					if (_currentDelay >= _interval) {
						createShadowDuck();
						// After the last duck, AttackOver waits until every node has finished and
						// been removed.
						if (_currentCount >= _count) {
							status = MonsterSkill292Status.AttackOver;
						}
					}
				} else if (_status == MonsterSkill292Status.AttackOver) {
					if (_nodes.Count == 0) {
						skillStatus = MonsterToEnemyOnceStatus.Back;
					}
				}
			} else if (skillStatus == MonsterToEnemyOnceStatus.Back) {
				// Back ends by timer here, since playBackAction starts no locus: it waits the
				// PetSkill2 length and then moves to Over.
				_currentSkillDelay += dt;
				if (_currentSkillDelay >= _skillDelay) {
					skillStatus = MonsterToEnemyOnceStatus.Over;
				}
			}
		}

		public override void stop() {
			// Removes any duck nodes still playing when the skill is stopped early.
			for (int i = 0; i < _nodes.Count; ++ i) {
				SwordsDuckNode node = _nodes[i];
				node.removeFromParent();
			}
			_nodes.Clear();
			skillBox.updateSkillBoxOption(SkillBoxOption.EnableItem);
			noticeCenter.RemoveRegister(GamePlayNoticeDefine.PrepareDeleteUnitNotification, this);
			base.stop();
		}
		
		protected override void playPrepareAction() {
			Monster monster = (Monster)unit;
			monster.isFollow = false;
			monster.node.rotation = 0;
			monster.removeLinearVelocity();
			// Prepare lasts the PetSkill1 animation; the base update then moves to Toward.
			_skillDelay = monster.setTrack(MonsterTrack.PetSkill1);
		}

		protected override void playTowardAction() {
			// No travel: entering Toward immediately enters Effect.
			skillStatus = MonsterToEnemyOnceStatus.Effect;
		}

		protected override void playEffectAction() {
			base.playEffectAction();
			status = MonsterSkill292Status.Attack;
		}
		
		protected override void playBackAction() {
			Monster monster = (Monster)unit;
			// Places the monster at its back position directly instead of flying there.
			monster.setBodyPosition(monster.getBackTargetVec());
			monster.removeLinearVelocity();
			_skillDelay = monster.setTrack(MonsterTrack.PetSkill2);
		}
		
		/// <summary>
		/// Splits the remaining ducks across the current targets, the last target taking the rest:
		/// 5 ducks over 2 targets gives 5/2 = 2 then 3; 2 ducks over 3 targets gives 1, 1, and
		/// nothing for the third.
		/// </summary>
		private void assignShadowDuck() {
			_targets.Clear();
			List<Unit> targets = _target.getTargets();
			// With no targets the attack ends and nothing is assigned.
			if (targets.Count == 0) {
				status = MonsterSkill292Status.AttackOver;
				return;
			}
			int currentCount = _count - _currentCount;
			// The loop below then adds nothing, since currentCount is not positive.
			if (currentCount <= 0) {
				status = MonsterSkill292Status.AttackOver;
			}
			// Works on a copy, so removing entries does not change the list returned by _target.
			List<Unit> backup = ListConvert.copy(targets);
			while (currentCount > 0) {
				// Integer division; when one target is left, count equals currentCount, so the
				// loop always ends.
				int count = Mathf.Min(Mathf.Max(1, Mathf.RoundToInt(currentCount / backup.Count)), currentCount);
				Dictionary<string, object> target = new Dictionary<string, object>();
				target["unit"] = backup[0];
				target["count"] = count;
				target["currentCount"] = 0;
				_targets.Add(target);
				backup.RemoveAt(0);
				currentCount -= count;
			}
		}
		
		void SwordsDuckNodeDelegate.playAttackAction(Unit targetUnit) {
			// A target cleared by prepareDeleteUnit or one that cannot be attacked gets no damage
			// or effect.
			if (ignoreStealth) {
				Boss boss = (Boss)targetUnit;
				if (targetUnit == null || !boss.getAssailable()) {
					return;
				}
			} else {
				if (targetUnit == null || !targetUnit.assailable) {
					return;
				}
			}
			triggerTargetDamage(targetUnit);
			string act = "duckContact" + (IntConvert.toWDRandomIndex(2) + 1);
			targetUnit.triggerSkillEffectDisplay(act);
		}
		
		private void createShadowDuck() {
			// Reassigns when every share has been spawned or removed but ducks remain, for example
			// after a target was deleted.
			if (_targets.Count == 0 && _currentCount < _count) {
				assignShadowDuck();
			}
			// With no target left nothing spawns this tick, but the timer still resets, so the
			// next try comes one interval later.
			Dictionary<string, object> target = _targets.Count > 0 ? _targets[0] : null;
			if (target != null) {
				int currentCount = ObjectConvert.toInt(target["currentCount"]) + 1;
				target["currentCount"] = currentCount;
				// The track cycles through suffixes 1, 2, 3 as ducks are spawned.
				string track = "petmode_atk2_" + (_currentCount % 3 + 1);
				Monster monster = (Monster)unit;
				SwordsDuckNode node = cacheMgr.getSkeletonAnimationForKey<SwordsDuckNode>(monster.spineKey, "SwordsDuckNode");
				// Added beside the monster with a higher z order, so it draws above it.
				monster.node.parent.addChild(node, monster.node.zOrder + 1);
				node.targetUnit = target["unit"] as Unit;
				node.listener = this;
				node.start(track);
				_nodes.Add(node);
				// A target entry is dropped once its share of ducks has been spawned.
				if (ObjectConvert.toInt(target["count"]) <= currentCount) {
					_targets.RemoveAt(0);
				}
				_currentCount ++;
			}
			_currentDelay = 0;
		}
		
		/// <summary>
		/// Removes marked nodes from the scene first, then from the list in one pass.
		/// </summary>
		private void updateAttack(float dt) {
			bool hasDelete = false;
			for (int i = 0; i < _nodes.Count; ++ i) {
				SwordsDuckNode node = _nodes[i];
				if (node.deleteLater) {
					node.removeFromParent();
					hasDelete = true;
				}
			}
			if (hasDelete) {
				_nodes.RemoveAll(x => x.deleteLater);
			}
		}
		
		/// <summary>
		/// Drops the pending target entry for the unit and nulls it on live nodes, so those nodes
		/// stop tracking it and their attack callback skips damage.
		/// </summary>
		private void prepareDeleteUnit(QuavoLin.NotificationCenter.NotificationMessage msg) {
			Unit targetUnit = msg.Source as Unit;
			int index = _targets.FindIndex(s => {
				return (ObjectConvert.toDictionary(s)["unit"] as Unit) == targetUnit;
			});
			if (!IntConvert.isNotFound(index)) {
				_targets.RemoveAt(index);
			}
			foreach (SwordsDuckNode node in _nodes) {
				if (node.targetUnit == targetUnit) {
					node.targetUnit = null;
				}
			}
		}
	}

	/// <summary>
	/// Per-duck Spine animation: Prepare lasts 0.2 s, Attack calls the listener once, and Over
	/// marks the node for deletion. The timer is not reset between states, so with a 1.0 s
	/// animation the hit comes at 0.2 s and Over at 1.0 s.
	/// </summary>
	internal class SwordsDuckNode : Spine.Unity.SkeletonAnimation {
		private Vector3 _targetPos = Vector3.zero;

		private float _currentDelay = 0;
		private float _delay = 0;
		private float _attackDelay = 0;
		public bool deleteLater = false;

		public void start(string track) {
			Spine.TrackEntry trackEntry = setAnimationForTrack(0, track, false);
			deleteLater = false;
			_currentDelay = 0;
			// Over is reached when total time since start reaches the animation length.
			_delay = trackEntry.Animation.Duration;
			_attackDelay = 0.2f;
			// targetUnit must be set before start, as createShadowDuck does, for the node to start
			// at the target.
			if (targetUnit != null) {
				_targetPos = targetUnit.position;
				position = _targetPos;
			}
			status = SwordsDuckNodeStatus.Prepare;
		}

		private SwordsDuckNodeStatus _status;
		private SwordsDuckNodeStatus status {
			get {
				return _status;
			}
			set {
				if (_status == value) {
					return;
				}
				_status = value;
				if (_status == SwordsDuckNodeStatus.Attack) {
					if (listener != null) {
						listener.playAttackAction(targetUnit);
					}
				} else if (_status == SwordsDuckNodeStatus.Over) {
					// The owning skill removes the node in updateAttack; the node does not remove
					// itself.
					deleteLater = true;
				}
			}
		}

		public Unit targetUnit = null;
		
		public override void update(float dt) {
			base.update(dt);
			// Once marked for deletion, the node stops updating its state.
			if (deleteLater) {
				return;
			}
			if (targetUnit != null) {
				_targetPos = targetUnit.position;
			}
			if (_status == SwordsDuckNodeStatus.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _attackDelay) {
					status = SwordsDuckNodeStatus.Attack;
				}
			} else if (_status == SwordsDuckNodeStatus.Attack) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = SwordsDuckNodeStatus.Over;
				}
			}
		}

		public SwordsDuckNodeDelegate listener = null;

		public override void onDisable() {
			// Clears references when the node is disabled, so it holds neither the unit nor the
			// skill.
			targetUnit = null;
			listener = null;
			base.onDisable();
		}
	}
}
