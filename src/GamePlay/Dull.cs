/*
 * Puts a boss into its dull state. It stops the boss's movement, switches its status and state
 * display, and plays an optional sequence of dull tracks before looping the default "Dull" track.
 * The state ends when elapsed time reaches the rounded duration, when damage taken reaches a share
 * of max lives, or when the battle mode is over and the boss needs to transform. On a normal end,
 * stop hands the boss its next action.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class Dull : SkillInterval 
    {
        /// <summary>
        /// Track that loops once any configured dull sequence has played, and that plays alone when
        /// no sequence is set.
        /// </summary>
        public static string BossTrackDull = "Dull";

        private Dictionary<string, object> _config;
        private int _dullDamage;
        /// <summary>
        /// Damage summed in triggerDamage; reaching _dullDamage ends the state.
        /// </summary>
        private int _currentDullDamage;
        private int _trackIndex;
        private float _currentDelay;
        private float _delay;
        private string[] _tracks;
        private bool _normalOver;

        public Dull()
        {

        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);
            
            _normalOver = false;
            _config = parameters;
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            Boss boss = (Boss)this.unit;
            boss.status = BossStatus.Dull;
            float rate = _config.floatValue("dullDamageRate");
            this.unit.skillManager.changeState(StateDisplay.StateDull);
            // Break threshold: dullDamageRate 0.1 with maxLives 1000 gives 100. A result of 0 or
            // less turns damage breaking off.
            _dullDamage = (int)(rate*boss.maxLives);

            boss.removeLinearVelocity();
            _duration = _config.floatValue("dullTime");
            // updateTrack may lengthen _duration, so the zero check comes after it.
            updateTrack();

            if(FloatConvert.isZero(_duration) == true)
            {
                _normalOver = true;
            }
        }

        public override void update(float dt)
        {
            base.update(dt);

            BattleData battleData = this.battleData;
            string modeType = battleData.battleInput.Type;
		    bool needTransform = unit.otherData.BossNeedTransform;
		    // Checked before the timer, so in this case the state ends at once.
		    if(BattleData.CheckModeTypeOver(modeType) && needTransform)
		    {
		        _normalOver = true;
		        return;
		    }

            if(_elapsed >= _duration)
            {
                _normalOver = true;
                return;
            }

            // The sequence is finished or absent; the looping track plays until the time runs out.
            if(_tracks == null || _trackIndex >= _tracks.Length)
            {
                return;
            }

            // Each sequence track plays for the delay that setTrack returned, then the next one
            // starts. After the last one, the looping track takes over and _tracks is cleared.
            _currentDelay += dt;
            if(_currentDelay >= _delay)
            {
                _trackIndex++;
                Boss boss = (Boss)unit;
                if(_trackIndex < _tracks.Length)
                {
                    _delay = boss.setTrack(_tracks[_trackIndex]);
                    _currentDelay = 0;
                }
                else
                {
                    boss.track = getDullTrack();
                    _tracks = null;
                }
            }
        }

        public override void stop()
        {
            // The next action is chosen only when the state ended by itself, not when it was
            // stopped from outside.
            if(_normalOver == true)
            {
                Boss boss = (Boss)unit;
                boss.nextAction = boss.getDullNextAction();
            }
            base.stop();
        }
        
        public override bool isDone()
        {
            return _normalOver;
        }

        public override void triggerDamage(HurtObj obj)
        {
            if(_dullDamage <= 0)
            {
                return;
            }
            // actualChange is truncated to int before it is added.
            _currentDullDamage += (int)obj.actualChange;
            if(_currentDullDamage >= _dullDamage)
            {
                _normalOver = true;
            }
        }

        /// <summary>
        /// Picks the tracks and rounds _duration so it ends on a track boundary. Without configured
        /// tracks, dullTime 5 and a 2 s dull track give ceil(2.5)=3 loops, so 6.
        /// </summary>
        private void updateTrack()
        {
            Boss boss = (Boss)unit;
			string[] tracks = boss.otherData.BossDullTracks;
            if(tracks == null || tracks.Length == 0)
            {
                float delay = boss.setTrack(getDullTrack());
                int times = Mathf.CeilToInt(_duration/delay);
                _duration = times*delay;
                return;
            }

			string firstTrack = tracks[0];
			boss.track = firstTrack;
			// If the first configured track did not take on the boss, this falls back to looping
			// the default track alone.
			if(boss.track.equals(firstTrack) == false)
            {
                float delay = boss.setTrack(getDullTrack());
			    int times = Mathf.CeilToInt(_duration/delay);
			    _duration = times*delay;
                return;
            }

		    float totalDelay = 0;
		    foreach(string track in tracks)
		    {
		        totalDelay += boss.getAnimateDelay(track);
		    }
		    // The sequence always plays in full. A sequence total of 3 with dullTime 5 leaves 2; a
		    // 1.5 s looped track needs ceil(1.33)=2 loops, so the duration becomes 3+3=6. A
		    // dullTime under 3 becomes exactly 3.
		    _duration = Mathf.Max(_duration, totalDelay);
		    float subDelay = _duration-totalDelay;
		    float subTrackDelay = boss.getAnimateDelay(getDullTrack());
		    _duration = Mathf.CeilToInt(subDelay/subTrackDelay)*subTrackDelay+totalDelay;
		    _tracks = tracks;
            _trackIndex = 0;
		    _currentDelay = 0;
		    _delay = boss.getTrackAnimateDelay(boss.track);
		    // Cleared so that the sequence applies to this dull state only.
		    boss.otherData.BossDullTracks = null;
        }

        private string getDullTrack()
        {
            return BossTrackDull;
        }
    }
}
