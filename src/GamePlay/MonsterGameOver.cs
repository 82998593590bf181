/*
 * Runs a monster's self-destruct, which ends the battle. Starting it locks the skill box, puts the
 * monster into Suicide and makes it disappear, then clears every queued command and enters
 * Animate. Animate waits out the deactivate animation and then moves to Over, which switches the
 * track and marks the skill done; stop then halts the game at once.
 */
using UnityEngine;

namespace GamePlay
{
//	怪物自爆技能
	public class MonsterGameOver : SkillInterval
	{
		private float _currentDelay;
		private float _delay;
		private bool _normalOver;
		private MonsterGameOverStatus _status;
		/// <summary>
		/// The timer is cleared before the new state's setup runs, so that setup may set _delay
		/// fresh.
		/// </summary>
		private MonsterGameOverStatus status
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
				if (_status == MonsterGameOverStatus.Animate) {
					setAnimateStatus();
				} else if (_status == MonsterGameOverStatus.Over) {
					setOverStatus();
				}
			}
		}
		public MonsterGameOver() : base()
		{
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			skillBox.updateSkillBoxOption(SkillBoxOption.DisableItem);

			Monster monster = this.unit as Monster;
			monster.status = MonsterStatus.Suicide;
			monster.updateOption(MonsterOption.optAddDisappear);

			BattleNode _battleNode = battleNode;
			_battleNode.commandManager.cleanupAllCommand();

			status = MonsterGameOverStatus.Animate;
		}
		public override void stop()
		{
			BattleNode _battleNode = battleNode;
			_battleNode.stopGameNow();
			base.stop();
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (this._status == MonsterGameOverStatus.Animate) {
				updateAnimate(dt);
			} else if (_status == MonsterGameOverStatus.Over) {
				updateOver(dt);
			}
		}

		public override bool isDone()
		{
			return this._normalOver;
		}
		/// <summary>
		/// Virtual hooks let subclasses change the timing; updateOver does nothing here.
		/// </summary>
		protected virtual void updateAnimate(float dt) {
			this._currentDelay += dt;
			if (_currentDelay >= this._delay) {
				status = MonsterGameOverStatus.Over;
			}
		}
		protected virtual void updateOver(float dt) {
		}

		protected virtual void setAnimateStatus() {
			Monster monster = this.unit as Monster;

			// The wait is whatever setTrack returns for the deactivate animation; a zero result
			// finishes the skill at once, without reaching Over.
			this._delay = monster.setTrack(MonsterTrack.EventDeactivate);
			if (!this._delay.isZero()) {
				monster.staticCount ++;
			} else {
				this._normalOver = true;
			}
		}
		/// <summary>
		/// Marks the skill done, so its owner can stop it, and stop in turn ends the game.
		/// </summary>
		protected virtual void  setOverStatus() {
			Monster monster = this.unit as Monster;

			monster.setTrack(MonsterTrack.PetCombineFloat, true, false);
			this._normalOver = true;
		}
    }
}
