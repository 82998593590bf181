/*
 * Sets a boss up from the battle's mode data. If CheckModeTypeOver rejects the battle type, the
 * display ends at once. Otherwise it starts the boss at bossStartStage with its health rates and
 * drives the friend node in battleUI. updateStage records the latest stage and tells the UI
 * whether it differs from the start. On stop, unless it ended early, start and end stage and both
 * health rates go to statMgr.
 */
using System;
using System.Collections.Generic;

namespace GamePlay
{

	public class FriendBossDisplay : SkillInterval
	{

		int _beginStage;

		int _endStage;

		float _healthRate;

		bool _normalOver;

		public override void initialize (Dictionary<string, object> parameters)
		{
			base.initialize (parameters);

			_normalOver = false;
		}

		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);

			var data = battleData;
			var type = data.battleInput.Type;
			var modeType = BattleData.CheckModeTypeOver (type);
			if (!modeType) 
			{
				_normalOver = true;
				return;
			}

			var modeData = data.battleInput.GetModeData ();
			// The end stage starts equal to the start, so a boss that never changes stage reports
			// the same value for both.
			_beginStage = _endStage = modeData.intValue ("bossStartStage");
			_healthRate = modeData.floatValue ("bossHealth");
			this.unit.setOtherInfo ("bossStartStage", _beginStage);
			this.unit.otherData.healthRate = _healthRate;
			this.unit.otherData.stageHealthRate = modeData.floatValue ("bossStageHealth");

			var boss = this.unit as Boss;
			boss.stage = _beginStage;
			// updateStage is called directly, so _endStage and the UI reflect the starting stage
			// before any real stage change.
			updateStage (boss.stage);
		}

		public override void update (float dt)
		{
			base.update (dt);

			battleUI.friendNodeUpdatePercentage (unit.otherData.stageHealthRate);
		}

		public override void stop ()
		{
			battleUI.friendNodeShowAnimation (false);

			// Stats are written only when the mode data was actually applied.
			if (!_normalOver) 
			{
				statMgr.SetStatData ("bossStartStage", _beginStage);
				statMgr.SetStatData ("bossEndStage", _endStage);
				statMgr.SetStatData ("bossHealth", unit.otherData.healthRate);
				statMgr.SetStatData ("bossStageHealth", unit.otherData.stageHealthRate);
			}

			base.stop ();
		}

		public override bool isDone ()
		{
			return _normalOver;
		}

		public override void loadDisplay ()
		{
			base.loadDisplay ();
			battleUI.friendNodeShowAnimation (true);

			var boss = unit as Boss;
			var bossData = boss.unitData as BossUnitData;
			// Removes the missing share of health: with healthRate 0.6 and maxLives 1000,
			// changeLives receives -400.
			bossData.changeLives (unit.maxLives * (1 - _healthRate) * -1);
		}

		public override void updateStage (int stage)
		{
			base.updateStage (stage);
			_endStage = stage;

			var objStage = unit.getOtherInfo ("bossStartStage");
			// isChange is false only when the stored start stage equals the new stage; if no start
			// stage is stored, it counts as a change.
			var isChange = !(objStage != null && ObjectConvert.toInt (objStage) == stage);

			var boss = unit as Boss;
			battleUI.friendNodeUpdateStage (boss.prevStage, stage, isChange);
		}
	}
}
