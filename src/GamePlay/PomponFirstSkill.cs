/*
 * Runs a boss attack skill through the statuses Prepare, Stay, Wait, WaitOver and Over. Stay
 * starts both the round and the movement path. When the round stops, Wait holds until the path is
 * done. WaitOver waits until the skill track reaches a loop boundary, using _currentEffectTime
 * counted across Stay and Wait. Over then waits out the over track before raising _normalOver.
 */
using UnityEngine;

namespace GamePlay
{
/// <summary>
/// 碰碰共攻击.
/// </summary>
public class PomponFirstSkill : PomponSkill
{
    /// <summary>
    /// Track names shared by every instance of this skill.
    /// </summary>
    private static string BossTrackPomponFirstSkillPrepare = "PomponFirstSkillPrepare";
    private static string BossTrackPomponFirstSkill = "PomponFirstSkill";
    private static string BossTrackPomponFirstSkillOver = "PomponFirstSkillOver";
	private float _currentDelay;
	
	private float _delay;
	
	private float _currentEffectTime;
	
	private PomponFirstSkillStatus _status;
	
	private PomponFirstSkillStatus status()
	{
		return _status;
	}

	private PomponFirstSkillStatus status(PomponFirstSkillStatus st)
	{
		_status = st;

		Boss boss = (Boss)unit;
		
		if (_status == PomponFirstSkillStatus.Prepare)
		{
			_delay = boss.setTrack(BossTrackPomponFirstSkillPrepare);
		}
		
		else if (_status == PomponFirstSkillStatus.Stay)
		{
			boss.track = BossTrackPomponFirstSkill;
			
			this._roundObject.start();
			this._pathObject.start();
			
			// Starts the span used for loop alignment; it is not reset when entering Wait.
			_currentEffectTime = 0;
		}
		
		else if (_status == PomponFirstSkillStatus.WaitOver)
		{
			float delay = boss.getTrackAnimateDelay(boss.track);
			
			// For example, a 0.4 s loop after 1.1 s gives ceil(2.75) = 3, so 1.2 - 1.1 = 0.1 s
			// remain before the over track.
			_delay = Mathf.Ceil(_currentEffectTime / delay) * delay - _currentEffectTime; 
		}
		
		else if (_status == PomponFirstSkillStatus.Over)
		{
			_delay = boss.setTrack(BossTrackPomponFirstSkillOver);
		}
		
		_currentDelay = 0;
		
		return st;
	}
	
	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);

		status(PomponFirstSkillStatus.Prepare);
	}
	
	public override void update(float dt)
	{
		base.update(dt);
		
		// The path is updated in every status, including Prepare before it has been started.
		this._pathObject.update(dt);
		
		if (_status == PomponFirstSkillStatus.Prepare)
		{
			_currentDelay += dt;
			
			if (_currentDelay >= _delay)
			{
				status(PomponFirstSkillStatus.Stay);
			}
		}
		else if (_status == PomponFirstSkillStatus.Stay)
		{
			_currentEffectTime += dt;
			
			// The round only advances during Stay.
			_roundObject.update(dt);
		}
		else if (_status == PomponFirstSkillStatus.Wait)
		{
			_currentEffectTime += dt;
			
			if (_pathObject.isDone())
			{
				status(PomponFirstSkillStatus.WaitOver);
			}
		}
		else if (_status == PomponFirstSkillStatus.WaitOver)
		{
			_currentDelay += dt;
			
			if (_currentDelay >= _delay)
			{
				status(PomponFirstSkillStatus.Over);
			}
		}
		else if (_status == PomponFirstSkillStatus.Over)
		{
			_currentDelay += dt;
			
			if (_currentDelay >= _delay)
			{
				_normalOver = true;
			}
		}
	}

	/// <summary>
	/// The end of any round moves the skill to Wait.
	/// </summary>
	public override void roundStop(RoundObject roundObject)
	{
		status(PomponFirstSkillStatus.Wait);
	}
}

}
