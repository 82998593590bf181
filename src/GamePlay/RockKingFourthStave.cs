/*
 * Runs a summoning phase for the boss. The boss calls its minions, walks off screen, waits out of
 * sight, walks back to where it started and roars. Each update ticks the round object and a stay
 * timer. The status setter starts each phase's animation, movement and delay, and update moves to
 * the next phase when its condition is met. The round object pauses after each bullet batch and
 * resumes only once every minion is gone. Independently, once the stay timer reaches the
 * configured duration, a status ordered between Out and In in the enum jumps straight to In.
 */
using System;
using System.Collections.Generic;

namespace GamePlay
{
	public class RockKingFourthStave : RockKingSkill
	{
		private string BossTrackRockKingFourthStaveCall = "RockKingFourthStaveCall";

		private string BossTrackRockKingFourthStaveMove = "RockKingFourthStaveMove";

		private string BossTrackRockKingFourthStaveRoar = "RockKingFourthStaveRoar";

		private Single _currentDelay;

		private Single _delay;

		/// <summary>
		/// Where the body centre was at Prepare. In walks back to this point.
		/// </summary>
		private UnityEngine.Vector3 _originVec;

		private string _originDirection;

		/// <summary>
		/// Set by roundStop. Stay cannot end until the round has finished.
		/// </summary>
		private bool _needStayOver;

		/// <summary>
		/// From the config's "duration" (0 when missing). Caps how long the boss stays away before
		/// In is forced.
		/// </summary>
		private float _stayTime;

		private float _currentStayTime;

		private RockKingFourthStaveStatus _status;

		public RockKingFourthStave()
		{
		}

		private RockKingFourthStaveStatus status
		{
			set
			{
				_status = value;
				_currentDelay = 0;
				Boss boss = (Boss)unit;
				if (_status == RockKingFourthStaveStatus.Prepare)
				{
					// Extends the round's timing before it starts, while the call animation plays.
					_roundObject.appendDelay = 2.5333333F;
					_roundObject.start();
					_delay = boss.setTrack(BossTrackRockKingFourthStaveCall);
					_originVec = boss.bodyCenter;
					_originDirection = boss.fixDirection;
					boss.updateOption(BossOption.IgAf);
				}
				else if (_status == RockKingFourthStaveStatus.Out)
				{
					boss.track = BossTrackRockKingFourthStaveMove;
					boss.fixDirection = null;
					// Speed 10 at angle 0, so the boss walks off in a fixed direction.
					boss.updateLinearVelocity(10, 0);
					boss.updateScaleXByLinearVelocity();
				}
				else if (_status == RockKingFourthStaveStatus.Stay)
				{
					;
				}
				else if (_status == RockKingFourthStaveStatus.Wait)
				{
					boss.removeLinearVelocity();
				}
				else if (_status == RockKingFourthStaveStatus.In)
				{
					boss.fixDirection = _originDirection;
					float loopTime = boss.setTrack(BossTrackRockKingFourthStaveMove, true);
					// Uses damageCenter as the current point, while the origin was taken from
					// bodyCenter.
					float walkDistance = FloatConvert.toDP(UnityEngine.Vector3.Distance(boss.damageCenter, _originVec));
					// Rounds the walk up to whole move loops. For example, distance 12 and
					// loopTime 0.5 give 12/10/0.5 = 2.4, which rounds up to 3 loops, or 1.5; the
					// speed is then 12/1.5 = 8.
					_delay = UnityEngine.Mathf.Ceil(walkDistance / 10 / loopTime) * loopTime;
					boss.updateLinearVelocity(walkDistance / _delay, FC.PI);
					_roundObject.stop();
				}
				else if (_status == RockKingFourthStaveStatus.Roar)
				{
					boss.removeLinearVelocity();
					boss.track = BossTrackRockKingFourthStaveRoar;
					_delay = 0.8333333F;
				}
				else if (_status == RockKingFourthStaveStatus.RoarOver)
				{
					// At this point _delay still holds the roar's 0.8333333, so RoarOver waits out
					// the rest of the roar animation.
					_delay = boss.getTrackAnimateDelay(boss.track) - _delay;
					// Minions that are not already being deleted are made to suicide. The list is
					// then emptied.
					foreach (Boss handle in _minions)
					{
						if (handle.waitingDelete)
						{
							continue;
						}
						handle.suicide();
					}
					_minions.Clear();
				}
				else if (_status == RockKingFourthStaveStatus.Over)
				{
					boss.updateOption(BossOption.IgDi);
					_normalOver = true;
				}
			}
			get
			{
				return _status;
			}
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			_stayTime = DictionaryConvert.floatValue(_config, "duration", 0f);
			_currentStayTime = 0;
			status = RockKingFourthStaveStatus.Prepare;
		}

