namespace GamePlay
{
	/// <summary>
	/// 创建技能子弹
	/// </summary>
	public class WarriorSecondSkill : WarriorSkill
	{
		// 延迟中的 延迟值
		private float _currentDelay;
		// 延迟值
		private float _delay;
		// 光效已经播放了多少时间 直接从时间轨迹里面取的
		private float _currentEffectTime;

		/// <summary>
		/// Same flow as the first Warrior skill: round-driven Stay, a one-frame Wait and WaitOver,
		/// then a timed end track.
		/// </summary>
		private WarriorSecondSkillStatus _status;
		// 状态机
		private WarriorSecondSkillStatus status
		{
			get { return _status; }
			set
			{
				_status = value;

				var tBoss = (Boss)unit;
				// 准备
				if (_status == WarriorSecondSkillStatus.Prepare)
				{
					// The prepare track's returned length is how long Prepare lasts.
					_delay = tBoss.setTrack(skillPrepareTrack);
				}
				// 停留
				else if (_status == WarriorSecondSkillStatus.Stay)
				{
					// Direct assignment, with no length taken: Stay lasts until the round reports
					// that it stopped.
					tBoss.track = skillTrack;
					// 弹幕类结构 弹幕类型
					_roundObject.start();

					// 光效播放时间
					_currentEffectTime = 0f;
				}
				// 等待结束
				else if (_status == WarriorSecondSkillStatus.WaitOver)
				{
					// Zero delay, so Over begins on the next update.
					_delay = 0f;
				}
				// 停留结束
				else if (_status == WarriorSecondSkillStatus.Over)
				{
					_delay = tBoss.setTrack(skillOverTrack);
				}

				// The counter restarts on each change of state.
				_currentDelay = 0f;
			}
		}
		/// <summary>
		/// 开始
		/// </summary>
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			// Must follow base start, which sets the unit.
			status = WarriorSecondSkillStatus.Prepare;
		}
		/// <summary>
		/// 内容更新
		/// </summary>
		/// <param name="dt">增量时间</param>
		public override void update(float dt)
		{
			base.update(dt);

			// 准备状态
			if (_status == WarriorSecondSkillStatus.Prepare)
			{
				// 延迟增加
				this._currentDelay += dt;
				// 延迟到时
				if (this._currentDelay >= this._delay)
				{
					// 设置状态
					status = WarriorSecondSkillStatus.Stay;
				}
			}
			// 停留 可以点击的状态
			else if (_status == WarriorSecondSkillStatus.Stay)
			{
				// 光效播放时间累加
				_currentEffectTime += dt;

				// 弹幕更新
				_roundObject.update(dt);
			}
			// 光效播放完 显示等待的状态
			else if (_status == WarriorSecondSkillStatus.Wait)
			{
				// 光效播放时间累加
				_currentEffectTime += dt;
				// 设置状态
				status = WarriorSecondSkillStatus.WaitOver;
			}
			// 等待结束 会等待 这段时间
			else if (_status == WarriorSecondSkillStatus.WaitOver)
			{
				// 延迟增加
				this._currentDelay += dt;
				// 延迟到时
				if (this._currentDelay >= this._delay)
				{
					// 设置状态
					status = WarriorSecondSkillStatus.Over;
				}
			}
			// 停留结束
			else if (_status == WarriorSecondSkillStatus.Over)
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
			status = WarriorSecondSkillStatus.Wait;
		}
	}
}
