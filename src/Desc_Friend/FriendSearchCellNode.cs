/*
 * One row in the add-friend tab. It is used for pending requests (HasRequest true) and for
 * recommended or searched players (HasRequest false). The request button checks four cases in
 * order: the player is already a friend, the player is in the handler's requests, CanAddToPending
 * allows a new request, or none of these. Each case either shows a popup or sends a call. A button
 * that sent a call stays locked until an add or confirm result notification unlocks it.
 */
namespace Desc_Friend
{
    using Desc_Base;
    using FairyGUI;
    using System.Collections.Generic;
    using UnityEngine;
    using QuavoLin;
    using QuavoLin.NotificationCenter;

    public class FriendSearchCellNode : UI_FriendSearchCellNode
    {
        private FriendData _friendData;
        private bool _hasRequest;

        public FriendSearchCellNode()
        {
        }

        /// <summary>
        /// The notification content is not checked, so an add result for any user unlocks this
        /// row's request button.
        /// </summary>
        private void AddFriendResult()
        {
            this.m_requestButton.touchable = true;
        }

        private void CancelBtnEvent()
        {
            AlertWindow popup = new AlertWindow(Common.LocalizedStringForKey("添加好友", true), Common.LocalizedStringForKey("是否取消申请？", true), AlertWindowStatus.Confirm, delegate {
            }, null);
            DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(popup);
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            this.m_cancelButton.onClick.Add(new EventCallback0(this.CancelBtnEvent));
            this.m_requestButton.onClick.Add(new EventCallback0(this.RequestBtnEvent));
            NotificationCenter.Default.Register("FriendAddFriendResultNotification", this, delegate (NotificationMessage a) {
                this.AddFriendResult();
            });
            NotificationCenter.Default.Register("FriendConfirmFriendResultNotification", this, delegate (NotificationMessage msg) {
                // A confirm result also unlocks the button, which covers the case where a click
                // confirmed an incoming request.
                this.m_requestButton.touchable = true;
            });
        }

        public override void Dispose()
        {
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        private void Reload()
        {
            this.m_nameLabel.text = this._friendData.UserName;
            AvatarNode avatarNode = this.m_avatar as AvatarNode;
            bool hadVIP = this._friendData.HadVIP;
            avatarNode.Reload(this._friendData.UserId, ObjectConvert.toString(this._friendData.Avatar, null), hadVIP, true);
        }

        private void RequestBtnEvent()
        {
            if (DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.GetFriendById(this._friendData.UserId) != null)
            {
                // The error code's string form is used as the localization key for the popup text.
                AlertWindow popup = new AlertWindow(Common.LocalizedStringForKey("添加好友", true), Common.LocalizedStringForKey(ObjectConvert.toString(ServerErrorCode.HAS_ALREADY_BEEN_FRIEND, null), true), AlertWindowStatus.Confirm, null, null);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(popup);
            }
            else if (DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.GetRequestById(this._friendData.UserId) != null)
            {
                // This user is already in the handler's requests, so the click confirms that
                // request directly instead of sending a new one.
                DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.ConfirmFriend(this._friendData.UserId, true);
                this.m_requestButton.touchable = false;
            }
            else if (DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.CanAddToPending(this._friendData.UserId))
            {
                // The id is copied into a local so the popup callback adds the id shown at click
                // time, even if this pooled row gets new FriendData before the player confirms.
                int userId = this._friendData.UserId;
                string confirmText = string.Format(Common.LocalizedStringForKey("是否添加 {0} 为好友？", true), this._friendData.UserName);
                AlertWindow popup = new AlertWindow(Common.LocalizedStringForKey("添加好友", true), confirmText, AlertWindowStatus.Confirm, delegate {
                    DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.AddFriend(userId);
                    this.m_requestButton.touchable = false;
                }, null);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(popup);
            }
            else
            {
                // Reached when CanAddToPending returns false; the player sees the already-applied
                // error text.
                AlertWindow popup = new AlertWindow(Common.LocalizedStringForKey("添加好友", true), Common.LocalizedStringForKey(ObjectConvert.toString(ServerErrorCode.HAS_ALREADY_APPLIED, null), true), AlertWindowStatus.Confirm, null, null);
                DataHandler<PopupDataHandler, Dictionary<string, object>>.Instance.ShowWindow(popup);
            }
        }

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
        /// Only switches the m_hasRequest controller page; the request-button logic does not read
        /// this flag.
        /// </summary>
        public bool HasRequest
        {
            get
            {
                return this._hasRequest;
            }
            set
            {
                this._hasRequest = value;
                if (this._hasRequest)
                {
                    this.m_hasRequest.selectedPage = "YES";
                }
                else
                {
                    this.m_hasRequest.selectedPage = "NO";
                }
            }
        }
    }
}
