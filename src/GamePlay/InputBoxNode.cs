/*
 * Builds a skill-button widget. A scaled background holds a radial progress bar, and two Spine
 * graphs from the battle scene's cache sit on top: one for the effect layer and one for the button
 * face. Each run method snaps the background back to its rest scale and position, stops its
 * actions, then plays a stage on track 0 of both skeletons. The stage name is a "ui" number prefix
 * joined to "A3" for the effect and to buttonTitle for the button. Methods that return a float
 * give the longest of their background tween and the two track lengths, while the Stay and Tips
 * variants loop and return nothing. The colour properties tint the progress parts and the effect
 * skeleton.
 */
using UnityEngine;
using System;
using DG.Tweening;
using FairyGUI;
using Spine;
using Spine.Unity;

namespace GamePlay
{
    public class InputBoxNode : GComponent
    {
        /// <summary>
        /// Container for the progress bar and its background; every scale and move tween targets
        /// it, and its rest scale is 0.54.
        /// </summary>
        private GComponent _background;
        /// <summary>
        /// Resolves to Vector2.zero both in the constructor and in HandleSizeChanged, and every run
        /// method snaps the background back to it.
        /// </summary>
        private Vector3 _backgroundPoint;
        /// <summary>
        /// A WeakReference does not keep the scene alive; once the scene is collected, baseScene
        /// returns null.
        /// </summary>
        private WeakReference _wrBaseScene;
        /// <summary>
        /// Suffix for the button animation names: a title "X" plays "ui1X" on appear and "ui5X" on
        /// touch.
        /// </summary>
        public string buttonTitle;

        private GImage _progressBackground;
        private GProgressBar _progressNode;
        private GGraph _effectGGraph;
        private SkeletonAnimation _effectNode;
        private GGraph _buttonGGraph;
        private SkeletonAnimation _buttonNode;

        private Color _backgroundColor;
        private Color _progressColor;

        /// <summary>
        /// The colour setters run before any child exists, so here they only store white; the
        /// effect graph's colour is copied from backgroundColor further down.
        /// </summary>
        public InputBoxNode(BaseScene baseScene, string title): base()
        {
            this.baseScene = baseScene;
            buttonTitle = title;
            backgroundColor = Color.white;
            progressColor = Color.white;

            this._background = FairyGUIInit.component();
            this.AddChild(this._background);
            this._background.pivot = new Vector2(0.5f, 0.5f);

            this._background.scale = new Vector2(0.54f, 0.54f);

            this._progressBackground = FairyGUIInit.image("AttackUI", "SkillProgressBar");
            // Invisible, but its size still sets the background's size.
            this._progressBackground.alpha = 0.0f;
            this._background.AddChild(this._progressBackground);
            this._background.size = this._progressBackground.size;

            // The widget's size is the background scaled by 0.54: a 200 by 200 bar image gives a
            // 108 by 108 widget.
            this.size = new Vector2(this._background.size.x * this._background.scaleX, this._background.size.y * this._background.scaleY);

            this._backgroundPoint = new Vector2(this.size.x * (-1.3f), this.size.y * (-1.3f));
            this._backgroundPoint = Vector2.zero;
            this._background.position = this._backgroundPoint;

            this._progressNode = FairyGUIInit.progressBar("AttackUI", "SkillProgressBar", FillMethod.Radial360);
            this._background.AddChild(this._progressNode);
            this._progressNode.value = 0.0f;

            // The scene must be a BattleScene or this cast throws; both skeletons come from its
            // cache manager.
            BattleScene tmpBattleScene = (BattleScene)(this.baseScene);
            this._effectNode = tmpBattleScene.cacheMgr.getSkeletonAnimationGGraph("eft_ui_21");
            this._effectGGraph = this._effectNode.graph;
            this.AddChild(this._effectGGraph);
            // Centred in the widget: a 108 by 108 size puts it at (54, 54).
            this._effectGGraph.position = new Vector2(this.size.x * 0.5f, this.size.y * 0.5f);
            this._effectNode.Skeleton.SetToSetupPose();
            this._effectGGraph.color = this.backgroundColor;

            this._buttonNode = tmpBattleScene.cacheMgr.getSkeletonAnimationGGraph("eft_ui_21");
            this._buttonGGraph = this._buttonNode.graph;
            this.AddChild(this._buttonGGraph);
            // The button face sits one unit up and left of the effect's centre.
            this._buttonGGraph.position = new Vector2(this.size.x * 0.5f - 1, this.size.y * 0.5f - 1);
            this._buttonNode.Skeleton.SetToSetupPose();
        }

