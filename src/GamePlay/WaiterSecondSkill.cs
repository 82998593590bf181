/*
 * Runs the second Waiter boss skill as a timed state machine. Prepare waits out the prepare track.
 * StayStart starts the barrage, picks direction "1" and falls straight into Stay, which replays
 * the skill track each time its length elapses while the barrage updates. roundStop switches to
 * StayOver, which waits for the rest of the running track; Over then plays the over track and sets
 * _normalOver. roundNext applies any animeType a barrage step carries.
 */
using System.Collections.Generic;
using QuavoLin.NotificationCenter;

namespace GamePlay
{
	/// <summary>
	/// 创建技能子弹
	/// </summary>
	public class WaiterSecondSkill : WaiterSkill
	{
		// 延迟中的 延迟值
		private float _currentDelay;
		// 延迟值
		private float _delay;

		private WaiterSecondSkillStatus _status;
		// 状态机
		private WaiterSecondSkillStatus status
		{
			get { return _status; }
			set
			{
				_status = value;

				var tBoss = (Boss)unit;
				// 准备
				if (_status == WaiterSecondSkillStatus.Prepare)
				{
					// Prepare lasts exactly this returned track length.
					_delay = tBoss.setTrack(BossTrackWaiterSecondSkillPrepare);
				}
				else if (_status == WaiterSecondSkillStatus.StayStart)
				{
					// 开始弹幕
					_roundObject.start();

					// 方向1
					updateAnimeType("1");

					// 设置状态
					status = WaiterSecondSkillStatus.Stay;
				}
				// 停留
				else if (_status == WaiterSecondSkillStatus.Stay)
				{
					// update assigns Stay again whenever _currentDelay reaches this length. That
					// calls setTrack once more and zeroes the timer, so the track repeats until
					// the barrage stops.
					_delay = tBoss.setTrack(BossTrackWaiterSecondSkill, true);
				}
				// 停留结束
				else if (_status == WaiterSecondSkillStatus.StayOver)
				{
					// The remaining part of the current track is taken before the timer reset
					// below. A 3.0 track that is 1.2 into play leaves StayOver 1.8 to wait.
					_delay = _delay - _currentDelay;
				}
				// 停留结束
				else if (_status == WaiterSecondSkillStatus.Over)
				{
					_delay = tBoss.setTrack(BossTrackWaiterSecondSkillOver);
				}

				// When StayStart assigns Stay, the nested setter runs first and this line then
				// runs again, so Stay starts at zero.
				_currentDelay = 0f;
			}
		}
		/// <summary>
		/// 开始
		/// </summary>
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			status = WaiterSecondSkillStatus.Prepare;
		}
		/// <summary>
		/// 内容更新
		/// </summary>
		/// <param name="dt">增量时间</param>
		public override void update(float dt)
		{
			base.update(dt);

			// 准备状态
			if (_status == WaiterSecondSkillStatus.Prepare)
			{
				// 延迟增加
				this._currentDelay += dt;
				// 延迟到时
				if (this._currentDelay >= this._delay)
				{
					// 设置状态
					status = WaiterSecondSkillStatus.StayStart;
				}
			}
			// 停留状态
			else if (_status == WaiterSecondSkillStatus.Stay)
			{
				// 延迟增加
				this._currentDelay += dt;
				// 弹幕更新
				this._roundObject.update(dt);
				// 停留时间到了
				if (_status == WaiterSecondSkillStatus.Stay && _currentDelay >= _delay)
				{
					// 设置状态
					status = WaiterSecondSkillStatus.Stay;
				}
			}
			// 停留结束状态
			else if (_status == WaiterSecondSkillStatus.StayOver)
			{
				// 延迟增加
				this._currentDelay += dt;
				// 延迟到时
				if (this._currentDelay >= this._delay)
				{
					// 设置状态
					status = WaiterSecondSkillStatus.Over;
				}
			}
			// 停留结束
			else if (_status == WaiterSecondSkillStatus.Over)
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
			status = WaiterSecondSkillStatus.StayOver;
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
		private static string BossTrackWaiterSecondSkillPrepare = "WaiterSecondSkillPrepare";
		private static string BossTrackWaiterSecondSkill = "WaiterSecondSkill";
		private static string BossTrackWaiterSecondSkillOver = "WaiterSecondSkillOver";
	}
}
