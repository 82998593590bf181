/*
 * Drives a looping pointing-finger hint with a one-shot Spine effect for guide steps.
 * ConstructFromResource records the icon's rest position, builds four paused, endlessly looping
 * sequences that each bounce the icon along local Y, and loads the effect with its tracks cleared.
 * Each Play*Animation call pauses all four sequences and sets the container rotation so that the
 * same vertical bounce points in the wanted direction; right also gets an x offset and a flip. The
 * call then records the direction in gesturesType and resumes one sequence, and the effect
 * restarts at the head of every loop.
 */
using System;
using DG.Tweening;
using FairyGUI;
using Spine.Unity;
using UnityEngine;
using Spine;

namespace Desc_Base
{
    public class GuideGesturesNode : UI_GuideGesturesNode
    {
        private Sequence _leftSequence;
        private Sequence _rightSequence;
        private Sequence _topSequence;
        private Sequence _downSequence;
        /// <summary>
        /// Rest position of the icon, read before any tween runs; the Play methods put the icon
        /// back here so every direction starts from the same point.
        /// </summary>
        private Vector2 _curXY;
        private SkeletonAnimation _effectSa;

        private bool _hadGestures;

        public bool HadGestures
        {
            get { return _hadGestures; }
            // Only visibility follows the flag; a running bounce sequence keeps playing while the
            // icon is hidden.
            set
            {
                _hadGestures = value;
                this.m_gesturesNode.m_gestureIcon.visible = _hadGestures;
            }
        }

        private bool _hadEffect;

        public bool HadEffect
        {
            get { return _hadEffect; }
            set
            {
                _hadEffect = value;
                this.m_gesturesNode.m_effectSa.visible = _hadEffect;
            }
        }

        /// <summary>
        /// GuideNodeLayer.PointToTarget reads this to pick the finger offset, so a Play method must
        /// run before pointing; it starts as left.
        /// </summary>
        public string gesturesType = GesturesTypeString.Left;

        public GuideGesturesNode()
        {
        }

        public override void Dispose()
        {
            // Kills every tween whose target is this node; all four sequences are given this node
            // as target, so none outlive it.
            DOTween.Kill(this);
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            // Taken before the sequences are built; they also read the icon's current xy as their
            // rest point, so both agree.
            _curXY = m_gesturesNode.m_gestureIcon.xy;

            this.LeftAnimation();
            this.RightAnimation();
            this.TopAnimation();
            this.DownAnimation();

            String resourceName = "eft_ui_149";
            _effectSa = SkeletonAnimation_Init
                .getSkeletonAnimationGGraph(resourceName, 2, m_gesturesNode.m_effectSa);
            // Cleared so nothing plays until the first loop's PlayEffect callback.
            _effectSa.clearTracks();
        }

        private void PlayEffect()
        {
            // Clearing first makes each loop start "ui1" afresh on track 0, played once without
            // looping.
            _effectSa.clearTracks();
            _effectSa.setAnimationForTrack(0, "ui1", false);
        }

        private void StopGestures()
        {
            // Pausing all four leaves only the sequence the caller resumes next running.
            _rightSequence.Pause();

            _topSequence.Pause();

            _leftSequence.Pause();

            _downSequence.Pause();
        }

        private void LeftAnimation()
        {
            Vector2 oldPosition = m_gesturesNode.m_gestureIcon.xy;

            _leftSequence = DOTween.Sequence();
            _leftSequence.SetTarget(this);
            // One loop from rest y fires the effect, then moves to y-100, y-44 and y-100 over 1/6
            // s each, then back to y over 0.5 s, so a loop lasts 1 second; SetLoops(-1) repeats it
            // until it is paused or killed.
            _leftSequence.AppendCallback(this.PlayEffect);
            _leftSequence.Append(m_gesturesNode.m_gestureIcon.TweenMoveY(oldPosition.y - 100f, 1 / 6f))
                .Append(m_gesturesNode.m_gestureIcon.TweenMoveY(oldPosition.y - 44, 1 / 6f))
                .Append(m_gesturesNode.m_gestureIcon.TweenMoveY(oldPosition.y - 100f, 1 / 6f))
                .Append(m_gesturesNode.m_gestureIcon.TweenMoveY(oldPosition.y, 0.5f))
                .OnUpdate(() => { InvalidateBatchingState(); });
            _leftSequence.SetLoops(-1);
            _leftSequence.Pause();
        }


