/*
 * Runs a pet skill that fires one MonsterReindeerShieldBullet from the owning hero's body center.
 * startWithUnit passes through Prepare into AttackPrepare, which starts the PetSkill4 track.
 * update then waits _effectDelay (0.4 s) before Attack creates the bullet. The skill holds Attack
 * until the bullet sets deleteLater, then AttackOver moves straight to Over, which returns the
 * monster to PetFollow and flags any live bullet for deletion; stop also ends through Over.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class MonsterSkill313 : MonsterQualitySkill
	{
		float _effectDelay;
		float _currentDelay;
		float _delay;
		MonsterSkill313Status _status;
		Bullet bullet;

		/// <summary>
		/// Writes of the same status are ignored; each change zeroes _currentDelay and then runs
		/// the action, which may itself set the next status.
		/// </summary>
		MonsterSkill313Status status {
			set {
				if (_status == value) {
					return;
				}

				_status = value;
				_currentDelay = 0.0f;

				if (_status == MonsterSkill313Status.Prepare) {
					playPrepareAction();
				} else if (_status == MonsterSkill313Status.AttackPrepare) {
					playAttackPrepareAction();
				} else if (_status == MonsterSkill313Status.Attack) {
					playAttackAction();
				} else if (_status == MonsterSkill313Status.AttackOver) {
					playAttackOverAction();
				} else if (_status == MonsterSkill313Status.Over) {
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
			status = MonsterSkill313Status.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);

			if (_status == MonsterSkill313Status.AttackPrepare) {
				_currentDelay += dt;
				if (_currentDelay >= _effectDelay) {
					status = MonsterSkill313Status.Attack;
				}
			} else if (_status == MonsterSkill313Status.Attack) {
				// Attack ends only when the bullet itself flags deleteLater.
				if (bullet.deleteLater) {
					status = MonsterSkill313Status.AttackOver;
				}
			} else if (_status == MonsterSkill313Status.AttackOver) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill313Status.Over;
				}
			}
		}

		public override void stop()
		{
			status = MonsterSkill313Status.Over;

			base.stop();
		}

		void playPrepareAction()
		{
			status = MonsterSkill313Status.AttackPrepare;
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
			status = MonsterSkill313Status.Over;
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
			Hero hero = monster.hero;
			Vector3 bodyCenter = hero.bodyCenter;

			Vector3 point = bodyCenter;

			// The config is copied so the per-bullet keys added below leave _config unchanged for
			// later casts.
			Dictionary<string, object> his = _config.copy();
			his["point"] = point;
			his["sourceUnit"] = unit;
			his["skillId"] = skillId;
			bullet = unitMgr.createUnit(UnitGroup.Bullet, "MonsterReindeerShieldBullet", his) as Bullet;
		}
	}
}
