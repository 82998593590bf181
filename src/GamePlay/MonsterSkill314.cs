/*
 * Runs a pet skill that fires one MonsterReindeerStarBullet from the monster's shoot bone.
 * startWithUnit passes through Prepare into AttackPrepare, which starts the PetSkill4 track.
 * update then waits _effectDelay (0.4 s) before Attack creates the bullet. Attack lasts until the
 * bullet sets deleteLater, then AttackOver moves straight to Over, which returns the monster to
 * PetFollow and flags any live bullet for deletion; stop ends the same way.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class MonsterSkill314 : MonsterQualitySkill
	{
		float _effectDelay;
		float _currentDelay;
		float _delay;
		MonsterSkill314Status _status;
		Bullet bullet;

		/// <summary>
		/// Writes of the same status are ignored; each change zeroes _currentDelay and then runs
		/// the action, which may itself set the next status.
		/// </summary>
		MonsterSkill314Status status {
			set {
				if (_status == value) {
					return;
				}

				_status = value;
				_currentDelay = 0.0f;

				if (_status == MonsterSkill314Status.Prepare) {
					playPrepareAction();
				} else if (_status == MonsterSkill314Status.AttackPrepare) {
					playAttackPrepareAction();
				} else if (_status == MonsterSkill314Status.Attack) {
					playAttackAction();
				} else if (_status == MonsterSkill314Status.AttackOver) {
					playAttackOverAction();
				} else if (_status == MonsterSkill314Status.Over) {
					playOverAction();
					_normalOver = true;
				}
			}

			get {
				return _status;
			}
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			_effectDelay = 0.4f;
			status = MonsterSkill314Status.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);

			if (_status == MonsterSkill314Status.AttackPrepare) {
				_currentDelay += dt;
				if (_currentDelay >= _effectDelay) {
					status = MonsterSkill314Status.Attack;
				}
			} else if (_status == MonsterSkill314Status.Attack) {
				if (bullet.deleteLater) {
					status = MonsterSkill314Status.AttackOver;
				}
			} else if (_status == MonsterSkill314Status.AttackOver) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill314Status.Over;
				}
			}
		}

		public override void stop()
		{
			status = MonsterSkill314Status.Over;

			base.stop();
		}

		void playPrepareAction()
		{
			status = MonsterSkill314Status.AttackPrepare;
		}

		void playAttackPrepareAction()
		{
			Monster monster = (Monster)unit;
			_delay = monster.setTrack(MonsterTrack.PetSkill4);
		}

		void playAttackAction()
		{
			createBullet();
		}

		void playAttackOverAction()
		{
			status = MonsterSkill314Status.Over;
		}

		void playOverAction()
		{
			Monster monster = (Monster)unit;
			monster.track = MonsterTrack.PetFollow;

			if (bullet != null) {
				bullet.deleteLater = true;
				bullet = null;
			}
		}

		void createBullet()
		{
			Monster monster = (Monster)unit;
			// The bullet starts at the monster skeleton's shoot bone, taken relative to baseNode.
			Vector3 startPoint = monster.sa.getBonePosition(monster.baseNode, "shoot");
			Vector3 point = startPoint;

			// The config is copied so the per-bullet keys added below leave _config unchanged for
			// later casts.
			Dictionary<string, object> his = _config.copy();
			his["point"] = point;
			his["sourceUnit"] = unit;
			his["skillId"] = skillId;
			his["zOrder"] = 0;
			bullet = unitMgr.createUnit(UnitGroup.Bullet, "MonsterReindeerStarBullet", his) as Bullet;
		}
	}
}
