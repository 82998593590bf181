/*
 * Runs a pet skill in which two copies of the monster's own skeleton appear on the target, each
 * playing one strike animation and each trying to damage the target 7/30 s after it appears.
 * MonsterSkill318Node follows its target while it lives and flags itself deleteLater when its
 * animation ends, and the skill detaches flagged nodes on every update. The skill moves from
 * Prepare to AttackPrepare at once and spawns the second, mirrored node 0.3 s later in Attack.
 * AttackOver resets the track, and Over comes once no node is left, or at once through stop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

namespace GamePlay
{
	class MonsterSkill318Node : SkeletonAnimation
	{
		Vector3 _targetPos;
		/// <summary>
		/// A WeakReference lets the node follow its target without keeping the unit object alive;
		/// once the unit is collected, targetUnit reads null.
		/// </summary>
		WeakReference _wrTargetUnit;
		float _currentDelay;
		float _delay;
        public bool deleteLater;
		public Vector3 targetPos;

		public Unit targetUnit {
			set {
				_wrTargetUnit = value != null ? new WeakReference(value) : null;
			}

			get {
				return _wrTargetUnit != null ? (Unit)_wrTargetUnit.Target : null;
			}
		}

		public void start(String track)
		{
			_targetPos = targetPos;
			deleteLater = false;
			_currentDelay = 0;
			TrackEntry te = setAnimationForTrack(0, track);
			// The node lives for one run of the chosen animation.
			_delay = te.Animation.Duration;
		}

		public override void update(float dt)
		{
			base.update(dt);

            // Once it has flagged itself, the node stops moving, but base.update still runs the
            // skeleton.
            if (deleteLater) {
                return;
            }

			// With no live target, the node stays at the last position it recorded.
			if (targetUnit != null) {
				_targetPos = targetUnit.position;
			}
			position = _targetPos;

			_currentDelay += dt;
			if (_currentDelay >= _delay) {
				deleteLater = true;
			}
		}
	}

	public class MonsterSkill318 : MonsterQualitySkill
	{
		float _effectDelay;
		float _currentDelay;
		float _delay;
		List<MonsterSkill318Node> _nodes;
		MonsterSkill318Status _status;

        /// <summary>
        /// The setter does not reset _currentDelay; playAttackPrepareAction zeroes it, so Attack
        /// keeps counting from the start of AttackPrepare. With a PetSkill5 delay of 1.2 s, Attack
        /// starts near 0.3 s and AttackOver near 1.2 s.
        /// </summary>
        MonsterSkill318Status status {
			set {
                if (_status == value) {
                    return;
                }

				_status = value;

				if (_status == MonsterSkill318Status.Prepare) {
					playPrepareAction();
				} else if (_status == MonsterSkill318Status.AttackPrepare) {
					playAttackPrepareAction();
				} else if (_status == MonsterSkill318Status.Attack) {
					playAttackAction();
				} else if (_status == MonsterSkill318Status.AttackOver) {
					playAttackOverAction();
				} else if (_status == MonsterSkill318Status.Over) {
					playOverAction();
					_normalOver = true;
				}
			}

			get {
				return _status;
			}
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);

			_nodes = new List<MonsterSkill318Node>();
			_effectDelay = 0.3f;
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			status = MonsterSkill318Status.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);

			if (_status == MonsterSkill318Status.AttackPrepare) {
				_currentDelay += dt;
				if (_currentDelay >= _effectDelay) {
					status = MonsterSkill318Status.Attack;
				}
			} else if (_status == MonsterSkill318Status.Attack) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill318Status.AttackOver;
				}
			} else if (_status == MonsterSkill318Status.AttackOver) {
				if (_nodes.Count == 0) {
					status = MonsterSkill318Status.Over;
				}
			}

			// Cleanup runs after the status checks, so AttackOver sees the node count left after
			// the previous frame's removal.
			bool remove = false;
			foreach (MonsterSkill318Node item in _nodes) {
                if (item.deleteLater) {
					item.removeFromParent();
					remove = true;
				}
			}
			if (remove) {
				_nodes.RemoveAll((x) => x.deleteLater);
			}
		}

		public override void stop()
		{
			status = MonsterSkill318Status.Over;

			base.stop();
		}

		void playPrepareAction()
		{
			status = MonsterSkill318Status.AttackPrepare;
		}

		void playAttackPrepareAction()
		{
			_currentDelay = 0;
			Monster monster = (Monster)unit;
			_delay = monster.setTrack(MonsterTrack.PetSkill5);
			SkeletonAnimation fsa = createEffect("petskills1", monster.sa, "eye_shine");
			fsa.zOrder = monster.node.zOrder;
			SkeletonAnimation ssa = createEffect("petskills2", monster.sa, "shadow_ctrl");
			ssa.zOrder = monster.node.zOrder - 1;

			targetUnit = _target.getFirstTarget();
			createDamageNode("heromode_atk3_4", 1.0f);
        }

		void playAttackAction()
		{
			createDamageNode("heromode_atk3_5", -1.0f);
		}

		void playAttackOverAction()
		{
			Monster monster = (Monster)unit;
			monster.setTrack(MonsterTrack.PetCombineFloat);
            disableAttack = false;
        }

		void playOverAction()
		{
			foreach (MonsterSkill318Node item in _nodes) {
				item.removeFromParent();
			}
			_nodes.Clear();
		}

		void createDamageNode(String track, float scaleX)
		{
			Monster monster = (Monster)unit;
			MonsterSkill318Node node = cacheMgr.getSkeletonAnimationForKey<MonsterSkill318Node>(monster.spineKey, "MonsterSkill318Node", false);
			monster.node.parent.addChild(node, monster.node.zOrder + 1);
			node.targetUnit = targetUnit;
			if (targetUnit != null) {
				node.targetPos = targetUnit.position;
			} else {
				Vector3 point = unit.getRoomVec(0.5f, 0.5f);
				Vector3 pos = point;
				node.targetPos = pos;
			}
			node.position = node.targetPos;
			node.scaleX = scaleX;
			node.start(track);
			// Each node tries the damage 7/30 s (about 0.23 s) after it starts, so both nodes make
			// their own attempt on the target.
			node.runCallbackByDuration(7 / 30.0f, () => {
				checkTriggerDamage();
			});
			_nodes.Add(node);

			SkeletonAnimation ssa = createEffect("petskills2", node, "shadow_ctrl");
			ssa.zOrder = node.zOrder - 1;

			SkeletonAnimation bsa = cacheMgr.getSkeletonAnimationForKey("eft_petskills_37");
			node.addChild(bsa);
			// The attached eft_petskills_37 effect uses petskills1 for the first strike animation
			// and petskills2 for the other.
			bsa.runRemoveActionByAnimation(track.equals("heromode_atk3_4") ? "petskills1" : "petskills2");
		}

		void checkTriggerDamage()
		{
			if (checkTargetUnit()) {
				triggerTargetDamage(targetUnit);
			}
		}

		SkeletonAnimation createEffect(String track, SkeletonAnimation sa, String bone)
		{
			SkeletonAnimation fsa = cacheMgr.getSkeletonAnimationForKey("eft_petskills_36");
			unit.node.addChild(fsa);
			// The bone position is taken in the effect's parent space, so this line must come
			// after addChild has set that parent.
			fsa.position = sa.getBonePosition(fsa.parent, bone);
			fsa.runRemoveActionByAnimation(track);

			return fsa;
		}
	}
}
