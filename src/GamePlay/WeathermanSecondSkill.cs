/*
 * Runs the second Weatherman boss skill as a timed state machine and raises the unit's skill
 * counter on start. Prepare waits the prepare track's length. Stay sets the skill track and starts
 * both the barrage and the path. roundStop switches to Wait, which holds until the path reports
 * done. WaitOver passes on at the next update because its delay is zero. Over plays the over track
 * and then sets _normalOver.
 */
using System;

namespace GamePlay
{
	/// <summary>
	/// 创建技能子弹
	/// </summary>
	public class WeathermanSecondSkill : WeathermanSkill
	{
		// 延迟中的 延迟值
		private float _currentDelay;
		// 延迟值
		private float _delay;
		// 光效已经播放了多少时间 直接从时间轨迹里面取的
		private float _currentEffectTime;

		private WeathermanSecondSkillStatus _status;
		// 状态机
		private WeathermanSecondSkillStatus status
		{
			get { return _status; }
			set
			{
				_status = value;

				var tBoss = (Boss)unit;
				// 准备
				if (_status == WeathermanSecondSkillStatus.Prepare)
				{
					_delay = tBoss.setTrack(BossTrackWeathermanSecondSkillPrepare);
				}
				// 停留
				else if (_status == WeathermanSecondSkillStatus.Stay)
				{
					tBoss.track = BossTrackWeathermanSecondSkill;
					// 弹幕类结构 弹幕类型
					_roundObject.start();
					// The path starts together with the barrage. Wait only advances once the path
					// is done, so the skill cannot end before the path finishes.
					_pathObject.start();
					// 光效播放时间
					_currentEffectTime = 0f;
				}
				// 等待结束
				else if (_status == WeathermanSecondSkillStatus.WaitOver)
				{
					// A zero delay makes WaitOver move to Over on its first update.
					_delay = 0f;
				}
				// 停留结束
				else if (_status == WeathermanSecondSkillStatus.Over)
				{
					_delay = tBoss.setTrack(BossTrackWeathermanSecondSkillOver);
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

			// 技能的次数
			var tOneCount = this.unit.getIntFromOtherInfo("skillCount");
			var tConfig = (Boss)this.unit;
			var tKey = tConfig.data.getSpliceKey(_otherConfigName);
			// The count written here is capped at 3, while skillCount itself is not. Starting from
			// 2, this writes "3" and skillCount becomes 3; starting from 3, this writes "3" and
			// skillCount becomes 4.
			this.unit.setOtherInfo(tKey, ObjectConvert.toString(Math.Min(tOneCount + 1, 3)));
			this.unit.setOtherInfo("skillCount", tOneCount + 1);

			status = WeathermanSecondSkillStatus.Prepare;
		}
		/// <summary>
		/// 内容更新
		/// </summary>
		/// <param name="dt">增量时间</param>
		public override void update(float dt)
		{
			base.update(dt);

			// The path is updated before the state checks in every state, including Prepare,
			// before Stay has started it.
			this._pathObject.update(dt);

			// 准备状态
			if (_status == WeathermanSecondSkillStatus.Prepare)
			{
				// 延迟增加
				this._currentDelay += dt;
				// 延迟到时
				if (this._currentDelay >= this._delay)
				{
					// 设置状态
					status = WeathermanSecondSkillStatus.Stay;
				}
			}
			// 停留 可以点击的状态
			else if (_status == WeathermanSecondSkillStatus.Stay)
			{
				// 光效播放时间累加
				_currentEffectTime += dt;

				// 弹幕更新
				_roundObject.update(dt);
			}
			// 光效播放完 显示等待的状态
			else if(_status == WeathermanSecondSkillStatus.Wait)
			{
				// 光效播放时间累加
				_currentEffectTime += dt;
				// 光效移动完成
				if (this._pathObject.isDone())
				{
					// 设置状态
					status = WeathermanSecondSkillStatus.WaitOver;
				}
			}
			// 等待结束 会等待 这段时间
			else if (_status == WeathermanSecondSkillStatus.WaitOver)
			{
				// 延迟增加
				this._currentDelay += dt;
				// 延迟到时
				if (this._currentDelay >= this._delay)
				{
					// 设置状态
					status = WeathermanSecondSkillStatus.Over;
				}
			}
			// 停留结束
			else if (_status == WeathermanSecondSkillStatus.Over)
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
			status = WeathermanSecondSkillStatus.Wait;
		}
		private static string BossTrackWeathermanSecondSkillPrepare = "WeathermanSecondSkillPrepare";
		private static string BossTrackWeathermanSecondSkill = "WeathermanSecondSkill";
		private static string BossTrackWeathermanSecondSkillOver = "WeathermanSecondSkillOver";
	}
}
