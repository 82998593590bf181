/*
 * Plays a repeating dance. Each Stay entry restarts the dance track, stores the next value from a
 * fixed five-entry sequence as the boss's splice info, and waits one animation cycle before
 * entering Stay again. The round is started on the first cycle only. When the round stops, the
 * base roundStop switches to Over, which waits out what is left of the current cycle before
 * raising _normalOver.
 */
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
    public class MiredWitchDance : MiredWitchSkill
    {
        string BossTrackMiredWitchDance = "MiredWitchDance";
        int _currentAnimeCount;

        protected override MiredWitchStatus status
        {
            get { return base.status; }
            set
            {
                base.status = value;

                Boss boss = unit as Boss;
                if (status == MiredWitchStatus.Stay)
                {
                    string spliceKey = boss.data.getSpliceKey(_otherConfigName);
                    string[] random = { "1", "1", "4", "2", "5" };
                    // Cycles by entry count: the first five entries give 1, 1, 4, 2, 5, and the
                    // sixth starts over at 1.
                    string count = random[_currentAnimeCount % random.Length];
                    boss.setOtherInfo(spliceKey, count);

                    boss.setTrack(BossTrackMiredWitchDance, true);

                    if (_currentAnimeCount == 0)
                        _roundObject.start();

                    _delay = boss.getTrackAnimateDelay(boss.track);

                    _currentAnimeCount++;
                }
                else if (status == MiredWitchStatus.Over)
                {
                    // The remaining time of the cycle, taken before _currentDelay is zeroed below:
                    // a 1.2 s cycle with 0.5 s elapsed leaves 0.7 s.
                    _delay = _delay - _currentDelay;
                }
                _currentDelay = 0;
            }
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (status == MiredWitchStatus.Stay)
            {
                _roundObject.update(dt);

                // Checked again because the round update can call roundStop and switch to Over
                // within the same frame.
                if (status == MiredWitchStatus.Stay)
                {
                    _currentDelay += dt;
                    if (_currentDelay >= _delay)
                    {
                        status = MiredWitchStatus.Stay;
                    }
                }
            }
            else if (status == MiredWitchStatus.Over)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    _normalOver = true;
                }
            }
        }
    }
}
