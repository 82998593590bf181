/*
 * A pooled row in the friend list that shows one friend's name, avatar and time since last login,
 * and lets the player give a gift to that friend or claim a gift from them. Setting FriendData
 * redraws the row through Reload, which also adds OnUpdating as a per-frame update so the
 * last-login text stays current until Dispose removes it. Clicking donate or claim locks that
 * button and calls the resource handler. The matching result notification, registered in
 * ConstructFromResource, unlocks the button again while the row still has a parent. Status is
 * pushed in by the owning list and switches the row's edit-mode controller.
 */
namespace Desc_Friend
{
    using Desc_Base;
    using Desc_Common;
    using FairyGUI;
    using Spine;
    using System.Collections.Generic;
    using UnityEngine;
    using QuavoLin;
    using QuavoLin.NotificationCenter;

    public class FriendListCellNode : UI_FriendListCellNode
    {
        /// <summary>
        /// Read by every button handler and by OnUpdating, so it must be set through FriendData
        /// before the row is shown or clicked.
        /// </summary>
        private FriendData _friendData;
        private FriendListNodeStatus _status;

        public FriendListCellNode()
        {
        }

        /// <summary>
        /// Runs on the AcceptHonourResult notification. A row with no parent, such as one removed
        /// to the list's pool, leaves its claim button as it is.
        /// </summary>
        private void AcceptHonourResult()
        {
            if (base.parent == null)
            {
                return;
            }
            this.m_claimButton.touchable = true;
        }

        /// <summary>
        /// A gift can be claimed only when AcceptStatus is Donated. The button stays untouchable
        /// until AcceptHonourResult, so repeated clicks cannot send duplicate claims.
        /// </summary>
        private void ClaimBtnEvent()
        {
            if (this._friendData.AcceptStatus != FriendDataDonateStatus.Donated)
            {
                return;
            }
            this.m_claimButton.touchable = false;
            // The handler takes a list of user ids, so the single id is wrapped in a one-item
            // list.
            List<object> userIds = new List<object>();
            userIds.Add(this._friendData.UserId);
            DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.AcceptHonour(userIds);
        }

        /// <summary>
        /// The notification registrations use this row as their owner key, so the single
        /// RemoveRegister call in Dispose drops both of them.
        /// </summary>
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            this.m_claimButton.onClick.Add(new EventCallback0(this.ClaimBtnEvent));
            this.m_donateButton.onClick.Add(new EventCallback0(this.DonateBtnEvent));
            this.m_deleteButton.onClick.Add(new EventCallback0(this.DeleteBtnEvent));
            NotificationCenter.Default.Register("AcceptHonourResult", this, delegate (NotificationMessage msg) {
                this.AcceptHonourResult();
            });
            NotificationCenter.Default.Register("HandselHonourResult", this, delegate (NotificationMessage msg) {
                this.HandselHonourResult();
            });
        }

        private void DeleteBtnEvent()
        {
            // The friend's user name fills the {0} slot of the localized template before the popup
            // is shown through the popup handler.
            string message = string.Format(Common.LocalizedStringForKey("确认要删除 {0} 么？", true), this._friendData.UserName);
            AlertWindow popup = new AlertWindow(Common.LocalizedStringForKey("好友列表", true), message, AlertWindowStatus.Confirm, delegate {
            }, null);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(popup);
        }

        /// <summary>
        /// Unregistering and removing the per-frame update before base.Dispose stops later
        /// notifications and updates from touching a disposed row.
        /// </summary>
        public override void Dispose()
        {
            NotificationCenter.Default.RemoveRegister(this);
            Timers.inst.Remove(new TimerCallback(this.OnUpdating));
            base.Dispose();
        }

        /// <summary>
        /// A gift can be given only while DonateStatus is Normal. The donate button stays locked
        /// until HandselHonourResult re-enables it.
        /// </summary>
        private void DonateBtnEvent()
        {
            if (this._friendData.DonateStatus != FriendDataDonateStatus.Normal)
            {
                return;
            }
            this.m_donateButton.touchable = false;
            List<object> userIds = new List<object>();
            userIds.Add(this._friendData.UserId);
            DataHandler<ResourceDataHandler, Dictionary<string, object>>.Instance.HandselHonour(userIds);
        }

        /// <summary>
        /// Does for the donate button what AcceptHonourResult does for the claim button, and skips
        /// rows that have no parent in the same way.
        /// </summary>
        private void HandselHonourResult()
        {
            if (base.parent == null)
            {
                return;
            }
            this.m_donateButton.touchable = true;
        }

