/*
 * Runs the white bear roar as a cycle repeated for effectTime seconds. Prepare waits 0.2 s and
 * sets a looping track. Attack spawns a roar bullet and waits the rest of the cooldown before
 * returning to Prepare. A separate total timer ends the skill by switching to Over. The skill box
 * is locked from start to stop.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
//	白熊技能
	public class MonsterSkill103 : MonsterFollower
	{
		private float _currentDelay;
		private float _delay;
		private float _attackDelay;
		private float _effectTime;
		private float _currentEffectTime;
		private MonsterSkill103Status _status;
		/// <summary>
		/// This setter has no same-value check, so each assignment reruns its branch and restarts
		/// the stage timer.
		/// </summary>
		private MonsterSkill103Status status
		{
			get
			{
				return _status;
			}
			set
			{
				_status = value;
				Monster monster = unit as Monster;
				if (_status == MonsterSkill103Status.Prepare) {
					_delay = 0.2f;
					// The track depends on how many cooldowns fit in the effect time: 10 / 1 gives
					// 10, which picks PetSkill3, while one cooldown or less picks PetSkill2.
					if ((_effectTime/_attackDelay).toInt(0) > 1) {
						monster.setTrack(MonsterTrack.PetSkill3, true);
					} else {
						monster.setTrack(MonsterTrack.PetSkill2, true);
					}
				} else if (_status == MonsterSkill103Status.Attack) {
					// _delay still holds the 0.2 s from Prepare, so each Prepare and Attack cycle
					// lasts one cooldown: with cooldown 1 the Attack stage is 0.8 s.
					_delay = _attackDelay-_delay;
					createBullet();
				} else if (_status == MonsterSkill103Status.Over) {
					monster.setTrack(MonsterTrack.PetCombineFloat, true, false);
					this._normalOver = true;
				}
				_currentDelay = 0f;
			}
		}
		public MonsterSkill103() : base()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);

			// Defaults are a 1 s cooldown and a 10 s total effect time.
			_attackDelay = _config.floatValue("cooldown", 1f);
			this._effectTime = _config.dictionaryValue("stop").floatValue("effectTime", 10f);
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
            status = MonsterSkill103Status.Prepare;
			this.skillBox.updateSkillBoxOption(SkillBoxOption.DisableAttack | SkillBoxOption.DisableItem);
		}
		public override void stop()
		{
			status = MonsterSkill103Status.Over;
			this.skillBox.updateSkillBoxOption(SkillBoxOption.EnableAttack | SkillBoxOption.EnableItem);
			base.stop();
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (_status == MonsterSkill103Status.Prepare) {
				this._currentDelay += dt;
				if (_currentDelay >= this._delay) {
					status = MonsterSkill103Status.Attack;
				}
			} else if (_status == MonsterSkill103Status.Attack) {
				this._currentDelay += dt;
				//打击时间结束
				if (_currentDelay >= _delay) {
					status = MonsterSkill103Status.Prepare;
				}
			}

			// The total timer runs in every state, so the skill ends after effectTime however far
			// the current cycle has got.
			this._currentEffectTime += dt;
			if (_currentEffectTime >= this._effectTime) {
				status = MonsterSkill103Status.Over;
			}
		}
		private void createBullet() {
			Dictionary<string, object> config = _config.copy();
			config["point"] = unit.bodyCenter;
			config["sourceUnit"] = this.unit;
			config["skillId"] = skillId;

			unitMgr.createUnit(UnitGroup.Bullet, "BearWhiteRoarBullet", config);
		}
    }
}
