/*
 * Drives a hero skill button in the battle UI: it polls the bound HeroData for energy level and
 * percentage, draws the percentage as a progress bar and reports taps to a SkillBoxSpriteDelegate.
 * Energy changes feed a small status machine (Appear, Full, MaxFull, Energy and Touch settling
 * into Stay or MaxStay) that update advances. When Full settles, a swipe-gesture hint is scheduled
 * for ten seconds later. Usability is counted rather than flagged: canUseSkill and other callers
 * move disableCount, and the button is enabled only while that count is zero or below. initUI must
 * run first, start() begins polling, and cleanUI cancels the hint timer and drops references.
 */
using GamePlay;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using DG.Tweening;
using FairyGUI;
using System;
using Desc_Base;
using Random = UnityEngine.Random;
using UnityEngine;

// FairyGUI control

namespace AttackUI
{
    public class HeroSkillBoxSprite : UI_HeroSkillBoxSprite, SkillBoxSprite, IAttackUI
    {

        /// <summary>
        /// _currentDelay accumulates dt while a timed status is active and is compared against
        /// _delay. The status setter resets both to zero, and nothing else here sets _delay, so
        /// each timed status moves on at the next update call.
        /// </summary>
        float _currentDelay = 0;
        float _delay = 0;

        GamePlay.HeroData _heroData;
        int _disableCount = 0;
        int _invisibleCount = 0;

        bool _enable = true;
        bool _canUseSkill = false;
        HeroSkillBoxSpriteStatus _status = HeroSkillBoxSpriteStatus.None;

        int _currentEnergyLevel = 0;
        float _currentEnergyPercentage = 0;

        /// <summary>
        /// Remembers the last completion state, so the completion action runs only when the bar
        /// goes from incomplete to complete.
        /// </summary>
        bool _complete = false;

        /// <summary>
        /// Gesture hint node, created lazily by initGuideGesture and reused afterwards. It is null
        /// until then and again after cleanGuideGesture.
        /// </summary>
        Desc_Base.GuideGesturesNode _gestureNode;

        #region SkillBoxSprite实现
        public OperationType operationType
        {
            get;
            set;
        }

        public bool enable
        {
            get
            {
                return _enable;
            }
            set
            {
                if (_enable == value)
                {
                    return;
                }
                _enable = value;

                // A disabled button stays visible but dims to 30% opacity.
                this.alpha = _enable ? 1 : 0.3f;
            }
        }

        public HeroTeamData heroTeamData
        {
            get;
            set;
        }

        public HeroData heroData
        {
            get
            {
                return _heroData;
            }
            set
            {
                _heroData = value;
                // Assigning a non-null hero loads its icon and fully charges its energy through
                // handleHeroDataChanged.
                handleHeroDataChanged();
            }
        }

        public SkillBoxSpriteDelegate listener
        {
            get;
            set;
        }

        public BaseNode baseNode
        {
            get;
            set;
        }

        /// <summary>
        /// Counts the outstanding reasons the button is disabled, so callers must increment and
        /// decrement in pairs. Example: initUI raises it to 1, and energy arriving (canUseSkill
        /// true) lowers it back to 0, which enables the button.
        /// </summary>
        public int disableCount
        {
            get
            {
                return _disableCount;
            }
            set
            {
                if (_disableCount == value)
                {
                    return;
                }
                _disableCount = value;

                enable = _disableCount <= 0;
            }
        }

        /// <summary>
        /// Uses the same counting scheme for visibility: the button is hidden while any hide
        /// request is outstanding.
        /// </summary>
        public int invisibleCount
        {
            get
            {
                return _invisibleCount;
            }
            set
            {
                if (_invisibleCount == value)
                {
                    return;
                }
                _invisibleCount = value;

                visible = _invisibleCount <= 0;
            }
        }

        public BattleCacheManager cacheMgr
        {
            get
            {
                // Requires baseNode to be set and its scene to be a BattleScene, otherwise the
                // cast throws.
                var scene = (GamePlay.BattleScene)baseNode.baseScene;
                return scene.cacheMgr;
            }
        }

