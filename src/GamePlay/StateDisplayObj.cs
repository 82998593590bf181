/*
 * Tracks the conditions that end a display state for a unit. The config is either one dictionary
 * or a list of per-stage dictionaries. setStage picks the current dictionary and turns its keys
 * into option flags. The check methods then test the current state, hit count, skill or damage
 * against that dictionary. A state delay timer and a damage-effect timer each report to the
 * listener through updateByDelay when they run out. reset and setStage clear the counters so that
 * each state starts fresh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GamePlay
{
	public class StateDisplayObj
	{

		public bool isDisplay;
		public StateDisplayDelegate listener;
		public Unit unit;
		StateDisplayOption _option;
		object _config;
		Dictionary<string, object> _currentConfig;
		float _currentDelay;
		float _delay;
		bool _needDelay;
		int _currentHitCount;
		float _currentDamage;
		float _damage;
		bool _needDamageDelay;
		float _damageDelay;
		float _currentDamageDelay;
		string _state;

		public StateDisplayObj (object parameters)
		{
			_config = parameters;
		}

		/// 更新操作
		public void update (float dt)
		{
			// The two timers are independent, so both can fire in the same frame and call
			// updateByDelay twice.
			updateDelay (dt);
			updateDamageDelay (dt);
		}

		private void updateDelay (float dt)
		{
			if (!_needDelay) {
				return;
			}
			_currentDelay += dt;
			if (_currentDelay < _delay) {
				return;
			}
			if (listener != null) {
				listener.updateByDelay (this);
			}
			// The flag is cleared after the call, so each armed delay reports only once.
			_needDelay = false;
		}

		private void updateDamageDelay (float dt)
		{
			if (!_needDamageDelay) {
				return;
			}
			_currentDamageDelay += dt;
			if (_currentDamageDelay < _damageDelay) {
				return;
			}
			if (listener != null) {
				listener.updateByDelay (this);
			}
			_needDamageDelay = false;
		}


		/// 检查进入下一个状态
		/// state 状态名
		public bool checkState (string state)
		{
			if ((_option & StateDisplayOption.State) > 0) {
				List<object> listState = _currentConfig.listValue ("state");
				// A listed state ends the current display straight away. Any other state instead
				// arms the delay for that state, if there is one.
				if (listState != null && listState.Contains (state)) {
					return true;
				}
			}
			checkDelay (state);
			return false;
		}

		public void checkDelay (string state)
		{
			if ((_option & StateDisplayOption.Delay) > 0) {
				// The delay is disarmed first, so a state with no "delay" entry cancels a timer
				// that is already running.
				_needDelay = false;
				Dictionary<string, object> dicDelay = _currentConfig.dictionaryValue ("delay");
				if (dicDelay.ContainsKey (state)) {
					_currentDelay = 0;
					// The stored value is unboxed straight to float, so the config must hold a
					// boxed float here.
					_delay = (float)dicDelay [state];
					_needDelay = true;
				}
			}
		}

		/// 检查命中次数
		public bool checkHitCount ()
		{
			if ((_option & StateDisplayOption.HitCount) > 0) {
				_currentHitCount++;
				// The flag is set only when "hitCount" is present. For example, hitCount 3 becomes
				// true on the third call after a reset.
				if (_currentHitCount >= _currentConfig.intValue ("hitCount", 0)) {
					return true;
				}
			}
			return false;
		}

		/// 检查技能
		public bool checkSkill (string skill)
		{
			if ((_option & StateDisplayOption.Skill) > 0) {
				List<object> listSkill = _currentConfig.listValue ("skill");
				if (listSkill != null && listSkill.Contains (skill)) {
					return true;
				}
			}
			return false;
		}

		/// 检查伤害
		public bool checkDamage (float damage)
		{
			// The "damage" key also sets the Skill flag in setStage, so damage is checked under
			// that flag and only when the key is present.
			if ((_option & StateDisplayOption.Skill) > 0 && _currentConfig.ContainsKey ("damage")) {
				_currentDamage += damage;
				Dictionary<string, object> dicDamage = _currentConfig.dictionaryValue ("damage");
				float healthRate = dicDamage.floatValue ("healthRate", 0);
				// Example: healthRate 0.2 with maxLives 1000 returns true once the damage summed
				// since the last reset reaches 200.
				if (_currentDamage >= healthRate * unit.maxLives) {
					return true;
				}
			}
			return false;
		}

		public void reset (string state)
		{
			reset (state, true);
		}

		private void reset (string state, bool all)
		{
			_currentDelay = 0;
			_delay = 0;
			_needDelay = false;
			checkDelay (state);

			_currentHitCount = 0;
			_currentDamage = 0;

			// The public reset clears the damage-effect timer too. setStage passes false, so a
			// pending effect survives a stage change.
			if (all) {
				_needDamageDelay = false;
				_currentDamageDelay = 0;
				_damageDelay = 0;
			}

			_state = state;
		}

		public void setDamageDelay (float damageDelay)
		{
			// 起效延时
			_needDamageDelay = true;
			_currentDamageDelay = 0;
			_damageDelay = damageDelay;
		}

		/// 设置阶段
		public void setStage (int stage)
		{
			_currentConfig = null;
			if (_config is List<object>) {
				List<object> lstConfig = _config.toList ();
				// Stages are numbered from 1 in a list config. A stage past the end leaves no
				// config, so every flag stays clear and every check returns false.
				if (stage <= lstConfig.Count) {
					_currentConfig = lstConfig [stage - 1].toDictionary ();
				}
			} else {
				_currentConfig = _config.toDictionary ();
			}

			// 清零
			_option = StateDisplayOption.None;

			if (_currentConfig != null) {
				if (_currentConfig.ContainsKey ("state")) {
					_option |= StateDisplayOption.State;
				}
				if (_currentConfig.ContainsKey ("delay")) {
					_option |= StateDisplayOption.Delay;
				}
				if (_currentConfig.ContainsKey ("hitCount")) {
					_option |= StateDisplayOption.HitCount;
				}
				if (_currentConfig.ContainsKey ("skill")) {
					_option |= StateDisplayOption.Skill;
				}
				if (_currentConfig.ContainsKey ("damage")) {
					_option |= StateDisplayOption.Skill;
				}
			}

			// The same state is reapplied so its delay timer is armed again under the new stage's
			// "delay" map.
			reset (_state, false);
		}

		public float getDamageDelay ()
		{
			Dictionary<string, object> damage = _currentConfig.dictionaryValue ("damage");
			return damage.floatValue ("effectTime", 0);
		}
	}
}
