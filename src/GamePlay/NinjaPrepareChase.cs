/*
 * Prepare step for the ninja boss. Outside rage, stages that map to 2 play the prepare track, show
 * the boss and hold the chase until the track ends; stop then adds the StAf option and posts a
 * smoke notification.
 */
namespace GamePlay {
	public class NinjaPrepareChase : PrepareChase {
		private int _actualStage = 0;

		public override void startWithUnit(Unit unit) {
			base.startWithUnit(unit);
			Boss aiBoss = (Boss)this.unit;
			if (aiBoss.isRage) {
				return;
			} else {
				// Odd stages map to 1 and even stages to 2. In rage _actualStage stays 0, so
				// update and stop skip the stage-2 work.
				_actualStage = aiBoss.stage % 2;
				if (_actualStage == 0) {
					_actualStage = 2;
				}
			}
			if (_actualStage == 2) {
				_normalOver = false;
				_duration = aiBoss.setTrack(BossTrackPrepareChase);
				aiBoss.visible = true;
			}
		}

		public override void update(float dt) {
			base.update(dt);
			if (_actualStage == 2) {
				if (_elapsed >= _duration) {
					_normalOver = true;
				}
			}
		}

		public override void stop() {
			// 二阶段 准备完毕 释放烟雾
			Boss aiBoss = (Boss)unit;
			if (this._actualStage == 2 && !aiBoss.isRage) {
				aiBoss.updateOption(BossOption.StAf);
				noticeCenter.Post("NinjaDisplayAddSmokeNotification", aiBoss);
			}
			base.stop();
		}
	}
}
