/*
 * Runs an active monster skill that stops the monster following and moves it at a configured speed
 * and angle. Meanwhile, the round object drives ink bullet creation from the monster's shoot bone.
 * When the round object reports the round is over, the skill waits for the current animation loop
 * to finish, then stops the movement and restores following. It ends one frame later. The status
 * setter has no equality check, so every assignment reruns that state's entry work.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	/// <summary>
	/// 怪物技能309.
	/// 主动技能：发射3条线墨水
	/// </summary>
	public class MonsterSkill309 : MonsterQualitySkill
	{
		/// <summary>
		/// 动画对象
		/// </summary>
		public static string MonsterTrackMonsterSkill309 = "PetSkill4";
		//当前时间
		private float _currentDelay;
		//延时
		private float _delay;
		//当前作用时间
		private float _currentEffectTime;
		//状态
		private MonsterSkill309Status _status;

		/// <summary>
		/// 状态
		/// </summary>
		new private MonsterSkill309Status status
		{
			set
			{
				_status = value;
				var monster = unit as Monster;
				if (_status == MonsterSkill309Status.Prepare)
				{
					//状态
					monster.isFollow = false;
					//修改动画
					monster.node.rotation = 0;
					monster.removeLinearVelocity();
					// Prepare passes straight to Stay within this assignment, so update's Prepare
					// branch is not reached in the normal flow.
					status = MonsterSkill309Status.Stay;
				}
				else if (_status == MonsterSkill309Status.Stay)
				{
					//持续移动
					var speed = _config.floatValue("speed");
					// The config angle is in degrees and is converted to radians for the velocity.
					var angle = FloatConvert.toRadian(_config.floatValue("angle"));
					monster.updateLinearVelocity(speed, angle);
					monster.track = MonsterTrackMonsterSkill309;
					//播放回调
					_roundObject.start();
					//记录时间
					_currentEffectTime = 0;
				}
				else if (_status == MonsterSkill309Status.WaitOver)
				{
					//延时关闭
					var animateDelay = monster.getTrackAnimateDelay(monster.track);
					// The wait runs to the end of the current animation loop: with 2.5 seconds of
					// effect and a 1-second loop, ceil(2.5) × 1 − 2.5 gives 0.5 seconds, and an
					// exact multiple gives 0.
					_delay = Mathf.Ceil(_currentEffectTime / animateDelay) * animateDelay - _currentEffectTime;
				}
				else if (_status == MonsterSkill309Status.Over)
				{
					monster.removeLinearVelocity();
					//重置状态
					monster.track = MonsterTrack.PetFollow;
					monster.isFollow = true;
					// A zero delay makes update mark the skill finished on the next frame.
					_delay = 0;
				}
				// The timer is reset after the entry work; for Prepare, the nested Stay assignment
				// has already reset it.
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
			status = MonsterSkill309Status.Prepare;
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
			if (_status == MonsterSkill309Status.Prepare)
			{
				_currentDelay += dt;
				//判定结束
				if (_currentDelay >= _delay)
				{
					status = MonsterSkill309Status.Stay;
				}
			}
			else if (_status == MonsterSkill309Status.Stay)
			{
				_currentEffectTime += dt;
				_roundObject.update(dt);
			}
			else if (_status == MonsterSkill309Status.Wait)
			{
				_currentEffectTime += dt;
				// Wait lasts one frame, counting that frame's time before WaitOver computes its
				// delay from the total.
				status = MonsterSkill309Status.WaitOver;
			}
			else if (_status == MonsterSkill309Status.WaitOver)
			{
				_currentDelay += dt;
				//判定结束
				if (_currentDelay >= _delay)
				{
					status = MonsterSkill309Status.Over;
				}
			}
			else if (_status == MonsterSkill309Status.Over)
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
			//恢复状态
			var monster = unit as Monster;
			// Stopping restores the follow animation and following directly instead of going
			// through the Over state.
			monster.track = MonsterTrack.PetFollow;
			monster.isFollow = true;
			base.stop();
		}

		#endregion

		//回调相关
		#region

		public override void roundStop(RoundObject roundObject)
		{
			status = MonsterSkill309Status.Wait;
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
			// Bullets start at the monster's shoot bone in base node space.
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
			// The config's number value overrides any number in the bullet data.
			objData["number"] = _config["number"];
			unitMgr.createUnit(UnitGroup.Bullet, "MonsterOctopusInkBullet", objData);
		}

		#endregion
	}
}
