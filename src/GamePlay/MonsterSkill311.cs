/*
 * Runs a monster skill that plays the PetSkill3 animation while the round object drives shot
 * bullets from the monster's shoot bone; the monster is neither moved nor taken off following.
 * When the round object reports the round is over, the skill waits for the current animation loop
 * to end, returns to the follow animation and finishes one frame later. The status setter has no
 * equality check, so each assignment reruns that state's entry work.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
	/// <summary>
	/// 怪物技能311.
	/// </summary>
	public class MonsterSkill311 : MonsterQualitySkill
	{
		/// <summary>
		/// 动画对象
		/// </summary>
		public static string BossTrackMonsterSkill311 = "PetSkill3";
		//当前时间
		private float _currentDelay;
		//延时
		private float _delay;
		//当前作用时间
		private float _currentEffectTime;
		//状态
		private MonsterSkill311Status _status;

		/// <summary>
		/// 状态
		/// </summary>
		new private MonsterSkill311Status status
		{
			set
			{
				_status = value;
				var monster = unit as Monster;
				// Prepare hands over to Stay within the same assignment, so update does not see
				// Prepare in the normal flow.
				if (_status == MonsterSkill311Status.Prepare)
				{
					//状态
					status = MonsterSkill311Status.Stay;
				}
				else if (_status == MonsterSkill311Status.Stay)
				{
					monster.track = BossTrackMonsterSkill311;
					//播放回调
					_roundObject.start();
					//记录时间
					_currentEffectTime = 0;
				}
				else if (_status == MonsterSkill311Status.WaitOver)
				{
					//延时关闭
					var animateDelay = monster.getTrackAnimateDelay(monster.track);
					// The wait is rounded up to the next loop boundary: 3.2 seconds of effect with
					// a 1.5-second loop gives ceil(2.13) × 1.5 − 3.2 = 1.3 seconds.
					_delay = Mathf.Ceil(_currentEffectTime / animateDelay) * animateDelay - _currentEffectTime;
				}
				else if (_status == MonsterSkill311Status.Over)
				{
					//重置状态
					monster.track = MonsterTrack.PetFollow;
					// Over keeps a zero delay, so update sets _normalOver on the next frame.
					_delay = 0;
				}
				_currentDelay = 0;
			}
			get { return _status; }
		}

		//初始化相关
		#region

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			//播放开始动作
			status = MonsterSkill311Status.Prepare;
		}

		#endregion

		//更新相关
		#region

		/// <summary>
		/// 更新
		/// </summary>
		public override void update(float dt)
		{
			base.update(dt);
			if (_status == MonsterSkill311Status.Prepare)
			{
				_currentDelay += dt;
				//判定结束
				if (_currentDelay >= _delay)
				{
					status = MonsterSkill311Status.Stay;
				}
			}
			else if (_status == MonsterSkill311Status.Stay)
			{
				_currentEffectTime += dt;
				_roundObject.update(dt);
			}
			else if (_status == MonsterSkill311Status.Wait)
			{
				_currentEffectTime += dt;
				// Wait lasts one frame, and WaitOver then takes its delay from the time counted so
				// far.
				status = MonsterSkill311Status.WaitOver;
			}
			else if (_status == MonsterSkill311Status.WaitOver)
			{
				_currentDelay += dt;
				//判定结束
				if (_currentDelay >= _delay)
				{
					status = MonsterSkill311Status.Over;
				}
			}
			else if (_status == MonsterSkill311Status.Over)
			{
				_currentDelay += dt;
				//判定结束
				if (_currentDelay >= _delay)
				{
					//结束
					_normalOver = true;
				}
			}
		}

		/// <summary>
		/// 停止
		/// </summary>
		public override void stop()
		{
			// Stopping restores nothing here; in this class, only the Over state resets the
			// animation to PetFollow.
			base.stop();
		}

		#endregion

		//回调相关
		#region

		public override void roundStop(RoundObject roundObject)
		{
			// The round object's stop callback ends the Stay state.
			status = MonsterSkill311Status.Wait;
		}

		#endregion

		//创建子弹
		#region

		/// <summary>
		/// 获取子弹
		/// </summary>
		private Vector3 bulletFollowPoint()
		{
			var monster = unit as Monster;
			return monster.sa.getBonePosition(monster.baseNode, "shoot");
		}

		public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
		{
			if (key == "shot")
			{
				createShotBullet(bulletObj);
			}
		}

		/// <summary>
		/// 创建边上的持续子弹
		/// </summary>
		private void createShotBullet(Dictionary<string, object> bulletObj)
		{
			var objData = bulletObj.copy();
			objData["point"] = bulletFollowPoint();
			objData["sourceUnit"] = unit;
			objData["skillId"] = skillId;
			objData["number"] = _config["number"];
			// The config's number value is written over the bullet data's, and the bullet starts
			// at the monster's shoot bone.
			unitMgr.createUnit(UnitGroup.Bullet, "MonsterDuckShotBullet", objData);
		}

		#endregion
	}
}
