/*
 * Shows one friend-count reward entry. Assigning Config reloads it: the reward's first item
 * supplies the icon and "+count" labels. The status page is then chosen from the pending friend
 * count and the pending reward data. A click on a claimable entry blocks the button and asks
 * FriendDataHandler to claim. The "ClaimAddRewardResult" notification unblocks it and reloads on
 * success. The registration made in ConstructFromResource is removed in Dispose.
 * ClaimedButtonAnimation plays a shrink-and-pop tween that switches the page while the entry is
 * invisible.
 */
using FairyGUI;
using QuavoLin.NotificationCenter;
using System.Collections.Generic;
using MiviZo;
using DG.Tweening;
using UnityEngine;

namespace Desc_AddFriendReward
{
    public class GrabRewardStatus : UI_GrabRewardStatus
    {
        /// <summary>
        /// These strings are assigned to and compared with m_status.selectedPage, so they must
        /// match that controller's page names.
        /// </summary>
        public const string GrabRewardStatusUnReach = "unReach";
        public const string GrabRewardStatusCanGrabed = "canGrabed";
        public const string GrabRewardStatusHadGrabed = "hadGrabed";

        private Dictionary<string, object> _config;

        /// <summary>
        /// Set true while ClaimedButtonAnimation starts; Reload resets it to false.
        /// </summary>
        public bool Playing;
        
        public GrabRewardStatus() 
        {
        }

        public Dictionary<string, object> Config
        {
            get {
                return _config;
            }
            set {
                _config = value;
                // Setting the config refreshes the labels, icon and status at once.
                Reload();
            }
        }

        public override void Dispose()
        {
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            m_grabReward.onClick.Add(GrabRewardButtonEvent);
            
            // Paired with RemoveRegister(this) in Dispose.
            NotificationCenter.Default.Register("ClaimAddRewardResult", this, (NotificationMessage msg) => { this.ClaimAddRewardResult(msg); });
        }

        private void Reload()
        {
            Playing = false;
            
            // A missing "rewardId" falls back to 0.
            int id = DictionaryConvert.intValue(this._config, "rewardId", 0);
            Dictionary<string, object> rewardConfig = DataHandler<RewardDataHandler,Dictionary<string, object>>
                .Instance.GetRewardConfig(id);
            // Only entry 0 of the reward's "list" supplies the icon and the count.
            Dictionary<string, object> objectDict = ListConvert.dictionaryValue(
                DictionaryConvert.listValue<string, object>(rewardConfig, "list"), 0);
            //获取图标
            string objectKey = DictionaryConvert.stringValue(objectDict, "key");
            m_grabReward.m_countLabel.text = "+" + ObjectConvert.toString(DictionaryConvert.intValue(objectDict, "count"));
            m_rewardCount.text = "+" + ObjectConvert.toString(DictionaryConvert.intValue(objectDict, "count"));
            Dictionary<string, object> objectConfig = DataHandler<ObjectDataHandler,Dictionary<string, object>>
                .Instance.GetObjectUIConfig(objectKey);
            m_energyIcon.url = DictionaryConvert.stringValue(objectConfig, "url");
            
            m_status.selectedPage = this.GetClaimAddRewardStatus();
        }
        
        public string GetClaimAddRewardStatus()
        {
            int fcount = ObjectConvert.toInt(DataHandler<FriendDataHandler,
                Dictionary<string, object>>.Instance.GetUserData("pendingCount"));
            int count = DictionaryConvert.intValue(this._config, "count");
            Dictionary<string, object>pendingData = DataHandler<FriendDataHandler,
                Dictionary<string, object>>.Instance.PendingRewardData;
            // Pending data is keyed by the required count as text, for example "5".
            Dictionary<string, object> statusDict = DictionaryConvert.dictionaryValue(pendingData,
                ObjectConvert.toString(count));
            // With a count of 5: 3 pending friends give unReach; 5 or more give canGrabed if
            // "countReward" is true, and hadGrabed otherwise.
            if (fcount < count) {
                return GrabRewardStatusUnReach;
            } else if (DictionaryConvert.boolValue(statusDict, "countReward")){
                //可以领取
                return GrabRewardStatusCanGrabed;
            } else {
                return GrabRewardStatusHadGrabed;
            }
        }

        private void ClaimAddRewardResult(NotificationMessage msg)
        {
            // Re-enabled whatever the error code, so a failed claim can be tried again; only
            // success reloads.
            m_grabReward.touchable = true;
            HTTPMessage message = (msg.UserInfo as HTTPMessage);
            if (message.ErrorCode == ServerErrorCode.NoError) {
                this.Reload();
            }
        }

        public void GrabRewardButtonEvent()
        {
            int count = DictionaryConvert.intValue(this._config, "count");
            // Clicks on any other page do nothing.
            if (this.m_status.selectedPage == GrabRewardStatusCanGrabed) {
                // Blocked until ClaimAddRewardResult arrives.
                m_grabReward.touchable = false;
                //领取
                DataHandler<FriendDataHandler,
                    Dictionary<string, object>>.Instance.ClaimAddReward(count);
            }
        }
        
        public void ClaimedButtonAnimation()
        {
            Playing = true;
            Sequence s = DOTween.Sequence();
            // Binding the sequence to this entry lets DOTween find it by target.
            s.SetTarget(this);
            // Each step lasts 0.5/7.5 ≈ 0.067 s, about 0.2 s in all. The page switches at zero
            // scale so the change is hidden, then the entry overshoots to 1.2 and settles at 1.
            s.Append(this.TweenScale(new Vector2(0f, 0f), 0.5f/7.5f).SetEase(Ease.InOutSine)).AppendCallback(() => {
                this.m_status.selectedPage = this.GetClaimAddRewardStatus();
            }).Append(this.TweenScale(new Vector2(1.2f, 1.2f), 0.5f/7.5f).SetEase(Ease.InOutSine))
                .Append(this.TweenScale(new Vector2(1f, 1f), 0.5f/7.5f).SetEase(Ease.InOutSine));
        }
    }
}
