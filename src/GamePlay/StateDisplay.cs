/*
 * Switches a boss between a hidden and a shown state display, each driven by a StateDisplayObj
 * built from the "hide" or "show" config. The active object decides which mode should hold, based
 * on state changes, counter skills, hits, damage or its own delay callback. Assigning that mode to
 * isDisplay swaps the active object, calls the add or remove hook, and resets the new object with
 * the current state. It runs until stopped.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class StateDisplay : SkillInterval, StateDisplayDelegate
	{
		public static string StateEnter = "enter";
		public static string StateChase = "chase";
		public static string StateCounter = "counter";
		public static string StateDull = "dull";
		public static string StateLeave = "leave";

		StateDisplayObj _hideObj;
		StateDisplayObj _showObj;
		StateDisplayObj _obj;

		string _state;
		Dictionary<string, object> _config;

		bool _isDisplay;
		bool isDisplay
		{
			get
			{
				return _isDisplay;
			}
			set
			{
				// Assigning the same value does nothing, so the hooks and reset run only on a real
				// change.
				if (_isDisplay == value)
				{
					return;
				}
				_isDisplay = value;
				if (_isDisplay)
				{
					_obj = _showObj;

					addStateDisplay();
				}
				else
				{
					_obj = _hideObj;

					removeStateDisplay();
				}

				// The new active object starts over from the latest state passed to changeState.
				_obj.reset(_state);
			}
		}

		public StateDisplay() : base()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_config = parameters;
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			var boss = (Boss)unit;
			_hideObj = new StateDisplayObj(_config.objectValue("hide"));
			_hideObj.isDisplay = true;
			_hideObj.listener = this;
			_hideObj.unit = this.unit;
			_hideObj.setStage(boss.stage);

			_showObj = new StateDisplayObj(_config.objectValue("show"));
			_showObj.isDisplay = false;
			_showObj.listener = this;
			_showObj.unit = this.unit;
			_showObj.setStage(boss.stage);

			// Sets the field directly, so the setter's hook and reset do not run at start.
			_isDisplay = false;
			_obj = _hideObj;
		}

		public override void update(float dt)
		{
			base.update(dt);
			_obj.update(dt);
		}

		public override void stop()
		{
			// Returning to hidden first lets removeStateDisplay run before the objects are
			// detached.
			if (isDisplay)
			{
				isDisplay = false;
			}
			_hideObj.listener = null;
			_hideObj.unit = null;
			_showObj.listener = null;
			_showObj.unit = null;
			base.stop();
		}

		public override bool isDone()
		{
			return false;
		}

		public override void changeState(string state, string s)
		{
			_state = state;
			if (_obj.checkState(_state))
			{
				isDisplay = _obj.isDisplay;
			}
			// Both checks can run in one call; the second uses whichever object is active after
			// the first.
			if (_state == StateCounter && _obj.checkSkill(s))
			{
				isDisplay = _obj.isDisplay;
			}
		}

		/// <summary>
		/// Called back by either object through its listener, which points here.
		/// </summary>
		public void updateByDelay(StateDisplayObj obj)
		{
			isDisplay = obj.isDisplay;
		}

		public override void triggerDamage(HurtObj obj)
		{
			if (_obj.checkHitCount())
			{
				isDisplay = _obj.isDisplay;
			}
			else if (_obj.checkDamage(obj.actualChange))
			{
				// The delay is read from the object active before the switch and applied to the
				// one active after it, carrying it across a mode change.
				var delay = _obj.getDamageDelay();
				isDisplay = _obj.isDisplay;
				_obj.setDamageDelay(delay);
			}
		}

		public override void updateStage(int stage)
		{
			_showObj.setStage(stage);
			_hideObj.setStage(stage);
		}

		protected virtual void addStateDisplay()
		{
			
		}

		protected virtual void removeStateDisplay()
		{
			
		}
	}
}
