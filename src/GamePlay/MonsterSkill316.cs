/*
 * Runs a pet skill that loops its round object on the PetSkill3 track for a configured time,
 * creating a straight bullet for each createOtherBullet call with the key "shot". Prepare jumps
 * straight to Stay. Stay ends either when stop.effectTime seconds pass or when roundStop is
 * called, and both lead to Wait. Wait adds one frame of effect time and moves to WaitOver, which
 * waits for the current animation loop to finish. Over then plays PetSkill4 and, once that ends,
 * sets PetCombineFloat and reports a normal end.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class MonsterSkill316 : MonsterQualitySkill
	{
		public static string BossTrackMonsterSkill316 = "PetSkill3";
		public static string BossTrackMonsterSkill316Over = "PetSkill4";

		float _currentDelay;
		float _delay;
		float _currentEffectTime;
		MonsterSkill316Status _status;

		MonsterSkill316Status status {
			set {
				// There is no same-value guard: every write reruns its branch, and _currentDelay
				// is zeroed last.
				_status = value;

                Monster monster = (Monster)unit;
                if (_status == MonsterSkill316Status.Prepare) {
                    status = MonsterSkill316Status.Stay;
                } else if (_status == MonsterSkill316Status.Stay) {
                    monster.track = BossTrackMonsterSkill316;
					_roundObject.loop = true;
					_roundObject.start();
                    _currentEffectTime = 0.0f;
					// A missing effectTime gives 0, which sends Stay to Wait on its first update.
					_delay = _config.dictionaryValue("stop").floatValue("effectTime", 0.0f);
				} else if (_status == MonsterSkill316Status.WaitOver) {
					float duration = monster.getTrackAnimateDelay(monster.track);
					// Rounds the elapsed effect time up to a whole animation loop: duration 0.4
					// with 1.0 s elapsed gives ceil(2.5) * 0.4 - 1.0 = 0.2 s.
					_delay = Mathf.Ceil(_currentEffectTime / duration) * duration - _currentEffectTime;
				} else if (_status == MonsterSkill316Status.Over) {
					_delay = monster.setTrack(BossTrackMonsterSkill316Over);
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

            status = MonsterSkill316Status.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (_status == MonsterSkill316Status.Prepare) {
                _currentDelay += dt;
                if (_currentDelay >= _delay) {
                    status = MonsterSkill316Status.Stay;
                }
            } else if (_status == MonsterSkill316Status.Stay) {
                _currentEffectTime += dt;
                _roundObject.update(dt);
                _currentDelay += dt;
                if (_currentDelay >= _delay) {
					status = MonsterSkill316Status.Wait;
				}
			} else if (_status == MonsterSkill316Status.Wait) {
				_currentEffectTime += dt;
				status = MonsterSkill316Status.WaitOver;
            } else if (_status == MonsterSkill316Status.WaitOver) {
                _currentDelay += dt;
                if (_currentDelay >= _delay) {
					status = MonsterSkill316Status.Over;
				}
			} else if (_status == MonsterSkill316Status.Over) {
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
			status = MonsterSkill316Status.Wait;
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
            Vector3 shootPoint = bulletFollowPoint();
			// hOffset, after toMP conversion, raises the start point above the shoot bone; if it
			// is absent, the point stays on the bone.
			Vector3 hOffset = new Vector3(0, bulletObj.floatValue("hOffset", 0.0f).toMP());
			shootPoint += hOffset;
            his["point"] = shootPoint;
            his["spineKey"] = "eft_ammo_153";
            his["track"] = "ammo1";
            his["loop"] = true;
            his["sourceUnit"] = unit;
            his["skillId"] = skillId;
            his["deleteAnimate"] = "eft_impact_78.impact1";
            // Without numberConfig, the bullet keeps any number already present in bulletObj.
            if (numberConfig != null) {
                his["number"] = numberConfig;
            }
            // The bullet fires right when the monster faces right (positive scaleX), and otherwise
            // left at PI radians.
            his["targetRadian"] = unit.node.scaleX > 0 ? 0.0f : FC.PI;
            his["needUpdateFixture"] = true;
            unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", his);
        }
    }
}
