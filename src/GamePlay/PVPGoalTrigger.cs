/*
 * Fires the PVP goal show once. The opponent data is loaded at construction, and start enters
 * Check only when that data holds a positive "score". On the first checked frame, update merges
 * the data into the show info, posts it and drops back to None. Empty pause and resume overrides
 * keep wave changes from blocking it.
 */
using UnityEngine;

namespace GamePlay
{
	public class PVPGoalTrigger : GoalTrigger
	{
		private int _targetScore;

		public PVPGoalTrigger() : base()
		{

		}

		protected override void initialize()
		{
			base.initialize();

			_config = BattleDataHandler.Instance.opponentData;
			_targetScore = _config.intValue("score", 0);
		}

		public override void start()
		{
			base.start();

			// A missing or zero score leaves the status at None, so nothing is ever posted.
			if (_targetScore > 0)
			{
				status = GoalTriggerStatus.Check;
			}
		}

		protected override void updateCheck(float dt)
		{
			_showUserInfo.addEntriesFromDictionary(_config);
			trigger();

			// Leaving Check here makes the post happen exactly once per start.
			status = GoalTriggerStatus.None;
		}

		/**
		 * 显示类名
		 */
		protected override string showClass
		{
			get { return "PVPGoalShow"; }
		}

		/**
		 * 暂停
		 */
		protected override void pause()
		{
		}

		/**
		 * 继续
		 */
		protected override void resume()
		{
		}
	}
}
