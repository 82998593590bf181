/*
 * Makes a boss drop score as its accumulated damage passes a per-stage threshold. startWithUnit
 * reads the boss data's dropScoreConfig list and loads the entry for the current stage, and
 * updateStage reloads it. triggerDamage counts each hit's actual change, ignoring suicides. When a
 * threshold is reached, it picks a random nearby drop point and calls dropOutScore with the
 * stage's config. With a zero threshold, score drops once, at the boss's own position, when the
 * unit is deleted.
 */
using System.Collections.Generic;

namespace GamePlay
{
	public class DropScoreDisplay : SkillInterval
	{

		bool _normalOver;

		List<object> _scoreConfigs;

		Dictionary<string, object> _currentScoreConfig;

		float _currentDamage;

		float _damage;

		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);

			var boss = this.unit as Boss;
			var bossData = boss.unitData as BossUnitData;
			_scoreConfigs = bossData.dropScoreConfig;
			if (_scoreConfigs == null) 
			{
				_normalOver = true;
			}

			updateStageParameters (boss.stage);
		}

		public override void stop ()
		{
			base.stop ();
		}

		public override bool isDone ()
		{
			return _normalOver;
		}

		public override void triggerDamage (HurtObj obj)
		{
			bool isSuicide = unit.otherData.UnitSuicide;
			if (isSuicide) 
			{
				return;
			}

			_currentDamage += obj.actualChange; 
			// A zero threshold never drops here; prepareDeleteUnit covers that case.
			if (_currentDamage < _damage || _damage.isZero()) 
			{
				return;
			}

			// Subtracting keeps the surplus instead of discarding it: with a threshold of 100 and
			// a total of 250, one drop happens and 150 remains, so any later hit triggers another
			// drop.
			_currentDamage -= _damage;
			// The drop point is offset from the boss in a random direction by a random distance.
			unit.otherData.UnitDropResourcePoint = unit.position + FloatConvert.toV3 (FloatConvert.toWDRandom01 (FC.PIX2)) * FloatConvert.toWDRandom01 (FloatConvert.toMP (3f));
			var boss = unit as Boss;
			boss.dropOutScore (_currentScoreConfig);
		}

		public override void updateStage (int stage)
		{
			base.updateStage (stage);

			updateStageParameters (stage);
		}

		void updateStageParameters(int stage)
		{
			// Stages count from 1, so stage 1 reads list index 0.
			_currentScoreConfig = _scoreConfigs.dictionaryValue (stage - 1);
			_damage = _currentScoreConfig.floatValue("damage");
		}

		//角色在非攻击状态下消失，默认以角色所在位置掉落积分
		public override bool prepareDeleteUnit ()
		{
			if (_damage.isZero ()) 
			{
				unit.otherData.UnitDropResourcePoint = unit.position;
				var boss = unit as Boss;
				boss.dropOutScore (_currentScoreConfig);
			}

			return true;
		}
	}
}