        public virtual BaseScene baseScene
        {
            get
            {
                // Returns null when no scene was set or when the target has been collected.
                return this._wrBaseScene == null ? null : (BaseScene)(this._wrBaseScene.Target);
            }
            set
            {
                this._wrBaseScene = value != null ? new WeakReference(value) : null;
            }
        }

        public GImage progressBackground { get { return this._progressBackground; } }
        public GProgressBar progressNode { get { return this._progressNode; } }
        public SkeletonAnimation effectNode { get { return this._effectNode; } }
        public SkeletonAnimation buttonNode { get { return this._buttonNode; } }

        public Color backgroundColor
        {
            set
            {
                // An unchanged colour returns early; otherwise the progress background and the
                // effect skeleton are tinted if they exist.
                if (this._backgroundColor == value)
                    return;
                this._backgroundColor = value;
                if (this._progressBackground != null)
                    this._progressBackground.color = this._backgroundColor;
                if (this._effectNode != null)
                    this._effectNode.Skeleton.SetColor(this._backgroundColor);
            }
            get
            {
                return this._backgroundColor;
            }
        }

        public Color progressColor
        {
            set
            {
                // Only the bar's horizontal bar image is tinted, and only once the progress bar
                // exists.
                if (_progressColor == value)
                    return;
                this._progressColor = value;
                if (this._progressNode != null) {
                    GImage tmpComponent = _progressNode._barObjectH.asImage;
                    tmpComponent.color = this._progressColor;
                }
            }
            get
            {
                return this._progressColor;
            }
        }

        /// <summary>
        /// Re-places the background at its rest point after each size change.
        /// </summary>
        protected override void HandleSizeChanged() {
            base.HandleSizeChanged();
            this._backgroundPoint = new Vector2(this.size.x * (-1.3f), this.size.y * (-1.3f));
            this._backgroundPoint = Vector2.zero;
            this._background.position = this._backgroundPoint;
        }

        //进入操作
        public float runAppearAnimation()
        {
            // Starts from zero scale, grows to 0.7 over 0.1 s and settles to 0.54 over 0.1 s, a
            // 0.2 s tween. If the tracks last 0.5 s and 0.4 s, the method returns 0.5.
            this._background.scale = Vector2.zero;
            FairyGUIAction.stopAllActions(this._background, false);
            this._background.position = this._backgroundPoint;

            Sequence backgroundSequence = DOTween.Sequence();
            backgroundSequence.target = this._background;
            backgroundSequence.Append(this._background.TweenScale(new Vector2(0.7f, 0.7f), 0.1f).SetEase(Ease.InOutSine));
            backgroundSequence.Append(this._background.TweenScale(new Vector2(0.54f, 0.54f), 0.1f).SetEase(Ease.InOutSine));

            TrackEntry effectTrackEntry = this._effectNode.setAnimationForTrack(0, "ui1" + "A3", false);
            TrackEntry buttonTrackEntry = this._buttonNode.setAnimationForTrack(0, "ui1" + this.buttonTitle, false);
            // Duration(true) includes loops, so the result is the longest of the tween and the two
            // one-shot tracks.
            return Mathf.Max((float)(backgroundSequence.Duration(true)), Mathf.Max(effectTrackEntry.Animation.Duration, buttonTrackEntry.Animation.Duration));
        }

        //保持操作
        public void runStayAnimation()
        {
            // Both "ui2" tracks loop, so there is no end time to return.
            this._background.scale = new Vector2(0.54f, 0.54f);
            FairyGUIAction.stopAllActions(this._background, false);
            this._background.position = this._backgroundPoint;

            TrackEntry effectTrackEntry = this._effectNode.setAnimationForTrack(0, "ui2" + "A3", true);
            TrackEntry buttonTrackEntry = this._buttonNode.setAnimationForTrack(0, "ui2" + this.buttonTitle, true);
        }

