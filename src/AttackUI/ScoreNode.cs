/*
 * Shows the score multiplier display and animates it according to MultiplyRuleState. Entering a
 * speed-up state (ring or skill) from a non-speed-up state plays a start effect and keeps the
 * label pulsing, and leaving for a non-speed-up state stops that. Switching directly between the
 * two speed-up states only changes the looping effect and the label tint. initUI must run before
 * ruleState changes, because the setter drives the spine effects that initUI creates.
 */
using GamePlay;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using FairyGUI;
using Spine.Unity;

namespace AttackUI
{
    public class ScoreNode : UI_ScoreNode, IAttackUI
    {
        SkeletonAnimation _effectSa1;
        SkeletonAnimation _effectSa2;

        MultiplyRuleState _ruleState;
        public MultiplyRuleState ruleState
        {
            get
            {
                return _ruleState;
            }
            set
            {
                if (_ruleState == value)
                {
                    return;
                }

                var oRuleState = _ruleState;
                _ruleState = value;

                // Ring and Skill count as one speed-up phase. Examples: Normal to Ring starts the
                // actions, Ring to Skill neither stops nor starts them, and Skill to Normal stops
                // them.
                if ((oRuleState == MultiplyRuleState.SpeedUpByRing && _ruleState != MultiplyRuleState.SpeedUpBySkill) ||
                    (oRuleState == MultiplyRuleState.SpeedUpBySkill && _ruleState != MultiplyRuleState.SpeedUpByRing))
                {
                    runSpeedUpStopAction();
                }

                if ((_ruleState == MultiplyRuleState.SpeedUpByRing && oRuleState != MultiplyRuleState.SpeedUpBySkill) ||
                    (_ruleState == MultiplyRuleState.SpeedUpBySkill && oRuleState != MultiplyRuleState.SpeedUpByRing))
                {
                    runSpeedUpStartAction();
                }

                if (_ruleState == MultiplyRuleState.SpeedUpByRing)
                {
                    _effectSa2.setAnimationForTrack(0, "ui4", true);
                    // Ring speed-up gives the label a yellow tint, and skill speed-up below gives
                    // it a magenta one.
                    m_label.color = new Color(251 / 255.0f, 244 / 255.0f, 44 / 255.0f);
                }
                else if (_ruleState == MultiplyRuleState.SpeedUpBySkill)
                {
                    _effectSa2.setAnimationForTrack(0, "ui5", true);
                    m_label.color = new Color(251 / 255.0f, 83 / 255.0f, 251 / 255.0f);
                }
                else
                {
                    m_label.color = Color.white;
                }
            }
        }

        public void initUI()
        {
            _effectSa1 = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_134", 0.5f, m_effect1Graph);
            m_effect1Graph.scale = CacheUtils.SpineScale;
            _effectSa1.setAnimationForTrack(0, "ui3");

            _effectSa2 = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_134", 0.5f, m_effect2Graph);
            m_effect2Graph.scale = CacheUtils.SpineScale;
            // Effect 2 loops ui4, and the setter switches it to ui5 during skill speed-up.
            _effectSa2.setAnimationForTrack(0, "ui4", true);
        }

        public void cleanUI()
        {
            // Stops running tweens on the icon, label and effect 1; effect 2 is not included.
            FairyGUIAction.stopAllActions(m_icon);
            FairyGUIAction.stopAllActions(m_label);
            FairyGUIAction.stopAllActions(m_effect1Graph);
        }

        public void battleBegin()
        {
            ruleState = MultiplyRuleState.Normal;
        }

        public void update(float dt)
        {

        }

        void runSpeedUpStartAction()
        {
            FairyGUIAction.stopAllActions(m_icon);
            var seq1 = DOTween.Sequence();
            seq1.target = m_icon;
            // The icon pops to 1.3 and then settles at 1.2, each step lasting 4 frames at 60 fps
            // (about 0.067 s). The sequence's target is the icon, the same object later passed to
            // stopAllActions.
            seq1.Append(m_icon.TweenScale(new Vector2(1.3f, 1.3f), 4.0f / 60.0f));
            seq1.Append(m_icon.TweenScale(new Vector2(1.2f, 1.2f), 4.0f / 60.0f));

            m_effect1Graph.visible = true;
            var ta = _effectSa1.setAnimationForTrack(0, "ui3", false);
            // Effect 1 replays ui3 once and is shown for that animation's duration.
            FairyGUIAction.runShowActionByDuration(m_effect1Graph, ta.Animation.Duration);

            m_effect2Graph.visible = true;

            FairyGUIAction.stopAllActions(m_label);
            var seq2 = DOTween.Sequence();
            seq2.target = m_label;
            seq2.Append(m_label.TweenScale(new Vector2(1.2f, 1.2f), 4.0f / 60.0f));
            seq2.Append(m_label.TweenScale(new Vector2(1.0f, 1.0f), 4.0f / 60.0f));
            // The label pulses between 1.2 and 1.0 without end, until the stop action or cleanUI
            // stops it.
            seq2.SetLoops(-1);
        }

        void runSpeedUpStopAction()
        {
            FairyGUIAction.stopAllActions(m_icon);
            // Eases the icon and the label back to normal size over 0.1 s and hides both effects.
            m_icon.TweenScale(new Vector2(1, 1), 0.1f);

            m_effect1Graph.visible = false;

            m_effect2Graph.visible = false;

            FairyGUIAction.stopAllActions(m_label);
            m_label.TweenScale(new Vector2(1, 1), 0.1f);
        }
    }
}
