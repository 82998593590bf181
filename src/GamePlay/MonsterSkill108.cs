/*
 * Pet channel skill that holds a float pose, then loops a shooting track while a round object
 * fires sweeping shot bullets for up to the configured effect time. Stay ends on that timer or on
 * roundStop. Wait spends one frame, WaitOver lets the looping track reach its next loop boundary,
 * and Over restores the float track and flags completion. Items and normal attacks are disabled
 * from start until stop.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
namespace GamePlay
{
	public class MonsterSkill108 : MonsterFollower
	{
		private float _currentDelay;
		private float _delay;
		private float _currentEffectTime;
		private MonsterSkill108Status _status;
		public MonsterSkill108()
		{
		}
		
		private MonsterSkill108Status status
		{
			get
			{
				return _status;
			}
			set
			{
				// There is no same-value check: every assignment reruns the state's entry code,
				// and Prepare immediately chains into Stay.
				_status = value;
				Monster monster = (Monster)(object)unit;
				if (_status == MonsterSkill108Status.Prepare)
				{
					monster.track = MonsterTrack.PetCombineFloat;
					status = MonsterSkill108Status.Stay;
				}
				else if (_status == MonsterSkill108Status.Stay)
				{
					monster.track = MonsterTrack.PetSkill1;
					SkeletonAnimation skeletonAnimation = cacheMgr.getSkeletonAnimationForKey(monster.spineKey, false);
					monster.node.addChild(skeletonAnimation, monster.sa.zOrder);
					skeletonAnimation.position = monster.sa.getBonePosition(skeletonAnimation.parent, "eft");
					skeletonAnimation.runRemoveActionByAnimation("heromode_eft");
					_roundObject.loop = true;
					_roundObject.start();
					_currentEffectTime = 0f;
					// Stay lasts stop.effectTime from the config, falling back to 0 when the value
					// is missing.
					_delay = DictionaryConvert.floatValue<string, object>(DictionaryConvert.dictionaryValue<string, object>(_config, "stop", null), "effectTime", 0f);
				}
				else if (_status == MonsterSkill108Status.WaitOver)
				{
					float trackAnimateDelay = monster.getTrackAnimateDelay(monster.track);
					// This is the time left until the track completes a whole number of loops:
					// with a 1.0 s loop and 2.3 s elapsed, ceil(2.3) * 1.0 - 2.3 = 0.7 s.
					_delay = Mathf.Ceil(_currentEffectTime / trackAnimateDelay) * trackAnimateDelay - _currentEffectTime;
					// Over is set straight away only when already on a loop boundary; otherwise the
					// WaitOver timer branch in update finishes the skill.
					if (_delay <= 0f)
					{
						status = MonsterSkill108Status.Over;
					}
				}
				else if (_status == MonsterSkill108Status.Over)
				{
					monster.setTrack(MonsterTrack.PetCombineFloat, false, false);
					_normalOver = true;
				}
				// The reset comes after the entry code, so it also follows any nested change, such
				// as Prepare to Stay or WaitOver to Over.
				_currentDelay = 0f;
			}
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem | SkillBoxOption.DisableAttack);
			status = MonsterSkill108Status.Prepare;
		}
		
		public override void update(float dt)
		{
			base.update(dt);
			if (_status == MonsterSkill108Status.Stay)
			{
				_currentEffectTime += dt;
				_roundObject.update(dt);
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MonsterSkill108Status.Wait;
				}
			}
			else if (_status == MonsterSkill108Status.Wait)
			{
				// Wait adds its one frame to _currentEffectTime so that WaitOver measures the loop
				// boundary from the right point.
				_currentEffectTime += dt;
				status = MonsterSkill108Status.WaitOver;
			}
			else if (_status == MonsterSkill108Status.WaitOver)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MonsterSkill108Status.Over;
				}
			}
		}
		
		public override void stop()
		{
			skillBox.updateSkillBoxOption(SkillBoxOption.EnableItem | SkillBoxOption.EnableAttack);
			base.stop();
		}
		
		/// <summary>
		/// Moves the skill to Wait, ending Stay before its timer runs out.
		/// </summary>
		public override void roundStop(RoundObject roundObject)
		{
			status = MonsterSkill108Status.Wait;
		}
		
		public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
		{
			if (key == "shot")
			{
				createShotBullet(bulletObj);
			}
		}
		
		private void createShotBullet(Dictionary<string, object> bulletObj)
		{
			// The spawn bone's name comes from the shot entry's shoot key.
			string boneName = DictionaryConvert.stringValue<string, object>(bulletObj, "shoot", null);
			Monster monster = (Monster)(object)unit;
			UnityEngine.Vector3 bonePosition = monster.sa.getBonePosition(monster.baseNode, boneName);
			Dictionary<string, object> bulletConfig = DictionaryConvert.copy<string, object>(bulletObj);
			bulletConfig["point"] = bonePosition;
			bulletConfig["spineKey"] = "eft_ammo_155";
			bulletConfig["track"] = "ammo1";
			bulletConfig["loop"] = true;
			bulletConfig["sourceUnit"] = unit;
			bulletConfig["skillId"] = skillId;
			bulletConfig["number"] = numberConfig;
			bulletConfig["targetRadian"] = FloatConvert.toRadian(getCurrentAngle(bulletObj));
			bulletConfig["needUpdateFixture"] = true;
			// Picks impact2 when the random value is at most zero, and impact1 otherwise.
			bulletConfig["deleteAnimate"] = ((FloatConvert.toCCRandomMINUS11(1f) <= 0f) ? "eft_impact_80.impact2" : "eft_impact_80.impact1");
			unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", bulletConfig, -1);
		}
		
		private float getCurrentAngle(Dictionary<string, object> bulletObj)
		{
			float angleSpeed = DictionaryConvert.floatValue<string, object>(bulletObj, "angleSpeed", 0f);
			Dictionary<string, object> angle = DictionaryConvert.dictionaryValue<string, object>(bulletObj, "angle", null);
			float max = DictionaryConvert.floatValue<string, object>(angle, "max", 0f);
			float min = DictionaryConvert.floatValue<string, object>(angle, "min", 0f);
			float startAngle = DictionaryConvert.floatValue<string, object>(bulletObj, "startAngle", 0f);
			// The angle sweeps back and forth between min and max. duration is the time for one sweep,
			// and the phase is the fraction of the range, starting from startAngle.
			float duration = (max - min) / Mathf.Abs(angleSpeed);
			float elapsedPasses = _currentEffectTime / duration;
			float startFraction = (startAngle - min) / (max - min);
			// Example: min 0, max 90, angleSpeed 30 and startAngle 0 give a 3 s sweep; at 4.5 s
			// currentNum is 1.5, which is reflected to 0.5, so the angle is 45 on the way back. A
			// negative angleSpeed runs the phase backwards, and a negative remainder is shifted up
			// by 2.
			float currentNum = ((!(angleSpeed > 0f)) ? (-1f) : 1f) * elapsedPasses + startFraction;
			currentNum -= (int)(currentNum / 2f) * 2;
			currentNum = ((!(currentNum < 0f)) ? currentNum : (currentNum + 2f));
			currentNum = ((!(currentNum > 1f)) ? currentNum : (2f - currentNum));
			return currentNum * (max - min) + min;
		}
	}
}
