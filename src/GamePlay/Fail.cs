/*
 * Boss fail exit built on Exit. It steps through Prepare, Fail and Over, each playing its track
 * and waiting its length before update advances it, and stop kills the boss before Exit resumes
 * the timer.
 */
namespace GamePlay
{
	using UnityEngine;
	using QuavoLin;
	
	public class Fail : Exit
	{
		public Fail() : base()
		{
		}

		private FailStatus status {
			// No equality check, so each assignment replays the track and resets the timer.
			set {
				_status = value;
				Boss boss = this.unit as Boss;
				if ((_status == FailStatus.Prepare)) {
					_delay = boss.setTrack(BossTrack.FailPrepare);
					if ((boss.index == 0x3a)) {
						// Index 0x3a never times out of Prepare; only the HeroWinKingEnd
						// notification moves it on to Fail.
						_delay = float.MaxValue;
					}
				} else if ((_status == FailStatus.Fail)) {
					_delay = boss.setTrack(BossTrack.Fail);
					if ((boss.index == 0x3a)) {
						BattleData baseData = boss.baseNode.baseData as BattleData;
						Vector3 adaptDevicePoint = baseData.adaptDevicePoint;
						Vector2 originSize = Space.OriginSize;
						// Moves the body to the origin width on x and the adapt device point's
						// height on y.
						boss.setBodyPosition(new Vector3(originSize.x, adaptDevicePoint.y));
					}
				} else if ((_status == FailStatus.Over)) {
					_normalOver = true;
				}
				_currentDelay = 0f;
			}
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			Boss boss = this.unit as Boss;
			if ((boss.index == 0x3a)) {
				noticeCenter.Register(HeroWin.HeroWinKingEndNotification, this, delegate(QuavoLin.NotificationCenter.NotificationMessage msg) {
					this.heroWinKingEnd(msg);
				});
			}
			status = FailStatus.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);
			if ((_status == FailStatus.Prepare)) {
				_currentDelay += dt;
				if ((_currentDelay >= _delay)) {
					status = FailStatus.Fail;
				}
			} else if ((_status == FailStatus.Fail)) {
				_currentDelay += dt;
				if ((_currentDelay >= _delay)) {
					status = FailStatus.Over;
				}
			}
		}

		public override void stop()
		{
			Boss boss = this.unit as Boss;
			boss.bossDie();
			if ((boss.index == 0x3a)) {
				// Unregisters only for index 0x3a, matching the registration in startWithUnit.
				noticeCenter.RemoveRegister(HeroWin.HeroWinKingEndNotification, this);
			}
			base.stop();
		}

		private void heroWinKingEnd(QuavoLin.NotificationCenter.NotificationMessage msg)
		{
			status = FailStatus.Fail;
		}

		private float _currentDelay;

		private float _delay;

		private FailStatus _status;
	}
}
