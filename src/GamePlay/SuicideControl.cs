/*
 * Makes a Boss kill itself once it leaves its leave area. The "prepare" option, or the Boss's
 * position at start, sets the first status. In the Prepare status, the Boss must first be seen
 * inside the area before it moves to Check. In the Check status, it calls suicideByVisible(false)
 * once it is outside. When communityExist is set, both checkInsideLeaveBox and
 * leaveBox.Contains(bodyCenter) must agree for either change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GamePlay
{
	public class SuicideControl:SkillInterval
	{

		SuicideControlStatus _status;
		bool _normalOver;

		Dictionary<string, object> _config;
		float _currentDelay;
		float _delay;

		public SuicideControl ()
		{
		}

		public override void initialize (Dictionary<string, object> parameters)
		{
			base.initialize (parameters);
			_config = parameters;
		}

		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);
			_normalOver = false;
			// When "prepare" is given, _delay stays 0, so the area is checked on every update.
			if (_config != null && _config.ContainsKey ("prepare")) {
				bool prepare = _config.boolValue ("prepare", false);
				if (prepare) {
					// 首次进入后未离开检查区域也会自杀
					_status = SuicideControlStatus.Prepare;
				} else {
					_status = SuicideControlStatus.Check;
				}
			} else {
				Boss boss = (Boss)this.unit;
				bool isInside = boss.checkInsideLeaveBox ();
				bool isContains = isInside;
				if (boss.communityExist) {
					// boss star情况下，也需要判断 要在离开区域内
					Vector3 body = boss.bodyCenter;
					isContains &= boss.leaveBox.Contains (body);
				}
				// A Boss that starts outside the area begins in Prepare and has to enter the area
				// before leaving can trigger the suicide.
				if (isContains) {
					_status = SuicideControlStatus.Check;
				} else {
					_status = SuicideControlStatus.Prepare;
				}
				// 避免free boss 进入场景时同步产生自杀
				_delay = 0.5f.toWDRandom01 ();
			}
		}

		public override void update (float dt)
		{
			base.update (dt);
			_currentDelay += dt;
			// When _delay is above 0, the area is checked once per _delay seconds rather than
			// every frame.
			if (_currentDelay < _delay) {
				return;
			}
			_currentDelay = 0;
			Boss boss = (Boss)unit;
			bool isInside = boss.checkInsideLeaveBox ();

			if (_status == SuicideControlStatus.Prepare) {
				bool isContains = isInside;
				if (boss.communityExist) {
					// boss star情况下，也需要判断 要在离开区域内
					Vector3 body = boss.bodyCenter;
					isContains &= boss.leaveBox.Contains (body);
				}
				if (isContains) {
					_status = SuicideControlStatus.Check;
				}
			} else if (_status == SuicideControlStatus.Check) {
				bool isNotContains = !isInside;
				if (boss.communityExist) {
					// boss star情况下，也需要判断 要在离开区域内
					Vector3 body = boss.bodyCenter;
					isNotContains &= !boss.leaveBox.Contains (body);
				}
				// 进入->准备->在离开区域汇中离开区域
				if (isNotContains) {
					// This call repeats on every check while the Boss stays outside, because the
					// status is not changed here.
					boss.suicideByVisible (false);
				}
			}
		}

		public override bool isDone ()
		{
			return _normalOver;
		}

	}
}
