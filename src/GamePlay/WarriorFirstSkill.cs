namespace GamePlay
{
	/// <summary>
	/// Warrior first skill: Prepare, then Stay while the round runs; after the round ends Wait
	/// moves to WaitOver on the next frame, then Over plays the end track.
	/// </summary>
	public class WarriorFirstSkill : WarriorSkill
	{
		// 延迟中的 延迟值
		private float _currentDelay;
		// 延迟值
		private float _delay;
		// 光效已经播放了多少时间 直接从时间轨迹里面取的
		private float _currentEffectTime;

		private WarriorFirstSkillStatus _status;
		// 状态机
		private WarriorFirstSkillStatus status
		{
			get { return _status; }
			set
			{
				_status = value;

				var tBoss = (Boss)unit;
				// 准备
				if (_status == WarriorFirstSkillStatus.Prepare)
				{
					// The prepare track's length sets the prepare wait.
					_delay = tBoss.setTrack(skillPrepareTrack);
				}
				// 停留
				else if (_status == WarriorFirstSkillStatus.Stay)
				{
					// Assigned directly, so no length is read; Stay ends by the round ending, not
					// by time.
					tBoss.track = skillTrack;
					// 弹幕类结构 弹幕类型
					_roundObject.start();

					// 光效播放时间
					_currentEffectTime = 0f;
				}
				// 等待结束
				else if (_status == WarriorFirstSkillStatus.WaitOver)
				{
					// WaitOver has no wait of its own and moves on after one frame.
					_delay = 0f;
				}
				// 停留结束
				else if (_status == WarriorFirstSkillStatus.Over)
				{
					_delay = tBoss.setTrack(skillOverTrack);
				}

				// Every state change restarts the counter.
				_currentDelay = 0f;
			}
		}
		/// <summary>
		/// 开始
		/// </summary>
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			// Base setup runs first so the Prepare branch can use the unit.
			status = WarriorFirstSkillStatus.Prepare;
		}
		/// <summary>
		/// 内容更新
		/// </summary>
		/// <param name="dt">增量时间</param>
		public override void update(float dt)
		{
			base.update(dt);

			// 准备状态
			if (_status == WarriorFirstSkillStatus.Prepare)
			{
				// 延迟增加
				this._currentDelay += dt;
				// 延迟到时
				if (this._currentDelay >= this._delay)
				{
					// 设置状态
					status = WarriorFirstSkillStatus.Stay;
				}
			}
			// 停留 可以点击的状态
			else if (_status == WarriorFirstSkillStatus.Stay)
			{
				// 光效播放时间累加
				_currentEffectTime += dt;

				// 弹幕更新
				_roundObject.update(dt);
			}
			// 光效播放完 显示等待的状态
			else if(_status == WarriorFirstSkillStatus.Wait)
			{
				// 光效播放时间累加
				_currentEffectTime += dt;
				// 设置状态
				status = WarriorFirstSkillStatus.WaitOver;
			}
			// 等待结束 会等待 这段时间
			else if (_status == WarriorFirstSkillStatus.WaitOver)
			{
				// 延迟增加
				this._currentDelay += dt;
				// 延迟到时
				if (this._currentDelay >= this._delay)
				{
					// 设置状态
					status = WarriorFirstSkillStatus.Over;
				}
			}
			// 停留结束
			else if (_status == WarriorFirstSkillStatus.Over)
			{
				// 延迟增加
				_currentDelay += dt;
				// 延迟到时
				if (_currentDelay >= _delay)
				{
					// 通知 技能已经停止了 可以停止此技能
					_normalOver = true;
				}
			}
		}
		/// <summary>
		/// 弹幕结束通知
		/// </summary>
		/// <param name="roundObject"></param>
		public override void roundStop(RoundObject roundObject)
		{
			// 设置状态
			status = WarriorFirstSkillStatus.Wait;
		}
	}
}