        /// <summary>
        /// Called once directly from Reload and then every frame. A LastLoginTime of 0 leaves the
        /// label unchanged. The elapsed time is clamped at 0, so if NTPManger's time is 1000 and
        /// the login stamp is 1200, the row shows zero elapsed time rather than a negative value.
        /// </summary>
        private void OnUpdating(object param = null)
        {
            int lastLoginTime = this._friendData.LastLoginTime;
            if (lastLoginTime == 0)
            {
                return;
            }
            int seconds = Mathf.Max(0, NTPManger.Instance.time - lastLoginTime);
            string elapsedText = Common.RemainingTimeWDH(seconds, 3);
            // If RemainingTimeWDH returns an empty string for these seconds, RemainingTimeHMS
            // formats the same value instead.
            if (elapsedText.Length == 0)
            {
                elapsedText = Common.RemainingTimeHMS(seconds, 3);
            }
            this.m_latestLoginLabel.text = string.Format(Common.LocalizedStringForKey("最近登录（{0}前）", true), elapsedText);
        }

        /// <summary>
        /// Redraws every part of the row from _friendData. It is called on each FriendData
        /// assignment, so a pooled row that gets new data is fully overwritten.
        /// </summary>
        private void Reload()
        {
            UI_UserHeadInfoNode headInfo = this.m_headInfo as UI_UserHeadInfoNode;
            headInfo.m_nameLabel.autoSize = AutoSizeType.Both;
            headInfo.m_nameLabel.text = this._friendData.UserName;
            AvatarNode avatarNode = headInfo.m_avatar as AvatarNode;
            bool hadVIP = this._friendData.HadVIP;
            avatarNode.Reload(this._friendData.UserId, ObjectConvert.toString(this._friendData.Avatar, null), hadVIP, true);
            // Both buttons show the same amount: the count of the first entry in the list of
            // reward config 0x3f2. A missing count defaults to 0, which is shown as "+0".
            Dictionary<string, object> rewardConfig = DataHandler<RewardDataHandler, Dictionary<string, object>>.Instance.GetRewardConfig(0x3f2);
            List<object> rewardList = DictionaryConvert.listValue<string, object>(rewardConfig, "list", null);
            Dictionary<string, object> firstReward = ObjectConvert.toDictionary(ListConvert.objectValue<object>(rewardList, 0), null);
            int giftCount = DictionaryConvert.intValue<string, object>(firstReward, "count", 0);
            this.m_donateButton.m_n7.text = "+" + giftCount;
            this.m_claimButton.m_n7.text = "+" + giftCount;
            // The YES and NO pages of m_canAccept and m_canDonate follow the same status checks
            // that ClaimBtnEvent and DonateBtnEvent use to allow a click.
            if (this._friendData.AcceptStatus == FriendDataDonateStatus.Donated)
            {
                this.m_canAccept.selectedPage = "YES";
            }
            else
            {
                this.m_canAccept.selectedPage = "NO";
            }
            if (this._friendData.DonateStatus == FriendDataDonateStatus.Normal)
            {
                this.m_canDonate.selectedPage = "YES";
            }
            else
            {
                this.m_canDonate.selectedPage = "NO";
            }
            // Filling the label immediately means it is already correct before the first per-frame
            // tick.
            this.OnUpdating(null);
            Timers.inst.AddUpdate(new TimerCallback(this.OnUpdating));
            // This replaces the plain name set at the top of Reload. A friend with CanFoster gets
            // the name plus a coloured AVAILABLE tag written in the label's markup.
            if (this._friendData.CanFoster)
            {
                headInfo.m_nameLabel.text = string.Format(Common.LocalizedStringForKey("{0} [color=#9595d5](AVAILABLE)[/color]", true), this._friendData.UserName);
            }
            else
            {
                headInfo.m_nameLabel.text = this._friendData.UserName;
            }
        }

        /// <summary>
        /// The setter redraws at once, so assigning null makes Reload throw when it reads the
        /// friend's fields.
        /// </summary>
        public FriendData FriendData
        {
            get
            {
                return this._friendData;
            }
            set
            {
                this._friendData = value;
                this.Reload();
            }
        }

        /// <summary>
        /// Only EditFriend selects the YES edit page. HasFriend and NoFriend both select NO.
        /// </summary>
        public FriendListNodeStatus Status
        {
            get
            {
                return this._status;
            }
            set
            {
                this._status = value;
                if (this._status == FriendListNodeStatus.EditFriend)
                {
                    this.m_isEditMode.selectedPage = "YES";
                }
                else
                {
                    this.m_isEditMode.selectedPage = "NO";
                }
            }
        }
    }
}