		public override void update(float dt)
		{
			base.update(dt);
			_roundObject.update(dt);
			_currentStayTime = _currentStayTime + dt;
			// Forced return: after duration, Stay or Wait switch to In whatever the state of the
			// minions.
			if (_status > RockKingFourthStaveStatus.Out && _status < RockKingFourthStaveStatus.In && _currentStayTime >= _stayTime)
			{
				status = RockKingFourthStaveStatus.In;
			}
			if (_status == RockKingFourthStaveStatus.Prepare)
			{
				updateMinions(dt);
				_currentDelay = _currentDelay + dt;
				if (_currentDelay >= _delay)
				{
					status = RockKingFourthStaveStatus.Out;
				}
			}
			else if (_status == RockKingFourthStaveStatus.Out)
			{
				Boss boss = (Boss)unit;
				if (boss.checkOutsideLeaveBox())
				{
					boss.removeLinearVelocity();
				}
				updateMinions(dt);
				// Out lasts a single update: velocity is set on entry, and the boss is moved to
				// Stay at once.
				status = RockKingFourthStaveStatus.Stay;
			}
			else if (_status == RockKingFourthStaveStatus.Stay)
			{
				Boss boss = (Boss)unit;
				Boolean outsideLeaveBox = boss.checkOutsideLeaveBox();
				if (outsideLeaveBox)
				{
					boss.removeLinearVelocity();
				}
				Boolean minionsGone = updateMinions(dt);
				// Waits until three things hold: no minions remain, the round has stopped, and the
				// boss is outside the leave box.
				if (minionsGone && _needStayOver && outsideLeaveBox)
				{
					status = RockKingFourthStaveStatus.Wait;
				}
			}
			else if (_status == RockKingFourthStaveStatus.Wait)
			{
				if (updateMinions(dt))
				{
					status = RockKingFourthStaveStatus.In;
				}
			}
			else if (_status == RockKingFourthStaveStatus.In)
			{
				_currentDelay = _currentDelay + dt;
				if (_currentDelay >= _delay)
				{
					status = RockKingFourthStaveStatus.Roar;
				}
			}
			else if (_status == RockKingFourthStaveStatus.Roar)
			{
				_currentDelay = _currentDelay + dt;
				if (_currentDelay >= _delay)
				{
					status = RockKingFourthStaveStatus.RoarOver;
				}
			}
			else if (_status == RockKingFourthStaveStatus.RoarOver)
			{
				_currentDelay = _currentDelay + dt;
				if (_currentDelay >= _delay)
				{
					status = RockKingFourthStaveStatus.Over;
				}
			}
		}

		/// <summary>
		/// Prunes deleted minions, then returns true only when the list is empty and _minionCount
		/// is zero. On that true path it also resumes a paused round object.
		/// </summary>
		private Boolean updateMinions(Single dt)
		{
			updatePrepareDeleteUnit();
			if (_minions.Count > 0)
			{
				return false;
			}
			if (_minionCount > 0)
			{
				return false;
			}
			if (_roundObject.paused)
			{
				_roundObject.paused = false;
			}
			return true;
		}

		public override void stop()
		{
			base.stop();
		}

		public override void roundStop(RoundObject roundObject)
		{
			_needStayOver = true;
		}

		public override void roundCreateBullet(List<Object> bulletObjs, RoundObject roundObject)
		{
			base.roundCreateBullet(bulletObjs, roundObject);
			// Pauses the round after every batch, so the next batch waits for updateMinions to see
			// all minions gone.
			roundObject.paused = true;
		}

		private void updatePrepareDeleteUnit()
		{
			// Keeps _minionCount in step with the list by subtracting the number of entries
			// removed.
			Int32 removedCount = _minions.RemoveAll((Unit x) => x.waitingDelete);
			_minionCount -= removedCount;
		}
	}
}
