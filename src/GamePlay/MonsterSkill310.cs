/*
 * Runs a monster skill that creates one screen bullet at the battle's adapted device point and
 * loops the PetSkill3 animation until the bullet is flagged for deletion. Entering Prepare chains
 * through AttackPrepare into Attack in one assignment, since each entry action sets the next
 * state. Update then polls the bullet, and AttackOver passes straight to Over. Over returns the
 * monster to its follow animation and flags any bullet still held.
 */
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
	/// <summary>
	/// 怪物技能310.
	/// 被动技能：发射4发子弹
	/// </summary>
	public class MonsterSkill310 : MonsterQualitySkill
	{
		/// <summary>
		/// 动画对象
		/// </summary>
		public static string MonsterTrackMonsterSkill310 = "PetSkill3";
		/// <summary>
		/// 作用时间
		/// </summary>
		private float _effectDelay;
		/// <summary>
		/// 当前时间
		/// </summary>
		private float _currentDelay;
		/// <summary>
		/// 延时
		/// </summary>
		private float _delay;
		/// <summary>
		/// 状态
		/// </summary>
		private MonsterSkill310Status _status;
		/// <summary>
		/// 子弹
		/// </summary>
		private Bullet bullet;

		/// <summary>
		/// 状态
		/// </summary>
		new private MonsterSkill310Status status
		{
			set
			{
				// The equality check keeps a stop after a normal finish from repeating the Over
				// cleanup; the state is stored before the entry action, so a nested assignment
				// leaves the later state in place.
				if (_status == value)return;
				_status = value;
				_currentDelay = 0;
				if (_status == MonsterSkill310Status.Prepare)
				{
					playPrepareAction();
				}
				else if (_status == MonsterSkill310Status.AttackPrepare)
				{
					playAttackPrepareAction();
				}
				else if (_status == MonsterSkill310Status.Attack)
				{
					playAttackAction();
				}
				else if (_status == MonsterSkill310Status.AttackOver)
				{
					playAttackOverAction();
				}
				else if (_status == MonsterSkill310Status.Over)
				{
					playOverAction();
					_normalOver = true;
				}
			}
			get { return _status; }
		}

		//初始化相关
		#region

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			//播放开始动作
			status = MonsterSkill310Status.Prepare;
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
			// AttackPrepare and AttackOver are left inside their entry actions, so these timed
			// branches are not reached in the normal flow.
			if (_status == MonsterSkill310Status.AttackPrepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _effectDelay)
				{
					status = MonsterSkill310Status.Attack;
				}
			}
			else if (_status == MonsterSkill310Status.Attack)
			{
				//判定结束
				if (bullet.deleteLater)
				{
					// The skill ends once the bullet is flagged for deletion.
					status = MonsterSkill310Status.AttackOver;
				}
			}
			else if (_status == MonsterSkill310Status.AttackOver)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MonsterSkill310Status.Over;
				}
			}
		}

		/// <summary>
		/// 停止
		/// </summary>
		public override void stop()
		{
			// Stopping early goes through Over, which flags the bullet for deletion and restores
			// the follow animation.
			status = MonsterSkill310Status.Over;
			base.stop();
		}

		#endregion

		//动作相关
		#region

		/// <summary>
		/// 播放一开始动作
		/// </summary>
		private void playPrepareAction()
		{
			//攻击准备状态
			status = MonsterSkill310Status.AttackPrepare;
		}

		/// <summary>
		/// 播放攻击播放动作
		/// </summary>
		private void playAttackPrepareAction()
		{
			//攻击状态
			status = MonsterSkill310Status.Attack;
		}

		/// <summary>
		/// 播放攻击动作
		/// </summary>
		private void playAttackAction()
		{
			var monster = unit as Monster;
			// The track name comes from the static field, and the animation loops while the bullet
			// lives.
			monster.setTrack(MonsterTrackMonsterSkill310, true);
			createBullet();
		}

		/// <summary>
		/// 播放攻击结束动作
		/// </summary>
		private void playAttackOverAction()
		{
			status = MonsterSkill310Status.Over;
		}

		/// <summary>
		/// 播放结束动作
		/// </summary>
		private void playOverAction()
		{
			//重置出来身体
			var monster = unit as Monster;
			monster.track = MonsterTrack.PetFollow;
			//移除子弹
			if (bullet != null)
			{
				// The reference is cleared so a second cleanup cannot flag the old bullet again.
				bullet.deleteLater = true;
				bullet = null;
			}
		}

		#endregion

		/// <summary>
		/// 创建子弹
		/// </summary>
		private void createBullet()
		{
			var bd = battleData;
			//创建
			var objData = _config.copy();
			// The spawn point is a position from battle data rather than a point on the monster or
			// the hero.
			objData["point"] = bd.adaptDevicePoint;
			objData["sourceUnit"] = unit;
			objData["skillId"] = skillId;
			objData["number"] = _config["number"];
			bullet = unitMgr.createUnit(UnitGroup.Bullet, "MonsterDuckScreenBullet", objData) as Bullet;
		}
	}
}
