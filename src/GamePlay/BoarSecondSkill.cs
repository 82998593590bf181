/*
 * Runs a boar boss skill that repeats a round-and-path attack once for each entry in the "round"
 * config list, with Lv1 defense added from start until stop. Prepare plays a track, and Stay
 * starts the round and path objects with the current index. roundStop switches to Wait, and once
 * the path object is done, Wait either starts the next Stay or, after the last one, WaitOver.
 * WaitOver finishes the current track loop, and Over plays the closing track. The path object is
 * updated every frame, whatever the stage.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using Facebook.Unity;


namespace GamePlay
{
	public class BoarSecondSkill : BoarSkill
	{	
		private string BossTrackBoarSecondSkillPrepare = "BoarSecondSkillPrepare";
		private string BossTrackBoarSecondSkill = "BoarSecondSkill";
		private string BossTrackBoarSecondSkillOver = "BoarSecondSkillOver";

        private float _currentDelay;

        private float _delay;
        /// <summary>
        /// Time spent in Stay and Wait across all repetitions; it is reset only in startWithUnit.
        /// </summary>
        private float _currentEffectTime;

        private int _currentCount;
        private int _count;

        private BoarSecondSkillStatus _status;

        private BoarSecondSkillStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                Boss boss = (Boss)unit;
                if (_status == BoarSecondSkillStatus.Prepare)
                {
                    _delay = boss.setTrack(BossTrackBoarSecondSkillPrepare);
                }
                else if (_status == BoarSecondSkillStatus.Stay)
                {
					boss.track = BossTrackBoarSecondSkill;
					// Both objects get the index before it is increased, so the starts use 0, 1, …
					// up to _count-1.
					_roundObject.start(_currentCount);
					_pathObject.start(_currentCount);
                    _currentCount++;
                }
                else if (_status == BoarSecondSkillStatus.WaitOver)
                {
                    float animateDelay = boss.getTrackAnimateDelay(boss.track);
                    // With a 1.0s loop and 3.4s of effect time, loopEnd is 4.0, so WaitOver lasts
                    // 0.6s.
                    float loopEnd = Mathf.Ceil(_currentEffectTime / animateDelay) * animateDelay;
                    _delay = loopEnd - _currentEffectTime;
                }
                else if (_status == BoarSecondSkillStatus.Over)
                {
                    _delay = boss.setTrack(BossTrackBoarSecondSkillOver);
                }
                _currentDelay = 0f;
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            _count = _config.listValue("round", null).Count;
            _currentCount = 0;
			_currentEffectTime = 0f;
			// Paired with removeLv1Defense in stop.
			addLv1Defense();
            status = BoarSecondSkillStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
			// Updated outside the stage checks, so a path started in Stay keeps running through
			// Wait until isDone.
			_pathObject.update(dt);
            if (_status == BoarSecondSkillStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = BoarSecondSkillStatus.Stay;
                }
            }
            else if (_status == BoarSecondSkillStatus.Stay)
            {
                _currentEffectTime += dt;
                _roundObject.update(dt);
            }
			else if (_status == BoarSecondSkillStatus.Wait)
			{
                _currentEffectTime += dt;
				if (_pathObject.isDone())
				{
					// With three rounds, _currentCount is 3 after the third Stay starts, so this
					// Wait goes to WaitOver.
					if (_currentCount >= _count)
					{
						status = BoarSecondSkillStatus.WaitOver;
					}
					else
					{
						status = BoarSecondSkillStatus.Stay;
					}
				}
			}
            else if (_status == BoarSecondSkillStatus.WaitOver)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
					status = BoarSecondSkillStatus.Over;
                }
            }
            else if (_status == BoarSecondSkillStatus.Over)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    _normalOver = true;
                }
            }
        }

		public override void stop()
		{
			removeLv1Defense();
			base.stop();
		}

		public override void roundStop(RoundObject roundObject)
		{
			status = BoarSecondSkillStatus.Wait;
		}
	}
}
