/*
 * The tab container of the friend window. It links itself to the embedded FriendListNode, reacts
 * to tab changes and notifications, and drives the new-item badges on the request and list tab
 * buttons. MessageViewReload computes both badges from the message and friend handlers and hides
 * each badge while its own tab is open. Leaving or entering the request tab marks friend messages
 * as viewed, and entering it also rebuilds the request rows.
 */
namespace Desc_Friend
{
    using Desc_Base;
    using FairyGUI;
    using System;
    using System.Collections.Generic;
    using QuavoLin;
    using QuavoLin.NotificationCenter;

    public class FriendNode : UI_FriendNode
    {
        /// <summary>
        /// Holds the result of the latest badge check; OnChanged clears it when the player leaves
        /// the request tab.
        /// </summary>
        private bool _hasNew;

        public FriendNode()
        {
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            this.m_tab.onChanged.Add(new EventCallback0(this.OnChanged));
            FriendListNode node = this.m_friendListNode as FriendListNode;
            // Gives the list view a back reference so its add-friend button can switch this node's
            // tab controller.
            node.FriendNode = this;
            NotificationCenter.Default.Register("RequestDataReloadNotification", this, delegate (NotificationMessage a) {
                this.ReloadRequestList();
            });
            // A claimed gift can change whether any unclaimed friend is left, so the badges are
            // recomputed here.
            NotificationCenter.Default.Register("AcceptHonourResult", this, delegate (NotificationMessage msg) {
                this.MessageViewReload();
            });
        }

        public override void Dispose()
        {
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        /// <summary>
        /// For example, if there are unread friend messages while the request tab is open, HasNew
        /// ends up false and the request badge shows NO. The badge animation plays whatever the
        /// result is.
        /// </summary>
        public void MessageViewReload()
        {
            this.HasNew = DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.HasFriendMessage();
            if (this.m_tab.selectedPage.Equals(FriendWindow.FriendWindowFriendTabRequest))
            {
                this.HasNew = false;
            }
            this.m_friendRequestButton.m_hasNew.selectedPage = !this.HasNew ? "NO" : "YES";
            NewIconNode node = this.m_friendRequestButton.m_newLabel as NewIconNode;
            node.PlayUI1();
            // The list-tab badge shows while GetUnClaimedFriend returns a friend, unless the list
            // tab is the one currently selected.
            FriendData unClaimedFriend = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.GetUnClaimedFriend();
            if (this.m_tab.selectedPage.Equals(FriendWindow.FriendWindowFriendTabList))
            {
                unClaimedFriend = null;
            }
            this.m_friendListTabButton.m_hasNew.selectedPage = (unClaimedFriend != null) ? "YES" : "NO";
        }

        /// <summary>
        /// ViewMessage("friendMessage") is called both on leaving and on entering the request tab,
        /// so messages added while the tab was open are also marked as viewed.
        /// </summary>
        private void OnChanged()
        {
            if (this.m_tab.previousPage.Equals(FriendWindow.FriendWindowFriendTabRequest))
            {
                this._hasNew = false;
                DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.ViewMessage("friendMessage");
            }
            if (this.m_tab.selectedPage.Equals(FriendWindow.FriendWindowFriendTabRequest))
            {
                // The request rows are rebuilt on entry so they reflect the current RequestDatas.
                FriendRequestNode node = this.m_friendRequestNode as FriendRequestNode;
                node.ReloadRequestList();
                DataHandler<MessageDataHandler, Dictionary<string, object>>.Instance.ViewMessage("friendMessage");
            }
        }

        public void Reload()
        {
            this.ReloadRequestList();
        }

        /// <summary>
        /// Refreshes the friend list view's status, not the request rows. FriendRequestNode
        /// rebuilds its own rows on the same RequestDataReloadNotification.
        /// </summary>
        public void ReloadRequestList()
        {
            FriendListNode node = this.m_friendListNode as FriendListNode;
            node.ReloadStatus();
        }

        public bool HasNew
        {
            get
            {
                return this._hasNew;
            }
            // The setter is private, so only MessageViewReload can change the flag.
            private set
            {
                this._hasNew = value;
            }
        }
    }
}
