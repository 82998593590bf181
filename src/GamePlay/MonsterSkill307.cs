/*
 * Runs an active monster skill that stops the monster in place and plays a locus animation on it.
 * The round object then drives bullet creation until it reports that the round has stopped.
 * Bullets keyed shot spawn at a bone of the locus animation named by the bullet data. After the
 * round, the monster plays a closing animation and returns to following. The status setter resets
 * the timer after each state's entry work, and update advances by time or, for Stay, through the
 * round object's callback.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
	/// <summary>
	/// 怪物技能307.
	/// 主动技能：周围随机方向‘发射’3发子弹
	/// </summary>
	public class MonsterSkill307 : MonsterQualitySkill
	{
		/// <summary>
		/// 当前时间
		/// </summary>
		private float _currentDelay;
		/// <summary>
		/// 延时
		/// </summary>
		private float _delay;
		/// <summary>
		/// 位置动画
		/// </summary>
		private SkeletonAnimation _locusSa;
		/// <summary>
		/// 当前作用时间
		/// </summary>
		private float _currentEffectTime;
		/// <summary>
		/// 状态
		/// </summary>
		private MonsterSkill307Status _status;

		/// <summary>
		/// 状态
		/// </summary>
		new private MonsterSkill307Status status
		{
			set
			{
				if (_status == value)return;
				_status = value;
				var monster = unit as Monster;
				if (_status == MonsterSkill307Status.Prepare)
				{
					//状态
					monster.isFollow = false;
					monster.node.rotation = 0;
					monster.removeLinearVelocity();
					//动画
					monster.track = MonsterTrack.PetSkill4;
					_locusSa = cacheMgr.getSkeletonAnimationForKey("eft_ammo_142", false);
					monster.node.addChild(_locusSa, monster.sa.zOrder);
					// Prepare lasts as long as the locus animation's ammo3 track.
					var trackEntry = _locusSa.setAnimationForTrack(0, "ammo3", false);
					_delay = trackEntry.Animation.Duration;
				}
				else if (_status == MonsterSkill307Status.Stay)
				{
					//播放回调
					_roundObject.start();
					//记录时间
					_currentEffectTime = 0;
				}
				else if (_status == MonsterSkill307Status.WaitOver)
				{
					// WaitOver waits for the PetSkill6 animation to play through before moving to
					// Over.
					_delay = monster.setTrack(MonsterTrack.PetSkill6);
				}
				else if (_status == MonsterSkill307Status.Over)
				{
					//重置状态
					monster.track = MonsterTrack.PetFollow;
					monster.isFollow = true;
					// The equality check at the top keeps a stop after a normal finish from
					// running this block a second time.
					_locusSa.removeFromParent();
					//结束
					_normalOver = true;
				}
				// The timer is reset after the entry work on every state change.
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
			status = MonsterSkill307Status.Prepare;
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
			if (_status == MonsterSkill307Status.Prepare)
			{
				_currentDelay += dt;
				//判定结束
				if (_currentDelay >= _delay)
				{
					status = MonsterSkill307Status.Stay;
				}
			}
			else if (_status == MonsterSkill307Status.Stay)
			{
				_currentEffectTime += dt;
				_roundObject.update(dt);
			}
			else if (_status == MonsterSkill307Status.Wait)
			{
				_currentEffectTime += dt;
				// Wait lasts a single frame: it adds that frame's time and moves on to WaitOver.
				status = MonsterSkill307Status.WaitOver;
			}
			else if (_status == MonsterSkill307Status.WaitOver)
			{
				_currentDelay += dt;
				//判定结束
				if (_currentDelay >= _delay)
				{
					status = MonsterSkill307Status.Over;
				}
			}
		}

		/// <summary>
		/// 停止
		/// </summary>
		public override void stop()
		{
			// Setting Over here restores following and removes the locus animation if the skill is
			// cut short; after a normal finish the setter returns early.
			status = MonsterSkill307Status.Over;
			base.stop();
		}

		#endregion

		//回调相关
		#region

		public override void roundStop(RoundObject roundObject)
		{
			// Called when the round object finishes, ending the Stay state.
			status = MonsterSkill307Status.Wait;
		}

		#endregion

		//创建子弹
		#region

		public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
		{
			if (key == "shot")
			{
				createShotBullet(bulletObj);
			}
		}

		/// <summary>
		/// 创建冲击子弹
		/// </summary>
		private void createShotBullet(Dictionary<string, object> bulletObj)
		{
			var monster = unit as Monster;
			var objData = bulletObj.copy();
			var boneName = bulletObj.stringValue("shoot");
			// The bone name comes from the bullet data's shoot value and is resolved on the locus
			// animation in base node space.
			var point = _locusSa.getBonePosition(monster.baseNode, boneName);
			objData["point"] = point;
			objData["sourceUnit"] = unit;
			objData["skillId"] = skillId;
			objData["number"] = _config["number"];
			unitMgr.createUnit(UnitGroup.Bullet, "MonsterNinjaRatBullet", objData);
		}

		#endregion
	}
}