        public void update(float dt)
        {
            // Nothing is polled until start() moves the status off None, so update calls made
            // before then leave the bar and status untouched.
            if (_status == HeroSkillBoxSpriteStatus.None)
            {
                return;
            }

            if (heroData == null)
            {
                return;
            }

            // These assignments run their setters, which may change status, canUseSkill and the
            // progress bar before the branches below read _status.
            currentEnergyLevel = heroData.currentEnergyLevel;
            currentEnergyPercentage = heroData.currentEnergyPercentage;

            if (_status == HeroSkillBoxSpriteStatus.Appear)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = HeroSkillBoxSpriteStatus.Stay;
                }
            }
            else if (_status == HeroSkillBoxSpriteStatus.Full)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = HeroSkillBoxSpriteStatus.Stay;
                    // Removing first keeps a single pending hint timer even when Full is reached
                    // repeatedly. The hint then appears once after 10 seconds unless cleaned up.
                    Timers.inst.Remove(showGuideGesture);
                    Timers.inst.Add(10, 1, showGuideGesture);
                }
            }
            else if (_status == HeroSkillBoxSpriteStatus.MaxFull)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = HeroSkillBoxSpriteStatus.MaxStay;
                }
            }
            else if (_status == HeroSkillBoxSpriteStatus.Energy)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = HeroSkillBoxSpriteStatus.Stay;
                }
            }
            else if (_status == HeroSkillBoxSpriteStatus.Touch)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = HeroSkillBoxSpriteStatus.Stay;
                    // Using the skill hides the hint until the next Full settles and reschedules
                    // it.
                    hideGuideGesture();
                }
            }
        }

        public Vector3 touchLocation(InputEvent touch)
        {
            // Converts the touch from this control's local coordinates to world space.
            var vec = FairyGUIConvert.convertToWorldSpace(this, touch.position);
            return vec;
        }
        #endregion

        #region HeroSkillBoxSprite 特有的shutle机制
        public void touchEnded(EventContext context)
        {
            triggerCallBack();
        }

        /// <summary>
        /// Returns true only when the listener received skillBoxSpriteTouchEnd.
        /// </summary>
        public bool triggerCallBack()
        {
            // With no energy the tap is ignored silently, without the disabled callback.
            if (!canUseSkill)
            {
                return false;
            }

            // The button has energy, but another disable reason is still counted, so the listener
            // is told the tap was rejected.
            if (!enable)
            {
                if (listener != null)
                {
                    listener.skillBoxDisabled(this);
                }
                return false;
            }

            if (listener != null)
            {
                listener.skillBoxSpriteTouchEnd(this);
                return true;
            }

            return false;
        }
        #endregion

        #region HeroSkillBoxSprite 特有的skill机制
        public void useSkill()
        {
            // Syncs the cached energy from heroData before entering Touch. A pending level change
            // is therefore applied now, instead of replacing Touch on the next update.
            update(0);
            status = HeroSkillBoxSpriteStatus.Touch;

            baseNode.baseScene.soundManager.addSound("HeroSkillTrigger");
        }

        public void useSecondary()
        {

        }
        #endregion

        public void deleteNow()
        {
            FairyGUIChild.removeFromParent<HeroSkillBoxSprite>(this);
        }

        public void handleHeroDataChanged()
        {
            if (heroData != null)
            {
                // The icon file name comes from the skin id; for example, skin 12 gives
                // AttackUIHeroIcon12.png.
                m_icon.texture = CacheManager.AddNTexture($"AttackUIHeroIcon{heroData.skinId}.png");
                // A newly bound hero starts with full energy.
                heroData.fullChargeEnergy();
            }

            // Has no effect while the status is still None.
            update(0);
        }

        /// <summary>
        /// Each change of usability moves disableCount by one in the matching direction. The
        /// equality guard keeps repeated assignments from unbalancing the count.
        /// </summary>
        public bool canUseSkill
        {
            get
            {
                return _canUseSkill;
            }
            set
            {
                if (_canUseSkill == value)
                {
                    return;
                }
                _canUseSkill = value;

                if (_canUseSkill)
                {
                    disableCount--;
                }
                else
                {
                    disableCount++;
                }

            }
        }

        HeroSkillBoxSpriteStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;

                _delay = 0;
                _currentDelay = 0;
            }
        }

        int currentEnergyLevel
        {
            get
            {
                return _currentEnergyLevel;
            }
            set
            {
                if (_currentEnergyLevel == value)
                {
                    return;
                }
                _currentEnergyLevel = value;

                // Reaching the maximum level selects MaxFull, which settles to MaxStay; any other
                // positive level selects Full. Example with a maximum of 3: going from 2 to 3
                // gives MaxFull, and from 3 to 2 gives Full. Dropping to 0 leaves the status as it
                // is but clears canUseSkill.
                if (currentEnergyLevel == heroData.maxEnergyLevel)
                {
                    status = HeroSkillBoxSpriteStatus.MaxFull;
                }
                else if (currentEnergyLevel > 0)
                {
                    status = HeroSkillBoxSpriteStatus.Full;
                }

                canUseSkill = currentEnergyLevel > 0;
            }
        }

        float currentEnergyPercentage
        {
            get
            {
                return _currentEnergyPercentage;
            }
            set
            {
                if (_currentEnergyPercentage == value)
                {
                    return;
                }
                _currentEnergyPercentage = value;
                // The percentage is a 0–1 fraction, while the progress bar takes 0–100.
                percentage = _currentEnergyPercentage;
            }
        }

        public void start()
        {
            status = HeroSkillBoxSpriteStatus.Appear;
        }

        void chargeEnergy(float energy)
        {
            if (heroData == null)
            {
                return;
            }

            heroData.chargeEnergy(energy);
            // Only a settled button flashes into Energy, and it returns to Stay on the next
            // update.
            if (status == HeroSkillBoxSpriteStatus.Stay)
            {
                status = HeroSkillBoxSpriteStatus.Energy;
            }
        }

        public void chargeCooldown(float cooldown)
        {
            if (heroData == null)
            {
                return;
            }

            heroData.chargeCooldown(cooldown);
            if (status == HeroSkillBoxSpriteStatus.Stay)
            {
                status = HeroSkillBoxSpriteStatus.Energy;
            }
        }

        public void collect(float energy, string animate, Vector3 pos)
        {
            // The effect is added to this button's parent one sorting order below the button, at
            // pos converted into the parent's coordinate space.
            var sa = cacheMgr.getSkeletonAnimationGGraph("eft_resource_7");
            var graph = sa.graph;
            parent.AddChild(graph);
            graph.sortingOrder = this.sortingOrder - 1;
            graph.position = FairyGUIConvert.convertToNodeSpace(parent, pos);
            // The given animation loops for the whole flight.
            sa.setAnimationForTrack(0, animate, true);

            var fSpeed = FloatConvert.toMP(30);
            // fTime grows with the distance from the effect to the button. Energy is credited and
            // the effect removed once the flight ends.
            var fTime = Vector3.Distance(graph.position, position) / fSpeed;

            // The sequence only times the flight: it credits the energy once fTime has elapsed and
            // removes the effect when it completes. The tweens below do the movement, fade and
            // shrink to half size over the same duration.
            var seq = DOTween.Sequence();
            seq.target = graph;
            seq.AppendInterval(fTime);
            seq.AppendCallback(() =>
            {
                chargeEnergy(energy);
            });
            seq.OnComplete(() =>
            {
                FairyGUIChild.removeFromParent(graph);
            });

            var tweener = graph.TweenMove(position, fTime).SetEase(Ease.InOutSine);
            var tweener2 = graph.TweenFade(0, fTime).SetEase(Ease.InOutSine);
            var tweener3 = graph.TweenScale(new Vector2(0.5f, 0.5f), fTime).SetEase(Ease.InOutSine);
        }

        float percentage
        {
            set
            {
                m_progressBar.value = value * 100;

                // Any value of 1 or more counts as complete.
                complete = value >= 1;
            }
        }

        bool complete
        {
            set
            {
                var prev = _complete;
                _complete = value;

                // The complete state shows the full bar and complete mask and hides the cooldown
                // mask; the incomplete state does the reverse.
                m_progressComplete.visible = _complete;
                m_maskComplete.visible = _complete;
                m_maskCooldown.visible = !_complete;

                if (!prev && _complete)
                {
                    FairyGUIAction.runSkillBoxCompleteAction(this);
                }
            }
        }

        public void initUI()
        {
            operationType = OperationType.HeroSkill;

            onClick.Add(touchEnded);
            // Starts the bar full, which also plays the completion action once, because _complete
            // was false.
            percentage = 1;

            disableCount++;//默认能量为空，不可使用操作技能
        }

        public void cleanUI()
        {
            cleanGuideGesture();
            baseNode = null;
            listener = null;
            heroTeamData = null;
        }

        public void battleBegin()
        {

        }

        public void initGuideGesture()
        {
            if (_gestureNode != null)
            {
                return;
            }

            var bData = (GamePlay.BattleData)baseNode.baseData;
            // The hint is only offered while the flight-shoot battle count is below 2.
            var flightShootBattleCount = DataHandler<BattleDataHandler, Dictionary<string, object>>.Instance.GetFlightShootBattleCount();
            if (flightShootBattleCount >= 2)
            {
                return;
            }

            //play下滑手势动画
            _gestureNode = UI_GuideGesturesNode.CreateInstance() as GuideGesturesNode;
            AddChild(_gestureNode);
            _gestureNode.PlayDownAnimation();
            // Places the hint 55 units above the button's top edge, offset right by half the
            // hint's width plus 15.
            _gestureNode.xy = new Vector2(_gestureNode.size.x / 2 + 15, -55);
        }

        /// <summary>
        /// param matches the Timers callback signature and is not read.
        /// </summary>
        public void showGuideGesture(object param = null)
        {
            // No hint is shown while there is no energy to spend.
            if (currentEnergyLevel <= 0)
            {
                return;
            }

            if (_gestureNode != null)
            {
                _gestureNode.visible = true;
            }
            else
            {
                initGuideGesture();
            }
        }

        public void hideGuideGesture()
        {
            if (_gestureNode != null)
            {
                _gestureNode.visible = false;
            }
        }

        public void cleanGuideGesture()
        {
            // Cancels any pending hint before disposing, so a scheduled callback cannot recreate
            // the node after cleanup.
            Timers.inst.Remove(showGuideGesture);

            if (_gestureNode != null)
            {
                _gestureNode.Dispose();
                _gestureNode = null;
            }
        }
    }
}
