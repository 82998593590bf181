/*
 * Runs a pet skill that plays the PetSkill3 track while its round object runs, then lets the
 * current animation loop finish before a closing PetSkill4 animation. Setting Prepare jumps
 * straight to Stay, which starts the round object; update then drives it each frame and counts
 * _currentEffectTime. roundStop ends Stay by setting Wait, which adds one frame of time and moves
 * to WaitOver. After the WaitOver and Over delays, the monster switches to PetCombineFloat and the
 * skill reports a normal end. Bullets are created only for the "shot" key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class MonsterSkill315 : MonsterQualitySkill
	{
		public static string BossTrackMonsterSkill315 = "PetSkill3";
		public static string BossTrackMonsterSkill315Over = "PetSkill4";

		float _currentDelay;
		float _delay;
		float _currentEffectTime;
		MonsterSkill315Status _status;

		MonsterSkill315Status status {
			// There is no same-value guard here, so every write reruns its branch; _currentDelay
			// is zeroed last, after any nested status change.
			set {
				_status = value;

                Monster monster = (Monster)unit;
                if (_status == MonsterSkill315Status.Prepare) {
                    status = MonsterSkill315Status.Stay;
                } else if (_status == MonsterSkill315Status.Stay) {
                    monster.track = BossTrackMonsterSkill315;
                    _roundObject.start();
                    _currentEffectTime = 0.0f;
                } else if (_status == MonsterSkill315Status.WaitOver) {
                    float duration = monster.getTrackAnimateDelay(monster.track);
                    // This is the time left to finish the current track loop: with duration 0.5
                    // and 1.2 s elapsed, ceil(2.4) * 0.5 - 1.2 = 0.3 s; an exact multiple gives 0.
                    _delay = Mathf.Ceil(_currentEffectTime / duration) * duration - _currentEffectTime;
				} else if (_status == MonsterSkill315Status.Over) {
					_delay = monster.setTrack(BossTrackMonsterSkill315Over);
				}
				_currentDelay = 0.0f;
			}

			get {
				return _status;
			}
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			status = MonsterSkill315Status.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);

            if (_status == MonsterSkill315Status.Prepare) {
                _currentDelay += dt;
                if (_currentDelay >= _delay) {
                    status = MonsterSkill315Status.Stay;
                }
            } else if (_status == MonsterSkill315Status.Stay) {
                _currentEffectTime += dt;
                _roundObject.update(dt);
            } else if (_status == MonsterSkill315Status.Wait) {
                _currentEffectTime += dt;
                status = MonsterSkill315Status.WaitOver;
            } else if (_status == MonsterSkill315Status.WaitOver) {
                _currentDelay += dt;
                if (_currentDelay >= _delay) {
					status = MonsterSkill315Status.Over;
				}
			} else if (_status == MonsterSkill315Status.Over) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
                    Monster monster = (Monster)unit;
                    monster.setTrack(MonsterTrack.PetCombineFloat);
					_normalOver = true;
				}
			}
		}

		public override void stop()
		{
			base.stop();
		}

        public override void roundStop(RoundObject roundObject)
        {
            status = MonsterSkill315Status.Wait;
        }

        public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
        {
            if (key == "shot") {
                createShotBullet(bulletObj);
            }
        }

        Vector3 bulletFollowPoint()
        {
            Monster monster = (Monster)unit;
            Vector3 shootPoint = monster.sa.getBonePosition(monster.baseNode, "shoot");
            return shootPoint;
        }

        void createShotBullet(Dictionary<string, object> bulletObj)
        {
            Dictionary<string, object> his = bulletObj.copy();
            his["point"] = bulletFollowPoint();
            his["sourceUnit"] = unit;
            his["skillId"] = skillId;
            his["spineKey"] = "eft_ammo_154";
            his["track"] = "ammo1";
			// The shot count comes from the skill's own config, not from bulletObj.
			his["number"] = _config["number"];
			unitMgr.createUnit(UnitGroup.Bullet, "HuskyWindBullet", his);
		}
	}
}
