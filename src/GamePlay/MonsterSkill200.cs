/*
 * Adds a repeating ridden shot to Combiner. After the transform the monster floats in Prepare, and
 * each triggerBossSkill call with the attack button enabled enters Attack. Attack plays the skill
 * track and fires one bullet on its first update. When _attackCooldown has passed, AttackOver
 * fires again at once if the monster is still riding and the button is enabled. Otherwise it
 * returns to the float track and moves to Over on the next update.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
	public class MonsterSkill200 : Combiner
	{
		private float _currentDelay;
		private float _delay;

		private bool _hasAttack;
		private float _shotgunAttackDelay;

		private MonsterSkill200Status _status;
		private bool hOffsetDirection;
		private MonsterSkill200Status status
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
				_currentDelay = 0.0f;
				_status = value;
				Monster monster = (Monster)unit;

				if (_status == MonsterSkill200Status.Prepare) {
					monster.track = MonsterTrack.PetCombineFloat;
				} else if (_status == MonsterSkill200Status.Attack) {
					_hasAttack = false;
					monster.setTrack(MonsterTrack.PetSkill1);
					// Attack lasts attackCooldown; a zero cooldown moves to AttackOver on the
					// first update.
					_delay = _attackCooldown;
				} else if (_status == MonsterSkill200Status.AttackOver) {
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
			status = MonsterSkill200Status.Prepare;
		}
		public override void update(float dt)
		{
			base.update(dt);
			if (_status == MonsterSkill200Status.Attack) {
				_currentDelay += dt;
				// With _shotgunAttackDelay at 0, the shot goes out on the first Attack update;
				// _hasAttack limits it to one per Attack.
				if (_currentDelay >= _shotgunAttackDelay) {
					createShotgunBullet();
				}
				if (_currentDelay >= _delay) {
					status = MonsterSkill200Status.AttackOver;
				}
			} else if (_status == MonsterSkill200Status.AttackOver) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill200Status.Over;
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
			if (status != MonsterSkill200Status.Prepare && status != MonsterSkill200Status.AttackOver && status != MonsterSkill200Status.Over) {
				return;
			}
			if (!attackBox.enable) {
				return;
			}
			status = MonsterSkill200Status.Attack;
		}

		private void createShotgunBullet()
		{
			if (_hasAttack)
				return;
			_hasAttack = true;
			Monster montser = (Monster)unit;
			Vector3 p = montser.getBulletPoint("followAttack");

			// Shots alternate one unit above and below the bullet point: the first goes up, the
			// next down.
			Vector3 offset = hOffsetDirection ? new Vector3(0, -1) : new Vector3(0, 1);
			p += offset * FloatConvert.toMP(1f);
			hOffsetDirection = !hOffsetDirection;
			// Works on a copy so the per-shot keys leave _config unchanged.
			Dictionary<string, object> bulletConfig = _config.copy<string, object>();
			bulletConfig["spineKey"] = "eft_ammo_75";
			bulletConfig["track"] = "ammo1";
			bulletConfig["loop"] = true;
			bulletConfig["point"] = p;
			bulletConfig["sourceUnit"] = unit;
			bulletConfig["skillId"] = skillId;
			if (numberConfig != null) {
				bulletConfig["number"] = numberConfig;
			}
			bulletConfig["collisionBox"] = DataUtils.bulletNormalCollisionBox3;
			// Aims along the monster's facing, taken from the sign of the node's scaleX.
			bulletConfig["targetRadian"] = unit.node.scaleX > 0 ? 0 : FC.PI;
			unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", bulletConfig);
		}
	}
}
