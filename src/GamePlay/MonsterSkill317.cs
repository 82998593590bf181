/*
 * Runs a pet skill in which the monster stops following, flies to the room center, loops its round
 * object there and then flies back. Prepare sets the velocity and computes the travel time. Stay
 * runs the looped round object for stop.effectTime seconds unless roundStop ends it sooner, and
 * Wait and WaitOver let the current animation loop finish. Back plays PetSkill3 and starts a
 * FlyBack locus; arriveTarget finishes the skill only once the PetSkill3 delay has also passed.
 * Over restores following and reports a normal end, and stop goes there directly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class MonsterSkill317 : MonsterQualitySkill
	{
		public static string BossTrackMonsterSkill317 = "PetSkill2";
		public static string BossTrackMonsterSkill317Over = "PetSkill3";

		float _currentDelay;
		float _delay;
		Vector3 _targetVec;
		float _currentEffectTime;
		MonsterSkill317Status _status;

		MonsterSkill317Status status {
			set {
				// Writes of the same status are ignored; _currentDelay is zeroed after every
				// branch, so each timed status counts from its own start.
				if (_status == value) {
					return;
				}

				_status = value;
                Monster monster = (Monster)unit;
				if (_status == MonsterSkill317Status.Prepare) {
					monster.isFollow = false;
                    float speed = _config.floatValue("speed", 0.0f);
                    monster.track = BossTrackMonsterSkill317;
                    _targetVec = unit.getRoomVec(0.5f, 0.5f);
					unit.updateLinearVelocity(speed, _targetVec);
					// Travel time is the distance (after toDP) divided by speed: 300 units at
					// speed 150 gives 2 s before Stay.
					_delay = Vector3.Distance(unit.bodyCenter, _targetVec).toDP() / speed;
				} else if (_status == MonsterSkill317Status.Stay) {
					unit.removeLinearVelocity();
					_roundObject.loop = true;
					_roundObject.start();
					_currentEffectTime = 0.0f;
					_delay = _config.dictionaryValue("stop").floatValue("effectTime", 0.0f);
				} else if (_status == MonsterSkill317Status.WaitOver) {
					float duration = monster.getTrackAnimateDelay(monster.track);
					// This is the time to complete the current animation loop: duration 0.5 with
					// 1.3 s elapsed gives ceil(2.6) * 0.5 - 1.3 = 0.2 s.
					_delay = Mathf.Ceil(_currentEffectTime / duration) * duration - _currentEffectTime;
				} else if (_status == MonsterSkill317Status.Back) {
					_delay = monster.setTrack(BossTrackMonsterSkill317Over);
                    float speed = _config.floatValue("speed", 0.0f);
                    // The delegate entry hands this skill to the FlyBack locus, along with the
                    // same speed used on the way out.
                    unit.triggerLocus(new Dictionary<string, object>{ {"speed", speed}, {"delegate", this} }, LocusType.FlyBack);
				} else if (_status == MonsterSkill317Status.Over) {
					monster.removeFixNextFuncLocus();
                    monster.isFollow = true;
					_normalOver = true;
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

            status = MonsterSkill317Status.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);

			if (_status == MonsterSkill317Status.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill317Status.Stay;
				}
			} else if (_status == MonsterSkill317Status.Stay) {
				_currentEffectTime += dt;
				_roundObject.update(dt);
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = MonsterSkill317Status.Wait;
				}
            } else if (_status == MonsterSkill317Status.Wait) {
                _currentEffectTime += dt;
				status = MonsterSkill317Status.WaitOver;
			} else if (_status == MonsterSkill317Status.WaitOver) {
                _currentDelay += dt;
                if (_currentDelay >= _delay) {
					status = MonsterSkill317Status.Back;
				}
			} else if (_status == MonsterSkill317Status.Back) {
				// Back only counts time here; the move to Over happens in arriveTarget.
				_currentDelay += dt;
			}
		}

		public override void stop()
		{
            status = MonsterSkill317Status.Over;

			base.stop();
		}

		void arriveTarget(Skill skill)
		{
			if (status == MonsterSkill317Status.Back) {
				// An arrival before the PetSkill3 delay has run out leaves the skill in Back.
				if (_currentDelay >= _delay) {
					status = MonsterSkill317Status.Over;
				}
			}
		}

        public override void roundStop(RoundObject roundObject)
        {
			status = MonsterSkill317Status.Wait;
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
            Monster monster = (Monster)unit;
            Vector3 root = monster.sa.getBonePosition(monster.baseNode, "root");
            string boneKey = bulletObj.stringValue("shoot");
            Vector3 shootPoint = monster.sa.getBonePosition(monster.baseNode, boneKey);
            // Aims the bullet along the line from the root bone to the chosen shoot bone.
            float radian = Vector3Convert.radian(root, shootPoint, 0);

			// The bullet settings are copied from _config; bulletObj supplies only the bone name
			// under "shoot".
			Dictionary<string, object> his = _config.copy();
			his["point"] = shootPoint;
			his["sourceUnit"] = unit;
			his["skillId"] = skillId;
			his["spineKey"] = "eft_ammo_120";
			his["track"] = "ammo1";
			his["loop"] = true;
            his["targetRadian"] = radian;
            his["deleteAnimate"] = "eft_impact_52.impact1";
            his["needUpdateFixture"] = true;
            if (numberConfig != null) {
                his["number"] = numberConfig;
            }
			unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", his);
		}
	}
}
