/*
 * Runs a boss tornado skill through the statuses Prepare, Stay, Wait, WaitOver and Over. Stay
 * starts both the round and the movement path. When the round stops, Wait holds until the path is
 * done. WaitOver then waits until the skill track reaches a loop boundary, and Over waits out the
 * over track before raising _normalOver. _currentEffectTime counts time across Stay and Wait, and
 * only that span decides the loop alignment.
 */
using UnityEngine;

namespace GamePlay
{
/// <summary>
/// 猪王龙卷风昂.
/// </summary>
public class PigKingSecondSkill : PigKingSkill
{
	private float _currentDelay;
	
	private float _delay;
	
	private float _currentEffectTime;
	
	private PigKingSecondSkillStatus _status;

	private string BossTrackPigKingSecondSkillPrepare = "PigKingSecondSkillPrepare";
	private string BossTrackPigKingSecondSkill = "PigKingSecondSkill";
	private string BossTrackPigKingSecondSkillOver = "PigKingSecondSkillOver";
	
	private PigKingSecondSkillStatus status()
	{
		return _status;
	}

	private PigKingSecondSkillStatus status(PigKingSecondSkillStatus st)
	{
		_status = st;

		Boss boss = (Boss)unit;
		
		if (_status == PigKingSecondSkillStatus.Prepare)
		{
			_delay = boss.setTrack(BossTrackPigKingSecondSkillPrepare);
		}
		
		else if (_status == PigKingSecondSkillStatus.Stay)
		{
			boss.track = BossTrackPigKingSecondSkill;
			
			_roundObject.start();
			// The path starts together with the round and keeps running after the round stops,
			// until Wait sees it done.
			_pathObject.start();
			
			// Starts the span used for loop alignment; unlike _currentDelay, it is not reset when
			// entering Wait.
			_currentEffectTime = 0;
		}
		
		else if (_status == PigKingSecondSkillStatus.WaitOver)
		{
			float delay = boss.getTrackAnimateDelay(boss.track);
			
			// For example, a 0.6 s loop with 2.0 s spent in Stay and Wait gives ceil(3.33) = 4, so
			// 2.4 - 2.0 = 0.4 s remain.
			_delay = Mathf.Ceil(_currentEffectTime / delay) * delay - _currentEffectTime; 
		}
		
		else if (_status == PigKingSecondSkillStatus.Over)
		{
			_delay = boss.setTrack(BossTrackPigKingSecondSkillOver);
		}
		
		_currentDelay = 0;
		
		return st;
	}
	
	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		
		status(PigKingSecondSkillStatus.Prepare);
	}
	
	public override void update(float dt)
	{
		base.update(dt);

		var data = this.battleData;
		var type = data.battleInput.Type;
		var waveTransBoss = this.unit.otherData.BossNeedTransform;
		// In an over mode where the wave needs the boss to transform, the skill ends at once,
		// before the path is updated.
		if (BattleData.CheckModeTypeOver(type) && waveTransBoss) {
			_normalOver = true;
			return;
		}
		
		// The path is updated in every status, including Prepare before it has been started.
		this._pathObject.update(dt);
		
		if (_status == PigKingSecondSkillStatus.Prepare)
		{
			_currentDelay += dt;
			
			if (_currentDelay >= _delay)
			{
				status(PigKingSecondSkillStatus.Stay);
			}
		}
		else if (_status == PigKingSecondSkillStatus.Stay)
		{
			_currentEffectTime += dt;
			
			_roundObject.update(dt);
		}
		else if (_status == PigKingSecondSkillStatus.Wait)
		{
			_currentEffectTime += dt;
			
			if (_pathObject.isDone())
			{
				status(PigKingSecondSkillStatus.WaitOver);
			}
		}
		else if (_status == PigKingSecondSkillStatus.WaitOver)
		{
			_currentDelay += dt;
			
			if (_currentDelay >= _delay)
			{
				status(PigKingSecondSkillStatus.Over);
			}
		}
		else if (_status == PigKingSecondSkillStatus.Over)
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
		status(PigKingSecondSkillStatus.Wait);
	}
}

}
