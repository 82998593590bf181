/*
 * Shows wave progress as an "n/max" label and a bar. startWave stores the step count and enters
 * Prepare, which the next update resets to an empty bar at 0 and changes to Stay. updateNextWave
 * and stopWave set a new wave and switch to Anime, during which update grows the bar toward that
 * wave's percentage. On arrival the node goes back to Stay, or to Over, which hides it, after the
 * last wave. With one wave or fewer, every call returns early.
 */
using Desc_Base;
namespace AttackUI
{
    public class WaveNode : UI_WaveNode, IAttackUI
    {
        private int _maxWave;
        private int _currentWave;
        private WaveNodeStatus _status;

        private int currentWave
        {
            set {
                _currentWave = value;

                m_timeLabel.text = string.Format("{0}/{1}", _currentWave, _maxWave);
            }
        }

        private WaveNodeStatus status {
            get
            {
                return _status;
            }
            set {
                _status = value;
                if (_status == WaveNodeStatus.Prepare) {
                    this.visible = true;
                    m_timeBar.value = 0;
                    currentWave = 0;
                } else if (_status == WaveNodeStatus.Over) {
                    this.visible = false;
                }
            }
        }
        
        public void initUI()
        {
            this.visible = false;
        }
        
        public void cleanUI(){}
        
        public void battleBegin(){}

        public void update(float dt)
        {
            if (status == WaveNodeStatus.Prepare) {
                this.status = WaveNodeStatus.Stay;
            } else if (status == WaveNodeStatus.Anime) {
                // Target percent: with _maxWave 4 and _currentWave 1, the target is 25.
                float value = (_currentWave / (float)_maxWave * 100);
                // The bar grows 50 points per second, so dt 0.1 adds 5.
                float time = dt * 100 / 2 + (float)m_timeBar.value;
                if (time >= value) {
                    time = value;
                    if (_currentWave == _maxWave) {
                        this.status = WaveNodeStatus.Over;
                    } else {
                        this.status = WaveNodeStatus.Stay;
                    }
                }
                m_timeBar.value = time;
            }
        }
        
        public void startWave(int maxWave, int round)
        {
            // A maxWave of 5 gives 4 steps, so the label runs from 0/4 to 4/4.
            _maxWave = maxWave - 1;
            if (_maxWave <= 0) {
                return;
            }
            m_textLabel.text = string.Format("R{0}", round);
            this.status = WaveNodeStatus.Prepare;
        }
        
        public void updateNextWave()
        {
            if (_maxWave <= 0) {
                return;
            }
            // Clamped so extra calls past the last wave stay at _maxWave.
            this.currentWave = UnityEngine.Mathf.Clamp(_currentWave + 1, 0, _maxWave);
            this.status = WaveNodeStatus.Anime;
        }
        
        public void stopWave()
        {
            if (_maxWave <= 0) {
                return;
            }
            // Jumps to the final wave; the bar animates up, then Over hides the node.
            this.currentWave = _maxWave;
            this.status = WaveNodeStatus.Anime;
        }
    }
}
