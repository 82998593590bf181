/*
 * Decides when a staged boss must transform by setting BossNeedTransform on its shared otherData.
 * For each stage (list index stage-1, or health key stage), config can enable a timer, health
 * thresholds, a count, a move count or a damage total. The count can be advanced by time, hits or
 * counters. updateOption rebuilds the active set at start and on each updateStage. update,
 * triggerDamage, triggerCounter and updateMoveCount feed these checks, and update also writes
 * healthRate and stageHealthRate. Nothing here clears BossNeedTransform; while it is set, most
 * counting pauses.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
	public class StageControl : SkillInterval
	{
		float _currentDelay;
		float _delay;
		List<object> _delayConfig;

		Dictionary<string, object> _healthRs;
		/// <summary>
		/// Health fraction at which the current stage began; 1 means full health.
		/// </summary>
		float _prevStageRate = 1f;
		string _healthStage;

		int _currentCount;
		int _count;

		float _countDelay;
		float _currentCountDelay;

		int _countHit;
		int _currentCountHit;

		int _countCounter;
		int _currentCountCounter;

		List<object> _countConfig;

		int _currentMoveCount;
		int _moveCount;

		List<object> _moveCountConfig;

		float _currentDamage;
		float _damage;

		List<object> _damageConfig;

		bool _normalOver;

		ControlOption _option;

		public StageControl() : base()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);

			_normalOver = false;

			_delayConfig = parameters.listValue("statusTime");

			_healthRs = new Dictionary<string, object>();
			var healthRs = parameters.listValue("statusHealth");
			if (healthRs != null)
			{
				for (int i = 0; i < healthRs.Count; i++)
				{
					// Thresholds are sorted highest first, so [0.3, 0.7] becomes [0.7, 0.3] and
					// the first entry is the next to cross. Keys start at "1" to match boss.stage.
					List<object> healthConfig = healthRs[i].toList().copy();
					if (healthConfig == null)
					{
						continue;
					}
					healthConfig.Sort((object x, object y)=>{
						return (x.toFloat().CompareTo(y.toFloat()) * -1);
					});
					_healthRs[(i + 1).ToString()] = healthConfig;
				}
			}

			_countConfig = parameters.listValue("statusCount");
			_moveCountConfig = parameters.listValue("statusMoveCount");
			_damageConfig = parameters.listValue("statusDamage");
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			updateOption();

			var modeType = battleData.battleInput.Type;
			var isModeOver = BattleData.CheckModeTypeOver(modeType);
			// With no active condition, in a battle mode for which CheckModeTypeOver is false, the
			// control finishes at once.
			if (
				_option == ControlOption.None &&
				!isModeOver
			   )
			{
				_normalOver = true;
			}
		}

		public override void update(float dt)
		{
			base.update(dt);

			if (_normalOver)
			{
				return;
			}

			// While a transform is pending, the timers and health checks below do not advance.
			if (unit.otherData.BossNeedTransform)
			{ 
				return;
			}

            if (((int)_option & (int)ControlOption.Delay) > 0)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    unit.otherData.BossNeedTransform = true;
                }
            }

			float currentHealthRate = 0f;
			if (((int)_option & (int)ControlOption.Health) > 0)
			{
				var healthConfig = _healthRs[_healthStage].toList();
				if (healthConfig.Count > 0)
				{
					// Current health as a fraction of max, e.g. 500/1000 = 0.5.
					var cc = unit.currentLives / unit.maxLives;
					
					var isChange = false;
					// Removes every threshold at or above the current fraction. With [0.7, 0.4]
					// and health 0.5, 0.7 is removed, so the stage start becomes 0.7 and a
					// transform is requested. Then 0.4 stops the loop, leaving currentHealthRate
					// at 0.4.
					while (true)
					{
						var rate = healthConfig[0].toFloat();
						currentHealthRate = rate;
						if (rate < cc)
						{
							break;
						}
						else
						{
							_prevStageRate = rate;
							isChange = true;
							healthConfig.RemoveAt(0);
						}
						if (healthConfig.Count == 0)
						{
							break;
						}
					}
					if (isChange)
					{
						unit.otherData.BossNeedTransform = true;
					}
				}
			}

			if (!_prevStageRate.isZero())
			{
				var isChangeUnit = unit.otherData.BossNeedTransform;
				if (isChangeUnit)
				{
					unit.otherData.stageHealthRate = 0f;
					unit.otherData.healthRate = currentHealthRate;
				}
				else
				{
					var currentRate = unit.currentLives / unit.maxLives;
					// Progress through the current health band: starting at 1.0 with next
					// threshold 0.7 and health 0.85, (0.85-0.7)/(1.0-0.7) = 0.5. Without the
					// health option currentHealthRate is 0, giving current/prev.
					unit.otherData.stageHealthRate = Mathf.Clamp01((currentRate - currentHealthRate) / (_prevStageRate - currentHealthRate));
					unit.otherData.healthRate = currentRate;
				}
			}

			if (((int)_option & (int)ControlOption.DelayCount) > 0)
			{
				_currentCountDelay += dt;
				if (_currentCountDelay >= _countDelay)
				{
					// Each elapsed count delay advances the shared count by one, the same way hits
					// and counters do.
					updateCount(_currentCount + 1);
					_currentCountDelay = 0f;
				}
			}
		}

		public override void stop()
		{
			base.stop();
		}

		public override bool isDone()
		{
			return _normalOver;
		}

		void updateOption()
		{
			var boss = (Boss)unit;
			// Options are rebuilt from scratch, so a stage with no entry for a condition leaves
			// that condition off.
			_option = ControlOption.None;
			updateDelayOption(boss.stage);
			updateHealthOption(boss.stage);
			updateCountOption(boss.stage);
			updateMoveCountOption(boss.stage);
			updateDamageOption(boss.stage);
		}

		void updateDelayOption(int stage)
		{
			if (_delayConfig == null)
			{
				return;
			}
			// Stages count from 1, so stage 2 reads entry 1; a stage past the end of the list
			// keeps the option off.
			var index = stage - 1;
			if (index >= _delayConfig.Count)
			{
				return;
			}
			List<object> delayConfig = _delayConfig.listValue(index);
			if (delayConfig == null)
			{
				return;
			}
			_currentDelay = 0f;
			// The entry is read as [min, max].
			var minDelay = delayConfig[0].toFloat();
			var maxDelay = delayConfig[1].toFloat();
			// Picks a random delay between minDelay and maxDelay.
			_delay = (maxDelay - minDelay).toWDRandom01() + minDelay;
			_option |= ControlOption.Delay;
		}

		void updateHealthOption(int stage)
		{
			if (_healthRs == null)
			{
				return;
			}
			var key = stage.ToString();
			var healthConfig = _healthRs.listValue(key);
			if (healthConfig == null || healthConfig.Count == 0)
			{
				return;
			}
			_healthStage = key;
			_option |= ControlOption.Health;

			// Shows a full band at stage start, with healthRate at the rate where this stage
			// began.
			unit.otherData.stageHealthRate = 1f;
			unit.otherData.healthRate = _prevStageRate;
		}

		void updateCountOption(int stage)
		{
			if (_countConfig == null)
			{
				return;
			}
			var index = stage - 1;
			if (index >= _countConfig.Count)
			{
				return;
			}
			var countConfig = _countConfig.dictionaryValue(index);
			if (countConfig == null)
			{
				return;
			}

			_currentCountDelay = 0f;
			_currentCountHit = 0;
			_currentCountCounter = 0;
			_currentCount = 0;

			object configValue;
			// delay, hit and counter may all be set together; each advances the same count toward
			// "count".
			if (countConfig.TryGetValue("delay", out configValue))
			{
				_countDelay = configValue.toFloat();
				_option |= ControlOption.DelayCount;
			}
			if (countConfig.TryGetValue("hit", out configValue))
			{
				_countHit = configValue.toInt();
				_option |= ControlOption.HitCount;
			}
			if (countConfig.TryGetValue("counter", out configValue))
			{
				_countCounter = configValue.toInt();
				_option |= ControlOption.CounterCount;
			}

			_count = countConfig.intValue("count");
		}

		void updateMoveCountOption(int stage)
		{
			if (_moveCountConfig == null)
			{
				return;
			}
			var index = stage - 1;
			if (index >= _moveCountConfig.Count)
			{
				return;
			}
			var moveCountConfig = _moveCountConfig[index];
			if (moveCountConfig == null)
			{
				return;
			}
			_moveCount = moveCountConfig.toInt();
			// Zero or negative counts leave the move option off.
			if (_moveCount <= 0)
			{ 
				return;
			}
			_currentMoveCount = 0;
			_option |= ControlOption.MoveCount;
		}

		void updateDamageOption(int stage)
		{
			if (_damageConfig == null)
			{
				return;
			}
			var index = stage - 1;
			if (index >= _damageConfig.Count)
			{
				return;
			}
			var damageConfig = _damageConfig.objectValue(index);
			if (damageConfig == null)
			{
				return;
			}
			_currentDamage = 0;
			_damage = damageConfig.toFloat();
			_option |= ControlOption.Damage;
		}

		public override void updateStage(int stage)
		{
			updateOption();
			// Resets the shared counter-trigger tally for the new stage.
			unit.otherData.BossTriggerCounterCount = 0;
		}

		void updateHitCount()
		{
			if (unit.otherData.BossNeedTransform)
			{
				return;
			}
			if ((_option & ControlOption.HitCount) == 0)
			{
				return;
			}
			_currentCountHit++;
			if (_currentCountHit >= _countHit)
			{
				updateCount(_currentCount + 1);
				_currentCountHit = 0;
			}
		}

		public override void triggerCounter()
		{
			base.triggerCounter();

			if (unit.otherData.BossNeedTransform)
			{
				return;
			}
			if ((_option & ControlOption.CounterCount) == 0)
			{
				return;
			}
			_currentCountCounter++;
			if (_currentCountCounter >= _countCounter)
			{
				updateCount(_currentCount + 1);
				_currentCountCounter = 0;
			}
		}

		void updateCount(int cnt)
		{
			// Clamps to 0.._count. With _count 3, the third step sets the transform flag, and
			// later steps change nothing because the clamped value equals the current one.
			cnt = Mathf.Max(Mathf.Min(_count, cnt), 0);
			if (_currentCount == cnt)
			{
				return;
			}
			_currentCount = cnt;
			if (_currentCount == _count)
			{
				unit.otherData.BossNeedTransform = true;
			}
		}

		public override void updateMoveCount()
		{
			base.updateMoveCount();

			if ((_option & ControlOption.MoveCount) == 0)
			{
				return;
			}

			if (unit.otherData.BossNeedTransform)
			{
				return;
			}
			_currentMoveCount++;
			if (_currentMoveCount >= _moveCount)
			{
				unit.otherData.BossNeedTransform = true;
			}
		}

		void updateDamage(float damage)
		{
			if ((_option & ControlOption.Damage) == 0)
			{
				return;
			}
			_currentDamage += damage;
			// Damage accumulates across calls; once the total reaches _damage, every later call
			// sets the flag again.
			if (_currentDamage < _damage)
			{
				return;
			}
			unit.otherData.BossNeedTransform = true;
		}

		public override void triggerDamage(HurtObj obj)
		{
			updateHitCount();
			// A hit counts once whatever its size, while the damage total grows by the actual
			// change.
			updateDamage(obj.actualChange);
		}

		public override void loadDisplay()
		{
			base.loadDisplay();

			_prevStageRate = 1f;

			var boss = (Boss)unit;
			// Walks back from the previous stage to stage 1 and takes the highest threshold of the
			// nearest stage that has any. For example, at stage 3 with stage 2 thresholds [0.4],
			// the start rate is 0.4.
			for (var i = boss.stage - 1; i > 0; i--)
			{
				var healthKey = i.ToString();
				var healthConfig = _healthRs.listValue(healthKey);
				if (healthConfig == null || healthConfig.Count == 0)
				{
					continue;
				}
				_prevStageRate = healthConfig[0].toFloat();
				break;
			}

			// A zero-time update refreshes the health rates without advancing any timer.
			update(0f);
		}
	}
}
