/*
 * Spins the boss in place. Stay clears its linear velocity, sets the rotation track and starts the
 * round. Once the round stops, Over waits for the current cycle to end before raising _normalOver.
 */
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
    public class MiredWitchRotation : MiredWitchSkill
    {
        private string BossTrackMiredWitchRotation = "MiredWitchRotation";
        private Vector3 _originVec;

        protected override MiredWitchStatus status
        {
            get { return base.status; }
            set
            {
                base.status = value;

                Boss boss = unit as Boss;
                if (status == MiredWitchStatus.Stay)
                {
                    boss.removeLinearVelocity();
                    boss.track = BossTrackMiredWitchRotation;
                    _roundObject.start();
                }
                else if (status == MiredWitchStatus.Over)
                {
                    float delay = boss.getTrackAnimateDelay(boss.track);
                    // The rest of the current cycle, raised to at least one full cycle: with a 1.0
                    // s cycle and 2.5 s elapsed the rest is 0.5 s, which becomes 1.0 s.
                    _delay = Mathf.Ceil(_currentDelay / delay) * delay - _currentDelay;
                    if(_delay < delay)
                    {
                        _delay = delay;
                    }
                }
                // Zeroed only after the Over branch has read it.
                _currentDelay = 0;
            }
        }
        public override void update(float dt)
        {
            base.update(dt);

            if (status == MiredWitchStatus.Stay)
            {
                _currentDelay += dt;
                _roundObject.update(dt);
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
