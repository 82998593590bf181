/*
 * Gives Combiner a repeating ridden shot with the same Prepare, Attack, AttackOver and Over cycle
 * as MonsterSkill200. Each shot leaves from the follow-attack bullet point with no offset and
 * alternates between two bullet tracks. Attack lasts _attackCooldown and fires once. AttackOver
 * then chains into another attack while riding with the button enabled; otherwise it floats and
 * reaches Over on the next update.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class MonsterSkill266 : Combiner
	{
		private float _currentDelay;
		private float _delay;

		private bool _hasAttack;
		private float _shotgunAttackDelay;

		private MonsterSkill266Status _status;

		private MonsterSkill266Status status
		{
			get
			{
				return _status;
			}
			set
			{
				if (_status == value)
					return;
				// Every change restarts the step timer.
				_currentDelay = 0;
				_status = value;
				Monster monster = (Monster)unit;

				if (_status == MonsterSkill266Status.Prepare) {
					monster.track = MonsterTrack.PetCombineFloat;
				} else if (_status == MonsterSkill266Status.Attack) {
					_hasAttack = false;
					monster.setTrack(MonsterTrack.PetSkill1);
					// Attack lasts attackCooldown; a zero cooldown moves to AttackOver on the
					// first update.
					_delay = _attackCooldown;
				} else if (_status == MonsterSkill266Status.AttackOver) {
					// If the monster has left the Combiner status, _delay stays at attackCooldown,
					// so Over follows after another cooldown.
					if (monster.status == MonsterStatus.Combiner) {
						if (attackBox.enable) {
							triggerBossSkill();
						} else {
							monster.setTrack(MonsterTrack.PetCombineFloat, true, false);
							_delay = 0f;
						}
					}
				}
			}
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_shotgunAttackDelay = 0;
		}
		protected override void playTransformOverAction()
		{
			base.playTransformOverAction();
			status = MonsterSkill266Status.Prepare;
		}
		public override void update(float dt)
		{
			base.update(dt);
			if (_status == MonsterSkill266Status.Attack) {
				_currentDelay += dt;
				// Fires on the first Attack update; _hasAttack limits it to one bullet per Attack.
				if (_currentDelay >= _shotgunAttackDelay) {
					createShotgunBullet();
				}
				if (_currentDelay >= _delay) {
					status = MonsterSkill266Status.AttackOver;
				}
			} else if (_status == MonsterSkill266Status.AttackOver) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill266Status.Over;
				}
			}
		}

		public override void stop()
		{
			base.stop();
		}
		protected override void triggerBossSkill()
		{
			// Ignored while an attack is running.
			if (status != MonsterSkill266Status.Prepare && status != MonsterSkill266Status.AttackOver && status != MonsterSkill266Status.Over) {
				return;
			}
			if (!attackBox.enable) {
				return;
			}
			status = MonsterSkill266Status.Attack;
		}

		bool bulletChange;
		private void createShotgunBullet()
		{
			if (_hasAttack)
				return;
			_hasAttack = true;
			Monster montser = (Monster)unit;
			// Works on a copy so the per-shot keys leave _config unchanged.
			Dictionary<string, object> bulletConfig = _config.copy<string, object>();
			bulletConfig["spineKey"] = "eft_ammo_61";
			// The first shot uses "ammo2", and later shots alternate with "ammo1".
			bulletConfig["track"] = bulletChange ? "ammo1" : "ammo2";
			bulletConfig["loop"] = true;
			bulletChange = !bulletChange;
			bulletConfig["point"] = montser.getBulletPoint("followAttack");
			bulletConfig["sourceUnit"] = unit;
			bulletConfig["skillId"] = skillId;
			if (numberConfig != null) {
				bulletConfig["number"] = numberConfig;
			}
			bulletConfig["collisionBox"] = DataUtils.bulletNormalCollisionBox;
			// Aims along the monster's facing, taken from the sign of the node's scaleX.
			bulletConfig["targetRadian"] = unit.node.scaleX > 0 ? 0 : FC.PI;
			unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", bulletConfig);
		}
	}
}
