/*
 * Changes a static score multiplier over the course of each boss event. Each phase list from
 * bossTeamData holds (time, rate) steps. A rate takes effect once the time since the list was
 * loaded reaches its step's time. eventStop moves to the next list, resets the timer and sets the
 * multiplier back to 1.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class PhaseScoreRateObject
    {
        public float time;
        public float rate;

        public PhaseScoreRateObject(Dictionary<string, object> parameters)
        {
            time = DictionaryConvert.floatValue(parameters, "time");
            rate = DictionaryConvert.floatValue(parameters, "rate");
        }
    }

    public class PhaseScoreRateRule : Rule
    {
        /// <summary>
        /// Static, so the one current multiplier is shared by every reader. loadRate resets it to
        /// 1.
        /// </summary>
        public static float scoreMultiply = 1;

        public PhaseScoreRateRule(Dictionary<string, object> parameters)
            : base(parameters)
        {
        }

        public System.Collections.Generic.List<List<PhaseScoreRateObject>> _os;
        private List<PhaseScoreRateObject> _objs;

        private int _currentIndex;
        private int currentIndex
        {
            get
            {
                return _currentIndex;
            }

            // The index is clamped, so an index past the end reuses the last list: with 3 lists,
            // index 5 loads list 2. When there are no lists, _objs is null and the multiplier is
            // never changed.
            set
            {
                _currentIndex = value;
                _objs = _os.Count == 0 ? null : ListConvert.copy(_os[UnityEngine.Mathf.Clamp(_currentIndex, 0, _os.Count - 1)]);
            }
        }

        private float _currentDelay;

        public override void start()
        {
            base.start();
            _os = battleData.bossTeamData.getPhaseScoreRateObjs();
            loadRate(0);
        }

        public override void progressUpdate(float dt)
        {
            base.progressUpdate(dt);
            _currentDelay += dt;
            updateRate();
        }

        public override void stop()
        {
            _os = null;
            _objs = null;
            base.stop();
        }

        private void loadRate(int index)
        {
            scoreMultiply = 1;
            _currentDelay = 0;
            currentIndex = index;
            updateRate();
        }

        /// <summary>
        /// Uses only the first remaining step and removes it once due, so at most one step is
        /// applied per call. For example, with steps (5, 2) and (10, 3), the multiplier becomes 2
        /// at 5 seconds and 3 at 10 seconds.
        /// </summary>
        private void updateRate()
        {
            if (_objs == null || _objs.Count == 0)
            {
                return;
            }

            var phaseRate = _objs[0];
            if (_currentDelay < phaseRate.time)
            {
                return;
            }
            _objs.RemoveAt(0);

            scoreMultiply = phaseRate.rate;
        }

        /// <summary>
        /// Each event stop loads the next phase list. The timer restarts at 0 and any step with
        /// time 0 applies at once.
        /// </summary>
        public override void eventStop()
        {
            loadRate(currentIndex + 1);
        }
    }
}