        //满足条件操作
        public float runFullAnimation()
        {
            // Six scale steps last 0.3333 + 4 × 0.1 + 0.0667 = 0.8 s. The position sequence has
            // the same timings, so only the scale duration is used. The moves are to points around
            // the zero rest point and end at (0, -1) until the next run method snaps the
            // background back.
            this._background.scale = new Vector2(0.54f, 0.54f);
            FairyGUIAction.stopAllActions(this._background, false);
            this._background.position = this._backgroundPoint;

            Sequence backgroundSequence = DOTween.Sequence();
            backgroundSequence.target = this._background;
            backgroundSequence.Append(this._background.TweenScale(new Vector2(0.62f, 0.62f), 0.33333333f));
            backgroundSequence.Append(this._background.TweenScale(new Vector2(0.56f, 0.52f), 0.1f));
            backgroundSequence.Append(this._background.TweenScale(new Vector2(0.56f, 0.56f), 0.1f));
            backgroundSequence.Append(this._background.TweenScale(new Vector2(0.54f, 0.53f), 0.1f));
            backgroundSequence.Append(this._background.TweenScale(new Vector2(0.55f, 0.55f), 0.1f));
            backgroundSequence.Append(this._background.TweenScale(new Vector2(0.54f, 0.54f), 0.06666667f));

            Sequence backgroundPositionSequence = DOTween.Sequence();
            backgroundPositionSequence.target = this._background;
            backgroundPositionSequence.Append(this._background.TweenMove(new Vector2(0, 5.5f), 0.33333333f));
            backgroundPositionSequence.Append(this._background.TweenMove(new Vector2(0, -7.0f), 0.1f));
            backgroundPositionSequence.Append(this._background.TweenMove(new Vector2(0, 3.5f), 0.1f));
            backgroundPositionSequence.Append(this._background.TweenMove(new Vector2(0, -3.0f), 0.1f));
            backgroundPositionSequence.Append(this._background.TweenMove(new Vector2(0, 2.0f), 0.1f));
            backgroundPositionSequence.Append(this._background.TweenMove(new Vector2(0, -1.0f), 0.06666667f));

            TrackEntry effectTrackEntry = this._effectNode.setAnimationForTrack(0, "ui3" + "A3", false);
            TrackEntry buttonTrackEntry = this._buttonNode.setAnimationForTrack(0, "ui3" + this.buttonTitle, false);
            return Mathf.Max((float)(backgroundSequence.Duration(true)), Mathf.Max(effectTrackEntry.Animation.Duration, buttonTrackEntry.Animation.Duration));
        }

        //最大条件操作
        public float runMaxFullAnimation()
        {
            // Uses the same scale and bounce tweens as runFullAnimation, with the "ui4" stage
            // instead.
            this._background.scale = new Vector2(0.54f, 0.54f);
            FairyGUIAction.stopAllActions(this._background, false);
            this._background.position = this._backgroundPoint;

            Sequence backgroundSequence = DOTween.Sequence();
            backgroundSequence.target = this._background;
            backgroundSequence.Append(this._background.TweenScale(new Vector2(0.62f, 0.62f), 0.33333333f));
            backgroundSequence.Append(this._background.TweenScale(new Vector2(0.56f, 0.52f), 0.1f));
            backgroundSequence.Append(this._background.TweenScale(new Vector2(0.56f, 0.56f), 0.1f));
            backgroundSequence.Append(this._background.TweenScale(new Vector2(0.54f, 0.53f), 0.1f));
            backgroundSequence.Append(this._background.TweenScale(new Vector2(0.55f, 0.55f), 0.1f));
            backgroundSequence.Append(this._background.TweenScale(new Vector2(0.54f, 0.54f), 0.06666667f));

            Sequence backgroundPositionSequence = DOTween.Sequence();
            backgroundPositionSequence.target = this._background;
            backgroundPositionSequence.Append(this._background.TweenMove(new Vector2(0, 5.5f), 0.33333333f));
            backgroundPositionSequence.Append(this._background.TweenMove(new Vector2(0, -7.0f), 0.1f));
            backgroundPositionSequence.Append(this._background.TweenMove(new Vector2(0, 3.5f), 0.1f));
            backgroundPositionSequence.Append(this._background.TweenMove(new Vector2(0, -3.0f), 0.1f));
            backgroundPositionSequence.Append(this._background.TweenMove(new Vector2(0, 2.0f), 0.1f));
            backgroundPositionSequence.Append(this._background.TweenMove(new Vector2(0, -1.0f), 0.06666667f));

            TrackEntry effectTrackEntry = this._effectNode.setAnimationForTrack(0, "ui4" + "A3", false);
            TrackEntry buttonTrackEntry = this._buttonNode.setAnimationForTrack(0, "ui4" + this.buttonTitle, false);
            return Mathf.Max((float)(backgroundSequence.Duration(true)), Mathf.Max(effectTrackEntry.Animation.Duration, buttonTrackEntry.Animation.Duration));
        }
        /// <summary>
        /// Loops the "ui8" stage on both skeletons with no background tween.
        /// </summary>
        public void runMaxStayAnimation()
        {
            this._background.scale = new Vector2(0.54f, 0.54f);
            FairyGUIAction.stopAllActions(this._background, false);
            this._background.position = this._backgroundPoint;

            TrackEntry effectTrackEntry = this._effectNode.setAnimationForTrack(0, "ui8" + "A3", true);
            TrackEntry buttonTrackEntry = this._buttonNode.setAnimationForTrack(0, "ui8" + this.buttonTitle, true);
        }
        public void runMaxTipsAnimation()
        {
            this._background.scale = new Vector2(0.54f, 0.54f);
            FairyGUIAction.stopAllActions(this._background, false);
            this._background.position = this._backgroundPoint;

            // Sets the effect node's colour directly; the stored backgroundColor is not changed.
            this._effectNode.color = Color.white;
            TrackEntry effectTrackEntry = this._effectNode.setAnimationForTrack(0, "ui9" + "A3", true);
            TrackEntry buttonTrackEntry = this._buttonNode.setAnimationForTrack(0, "ui9" + this.buttonTitle, true);
        }

