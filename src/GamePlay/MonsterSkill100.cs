/*
 * Runs the polar bear skill as a timed sequence. Prepare plays the wind-up track and starts a
 * looping sound. Attack spawns a rotating area bullet for effectTime seconds. AttackOver plays the
 * recovery track, removes the bullet and fades the sound. Over restores the float track and marks
 * the skill done. update advances the timer in each state, and the status setter does the setup
 * for each state. stop can cut in at any stage.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
//	北极熊技能
	public class MonsterSkill100 : MonsterFollower
	{
		/// <summary>
		/// Read from stop.effectTime: how long the area bullet stays alive.
		/// </summary>
		private float _effectTime;
		private float _currentDelay;
		private float _delay;
		private Unit _bullet;
		private SoundData soundData;
		private MonsterSkill100Status _status;
		private MonsterSkill100Status status
		{
			get
			{
				return _status;
			}
			set
			{
				if (_status == value) {
					return;
				}
				this._status = value;
				_currentDelay = 0f;

				Monster monster = unit as Monster;
				//处理状态变化
				if (_status == MonsterSkill100Status.Prepare) {
					// The Prepare and AttackOver waits use the value returned by setTrack, so they
					// follow the length of the track that was set.
					_delay = monster.setTrack(MonsterTrack.PetSkill2);
					soundData = this.soundManager.addSound(new SoundInfo("MonsterCounterDeathGodAttack", Sound.SoundDataTypeEffectLoop));
				} else if (_status == MonsterSkill100Status.Attack) {
					monster.track = MonsterTrack.PetSkill3;
					this._delay = this._effectTime;
					createAreaBullet();
				} else if (_status == MonsterSkill100Status.AttackOver) {
					_delay = monster.setTrack(MonsterTrack.PetSkill4);
					// The bullet is flagged with deleteLater and the reference dropped, so Over or
					// a later stop does not flag it twice.
					if (_bullet != null) {
						this._bullet.deleteLater = true;
						this._bullet = null;
					}

					// The loop sound fades over the same time as the recovery track.
					soundData.fadeOut(_delay);
				} else if (_status == MonsterSkill100Status.Over) {
					monster.setTrack(MonsterTrack.PetCombineFloat, true, false);
					if (_bullet != null) {
						this._bullet.deleteLater = true;
						this._bullet = null;
					}
					//销毁
					this._normalOver = true;
				}
			}
		}
		public MonsterSkill100() : base()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			Dictionary<string, object> stopConfig = parameters.dictionaryValue("stop");
			this._effectTime = stopConfig.floatValue("effectTime");
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			// Attacks and items stay locked for the whole sequence; stop unlocks them.
			this.skillBox.updateSkillBoxOption(SkillBoxOption.DisableAttack | SkillBoxOption.DisableItem);
			status = MonsterSkill100Status.Prepare;


		}
		public override void stop()
		{
			// The sound is removed before the switch to Over, so a skill cut short mid-attack
			// leaves no loop playing.
			if (soundData != null) {
				soundManager.removeSoundByData(soundData);
				soundData = null;
			}

			// Forcing Over also removes any live bullet; if the state was already Over, the setter
			// does nothing.
			status = MonsterSkill100Status.Over;

			this.skillBox.updateSkillBoxOption(SkillBoxOption.EnableAttack | SkillBoxOption.EnableItem);
			base.stop();
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (_status == MonsterSkill100Status.Prepare) {
				this._currentDelay += dt;
				if (_currentDelay >= this._delay) {
					status = MonsterSkill100Status.Attack;
				}
			} else if (_status == MonsterSkill100Status.Attack) {
				this._currentDelay += dt;
				//打击时间结束
				if (_currentDelay >= _delay) {
					status = MonsterSkill100Status.AttackOver;
				}
			} else if (_status == MonsterSkill100Status.AttackOver) {
				this._currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill100Status.Over;
				}
			}
		}

		private void createAreaBullet() {
			Monster monster = unit as Monster;
			
			// The bullet is placed at the "shine_ctrl5" bone, converted into the monster's base
			// node space, and is given the same bone name, and it loops.
			string _point = "shine_ctrl5";
			Vector3 _bonePosition = monster.sa.getBonePosition(monster.baseNode, _point);

			// The skill config is copied so the per-bullet keys set below do not change _config.
			Dictionary<string, object> config = _config.copy();
			config["point"] = _bonePosition;
			config["sourceUnit"] = this.unit;
			config["skillId"] = skillId;
			config["spineKey"] = "eft_ammo_141";
			config["track"] = "ammo1";
			config["loop"] = true;
			config["bone"] = _point;
			this._bullet = monster.unitMgr.createUnit(UnitGroup.Bullet, "DeathGodRotateBullet", config);
		}
    }
}
