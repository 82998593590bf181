/*
 * The friends tab of the friend window. It holds a friend-count label, a pooled list of
 * FriendListCellNode rows, and a settings button that toggles edit mode. ReloadFriendList rebuilds
 * the rows from FriendDataHandler's FriendDatas during construction and on each
 * FriendDataReloadNotification. ReloadStatus then derives HasFriend or NoFriend from the friend
 * count and pushes that status to every row. Being added to the stage asks the handler to reload
 * its summary.
 */
namespace Desc_Friend
{
    using FairyGUI;
    using System;
    using System.Collections.Generic;
    using QuavoLin;
    using QuavoLin.NotificationCenter;

    public class FriendListNode : UI_FriendListNode
    {
        /// <summary>
        /// Assigned by FriendNode in its own ConstructFromResource. The add-friend button uses it
        /// to switch the parent's tab.
        /// </summary>
        private FriendNode _friendNode;
        private FriendListNodeStatus _status;

        public FriendListNode()
        {
        }

        /// <summary>
        /// Depends on FriendNode having been assigned. Otherwise reading its m_tab throws.
        /// </summary>
        private void AddFriendBtnEvent()
        {
            this.FriendNode.m_tab.selectedPage = FriendWindow.FriendWindowFriendTabAdd;
        }

        private void AddToStage()
        {
            DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.ReloadSummary(true);
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            this.m_settingButton.onClick.Add(new EventCallback0(this.SettingBtnEvent));
            this.m_addFriendButton.onClick.Add(new EventCallback0(this.AddFriendBtnEvent));
            this.onAddedToStage.Add(new EventCallback0(this.AddToStage));
            this.ReloadFriendList();
            NotificationCenter.Default.Register("FriendDataReloadNotification", this, delegate (NotificationMessage a) {
                this.ReloadFriendList();
            });
        }

        public override void Dispose()
        {
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        private void ReloadFriendList()
        {
            Dictionary<string, FriendData> friendDatas = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.FriendDatas;
            Dictionary<string, object> config = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.GetConfig();
            // The cap comes from the nested config → max entry and defaults to 0 when missing. For
            // example, 3 friends and a max of 50 fill the template with 3 and 50.
            int maxFriends = DictionaryConvert.intValue<string, object>(DictionaryConvert.dictionaryValue<string, object>(config, "config", null), "max", 0);
            this.m_countLabel.text = string.Format(Common.LocalizedStringForKey("好友数：{0}/{1}", true), friendDatas.Count, maxFriends);
            // Rows go back to the pool before the refill so they are reused. Each row's FriendData
            // setter then redraws it.
            this.m_list.m_list.RemoveChildrenToPool();
            foreach (KeyValuePair<string, FriendData> pair in friendDatas)
            {
                FriendListCellNode node = this.m_list.m_list.AddItemFromPool() as FriendListCellNode;
                node.FriendData = pair.Value;
                // Rows first get the status from before the rebuild. ReloadStatus below recomputes
                // the status and pushes it to every row again.
                node.Status = this._status;
            }
            this.ReloadStatus();
        }

        private void ReloadListStatus()
        {
            foreach (GObject child in this.m_list.m_list.GetChildren())
            {
                FriendListCellNode node = child as FriendListCellNode;
                node.Status = this._status;
            }
        }

        /// <summary>
        /// Replaces whatever the current status is, including EditFriend, with HasFriend or
        /// NoFriend based only on the friend count.
        /// </summary>
        public void ReloadStatus()
        {
            Dictionary<string, FriendData> friendDatas = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.FriendDatas;
            if (friendDatas.Count > 0)
            {
                this._status = FriendListNodeStatus.HasFriend;
            }
            else
            {
                this._status = FriendListNodeStatus.NoFriend;
            }
            // The controller page index is the enum's integer value, so the pages of m_status must
            // be in the same order as FriendListNodeStatus.
            this.m_status.selectedIndex = ObjectConvert.toInt(this._status, 0);
            this.ReloadListStatus();
        }

        /// <summary>
        /// Flips between HasFriend and EditFriend and updates the settings button page to match.
        /// With NoFriend the status stays the same, but the controller and rows are still
        /// refreshed.
        /// </summary>
        private void SettingBtnEvent()
        {
            if (this._status == FriendListNodeStatus.HasFriend)
            {
                this._status = FriendListNodeStatus.EditFriend;
                this.m_settingButton.m_status.selectedPage = "Edit";
            }
            else if (this._status == FriendListNodeStatus.EditFriend)
            {
                this._status = FriendListNodeStatus.HasFriend;
                this.m_settingButton.m_status.selectedPage = "Normal";
            }
            this.m_status.selectedIndex = ObjectConvert.toInt(this._status, 0);
            this.ReloadListStatus();
        }

        public FriendNode FriendNode
        {
            get
            {
                return this._friendNode;
            }
            set
            {
                this._friendNode = value;
            }
        }
    }
}
