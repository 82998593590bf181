/*
 * Runs one Waiter boss skill as a timed state machine. Prepare plays the prepare track and waits
 * for its length. StayStart starts the barrage, sets direction "1" and at once assigns Stay, which
 * loops the skill track while the barrage runs. The barrage's roundStop gives StayOver, which
 * waits out what remains of the current track; Over then plays the over track and sets _normalOver
 * when it ends. Barrage steps that carry animeType change the direction through roundNext.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

namespace GamePlay
{
	/// <summary>
	/// 创建技能子弹
	/// </summary>
	public class WaiterFirstSkill : WaiterSkill
	{
		// 延迟中的 延迟值
		private float _currentDelay;
		// 延迟值
		private float _delay;

		private WaiterFirstSkillStatus _status;
		// 状态机
		private WaiterFirstSkillStatus status
		{
			get { return _status; }
			set
			{
				_status = value;

				var tBoss = (Boss)unit;
				// 准备
				if (_status == WaiterFirstSkillStatus.Prepare)
				{
					// The returned track length is how long Prepare lasts before StayStart.
					_delay = tBoss.setTrack(BossTrackWaiterFirstSkillPrepare);
				}
				else if (_status == WaiterFirstSkillStatus.StayStart)
				{
					// 开始弹幕
					_roundObject.start();

					// 方向1
					updateAnimeType("1");

					// 设置状态
					status = WaiterFirstSkillStatus.Stay;
				}
				// 停留
				else if (_status == WaiterFirstSkillStatus.Stay)
				{
					// When _currentDelay reaches this track length, update assigns Stay again.
					// That repeats this call and resets the timer, so the track restarts on each
					// cycle.
					_delay = tBoss.setTrack(BossTrackWaiterFirstSkill, true);
				}
				// 停留结束
				else if (_status == WaiterFirstSkillStatus.StayOver)
				{
					// This is computed before the timer reset below. If the track lasts 2.0 and
					// 0.7 has passed, StayOver waits the remaining 1.3 before Over.
					_delay = _delay - _currentDelay;
				}
				// 停留结束
				else if (_status == WaiterFirstSkillStatus.Over)
				{
					_delay = tBoss.setTrack(BossTrackWaiterFirstSkillOver);
				}

				// This also runs after the nested Stay assignment, so the timer is zero when Stay
				// begins.
				_currentDelay = 0f;
			}
		}
		/// <summary>
		/// 开始
		/// </summary>
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			status = WaiterFirstSkillStatus.Prepare;
		}
		/// <summary>
		/// 内容更新
		/// </summary>
		/// <param name="dt">增量时间</param>
		public override void update(float dt)
		{
			base.update(dt);

			// 准备状态
			if (_status == WaiterFirstSkillStatus.Prepare)
			{
				// 延迟增加
				this._currentDelay += dt;
				// 延迟到时
				if (this._currentDelay >= this._delay)
				{
					// 设置状态
					status = WaiterFirstSkillStatus.StayStart;
				}
			}
			// 停留状态
			else if (_status == WaiterFirstSkillStatus.Stay)
			{
				// 延迟增加
				this._currentDelay += dt;
				// 弹幕更新
				this._roundObject.update(dt);
				// 停留时间到了
				if (_status == WaiterFirstSkillStatus.Stay && _currentDelay >= _delay)
				{
					// 设置状态
					status = WaiterFirstSkillStatus.Stay;
				}
			}
			// 停留结束状态
			else if (_status == WaiterFirstSkillStatus.StayOver)
			{
				// 延迟增加
				this._currentDelay += dt;
				// 延迟到时
				if (this._currentDelay >= this._delay)
				{
					// 设置状态
					status = WaiterFirstSkillStatus.Over;
				}
			}
			// 停留结束
			else if (_status == WaiterFirstSkillStatus.Over)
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
			status = WaiterFirstSkillStatus.StayOver;
		}
		/// <summary>
		/// 弹幕跳转通知
		/// </summary>
		/// <param name="roundObj"></param>
		public override void roundNext(Dictionary<string, object> roundObj)
		{
			// 有方向
			if (roundObj.ContainsKey("animeType"))
			{
				// 设置方向
				var tAnimeType = ObjectConvert.toString(roundObj["animeType"]);
				updateAnimeType(tAnimeType);
			}
		}
		private static string BossTrackWaiterFirstSkillPrepare = "WaiterFirstSkillPrepare";
		private static string BossTrackWaiterFirstSkill = "WaiterFirstSkill";
		private static string BossTrackWaiterFirstSkillOver = "WaiterFirstSkillOver";
	}
}