        private void RightAnimation()
        {
            Vector2 oldPosition = m_gesturesNode.m_gestureIcon.xy;
            _rightSequence = DOTween.Sequence();
            // Same bounce as the left sequence; the direction comes from the rotation and flip set
            // in PlayRightAnimation, not from these tweens.
            _rightSequence.AppendCallback(this.PlayEffect);
            _rightSequence.Append(m_gesturesNode.m_gestureIcon.TweenMoveY(oldPosition.y - 100, 1 / 6f))
                .Append(m_gesturesNode.m_gestureIcon.TweenMoveY(oldPosition.y - 44, 1 / 6f))
                .Append(m_gesturesNode.m_gestureIcon.TweenMoveY(oldPosition.y - 100, 1 / 6f))
                .Append(m_gesturesNode.m_gestureIcon.TweenMoveY(oldPosition.y, 0.5f))
                .OnUpdate(() => { InvalidateBatchingState(); });
            _rightSequence.SetLoops(-1);
            _rightSequence.Pause().SetTarget(this);
        }

        private void TopAnimation()
        {
            Vector2 oldPosition = m_gesturesNode.m_gestureIcon.xy;
            _topSequence = DOTween.Sequence();
            _topSequence.SetTarget(this);
            _topSequence.AppendCallback(this.PlayEffect);
            _topSequence.Append(m_gesturesNode.m_gestureIcon.TweenMoveY(oldPosition.y - 100, 1 / 6f))
                .Append(m_gesturesNode.m_gestureIcon.TweenMoveY(oldPosition.y - 44, 1 / 6f))
                .Append(m_gesturesNode.m_gestureIcon.TweenMoveY(oldPosition.y - 100, 1 / 6f))
                .Append(m_gesturesNode.m_gestureIcon.TweenMoveY(oldPosition.y, 0.5f))
                .OnUpdate(() => { InvalidateBatchingState(); });
            _topSequence.SetLoops(-1);
            _topSequence.Pause();
        }

        private void DownAnimation()
        {
            Vector2 oldPosition = m_gesturesNode.m_gestureIcon.xy;
            _downSequence = DOTween.Sequence();
            _downSequence.SetTarget(this);
            _downSequence.AppendCallback(this.PlayEffect);
            _downSequence.Append(m_gesturesNode.m_gestureIcon.TweenMoveY(oldPosition.y - 100f, 1 / 6f))
                .Append(m_gesturesNode.m_gestureIcon.TweenMoveY(oldPosition.y - 44, 1 / 6f))
                .Append(m_gesturesNode.m_gestureIcon.TweenMoveY(oldPosition.y - 100f, 1 / 6f))
                .Append(m_gesturesNode.m_gestureIcon.TweenMoveY(oldPosition.y, 0.5f))
                .OnUpdate(() => { InvalidateBatchingState(); });
            _downSequence.SetLoops(-1);
            _downSequence.Pause();
        }

        public void PlayLeftAnimation()
        {
            StopGestures();
            this.gesturesType = GesturesTypeString.Left;
            // Rotating the container by -90 degrees turns the icon's upward bounce into a leftward
            // one.
            m_gesturesNode.rotation = -90f;
            m_gesturesNode.m_gestureIcon.xy = _curXY;
            m_gesturesNode.m_gestureIcon.flip = FlipType.None;
            _leftSequence.Play();
        }

        public void PlayRightAnimation()
        {
            StopGestures();
            this.gesturesType = GesturesTypeString.Right;
            m_gesturesNode.rotation = 90f;
            // Only Y is tweened, so this 30-unit x shift holds through the loop; the horizontal
            // flip mirrors the icon for the right-pointing pose.
            m_gesturesNode.m_gestureIcon.xy = new Vector2(_curXY.x + 30, _curXY.y);
            m_gesturesNode.m_gestureIcon.flip = FlipType.Horizontal;
            _rightSequence.Play();
        }

        public void PlayTopAnimation()
        {
            StopGestures();
            this.gesturesType = GesturesTypeString.Top;
            m_gesturesNode.rotation = 0f;
            m_gesturesNode.m_gestureIcon.xy = _curXY;
            m_gesturesNode.m_gestureIcon.flip = FlipType.None;
            _topSequence.Play();
        }

        public void PlayDownAnimation()
        {
            StopGestures();
            this.gesturesType = GesturesTypeString.Down;
            // 180 degrees turns the upward bounce downward.
            m_gesturesNode.rotation = 180f;
            m_gesturesNode.m_gestureIcon.xy = _curXY;
            m_gesturesNode.m_gestureIcon.flip = FlipType.None;
            _downSequence.Play();
        }
    }
}
