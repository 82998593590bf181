/*
 * Holds a queued daily PVP mover: a direction plus its own field-by-field copy of the player's
 * battle data, so later changes to the caller's DailyPVPBattleData do not reach it. deleteLater is
 * a plain flag this class never sets.
 */
using UnityEngine;
using Spine;

namespace GamePlay {
	public class DailyPVPRulePrepareMoveObject {

		#region instance method or var
		public DailyPVPRuleMoveObjectDirection direction;
		public DailyPVPBattleData data;
		public bool deleteLater;
		#endregion

		#region public api

		public DailyPVPRulePrepareMoveObject (DailyPVPRuleMoveObjectDirection direction, DailyPVPBattleData data) {
			this.direction = direction;
			this.data = new DailyPVPBattleData ();
			this.data.Avatar = data.Avatar;
			this.data.Name = data.Name;
			this.data.Rank = data.Rank;
			this.data.UserId = data.UserId;
			// HadVIP is copied as well, so the copy keeps the caller's value.
			this.data.HadVIP = data.HadVIP;
			this.data.Score = data.Score;
		}
		#endregion

		#region private api

		#endregion
	}
}
