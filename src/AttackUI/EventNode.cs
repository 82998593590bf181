/*
 * Shows a countdown card for an upcoming event. initEvent sets the normal or boss title and icon,
 * the label colour and the duration. update(dt) then fills the bar through Stay1 and Stay2 until
 * Over, where the node hides and sets isDone. In Stay1 the node pulses its alpha every 10 seconds;
 * for the last 5 seconds (Stay2) it stops running actions and fades to full opacity. resetEvent
 * returns the node to a hidden None state so it can be reused.
 */
using UnityEngine;
using DG.Tweening;
using FairyGUI;

namespace AttackUI
{
    public class EventNode : UI_EventNode, IAttackUI
    {

        private float _currentDelay;
        private float _delay;

        /// <summary>
        /// Time since the last alpha pulse, compared with _fadeDelay (10 s).
        /// </summary>
        private float _currentFadeDelay;
        private float _fadeDelay;

        /// <summary>
        /// Set only on entering Over; resetEvent clears it.
        /// </summary>
        public bool isDone;

        private EventNodeStatus _status;

        public EventNode()
            : base()
        {

        }

        private EventNodeStatus status
        {
            get { return _status; }
            set
            {
                if (_status == value)
                {
                    return;
                }


                _status = value;

                switch (_status)
                {
                    case EventNodeStatus.Stay1:

                        break;
                    case EventNodeStatus.Stay2:
                        {
                            // Stops any pulse still running so the fade to full opacity is not
                            // overridden.
                            this.stopAllActions(false);

                            this.TweenFade(1f, 0.5f);
                        }
                        break;
                    case EventNodeStatus.Over:
                        {
                            m_timeOpen.visible = true;

                            this.visible = false;

                            isDone = true;
                        }
                        break;
                    default:
                        {

                        }
                        break;
                }
            }
        }


        public void initEvent(byte type,
                              float delay,
                              byte color = 0)
        {
            _currentDelay = 0f;
            _delay = delay;

            _currentFadeDelay = 0f;
            _fadeDelay = 10f;

            if (type == GamePlay.EventScene.Normal)
            {
                m_titleLabel.text = Common.LocalizedStringForKey("EVENT");

                m_icon.texture = UIPackage.GetItemAsset("AttackUI","BattleEventNormalIcon") as NTexture;
            }
            else
            {
                m_titleLabel.text = Common.LocalizedStringForKey("BOSS");

                m_icon.texture = UIPackage.GetItemAsset("AttackUI", "BattleEventBossIcon") as NTexture;
            }

            // A colour of 0 gives a yellow-green label; any other value gives red.
            m_timeLabel.color = (color == 0) ? new Color(190f / 255f, 1f, 0f) : new Color(1f, 0f, 0f);
               

            m_timeLabel.text = Mathf.CeilToInt(delay) + " S";

            // resetEvent sets the status to None first, so the later switch to Stay1 is a real
            // change even when the node was already in Stay1.
            resetEvent();

            this.visible = true;

            this.status = EventNodeStatus.Stay1;
        }

        public void resetEvent()
        {
            this.isDone = false;

            this.visible = false;

            this.alpha = 0.4f;

            m_timeBar.value = 0f;

            m_timeOpen.visible = false;

            this.status = EventNodeStatus.None;
        }

        public void initUI()
        {

        }

        public void cleanUI()
        {

        }
        public void battleBegin()
        {

        }

        /// <summary>
        /// Only Stay1 and Stay2 advance. None and Over wait for initEvent.
        /// </summary>
        public void update(float dt)
        {
            if (_status == EventNodeStatus.Stay1)
            {
                updateFade(dt);

                updateBar(dt);

                // Stay2 begins 5 s before the end. For a delay of 30 that is at 25 s; a delay of 5
                // or less switches on the first update.
                if (_currentDelay + 5f >= _delay)
                {
                    status = EventNodeStatus.Stay2;
                }
            }
            else if (_status == EventNodeStatus.Stay2)
            {
                updateBar(dt);

                if (_currentDelay >= _delay)
                {
                    status = EventNodeStatus.Over;
                }
            }
        }

        /// <summary>
        /// Advances the timer and shows the remaining seconds rounded up. For example, with a delay
        /// of 30 and 12.4 s elapsed, the bar is at 41 and the label reads "18 S".
        /// </summary>
        private void updateBar(float dt)
        {
            _currentDelay = _currentDelay + dt;

            m_timeBar.value = Mathf.Clamp01(_currentDelay / _delay) * 100;

            m_timeLabel.text = Mathf.CeilToInt(_delay - _currentDelay) + " S";
        }

        private void updateFade(float dt)
        {
            _currentFadeDelay = _currentFadeDelay + dt;

            if (_currentFadeDelay < _fadeDelay)
            {
                return;
            }

            _currentFadeDelay = 0f;

            runFadeAction();
        }

        /// <summary>
        /// Two pulses to full opacity and back to 0.4, each fade lasting 0.5 s, for 2 s in total.
        /// </summary>
        private void runFadeAction()
        {
            Sequence s = DOTween.Sequence();

            s.target = this;

            s.Append(this.TweenFade(1f, 0.5f));

            s.Append(this.TweenFade(0.4f, 0.5f));

            s.Append(this.TweenFade(1f, 0.5f));

            s.Append(this.TweenFade(0.4f, 0.5f));
        }
    }
}
