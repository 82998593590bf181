/*
 * Runs a boss skill in which the boss leaves while minions are summoned, then returns. Prepare
 * starts a looping round, plays the skill track and records the boss's position and facing. Out
 * sends the boss off sideways, and Stay waits for the round to stop and the boss to pass the leave
 * box. Wait then holds until every minion is gone. In restores the boss's position and facing and
 * stops the round, and Roar and RoarOver end with any remaining minions killed before Over. Each
 * bullet wave pauses the round, and updateMinions resumes it only once the previous minions are
 * gone. The configured duration forces In early.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
/// <summary>
/// 猪王召唤小猪.
/// </summary>
public class PigKingThirdSkill : PigKingSkill
{
	private float _currentDelay;
	
	private float _delay;
	
	private Vector3 _originVec;
	
	private string _originDirection;
	
	/// <summary>
	/// Set by roundStop; Stay moves on only when it is set and the boss is outside the leave box.
	/// </summary>
	private bool _needStayOver;
	
	/// <summary>
	/// Set by checkCanSuicide when the exit type is not Fail; it sends the boss back via In.
	/// </summary>
	private bool _needSuicideOver;
	
	/// <summary>
	/// Read from config "duration"; compared against _currentStayTime, which counts from
	/// startWithUnit.
	/// </summary>
	private float _stayTime;
	
	private float _currentStayTime;
	
	private PigKingThirdSkillStatus _status;

	private string BossTrackPigKingThirdSkill = "PigKingThirdSkill";
	private string BossTrackPigKingThirdSkillLeave = "PigKingThirdSkillLeave";
	private string BossTrackPigKingThirdSkillRoar = "PigKingThirdSkillRoar";
	
	private PigKingThirdSkillStatus status()
	{
		return _status;
	}

	private PigKingThirdSkillStatus status(PigKingThirdSkillStatus st)
	{
		_status = st;

		// Zeroed before the entry actions here, unlike the other skills, so each status's timer
		// starts at zero.
		_currentDelay = 0;
		
		Boss boss = (Boss)unit;
		
		if (_status == PigKingThirdSkillStatus.Prepare)
		{
			// Sets an append delay of 1.5 + 31/30 s, about 2.53 s. loop is set after start, so the
			// round repeats until In stops it.
			_roundObject.appendDelay = 1.5f + 31.0f / 30;
			_roundObject.start();
			_roundObject.loop = true;
			
			_delay = boss.setTrack(BossTrackPigKingThirdSkill);
			
			// The stored position and facing are restored in In.
			_originVec = boss.bodyCenter;
			
			_originDirection = boss.fixDirection;
			
			boss.updateOption(BossOption.Lv2Af);
		}
		else if (_status == PigKingThirdSkillStatus.Out)
		{
			boss.track = BossTrackPigKingThirdSkillLeave;
			
			// Clearing the fixed direction lets updateScaleXByLinearVelocity flip the boss to face
			// its movement.
			boss.fixDirection = null;
			
			
			boss.updateLinearVelocity(10, 0);
			boss.updateScaleXByLinearVelocity();
		}
		else if (_status == PigKingThirdSkillStatus.Stay)
		{
		}
		else if (_status == PigKingThirdSkillStatus.Wait)
		{
			boss.removeLinearVelocity();
		}
		else if (_status == PigKingThirdSkillStatus.In)
		{
			boss.removeLinearVelocity();
			
			boss.setBodyPosition(_originVec);
			
			boss.fixDirection = _originDirection;
			
			_delay = boss.setTrackByStatus(BossTrack.Activate);
			
			_roundObject.stop();
		}
		else if (_status == PigKingThirdSkillStatus.Roar)
		{
			boss.track = BossTrackPigKingThirdSkillRoar;
			
			// Roar uses a fixed 0.5 + 10/30, about 0.83 s, rather than a track length.
			_delay = 0.5f + 10.0f / 30;
		}
		else if (_status == PigKingThirdSkillStatus.RoarOver)
		{
			// _delay still holds Roar's value, so RoarOver waits for the rest of the roar track.
			// For example, a 2.0 s track leaves 2.0 - 0.83 = 1.17 s.
			_delay = boss.getTrackAnimateDelay(boss.track) - _delay;
			
			// Kills the remaining live minions and clears the list; _minionCount is not changed
			// here.
			foreach (Boss minion in _minions)
			{
				if (minion.waitingDelete)
				{
					continue;
				}
				
				minion.suicide();
			}
			_minions.Clear();
		}
		else if (_status == PigKingThirdSkillStatus.Over)
		{
			boss.updateOption(BossOption.Lv2Di);
			
			_normalOver = true;
		}
		
		return st;
	}
	
	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		
		this._stayTime = DictionaryConvert.floatValue(_config, "duration");
		this._currentStayTime = 0;

		status(PigKingThirdSkillStatus.Prepare);
	}
	
	public override void update(float dt)
	{
		base.update(dt);
		
		_roundObject.update(dt);
		
		this._currentStayTime += dt;
		
		// Whether a status falls strictly between Out and In depends on the enum's declared order.
		// Once the elapsed time reaches the configured duration, those statuses jump to In.
		if (this._status > PigKingThirdSkillStatus.Out && this._status < PigKingThirdSkillStatus.In && this._currentStayTime >= this._stayTime) {
			status(PigKingThirdSkillStatus.In);
		}
		
		if (_status == PigKingThirdSkillStatus.Prepare)
		{
			updateMinions(dt);
			
			_currentDelay += dt;
			
			if (_currentDelay >= _delay)
			{
				status(PigKingThirdSkillStatus.Out);
			}
		}
		else if (_status == PigKingThirdSkillStatus.Out)
		{
			// Out lasts a single frame, moving to Stay on the next update.
			updateMinions(dt);
			
			status(PigKingThirdSkillStatus.Stay);
		}
		else if (_status == PigKingThirdSkillStatus.Stay)
		{
			updateMinions(dt);
			
			if (_needStayOver)
			{
				Boss boss = (Boss)unit;
				if (boss.checkOutsideLeaveBox())
				{
					status(PigKingThirdSkillStatus.Wait);
				}
			}
			
			// If both checks pass in one frame, In is applied second and wins over Wait.
			if (_needSuicideOver)
			{
				status(PigKingThirdSkillStatus.In);
			}
		}
		else if (_status == PigKingThirdSkillStatus.Wait)
		{
			// Wait ends once every minion is removed and counted out, or when a suicide was
			// refused.
			var minionsEnd = updateMinions(dt);
			if (minionsEnd) {
				status(PigKingThirdSkillStatus.In);
			}
			
			if (_needSuicideOver)
			{
				status(PigKingThirdSkillStatus.In);
			}
		}
		else if (_status == PigKingThirdSkillStatus.In)
		{
			_currentDelay += dt;
			
			if (_currentDelay >= _delay)
			{
				status(PigKingThirdSkillStatus.Roar);
			}
		}
		else if (_status == PigKingThirdSkillStatus.Roar)
		{
			_currentDelay += dt;
			
			if (_currentDelay >= _delay)
			{
				status(PigKingThirdSkillStatus.RoarOver);
			}
		}
		else if (_status == PigKingThirdSkillStatus.RoarOver)
		{
			_currentDelay += dt;
			
			if (_currentDelay >= _delay)
			{
				status(PigKingThirdSkillStatus.Over);
			}
		}
	}

	/// <summary>
	/// Returns true only when _minions is empty and _minionCount is zero. In that case it also
	/// unpauses the round, so the next wave fires only after the last one is cleared.
	/// </summary>
	bool updateMinions(float dt) {
		updatePrepareDeleteUnit();
		
		if (this._minions.Count > 0)
		{
			return false;
		}
		
		if (this._minionCount > 0)
		{
			return false;
		}
		if (_roundObject.paused) {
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
	
	public override void roundCreateBullet(List<object> bulletObjs, RoundObject roundObject)
	{	
		base.roundCreateBullet(bulletObjs, roundObject);
		// Pauses the round after each wave; updateMinions resumes it.
		roundObject.paused = true;
	}
	
	void updatePrepareDeleteUnit()
	{
		// RemoveAll returns the number removed, and that number is taken off _minionCount so both
		// stay in step.
		int count = _minions.RemoveAll(x => x.waitingDelete);
		
		this._minionCount -= count;
	}
	
	public override bool checkCanSuicide()
	{
		// A Fail exit lets the boss be killed. Any other exit refuses, and instead sets the flag
		// that brings the boss back via In.
		if (this.unit.otherData.exitType == BossExitType.Fail) {
			return true;
		} else {
			this._needSuicideOver = true;
			return false;
		}
	}
}

}
