/*
 * Limits how long a monster lives. initialize reads stop.effectTime. startWithUnit enters Effect,
 * and the status setter does the work of each transition. Effect shows the remaining lifetime and
 * counts down, and Over forces the monster to deactivate and marks the skill done.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
//	怪物生存时间技能
	public class MonsterLifeTime : SkillInterval
	{
		private float _effectTime;
		private float _currentDelay;
		private float _delay;
		private bool _normalOver;
		private MonsterLifeTimeStatus _status;
		private MonsterLifeTimeStatus status
		{
			get
			{
				return _status;
			}
			set
			{
				if (_status == value) {
					return;
				}
				this._currentDelay = 0f;
				_status = value;

				Monster monster = this.unit as Monster;
				if (_status == MonsterLifeTimeStatus.Effect) {
					// A zero effect time is turned into float.MaxValue, so the countdown never
					// ends; a negative value expires on the first update.
					this._delay = this._effectTime;
					if (this._delay.isZero()) {
						this._delay = float.MaxValue;
					}

					// The lifetime display is triggered only for a positive time, so an unlimited
					// monster shows none.
					if (this._effectTime > 0f) {
						monster.triggerLivesDisplay(_effectTime);
					}
				} else if (_status == MonsterLifeTimeStatus.Over) {
					monster.triggerForceDeactivate();
					this._normalOver = true;
				}
			}
		}
		public MonsterLifeTime() : base()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			// A missing stop.effectTime gives 0, an unlimited lifetime.
			this._effectTime = parameters.dictionaryValue("stop").floatValue("effectTime");
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			// The status setter itself can end the skill by forcing deactivation.
			status = MonsterLifeTimeStatus.Effect;
		}

		public override void update(float dt)
		{
			// With effectTime 5, Over fires on the first update at which the summed dt reaches 5
			// seconds.
			if (this._status == MonsterLifeTimeStatus.Effect) {
				_currentDelay += dt;
				//特效结束 转为销毁阶段
				if (_currentDelay >= this._delay) {
					status = MonsterLifeTimeStatus.Over;
				}
			}
		}
		
		public override bool isDone()
		{
			return this._normalOver;
		}
    }
}