        //点击操作
        public float runTouchAnimation()
        {
            // Grows to 0.7 in 0.0667 s and returns to 0.54 in 0.2667 s, a 0.3333 s tween.
            this._background.scale = new Vector2(0.54f, 0.54f);
            FairyGUIAction.stopAllActions(this._background, false);
            this._background.position = this._backgroundPoint;

            Sequence backgroundSequence = DOTween.Sequence();
            backgroundSequence.target = this._background;
            backgroundSequence.Append(this._background.TweenScale(new Vector2(0.7f, 0.7f), 0.06666667f).SetEase(Ease.InOutSine));
            backgroundSequence.Append(this._background.TweenScale(new Vector2(0.54f, 0.54f), 0.26666668f).SetEase(Ease.InOutSine));

            TrackEntry effectTrackEntry = this._effectNode.setAnimationForTrack(0, "ui5" + "A3", false);
            TrackEntry buttonTrackEntry = this._buttonNode.setAnimationForTrack(0, "ui5" + this.buttonTitle, false);
            return Mathf.Max((float)(backgroundSequence.Duration(true)), Mathf.Max(effectTrackEntry.Animation.Duration, buttonTrackEntry.Animation.Duration));
        }

        //消失操作
        public float runDisappearAnimation()
        {
            // Stretches to (0.64, 0.68) over 0.3333 s, then shrinks to zero over 0.1333 s, 0.4667
            // s in all. The background is left at zero scale, the same scale runAppearAnimation
            // starts from.
            this._background.scale = new Vector2(0.54f, 0.54f);
            FairyGUIAction.stopAllActions(this._background, false);
            this._background.position = this._backgroundPoint;

            Sequence backgroundSequence = DOTween.Sequence();
            backgroundSequence.target = this._background;
            backgroundSequence.Append(this._background.TweenScale(new Vector2(0.64f, 0.68f), 0.33333333f).SetEase(Ease.InOutSine));
            backgroundSequence.Append(this._background.TweenScale(new Vector2(0f, 0f), 0.13333334f).SetEase(Ease.InOutSine));

            TrackEntry effectTrackEntry = this._effectNode.setAnimationForTrack(0, "ui6" + "A3", false);
            TrackEntry buttonTrackEntry = this._buttonNode.setAnimationForTrack(0, "ui6" + this.buttonTitle, false);
            return Mathf.Max((float)(backgroundSequence.Duration(true)), Mathf.Max(effectTrackEntry.Animation.Duration, buttonTrackEntry.Animation.Duration));
        }

        //体力不足操作
        public float runEnergyAnimation()
        {
            // No background tween is built, so the result is just the longer of the two "ui7"
            // tracks.
            this._background.scale = new Vector2(0.54f, 0.54f);
            FairyGUIAction.stopAllActions(this._background, false);
            this._background.position = this._backgroundPoint;

            TrackEntry effectTrackEntry = this._effectNode.setAnimationForTrack(0, "ui7" + "A3", false);
            TrackEntry buttonTrackEntry = this._buttonNode.setAnimationForTrack(0, "ui7" + this.buttonTitle, false);
            return Mathf.Max(effectTrackEntry.Animation.Duration, buttonTrackEntry.Animation.Duration);
        }
    }
}
