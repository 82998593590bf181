/*
 * Runs a pet skill as a chain of statuses (Prepare, AttackPrepare, Attack, AttackOver, Over), and
 * each write to the status setter runs that status's action once. Prepare stops the monster and
 * hands off to AttackPrepare, which hands off to Attack, so startWithUnit ends in Attack. By then
 * it has spawned a locus animation and five DaddyRatNode projectiles aimed at the first target. On
 * each update, every node flagged deleteLater damages its own target and is dropped. The skill
 * ends once the attack time has run out and no node is left, or at once through stop; Over
 * restores following.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
	public class MonsterSkill312 : MonsterQualitySkill
	{
		float _currentDelay;
		float _delay;
		SkeletonAnimation _locusSa;
		List<DaddyRatNode> _finderSas;
		MonsterSkill312Status _status;

		/// <summary>
		/// Writing the same status again does nothing; a new status zeroes _currentDelay before its
		/// action runs, so each timed status counts from zero.
		/// </summary>
		MonsterSkill312Status status {
			set {
				if (_status == value) {
					return;
				}

				_status = value;
				_currentDelay = 0.0f;

				if (_status == MonsterSkill312Status.Prepare) {
					playPrepareAction();
				} else if (_status == MonsterSkill312Status.AttackPrepare) {
					playAttackPrepareAction();
				} else if (_status == MonsterSkill312Status.Attack) {
					playAttackAction();
				} else if (_status == MonsterSkill312Status.AttackOver) {
					playAttackOverAction();
				} else if (_status == MonsterSkill312Status.Over) {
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

			_finderSas = new List<DaddyRatNode>();
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			status = MonsterSkill312Status.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);

			bool remove = false;
			// Each finished node first sets the skill's targetUnit to its own target, which is the
			// value passed to the damage call, and is then detached.
			foreach (DaddyRatNode item in _finderSas) {
				if (item.deleteLater) {
					targetUnit = item.targetUnit;
					if (checkTargetUnit()) {
						triggerTargetDamage(targetUnit);
					}

					item.removeFromParent();
					remove = true;
				}
			}
			if (remove) {
				// Removal waits until after the loop because a List cannot change while foreach
				// walks it.
				_finderSas.RemoveAll((x) => x.deleteLater);
			}

			if (_status == MonsterSkill312Status.AttackPrepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill312Status.Attack;
				}
			} else if (_status == MonsterSkill312Status.Attack) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill312Status.AttackOver;
				}
			} else if (_status == MonsterSkill312Status.AttackOver) {
				// The skill stays in AttackOver until every spawned node has finished and been
				// removed.
				if (_finderSas.Count == 0) {
					status = MonsterSkill312Status.Over;
				}
			}
		}

		public override void stop()
		{
			status = MonsterSkill312Status.Over;

			base.stop();
		}

		void playPrepareAction()
		{
			Monster monster = (Monster)unit;
			monster.isFollow = false;
			monster.node.rotation = 0.0f;
			monster.removeLinearVelocity();

			status = MonsterSkill312Status.AttackPrepare;
		}

		void playAttackPrepareAction()
		{
			Monster monster = (Monster)unit;

			Unit targetUnit = _target.getFirstTarget();
			Vector3 point = unit.getRoomVec(0.5f, 0.5f);
			Vector3 pos = point;

            String spineKey = "eft_ammo_145";
			SkeletonDataAsset sda = cacheMgr.getSkeletonDataAssetForKey(spineKey);
			_locusSa = SkeletonAnimation_Init.getSkeletonAnimation(sda, spineKey);
			monster.node.parent.addChild(_locusSa, monster.node.zOrder + 1);
			_locusSa.position = targetUnit != null ? targetUnit.position : pos;
			_locusSa.setAnimationForTrack(0, "ammo4");

			// Each node uses bones ammo_ctrl1 to ammo_ctrl5 and waits i * 0.2 s, so the five start
			// at 0, 0.2, 0.4, 0.6 and 0.8 s.
			for (int i = 0; i < 5; ++i) {
				DaddyRatNode node = SkeletonAnimation_Init.getSkeletonAnimation<DaddyRatNode>(sda, spineKey);
				node.baseNode = unit.baseNode;
				node.targetUnit = targetUnit;
				if (targetUnit != null) {
					node.targetPos = targetUnit.position;
				} else {
					node.targetPos = pos;
				}
				node.boneName = "ammo_ctrl" + (i + 1);
				node.locusNode = _locusSa;
				node.prepareTime = i * 0.2f;

				monster.node.parent.addChild(node, monster.node.zOrder + 1);
				_finderSas.Add(node);
				node.status = DaddyRatNodeStatus.Prepare;
			}
			status = MonsterSkill312Status.Attack;
		}

		void playAttackAction()
		{
			Monster monster = (Monster)unit;
			// _delay holds what setTrack returns for PetSkill2; update leaves Attack once that
			// much time has passed.
			_delay = monster.setTrack(MonsterTrack.PetSkill2);

			SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_petskills_33", false);
			monster.node.addChild(sa, monster.sa.zOrder + 1);
			sa.runRemoveActionByAnimation("petskills1");
		}

		void playAttackOverAction()
		{
			Monster monster = (Monster)unit;
			monster.track = MonsterTrack.PetFollow;

			if (_finderSas.Count == 0) {
				status = MonsterSkill312Status.Over;
			}
		}

		void playOverAction()
		{
			INodeChild.removeFromParent(ref _locusSa);
			foreach (DaddyRatNode item in _finderSas) {
				item.removeFromParent();
			}
			_finderSas.Clear();

			Monster monster = (Monster)unit;
			monster.track = MonsterTrack.PetFollow;
			monster.isFollow = true;
		}
	}
}
