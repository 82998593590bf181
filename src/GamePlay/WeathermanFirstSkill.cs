/*
 * Runs one Weatherman boss skill as a timed state machine, and on start raises a per-unit skill
 * counter. Prepare plays the prepare track for its length. Stay sets the skill track and runs the
 * barrage. roundStop gives Wait, which passes to WaitOver on the next update. WaitOver has zero
 * delay, so Over follows one update later and plays the over track before setting _normalOver.
 */
using System;

namespace GamePlay
{
	/// <summary>
	/// 创建技能子弹
	/// </summary>
	public class WeathermanFirstSkill : WeathermanSkill
	{
		// 延迟中的 延迟值
		private float _currentDelay;
		// 延迟值
		private float _delay;
		// 光效已经播放了多少时间 直接从时间轨迹里面取的
		private float _currentEffectTime;

		private WeathermanFirstSkillStatus _status;
		// 状态机
		private WeathermanFirstSkillStatus status
		{
			get { return _status; }
			set
			{
				_status = value;

				var tBoss = (Boss)unit;
				// 准备
				if (_status == WeathermanFirstSkillStatus.Prepare)
				{
					_delay = tBoss.setTrack(BossTrackWeathermanFirstSkillPrepare);
				}
				// 停留
				else if (_status == WeathermanFirstSkillStatus.Stay)
				{
					// Stay sets the track directly instead of calling setTrack, so _delay keeps
					// the prepare length. Stay ends only through roundStop, never by time.
					tBoss.track = BossTrackWeathermanFirstSkill;
					// 弹幕类结构 弹幕类型
					_roundObject.start();

					// 光效播放时间
					_currentEffectTime = 0f;
				}
				// 等待结束
				else if (_status == WeathermanFirstSkillStatus.WaitOver)
				{
					// With zero delay, the first update in WaitOver moves on, since _currentDelay
					// is then at least 0.
					_delay = 0f;
				}
				// 停留结束
				else if (_status == WeathermanFirstSkillStatus.Over)
				{
					_delay = tBoss.setTrack(BossTrackWeathermanFirstSkillOver);
				}

				_currentDelay = 0f;
			}
		}
		/// <summary>
		/// 开始
		/// </summary>
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			// 添加修改的属性 技能的次数
			var tOneCount = this.unit.getIntFromOtherInfo("skillCount");
			var tConfig = (Boss)this.unit;
			var tKey = tConfig.data.getSpliceKey(_otherConfigName);
			// The raised count is stored under a key built from _otherConfigName, capped at 3. A
			// stored count of 0 writes "1" and a count of 5 writes "3", while skillCount itself
			// keeps rising, to 6 in that case.
			this.unit.setOtherInfo(tKey, ObjectConvert.toString(Math.Min(tOneCount + 1, 3)));
			this.unit.setOtherInfo("skillCount", tOneCount + 1);

			status = WeathermanFirstSkillStatus.Prepare;
		}
		/// <summary>
		/// 内容更新
		/// </summary>
		/// <param name="dt">增量时间</param>
		public override void update(float dt)
		{
			base.update(dt);

			// 准备状态
			if (_status == WeathermanFirstSkillStatus.Prepare)
			{
				// 延迟增加
				this._currentDelay += dt;
				// 延迟到时
				if (this._currentDelay >= this._delay)
				{
					// 设置状态
					status = WeathermanFirstSkillStatus.Stay;
				}
			}
			// 停留 可以点击的状态
			else if (_status == WeathermanFirstSkillStatus.Stay)
			{
				// 光效播放时间累加
				_currentEffectTime += dt;

				// 弹幕更新
				_roundObject.update(dt);
			}
			// 光效播放完 显示等待的状态
			else if(_status == WeathermanFirstSkillStatus.Wait)
			{
				// 光效播放时间累加
				_currentEffectTime += dt;
				// 设置状态
				status = WeathermanFirstSkillStatus.WaitOver;
			}
			// 等待结束 会等待 这段时间
			else if (_status == WeathermanFirstSkillStatus.WaitOver)
			{
				// 延迟增加
				this._currentDelay += dt;
				// 延迟到时
				if (this._currentDelay >= this._delay)
				{
					// 设置状态
					status = WeathermanFirstSkillStatus.Over;
				}
			}
			// 停留结束
			else if (_status == WeathermanFirstSkillStatus.Over)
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
			status = WeathermanFirstSkillStatus.Wait;
		}
		private static string BossTrackWeathermanFirstSkillPrepare = "WeathermanFirstSkillPrepare";
		private static string BossTrackWeathermanFirstSkill = "WeathermanFirstSkill";
		private static string BossTrackWeathermanFirstSkillOver = "WeathermanFirstSkillOver";
	}
}
