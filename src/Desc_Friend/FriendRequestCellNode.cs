/*
 * One row in the incoming friend-request list, showing the sender's avatar and name, an unread
 * badge, and confirm and refuse buttons. Confirm calls ConfirmFriend with true immediately. Refuse
 * first asks through a popup and calls ConfirmFriend with false only if the player agrees. Either
 * path locks both buttons until FriendConfirmFriendResultNotification unlocks them.
 */
namespace Desc_Friend
{
    using Desc_Base;
    using FairyGUI;
    using System;
    using System.Collections.Generic;
    using QuavoLin;
    using QuavoLin.NotificationCenter;

    public class FriendRequestCellNode : UI_FriendRequestCellNode
    {
        private FriendData _friendData;

        public FriendRequestCellNode()
        {
        }

        private void ConfirmBtnEvent()
        {
            this.m_confirmButton.touchable = false;
            this.m_refuseButton.touchable = false;
            DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.ConfirmFriend(this._friendData.UserId, true);
        }

        /// <summary>
        /// The message is not read, so a confirm result for any request unlocks this row's buttons.
        /// </summary>
        private void ConfirmFriendResult(NotificationMessage msg)
        {
            this.m_confirmButton.touchable = true;
            this.m_refuseButton.touchable = true;
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            this.m_confirmButton.onClick.Add(new EventCallback0(this.ConfirmBtnEvent));
            this.m_refuseButton.onClick.Add(new EventCallback0(this.RefuseBtnEvent));
            NotificationCenter.Default.Register("FriendConfirmFriendResultNotification", this, delegate (NotificationMessage msg) {
                this.ConfirmFriendResult(msg);
            });
        }

        public override void Dispose()
        {
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        /// <summary>
        /// The unread badge shows YES unless the friendMessage record for this user id has viewed
        /// set to true. A missing record counts as not viewed.
        /// </summary>
        private void Reload()
        {
            this.m_nameLabel.text = this._friendData.UserName;
            AvatarNode avatarNode = this.m_avatar as AvatarNode;
            bool hadVIP = this._friendData.HadVIP;
            avatarNode.Reload(this._friendData.UserId, ObjectConvert.toString(this._friendData.Avatar, null), hadVIP, true);
            bool viewed = DictionaryConvert.boolValue<string, object>(DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.GetMessageData("friendMessage", ObjectConvert.toString(this._friendData.UserId, null), false), "viewed", false);
            this.m_hasNew.selectedPage = !viewed ? "YES" : "NO";
            // Only starts the new-label animation when the badge selected above is on its YES
            // page.
            this.PlayAnimation();
        }

        private void RefuseBtnEvent()
        {
            // The buttons are locked only inside the confirm callback, so closing the popup
            // another way leaves them usable.
            AlertWindow popup = new AlertWindow(Common.LocalizedStringForKey("好友请求", true), Common.LocalizedStringForKey("是否拒绝对方的邀请？", true), AlertWindowStatus.Confirm, delegate {
                DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.ConfirmFriend(this._friendData.UserId, false);
                this.m_confirmButton.touchable = false;
                this.m_refuseButton.touchable = false;
            }, null);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(popup);
        }

        public FriendData FriendData
        {
            get
            {
                return this._friendData;
            }
            // Setting null makes Reload throw when it reads the user name.
            set
            {
                this._friendData = value;
                this.Reload();
            }
        }

        public void PlayAnimation()
        {
            if (!this.m_hasNew.selectedPage.Equals("YES"))
            {
                return;
            }
            NewLabelIconNode newIconNode = this.m_newIcon as NewLabelIconNode;
            newIconNode.PlayUI1();
        }
    }
}
