/*
 * A FairyGUI button that offers an area ad through a Spine animation and moves through Init,
 * Enter, Stay, Request and Leave states. ReloadAds picks the state from unlock, guide, ad-loading
 * and resource data, and runs from Awake and from most of the registered notifications. The
 * AnimateStatus setter applies visibility, touch, gray and animation for each state. UpdateAnimate
 * runs every frame, keeps the reward label on the "energy" bone and ends the timed Enter and Leave
 * states. The static adsAppear flag links the chosen state back into CanPlayAds.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using Spine.Unity;
using QuavoLin.NotificationCenter;
using DG.Tweening;
using Spine;

namespace Desc_Ads
{
    public class UI_AreaAdsButton : GButton
    {
        /// <summary>
        /// Created in Awake. The setter uses it for every state except Init, so only Init can be
        /// set before Awake has run.
        /// </summary>
        private SkeletonAnimation _adsSa;
        /// <summary>
        /// Looked up in Awake. UpdateAnimate checks it for null, so a skeleton without an "energy"
        /// bone leaves the label where it is.
        /// </summary>
        private Spine.Bone _energyBone;
        /// <summary>
        /// Length in seconds of the animation for the current timed state. It is set only on
        /// entering Enter or Leave.
        /// </summary>
        private float _delay;
        /// <summary>
        /// Seconds since the last state change, added up in UpdateAnimate.
        /// </summary>
        private float _currentDelay = 0f;
        /// <summary>
        /// Writing this field directly skips every side effect of the AnimateStatus setter.
        /// </summary>
        public AreaAdsAnimateStatus _animateStatus;
        private AreaAdsAnimateStatus AnimateStatus
        {
            get
            {
                return this._animateStatus;
            }
            set
            {
                // Setting the same state again does nothing, so repeated ReloadAds calls neither
                // restart an animation nor reset the timer. For example, Stay to Stay leaves the
                // "ui2" loop running.
                if (this._animateStatus == value)
                {
                    return;
                }

                this._animateStatus = value;
                // Each state change restarts the timer used by the timed Enter and Leave states.
                this._currentDelay = 0;

                // Shown in every state except Leave, which hides it below.
                this.m_rewardCount.visible = true;
                // Init hides the button and blocks clicks, and plays no animation.
                if (this._animateStatus == AreaAdsAnimateStatus.Init) {
                    adsAppear = false;
                    this.visible = false;
                    this.touchable = false;
                    this.grayed = false;
                } else if (this._animateStatus == AreaAdsAnimateStatus.Enter) {
                    adsAppear = true;
                    this.visible = true;
                    this.touchable = false;
                    this.grayed = false;
                    // "ui1" plays once on track 0.
                    TrackEntry enterEntry = _adsSa.setAnimationForTrack(0, "ui1", false, 0f);
                    // Enter lasts as long as "ui1"; UpdateAnimate then moves to Stay.
                    this._delay = enterEntry.Animation.Duration;
                } else if (this._animateStatus == AreaAdsAnimateStatus.Stay) {
                    // Stay loops "ui2" and is the only state that accepts clicks.
                    _adsSa.setAnimationForTrack(0, "ui2", true, 0f);
                    adsAppear = true;
                    this.visible = true;
                    this.touchable = true;
                    this.grayed = false;
                } else if (this._animateStatus == AreaAdsAnimateStatus.Request) {
                    // Request keeps the same loop but grays the button and blocks clicks while an
                    // ad loads.
                    _adsSa.setAnimationForTrack(0, "ui2", true, 0f);
                    adsAppear = true;
                    this.visible = true;
                    this.touchable = false;
                    this.grayed = true;
                } else if (this._animateStatus == AreaAdsAnimateStatus.Leave) {
                    // With adsAppear already false here, CanPlayAds applies the stricter entry
                    // threshold from now on. The button stays visible while "ui3" plays.
                    adsAppear = false;
                    this.visible = true;
                    this.touchable = false;
                    this.m_rewardCount.visible = false;
                    TrackEntry leaveEntry = _adsSa.setAnimationForTrack(0, "ui3", false, 0f);
                    // Leave lasts as long as "ui3"; UpdateAnimate then moves to Init.
                    this._delay = leaveEntry.Animation.Duration;
                }
            }
        }
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
        }

        public override void Dispose()
        {
            // OnDestroy runs first, so the per-frame update and the notification handlers stop
            // before the base object is disposed.
            this.OnDestroy();
            base.Dispose();
        }

        public void Awake()
        {
            // Awake does the setup that ConstructFromResource leaves out, and it must run before
            // any state other than Init is set.
            this.onClick.Add(this.AdsBtnEvent);
            this.m_status.selectedPage = "someAds";
            this._adsSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_158", 2f, m_billBoardSa);
            this._energyBone = this._adsSa.skeleton.FindBone("energy");
            // Runs every frame until OnDestroy removes it; Dispose calls OnDestroy.
            Timers.inst.AddUpdate(this.UpdateAnimate);
            this.ReloadAds();
            
            NotificationCenter.Default.Register("FinishWatchingAdsResult", this, (NotificationMessage msg) => { this.FinishWatchingAdsEvent(msg); });
            NotificationCenter.Default.Register("PlayAdResult", this, (NotificationMessage msg) => { this.PlayAdResult(msg); });
            NotificationCenter.Default.Register("RequestAdResult", this, (NotificationMessage msg) => { this.ReloadAds(); });
            NotificationCenter.Default.Register("ResourcesDataReloadNotification", this, (NotificationMessage msg) => { this.ReloadAds(); });
            NotificationCenter.Default.Register("ReloadData", this, (NotificationMessage msg) => { this.ReloadAds(); });
        }

        private void OnDestroy()
        {
            this.stopAllActions(false);
            Timers.inst.Remove(this.UpdateAnimate);
            NotificationCenter.Default.RemoveRegister(this);
        }

        /// <summary>
        /// Static, so it is shared by every instance and outlives this button.
        /// </summary>
        public static bool adsAppear = false;
        
        private bool CanPlayAds()
        {
            bool unlocked = DataHandler<UnlockSystemDataHandler,
                Dictionary<string, object>>.Instance.IsSystemUnlocked("ads");
            // Returns false when the ads system is locked, when a guide is running, or when the ad
            // manager is in neither Success nor Request.
            if (!unlocked) {
                return false;
            }
            
            if (DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.IsGuiding)
            {
                return false;
            }
            
            AdsStatus adsStatus = SingletonData<AdsManager>.Instance.status;
            if (adsStatus != AdsStatus.Success && adsStatus != AdsStatus.Request) {
                return false;
            }
            
            // Example: with adsAppear false and areaAds at 1, energy 5 gives true and energy 6
            // gives false. With adsAppear true, energy 14 gives true and energy 15 gives false.
            int resoureCount = DataHandler<ResourceDataHandler,
                Dictionary<string, object>>.Instance.GetResourceData("energy").Count;
            ResourceData data = DataHandler<ResourceDataHandler,
                Dictionary<string, object>>.Instance.GetResourceData("areaAds");
            
            // Hysteresis: once shown the button stays up while energy is under 15, but it first
            // appears only at 5 or less. Both cases need areaAds count above 0.
            if (adsAppear) {
                return data.Count > 0 && resoureCount < 15;
            } else {
                return data.Count > 0 && resoureCount <= 5;
            }
            
        }
        
        private void ReloadAds()
        {
            bool canPlay = this.CanPlayAds();
            // When ads can't play, a shown button leaves through its "ui3" animation and a hidden
            // one stays in Init.
            if (!canPlay) {
                if (adsAppear) {
                    this.AnimateStatus = AreaAdsAnimateStatus.Leave;
                } else {
                    this.AnimateStatus = AreaAdsAnimateStatus.Init;
                }
                return;
            }
            
            // CanPlayAds has already ruled out every status except Request and Success.
            AdsStatus adsStatus = SingletonData<AdsManager>.Instance.status;
            // While an ad is still loading, the button keeps a grayed state if it is already
            // shown, and does not appear if hidden.
            if (adsStatus == AdsStatus.Request) {
                if (adsAppear) {
                    this.AnimateStatus = AreaAdsAnimateStatus.Request;
                } else {
                    this.AnimateStatus = AreaAdsAnimateStatus.Init;
                }
            } else if (adsStatus == AdsStatus.Success) {
                // A hidden button first plays Enter, which UpdateAnimate turns into Stay when
                // "ui1" ends.
                if (adsAppear) {
                    this.AnimateStatus = AreaAdsAnimateStatus.Stay;
                } else {
                    this.AnimateStatus = AreaAdsAnimateStatus.Enter;
                }
            }
        }
        
        private void AdsBtnEvent()
        {
            Debug.Log("看区域地图中的广告");
            // If ShowVideoAd returns false, nothing changes and the button stays clickable.
            bool succ = SingletonData<AdsManager>.Instance.ShowVideoAd();
            if (succ) {
                // Clicks stay blocked until a result notification reloads the state.
                this.touchable = false;
            }
        }

        private void UpdateAnimate(object param)
        {
            if (this._energyBone != null)
            {
                // The bone's world position is converted through the skeleton into world space,
                // then into the label's node space, and the result is set as the label's position.
                Vector3 global = new Vector3(_energyBone.WorldX, _energyBone.WorldY, 0);
                global = _adsSa.convertToWorldSpace(global);
                this.m_rewardCount.xy = this.m_rewardCount.convertToNodeSpace(global);
                // The label follows the "energy" bone each frame: position, inverted rotation and
                // scale.
                this.m_rewardCount.rotation = -_energyBone.WorldRotationX;
                this.m_rewardCount.scaleX = _energyBone.ScaleX;
                this.m_rewardCount.scaleY = _energyBone.ScaleY;
            }

            // Time adds up in every state, but only Enter and Leave read it. Example: if "ui1"
            // lasts 0.8 s, at 60 fps Stay follows after about 48 frames.
            this._currentDelay += UnityEngine.Time.deltaTime;
            if (_animateStatus == AreaAdsAnimateStatus.Enter) {
                if (this._currentDelay >= this._delay) {
                    AnimateStatus = AreaAdsAnimateStatus.Stay;
                }
            } else if (_animateStatus == AreaAdsAnimateStatus.Leave) {
                // Moving to Init at the end of "ui3" hides the button.
                if (this._currentDelay >= this._delay) {                    
                    AnimateStatus = AreaAdsAnimateStatus.Init;
                }
            }
        }

        private void PlayAdResult(NotificationMessage msg)
        {
            // UserInfo is read as a bool. True claims the area ad reward, and ReloadAds runs on
            // either outcome.
            bool status = ObjectConvert.toBool(msg.UserInfo);
            if (status)
            {
                DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.FinishWatchingAds(PlayAdsType.Area);
            }

            this.ReloadAds();
        }
        
        private void FinishWatchingAdsEvent(NotificationMessage msg)
        {
            // Walks "config", then "areaAds", then "rewardId" in the resource config, and fetches
            // that reward's "list". The whole list is shown in one RewardWindow. This handler does
            // not call ReloadAds.
            Dictionary<string, object> resourceConfig = DictionaryConvert.dictionaryValue(
                DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.GetConfig(), 
                "config");
            Dictionary<string, object> areaAdsConfig = DictionaryConvert.dictionaryValue(resourceConfig, "areaAds");
            int rewardId = DictionaryConvert.intValue(areaAdsConfig, "rewardId");
            Dictionary<string, object> rewardConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(rewardId);
            List<object> rewardList = DictionaryConvert.listValue(rewardConfig, "list");
            Dictionary<string, object> rewards = new Dictionary<string, object>();
            rewards.Add("title", Common.LocalizedStringForKey("获得"));
            rewards.Add("rewards", rewardList);
            List<object> datas = new List<object>(){rewards};
            
            RewardWindow rewardWindow = new RewardWindow(datas);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(rewardWindow);
        }

        public static UI_AreaAdsButton CreateInstance()
        {
            // The cast holds only if the package's "AreaAdsButton" component is bound to this
            // class.
            return (UI_AreaAdsButton)UIPackage.CreateObject("Desc_Ads", "AreaAdsButton");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // The controller and both children are taken by index, so their order must match the
            // component's layout.
            m_status = base.GetControllerAt(0);
            m_billBoardSa = (GGraph)GetChildAt(0);
            m_rewardCount = (GTextField)GetChildAt(1);
        }
        
        public const string URL = "ui://q6bo87d2nmwo2";

        public Controller m_status;
        public GGraph m_billBoardSa;
        public GTextField m_rewardCount;
    }
}
