/*
 * A share button that shows a "+N" gem reward and keeps its gem icon shaking on an endless DOTween
 * loop. ConstructFromXML binds the controller and children by index. ConstructFromResource then
 * starts the loop through Awake, so the icon must already be bound at that point. Dispose kills
 * the loop before the base teardown. GemCount rewrites its label only when the value actually
 * changes.
 */
using System.Linq;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using DG.Tweening;

namespace Desc_Common
{
    ///<summary>
    ///Generated from FairyGUI
    ///</summary>
    public class UI_FacebookShareButton : GButton
    {
        /// <summary>
        /// Holds the value last written to m_addGemLabel. It starts at 0, so setting GemCount to 0
        /// before any other value leaves the label untouched.
        /// </summary>
        private int _gemCount;
        /// <summary>
        /// Holds the infinite wobble sequence so Dispose can kill it.
        /// </summary>
        private Sequence _loopAnimation;
        public Controller m_showRewardStatus;
        public GImage m_background;
        public GImage m_facebookIcon;
        public GTextField m_title;
        public GImage m_gemBackground;
        public GImage m_gemIcon;
        public GTextField m_freeLabel;
        public GTextField m_addGemLabel;
        public GGroup m_addFreeGem;
        public const string URL = "ui://xg7sz14vhcx64g5k";

        public UI_FacebookShareButton()
        {
        }

        public int GemCount
        {
            get { return _gemCount; }
            set
            {
                if (_gemCount == value)
                    return;
                _gemCount = value;
                // For example, 5 shows as "+5", and -3 shows as "+-3".
                m_addGemLabel.text = "+" + _gemCount;

            }
        }

        public override void Dispose()
        {
            // The looping tween targets this object, so it is killed and cleared before
            // base.Dispose to stop it from driving a disposed icon.
            if (_loopAnimation != null)
            {
                _loopAnimation.Kill();
                _loopAnimation = null;
            }
            base.Dispose();
        }

        public override void ConstructFromResource()
        {

            base.ConstructFromResource();
            Awake();
        }

        private void Awake()
        {

            // Rotation is reset so each swing starts from upright.
            m_gemIcon.rotation = 0;


            // Each step tweens to an absolute angle: -10, 10, -10, 10, -5, 5, -2, 2, then 0, so
            // the swing shrinks. The seven middle steps take 0.1 s each and the two ends take 1/15
            // s each, giving about 0.83 s of shaking. Adding the 2/3 s pause makes each cycle 1.5
            // s, and -1 loops repeats it forever.
            _loopAnimation = DOTween.Sequence()
                    .SetTarget(this)
                    .Append(m_gemIcon.TweenRotate(-10f, 1f / 15f)).SetEase(Ease.InOutSine)
                    .Append(m_gemIcon.TweenRotate(10f, 0.1f)).SetEase(Ease.InOutSine)
                    .Append(m_gemIcon.TweenRotate(-10f, 0.1f)).SetEase(Ease.InOutSine)
                    .Append(m_gemIcon.TweenRotate(10f, 0.1f)).SetEase(Ease.InOutSine)
                    .Append(m_gemIcon.TweenRotate(-5f, 0.1f)).SetEase(Ease.InOutSine)
                    .Append(m_gemIcon.TweenRotate(5f, 0.1f)).SetEase(Ease.InOutSine)
                    .Append(m_gemIcon.TweenRotate(-2f, 0.1f)).SetEase(Ease.InOutSine)
                    .Append(m_gemIcon.TweenRotate(2f, 0.1f)).SetEase(Ease.InOutSine)
                    .Append(m_gemIcon.TweenRotate(0f, 1f / 15f)).SetEase(Ease.InOutSine)
                        .AppendInterval(2f / 3f)
                        .SetLoops(-1);
        }

        public new static UI_FacebookShareButton CreateInstance() {
            return (UI_FacebookShareButton)UIPackage.CreateObject ("Desc_Common", "FacebookShareButton");
        }

        public override void ConstructFromXML(XML xml)
        {

            base.ConstructFromXML(xml);

            // Children are cast by their position in the package layout, so reordering them in the
            // editor changes which object each field receives.
            m_showRewardStatus = GetControllerAt(0);
            m_background = (GImage)GetChildAt(0);
            m_facebookIcon = (GImage)GetChildAt(1);
            m_title = (GTextField)GetChildAt(2);
            m_gemBackground = (GImage)GetChildAt(3);
            m_gemIcon = (GImage)GetChildAt(4);
            m_freeLabel = (GTextField)GetChildAt(5);
            m_addGemLabel = (GTextField)GetChildAt(6);
            m_addFreeGem = (GGroup)GetChildAt(7);

        }
    }
}
