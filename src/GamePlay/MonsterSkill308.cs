/*
 * Runs an active monster skill that creates a shield bullet at the hero's body center and loops
 * the monster's PetSkill4 animation until that bullet is flagged for deletion. Entering Prepare
 * chains through AttackPrepare into Attack within one assignment, because each entry action sets
 * the next state. Update then only polls the bullet in Attack. AttackOver moves straight to Over,
 * which restores the follow animation and flags any remaining bullet for deletion.
 */
using UnityEngine;

namespace GamePlay
{
	/// <summary>
	/// 怪物技能308.
	/// 主动技能：双色圆圈靠近玩家
	/// </summary>
	public class MonsterSkill308 : MonsterQualitySkill
	{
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
		private MonsterSkill308Status _status;
		/// <summary>
		/// 子弹
		/// </summary>
		private Bullet bullet;

		/// <summary>
		/// 状态
		/// </summary>
		new private MonsterSkill308Status status
		{
			set
			{
				if (_status == value)return;
				// The state is stored before the entry action runs, so when an entry action sets
				// the next state, the innermost assignment is the one that remains.
				_status = value;
				_currentDelay = 0;
				if (_status == MonsterSkill308Status.Prepare)
				{
					playPrepareAction();
				}
				else if (_status == MonsterSkill308Status.AttackPrepare)
				{
					playAttackPrepareAction();
				}
				else if (_status == MonsterSkill308Status.Attack)
				{
					playAttackAction();
				}
				else if (_status == MonsterSkill308Status.AttackOver)
				{
					playAttackOverAction();
				}
				else if (_status == MonsterSkill308Status.Over)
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
			status = MonsterSkill308Status.Prepare;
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
			// AttackPrepare and AttackOver are left from inside their entry actions, so these
			// timed branches do not run in the normal flow.
			if (_status == MonsterSkill308Status.AttackPrepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _effectDelay)
				{
					status = MonsterSkill308Status.Attack;
				}
			}
			else if (_status == MonsterSkill308Status.Attack)
			{
				//判定结束
				if (bullet.deleteLater)
				{
					// The skill lasts as long as the bullet; once the bullet is flagged for
					// deletion, the attack ends.
					status = MonsterSkill308Status.AttackOver;
				}
			}
			else if (_status == MonsterSkill308Status.AttackOver)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = MonsterSkill308Status.Over;
				}
			}
		}

		/// <summary>
		/// 停止
		/// </summary>
		public override void stop()
		{
			// Stopping runs the Over cleanup; after a normal finish the equality check makes this
			// assignment do nothing.
			status = MonsterSkill308Status.Over;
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
			status = MonsterSkill308Status.AttackPrepare;
		}

		/// <summary>
		/// 播放攻击播放动作
		/// </summary>
		private void playAttackPrepareAction()
		{
			//攻击状态
			status = MonsterSkill308Status.Attack;
		}

		/// <summary>
		/// 播放攻击动作
		/// </summary>
		private void playAttackAction()
		{
			var monster = unit as Monster;
			// PetSkill4 loops for the whole time the bullet lives.
			monster.setTrack(MonsterTrack.PetSkill4, true);
			createBullet();
		}

		/// <summary>
		/// 播放攻击结束动作
		/// </summary>
		private void playAttackOverAction()
		{
			status = MonsterSkill308Status.Over;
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
				// The bullet is flagged instead of removed directly, and the reference is cleared
				// so a second cleanup cannot reach it.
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
			var monster = unit as Monster;
			var hero = monster.hero;
			// The bullet spawns on the hero, not on the monster.
			var point = hero.bodyCenter;
			//创建
			var objData = _config.copy();
			objData["point"] = point;
			objData["sourceUnit"] = unit;
			objData["skillId"] = skillId;
			objData["spineKey"] = "eft_petskills_30";
			bullet = unitMgr.createUnit(UnitGroup.Bullet, "MonsterOctopusShieldBullet", objData) as Bullet;
		}
	}
}
