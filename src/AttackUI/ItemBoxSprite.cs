/*
 * Drives an item button bound to a monster's skill effect: monsterData chooses which
 * MonsterSkillEffectData to show, and update copies that effect's cooldown, secondary and
 * reloading progress into a progress bar each frame. A status machine (Pick, Stay, Touch, Over,
 * None) follows the item's life, where Pick makes the button visible and None hides it again
 * through invisibleCount. Cooldown and reloading each add one to disableCount while they run, and
 * the button accepts taps only while that count is zero or below. For FollowAttack effects, update
 * fires the skill itself whenever the button is enabled and not cooling down. initUI registers
 * cooldown start and stop notifications on the battle node, and cleanUI removes them.
 */
using GamePlay;
using UnityEngine.SocialPlatforms;
using DG.Tweening;
using FairyGUI;
using UnityEngine;

// FairyGUI control

namespace AttackUI
{
    public class ItemBoxSprite : UI_ItemBoxSprite, SkillBoxSprite, IAttackUI
    {
        /// <summary>
        /// Notification names sent through the battle node's noticeCenter. Receiving them turns
        /// cooldown progress on or off for whichever effect is bound at the time.
        /// </summary>
        public static string ItemBoxCooldownStartNotification = "ItemBoxCooldownStartNotification";
        public static string ItemBoxCooldownStopNotification = "ItemBoxCooldownStopNotification";

        MonsterUnitData _monsterData;
        MonsterSkillEffectData _effectData;

        /// <summary>
        /// _delay is only ever set to zero in this class, so each timed status advances at the next
        /// update after it is entered.
        /// </summary>
        float _currentDelay = 0;
        float _delay = 0;

        GamePlay.HeroData _heroData;
        int _disableCount = 0;
        int _invisibleCount = 0;

        bool _enable = true;
        Color secondaryColor;
        ItemBoxSpriteStatus _status = ItemBoxSpriteStatus.None;
        bool _canUseSkill = false;
        bool _cooldowning = false;
        bool _reloading = false;
        bool _complete = false;

        public MonsterUnitData monsterData
        {
            get
            {
                return _monsterData;
            }
            set
            {
                // The getter still returns the previous monster here. Clearing effectData sets the
                // status to None, which hides the button until a new effect is picked.
                if (monsterData != null)
                {
                    effectData = null;
                }

                _monsterData = value;

                if (monsterData != null)
                {
                    MonsterSkillData monsterSkillData = monsterData.propSkillData;
                    MonsterSkillData monsterSkillDataAttack = monsterData.attackSkillData;

                    // For monsters with an active combiner attack only the prop skill is used. Other
                    // monsters fall back to the attack skill when there is no prop skill.
                    if ((monsterData.getSkillDataType() & MonsterSkillDataType.Combiner) > 0)
                    {
                        // When the chosen skill data is null, effectData is not assigned and keeps
                        // its current value, which is null if a previous monster was cleared
                        // above.
                        if (monsterSkillData != null)
                        {
                            effectData = monsterSkillData.effectData;
                        }
                    }
                    else
                    {
                        if (monsterSkillData != null)
                        {
                            effectData = monsterSkillData.effectData;
                        }
                        else if (monsterSkillDataAttack != null)
                        {
                            effectData = monsterSkillDataAttack.effectData;
                        }
                    }

                    // The icon file is picked by robotIndex; for example, index 4 gives
                    // AttackUIMonsterIcon4.png.
                    m_icon.texture = CacheManager.AddNTexture($"AttackUIMonsterIcon{monsterData.robotIndex}.png");
                }
            }
        }

        public MonsterSkillEffectData effectData
        {
            get
            {
                return _effectData;
            }
            set
            {
                _effectData = value;

                // Syncs the cooldown and reloading flags first, so disableCount is already correct
                // when the status change below can show the button.
                if (effectData != null)
                {
                    if (effectData.cooldownData != null)
                    {
                        cooldowning = effectData.cooldownData.cooldowning;
                    }
                    else
                    {
                        cooldowning = false;
                    }

                    // Reloading counts only when reload data exists and is running.
                    reloading = effectData.reloadingData != null && effectData.reloadingData.cooldowning;

                    // An active effect enters Pick, which shows the button, while an inactive one
                    // goes to None and hides it. The status setter ignores a repeated value, so
                    // assigning another effect in the same status runs no status side effects.
                    if (effectData.isActive)
                    {
                        status = ItemBoxSpriteStatus.Pick;
                    }
                    else
                    {
                        status = ItemBoxSpriteStatus.None;
                    }


                    // The control is opaque only for the prop skill; for every other skill opaque
                    // is cleared.
                    opaque = effectData.skillName == UnitSkill.PropSkill;
                }
                else
                {
                    status = ItemBoxSpriteStatus.None;
                }
            }
        }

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

                // A disabled item button stays visible but dims to 30% opacity.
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

