/*
 * Runs a boss sweep skill through the statuses Prepare, Stay, StayOver and Over. Prepare waits out
 * the prepare track, and Stay plays the skill track while the round fires. roundStop moves to
 * StayOver, which waits for the current loop of the skill track to finish, so the over track
 * starts on a loop boundary. Over then waits out its own track before raising _normalOver.
 */
using UnityEngine;

namespace GamePlay
{
/// <summary>
/// 白猪扫射
/// </summary>
public class PigKingFirstSkill : PigKingSkill
{
	private float _currentDelay;
	
	private float _delay;
	
	private PigKingFirstSkillStatus _status;

	private string BossTrackPigKingFirstSkillPrepare = "PigKingFirstSkillPrepare";
	private string BossTrackPigKingFirstSkill = "PigKingFirstSkill";
	private string BossTrackPigKingFirstSkillOver = "PigKingFirstSkillOver";
	
	private PigKingFirstSkillStatus status()
	{
		return _status;
	}

	private PigKingFirstSkillStatus status(PigKingFirstSkillStatus st)
	{
		_status = st;

		Boss boss = (Boss)unit;
		
		if (_status == PigKingFirstSkillStatus.Prepare)
		{
			// The prepare track length becomes the Prepare duration.
			_delay = boss.setTrack(BossTrackPigKingFirstSkillPrepare);
		}
		
		else if (_status == PigKingFirstSkillStatus.Stay)
		{
			boss.track = BossTrackPigKingFirstSkill;
			
			_roundObject.start();
		}
		
		else if (_status == PigKingFirstSkillStatus.StayOver)
		{
			// At this point _currentDelay still holds the total time spent in Stay, because the
			// reset happens after this branch.
			float delay = boss.getTrackAnimateDelay(boss.track);
			
			// Computes the time left until the next loop boundary. For example, a 0.5 s loop after
			// 1.3 s gives ceil(2.6) = 3 and 1.5 - 1.3 = 0.2 s; an exact multiple gives 0.
			_delay = Mathf.Ceil(_currentDelay / delay) * delay - _currentDelay;
		}
		
		else if (_status == PigKingFirstSkillStatus.Over)
		{
			_delay = boss.setTrack(BossTrackPigKingFirstSkillOver);
		}
		
		_currentDelay = 0;
		
		return st;
	}

	public PigKingFirstSkill()
	{
	}
	
	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);

		status(PigKingFirstSkillStatus.Prepare);
	}
	
	public override void update(float dt)
	{
		base.update(dt);
		var data = this.battleData;
		var type = data.battleInput.Type;
		var waveTransBoss = this.unit.otherData.BossNeedTransform;
		// In an over mode where the wave needs the boss to transform, the skill ends immediately
		// and no status logic runs.
		if (BattleData.CheckModeTypeOver(type) && waveTransBoss) {
			_normalOver = true;
			return;
		}
		if (_status == PigKingFirstSkillStatus.Prepare)
		{
			_currentDelay += dt;
			
			if (_currentDelay >= _delay)
			{
				status(PigKingFirstSkillStatus.Stay);
			}
		}
		else if (_status == PigKingFirstSkillStatus.Stay)
		{
			_currentDelay += dt;
			
			// The round only advances during Stay, so it is frozen in every other status.
			_roundObject.update(dt);
		}
		else if (_status == PigKingFirstSkillStatus.StayOver)
		{
			_currentDelay += dt;
			
			if (_currentDelay >= _delay)
			{
				status(PigKingFirstSkillStatus.Over);
			}
		}
		else if (_status == PigKingFirstSkillStatus.Over)
		{
			_currentDelay += dt;
			
			if (_currentDelay >= _delay)
			{
				_normalOver = true;
			}
		}
	}
	
	/// <summary>
	/// Any round stopping moves to StayOver.
	/// </summary>
	public override void roundStop(RoundObject roundObject)
	{
		status(PigKingFirstSkillStatus.StayOver);
	}
}

}
