/*
 * Drives the ship-skill button. Each update copies the ship's energy fraction into a progress bar,
 * and reaching full energy sets a complete flag. That flag swaps the completed and cooldown masks,
 * runs runSkillBoxCompleteAction, spawns a one-shot effect and lets the guide gesture appear.
 * Visibility and enablement are reference counts: the box is hidden or dimmed while invisibleCount
 * or disableCount is above zero, and the private canUseSkill and cooldowning flags move those
 * counts by one per change. A click reaches the listener only once energy is complete, and
 * useSkill resets energy to restart charging. initUI must run before runChargeAnimation, because
 * it creates the spine animation, and cleanUI drops the references.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using GamePlay;
using Desc_Base;
using Spine;
using Spine.Unity;

namespace AttackUI
{
    public class ShipBoxSprite : UI_ShipBoxSprite, AttackUI.SkillBoxSprite, IAttackUI
    {
        /// <summary>
        /// Energy source for the bar; while it is null, update does nothing and triggerCallBack
        /// returns false.
        /// </summary>
        public ShipMultiplyData shipMultiplyData;
        
        private bool _enable = true;
        private int _disableCount = 0;
        private int _invisibleCount = 0;
        private bool _showGuide = false;
        private bool _canUseSkill = false;
        private bool _cooldowning = false;
        private bool _complete = false;
        
        /// <summary>
        /// Created in initUI on m_completeGraph and used by runChargeAnimation; cleanUI sets it
        /// back to null.
        /// </summary>
        private SkeletonAnimation _sa = null;
        private GuideGesturesNode _gestureNode;
        
        #region SkillBoxSprite
        public OperationType operationType { get; set; }

        public bool enable
        {
            get {
                return _enable;
            }
            set
            {
                if (_enable == value)
                {
                    return;
                }
                _enable = value;
                // A disabled box stays visible but faded to 30% opacity; the early return above
                // skips redundant alpha writes.
                this.alpha = _enable ? 1f : 0.3f;
            }
        }
        public HeroTeamData heroTeamData { get; set; }
        public HeroData heroData { get; set; }
        public SkillBoxSpriteDelegate listener { get; set; }
        public BaseNode baseNode { get; set; }
        
        public int disableCount {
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
                // Several sources can disable at once: two increments give 2, and one decrement
                // leaves 1, which still keeps the box disabled until the count reaches 0 or below.
                enable = _disableCount <= 0;
            }
        }
        public int invisibleCount {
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
                // Same counting rule as disableCount, but it hides the box instead of fading it.
                visible = _invisibleCount <= 0;
            }
        }
        public BattleCacheManager cacheMgr
        {
            get
            {
                // The cast requires baseNode to belong to a BattleScene, and baseNode must be set
                // before this is read.
                BattleScene s = (BattleScene)baseNode.baseScene;
                return s.cacheMgr;
            }
        }

        public void update(float dt)
        {
            if (shipMultiplyData == null)
            {
                return;
            }
            // The percentage setter recomputes complete on every frame.
            percentage = shipMultiplyData.energyPercent;
            // The guide is requested once per charge because _showGuide stays true until
            // hideGuideGesture. showGuideGesture sets it even when initGuideGesture creates no
            // node, so the request is not retried each frame.
            if (complete && !_showGuide) {
                showGuideGesture();
            }
        }

        public Vector3 touchLocation(InputEvent touch)
        {
            Vector3 v = touch.position;
            return this.convertToWorldSpace(v);
        }
        
        public void touchEnded(EventContext context)
        {
            triggerCallBack();
        }
        
        /// <summary>
        /// Returns true only when the listener was told of a touch on a fully charged, enabled box.
        /// </summary>
        public bool triggerCallBack()
        {
            if (shipMultiplyData == null)
            {
                return false;
            }
            
            if (!complete)
            {
                return false;
            }
            
            // A charged but disabled box still reports to the listener through skillBoxDisabled,
            // yet counts as not triggered.
            if (!enable)
            {
                if (listener != null) {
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
        
        public void useSkill()
        {
            // On the next update the bar reads 0, so complete falls to false and the cooldown mask
            // returns.
            shipMultiplyData.currentEnergy = 0;
            hideGuideGesture();
        }
        
        public void useSecondary(){}

        public void deleteNow()
        {
            this.removeFromParent();
        }

        public void handleHeroDataChanged(){}
        #endregion

        #region private function
        private bool canUseSkill
        {
            get
            {
                return this._canUseSkill;
            }
            set
            {
                // Skipping unchanged values keeps the counters balanced, since each real
                // transition adds or removes exactly one.
                if (this._canUseSkill == value) {
                    return;
                }
                this._canUseSkill = value;
                if (this._canUseSkill)
                {
                    invisibleCount -= 1;
                }
                else
                {
                    invisibleCount += 1;
                }
            }
        }
        private bool cooldowning
        {
            get
            {
                return this._cooldowning;
            }
            set {
                if (this._cooldowning == value) {
                    return;
                }
                this._cooldowning = value;
                if (this._cooldowning)
                {
                    // Cooldown acts as one disable source: entering it adds 1, and leaving it
                    // removes that 1.
                    disableCount += 1;
                }
                else
                {
                    disableCount -= 1;
                }
            }
        }
        private float percentage
        {
            set {
                // Energy comes as a fraction and the bar uses 0 to 100, so 0.75 shows as 75.
                m_progressBar.value = value * 100;
                // Any value of 1 or more counts as complete, so overfilled energy such as 1.2
                // behaves like 1.
                complete = value >= 1;
            }
        }

        private bool complete
        {
            get
            {
                return this._complete;
            }
            set {
                // The old value is kept so the effects play only on a false-to-true change; the
                // per-frame writes of true don't replay them.
                bool tmp = this._complete;
                this._complete = value;
                m_progressComplete.visible = this._complete;
                m_maskComplete.visible = this._complete;
                m_maskCooldown.visible = !this._complete;
                if (!tmp && this._complete)
                {
                    this.runSkillBoxCompleteAction();
                    this.runCompleteAnimation();
                }
            }
        }

        public void runChargeAnimation()
        {
            // Stops any running show action so a repeated call restarts the effect.
            m_completeGraph.stopAllActions(false);
            m_completeGraph.visible = true;
            TrackEntry tt = _sa.setAnimationForTrack(0, "ui1", false, 0);
            // Keeps the graph shown for exactly the length of the "ui1" clip.
            m_completeGraph.runShowActionByDuration(tt.Animation.Duration, false);
        }

        private void runCompleteAnimation()
        {
            // Each completion takes a fresh effect from the battle cache and adds it to
            // m_completeGraph's parent.
            SkeletonAnimation a = cacheMgr.getSkeletonAnimationGGraph("eft_ui_134", false, null);
            a.graph.scale = CacheUtils.SpineScale;
            m_completeGraph.parent.AddChild(a.graph);
            a.runRemoveActionByAnimationWithGraph("ui2");
        }

        #endregion
        
        #region IAttackUI
        public void initUI()
        {
            operationType = OperationType.ShipSkill;
            this.onClick.Add(this.touchEnded);
            // Sets the starting state (empty bar, cooldown mask) without the completion effects,
            // because complete does not rise.
            this.percentage = 0;
            // The box starts hidden with invisibleCount at 1.
            invisibleCount += 1;
            // _canUseSkill already starts false, so this assignment returns early and leaves the
            // count at 1.
            canUseSkill = false;
            _sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_134", 0.5f, m_completeGraph);
            m_completeGraph.scale = CacheUtils.SpineScale;
        }
        public void cleanUI()
        {
            // Disposes the guide node before the other references are dropped.
            cleanGuideGesture();
            m_completeGraph.stopAllActions(false);
            _sa = null;
            baseNode = null;
            listener = null;
            heroTeamData = null;
        }
        public void battleBegin()
        {
        }
        #endregion
        
        #region Guide
        public void initGuideGesture()
        {
            if (this._gestureNode != null)
            {
                return;
            }
            BattleData data = (BattleData)this.baseNode.baseData;
            AreaData d = DataHandler<AreaDataHandler, Dictionary<string, object>>
                .Instance.GetCurrentAreaData();
            // The gesture is created only when the current area's id is 1 or lower; otherwise
            // _gestureNode stays null.
            if (d.AreaId > 1) {
                return;
            }
            
            this._gestureNode = UI_GuideGesturesNode.CreateInstance() as GuideGesturesNode;
            this.AddChild(this._gestureNode);
            this._gestureNode.PlayDownAnimation();
            // Places the hand half its width plus 15 to the right, and 55 above the box.
            this._gestureNode.xy = new Vector2(this._gestureNode.size.x / 2f + 15, -55);
        }
        public void showGuideGesture(object param = null) {
            // The gesture is never shown for an uncharged box.
            if (!complete)
            {
                return;
            }
            if (this._gestureNode != null) {
                this._gestureNode.visible = true;
            } else {
                // The first show builds the node, which starts its down animation; later shows
                // only toggle visibility.
                this.initGuideGesture();
            }
            _showGuide = true;
        }
        public void hideGuideGesture() {
            if (this._gestureNode != null) {
                this._gestureNode.visible = false;
            }
            _showGuide = false;
        }
        public void cleanGuideGesture() {
            if (this._gestureNode != null) {
                this._gestureNode.Dispose();
                // Clearing the field lets initGuideGesture build a new node later.
                this._gestureNode = null;
            }
        }
        #endregion
    }
}