                // Counts active disable reasons: a running cooldown, a running reload and
                // disablePassiveSkill each add one. Example: cooldown and reload both running give
                // 2, and both ending brings it back to 0, which re-enables the button.
                enable = _disableCount <= 0;
            }
        }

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

                // Visibility counter: initUI adds one and a usable skill removes one, so the
                // button shows only between Pick and None.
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
            if (_status == ItemBoxSpriteStatus.Pick)
            {
                _currentDelay += dt;

                if (_currentDelay >= _delay)
                {
                    status = ItemBoxSpriteStatus.Stay;
                }
            }
            else if (_status == ItemBoxSpriteStatus.Touch)
            {
                _currentDelay += dt;

                if (_currentDelay >= _delay)
                {
                    // Touch ends in Stay while the effect is still active. Otherwise it goes to
                    // Over and then to None, which hides the button.
                    if (effectData == null || !effectData.isActive)
                    {
                        status = ItemBoxSpriteStatus.Over;
                    }
                    else
                    {
                        status = ItemBoxSpriteStatus.Stay;
                    }
                }
            }
            else if (_status == ItemBoxSpriteStatus.Over)
            {
                _currentDelay += dt;

                if (_currentDelay >= _delay)
                {
                    status = ItemBoxSpriteStatus.None;
                }
            }

            // Progress polling needs an effect; without one the passive trigger is skipped as
            // well.
            if (effectData == null)
            {
                return;
            }

            // Later sources overwrite the bar: cooldown first, then secondary, then reloading
            // while it runs. Example: cooldown 0.4, secondary 0.7 and an active reload at 0.2
            // leave the bar at 20.
            if (effectData.cooldownData != null)
            {
                cooldowning = effectData.cooldownData.cooldowning;
                percentage = effectData.cooldownData.percentage;
            }

            if (effectData.secondaryData != null)
            {
                percentage = effectData.secondaryData.percentage;
            }

            if (effectData.reloadingData != null)
            {
                reloading = effectData.reloadingData.cooldowning;
                if (reloading)
                {
                    percentage = effectData.reloadingData.percentage;
                }
            }

            // Runs every frame after the flags are refreshed, so a FollowAttack effect fires as
            // soon as its cooldown ends and the button is enabled.
            triggerPassiveSkill();
        }

        public Vector3 touchLocation(InputEvent touch)
        {
            // Converts the touch from this control's local coordinates to world space.
            var vec = FairyGUIConvert.convertToWorldSpace(this, touch.position);
            return vec;
        }
        #endregion

        public void touchEnded(EventContext context)
        {
            triggerCallBack();
        }

        /// <summary>
        /// Returns true only when the listener received skillBoxSpriteTouchEnd. A missing or
        /// inactive effect is rejected silently, while a running secondary cooldown or any counted
        /// disable reason reports skillBoxDisabled.
        /// </summary>
        public bool triggerCallBack()
        {
            if (effectData == null)
            {
                return false;
            }

            if (!effectData.isActive)
            {
                return false;
            }

            if (effectData.secondaryData != null && effectData.secondaryData.cooldowning)
            {
                if (listener != null)
                {
                    listener.skillBoxDisabled(this);
                }
                return false;
            }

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

        /// <summary>
        /// Lowers disableCount for FollowAttack effects only and must be paired with
        /// disablePassiveSkill, or the count drifts. Other skills ignore both calls.
        /// </summary>
        public void enablePassiveSkill()
        {
            if (effectData == null)
            {
                return;
            }

            if (effectData.skillName != UnitSkill.FollowAttack)
            {
                return;
            }

            disableCount--;
        }

        public void disablePassiveSkill()
        {
            if (effectData == null)
            {
                return;
            }

            if (effectData.skillName != UnitSkill.FollowAttack)
            {
                return;
            }

            disableCount++;
        }

        /// <summary>
        /// effectData is non-null here, because update returns before calling this when there is no
        /// effect.
        /// </summary>
        void triggerPassiveSkill()
        {
            if (!enable)
            {
                return;
            }

            if (cooldowning)
            {
                return;
            }

            if (effectData.skillName != UnitSkill.FollowAttack)
            {
                return;
            }

            triggerCallBack();
        }

        #region SkillBoxSprite implement
        /// <summary>
        /// Has no effect if the status is already Touch, since the status setter ignores repeated
        /// values, and the Touch timer is not restarted.
        /// </summary>
        public void useSkill()
        {
            status = ItemBoxSpriteStatus.Touch;
        }

        public void useSecondary()
        {
            // Shows a full bar first. Entering Touch then replaces it with the secondary or reload
            // progress when either one is running.
            percentage = 1;
            status = ItemBoxSpriteStatus.Touch;
        }
        #endregion
        public void deleteNow()
        {
            FairyGUIChild.removeFromParent(this);
        }

        public void handleHeroDataChanged()
        { 

        }

        ItemBoxSpriteStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                // Repeated values return early, so the side effects of entering a status run once
                // per entry.
                if (_status == value)
                {
                    return;
                }
                _status = value;

                _currentDelay = 0;

                // The Touch branch reads oEffectData without a null check, so effectData must be
                // set before useSkill or useSecondary is called.
                var oEffectData = effectData;
                if (_status == ItemBoxSpriteStatus.Pick)
                {
                    // Pick makes the skill usable, which lowers invisibleCount and shows the
                    // button.
                    canUseSkill = true;
                    _delay = 0;
                }
                else if (_status == ItemBoxSpriteStatus.Stay)
                {

                }
                else if (_status == ItemBoxSpriteStatus.Touch)
                {
                    _delay = 0;

                    cooldowning = oEffectData.cooldownData != null && oEffectData.cooldownData.cooldowning;
                    reloading = oEffectData.reloadingData != null && oEffectData.reloadingData.cooldowning;
                    if (oEffectData.secondaryData != null && oEffectData.secondaryData.cooldowning)
                    {
                        percentage = oEffectData.secondaryData.percentage;
                    }

                    // Reload progress is applied last, so it takes precedence over the secondary
                    // progress.
                    if (reloading)
                    {
                        percentage = oEffectData.reloadingData.percentage;
                    }
                }
                else if (_status == ItemBoxSpriteStatus.Over)
                {
                    _delay = 0;
                }
                else if (_status == ItemBoxSpriteStatus.None)
                {
                    // None clears usability, which raises invisibleCount and hides the button.
                    canUseSkill = false;
                }
            }
        }

        /// <summary>
        /// Moves invisibleCount rather than disableCount: for items, usability decides whether the
        /// button is shown at all.
        /// </summary>
        bool canUseSkill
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
                    invisibleCount--;
                }
                else
                {
                    invisibleCount++;
                }
            }
        }

        bool cooldowning
        {
            get
            {
                return _cooldowning;
            }
            set
            {
                if (_cooldowning == value)
                {
                    return;
                }
                _cooldowning = value;

                // A running cooldown counts as one disable reason and releases it when it stops.
                if (_cooldowning)
                {
                    disableCount++;
                }
                else
                {
                    disableCount--;
                }
            }
        }

        bool reloading
        {
            get
            {
                return _reloading;
            }
            set
            {
                if (_reloading == value)
                {
                    return;
                }
                _reloading = value;

                if (_reloading)
                {
                    disableCount++;
                }
                else
                {
                    // When reloading ends, the bar snaps to full, which also plays the completion
                    // action if the bar was not already complete.
                    disableCount--;
                    percentage = 1f;
                }
            }
        }

        float percentage
        {
            set
            {
                // The value is a 0–1 fraction scaled to the bar's 0–100 range; any value of 1 or
                // more counts as complete.
                m_progressBar.value = value * 100;

                complete = value >= 1;
            }
        }

        bool complete
        {
            set
            {
                var prev = _complete;
                _complete = value;

                m_progressComplete.visible = _complete;
                m_maskComplete.visible = _complete;
                m_maskCooldown.visible = !_complete;

                // Runs only when the bar goes from incomplete to complete, so the completion
                // action plays once per fill.
                if (!prev && _complete)
                {
                    FairyGUIAction.runSkillBoxCompleteAction(this);
                }
            }
        }

        /// <summary>
        /// Forwards to the effect's cooldown data and does nothing when there is no effect or no
        /// cooldown data.
        /// </summary>
        public void chargeCooldown(float cooldown)
        {
            if (effectData == null)
            {
                return;
            }

            if (effectData.cooldownData == null)
            {
                return;
            }

            effectData.cooldownData.chargeCooldown(cooldown);
        }

        public void initUI()
        {
            operationType = OperationType.Item;

            onClick.Add(touchEnded);
            // Starts with an empty bar, so the cooldown mask is shown.
            percentage = 0;

            // Starts hidden with a count of 1; the first Pick lowers it to 0.
            invisibleCount++;
            canUseSkill = false;

            // baseNode must be a BattleNode and must be set before initUI.
            var node = (GamePlay.BattleNode)baseNode;
            // The handlers read effectData when the notification arrives, so they act on whichever
            // effect is bound then. The start notification enables cooldown progress and the stop
            // notification pauses it.
            node.noticeCenter.Register(ItemBoxCooldownStartNotification, this, msg =>
           {
               if (effectData == null)
               {
                   return;
               }

               if (effectData.cooldownData == null)
               {
                   return;
               }

               effectData.cooldownData.canCooldown = true;
           });
            node.noticeCenter.Register(ItemBoxCooldownStopNotification, this, msg =>
            {
                if (effectData == null)
                {
                    return;
                }

                if (effectData.cooldownData == null)
                {
                    return;
                }

                effectData.cooldownData.canCooldown = false;
            });
        }

        public void cleanUI()
        {
            var node = (GamePlay.BattleNode)baseNode;
            // Unregisters both handlers by owner before baseNode is cleared, since the node is
            // needed to reach noticeCenter.
            node.noticeCenter.RemoveRegister(this);

            baseNode = null;
            listener = null;
            heroTeamData = null;
        }

        public void battleBegin()
        {

        }
    }
}
