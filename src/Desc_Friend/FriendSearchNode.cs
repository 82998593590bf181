/*
 * The add-friend tab. It shows a list of pending requests and, below it, a list of either search
 * results or system recommendations. Reload rebuilds both lists when the node enters the stage and
 * on PendingsDataReloadNotification. RecommendFriendReload rebuilds only the recommendations. Each
 * rebuild resizes its list to fit its rows, and ReloadSize then moves the recommendation group 50
 * units below the request list.
 */
namespace Desc_Friend
{
    using System;
    using System.Collections.Generic;
    using QuavoLin;
    using QuavoLin.NotificationCenter;

    public class FriendSearchNode : UI_FriendSearchNode
    {
        /// <summary>
        /// The setter refills this same instance rather than keeping the caller's dictionary.
        /// </summary>
        private Dictionary<string, FriendData> _searchDatas = new Dictionary<string, FriendData>();

        public FriendSearchNode()
        {
        }

        private void AddToStage()
        {
            this.Reload();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            this.onAddedToStage.Add(new FairyGUI.EventCallback0(this.AddToStage));
            NotificationCenter.Default.Register("PendingsDataReloadNotification", this, delegate (NotificationMessage a) {
                this.Reload();
            });
            NotificationCenter.Default.Register("RecommendFriendReload", this, delegate (NotificationMessage msg) {
                this.ReloadRecommendList();
            });
        }

        public override void Dispose()
        {
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        public void Reload()
        {
            this.ReloadPendingList();
            this.ReloadRecommendList();
        }

        private void ReloadPendingList()
        {
            this.m_requestList.RemoveChildrenToPool();
            Dictionary<string, FriendData> pendingDatas = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.PendingDatas;
            int pendingCount = pendingDatas.Count;
            if (pendingCount > 0)
            {
                foreach (KeyValuePair<string, FriendData> pair in pendingDatas)
                {
                    FriendSearchCellNode node = this.m_requestList.AddItemFromPool() as FriendSearchCellNode;
                    node.FriendData = pair.Value;
                    node.HasRequest = true;
                }
                // ResizeToFit with the row count makes the list exactly as tall as its rows, and
                // ReloadSize relies on that height.
                this.m_requestList.ResizeToFit(pendingCount);
                this.m_hasRequest.selectedPage = "YES";
            }
            else
            {
                // With no pending entries the list is given and sized for one item rather than
                // zero, so the group placed below it keeps a one-row offset.
                this.m_requestList.numItems = 1;
                this.m_requestList.ResizeToFit(1);
                this.m_hasRequest.selectedPage = "NO";
            }
            this.ReloadSize();
        }

        public void ReloadRecommendList()
        {
            this.m_recommendList.RemoveChildrenToPool();
            Dictionary<string, FriendData> shownDatas = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.RecommendDatas;
            // Search results win over recommendations whenever there are any. Setting SearchDatas
            // to an empty dictionary brings recommendations back on the next rebuild.
            if (this._searchDatas.Count > 0)
            {
                shownDatas = this._searchDatas;
                this.m_recommendLabel.text = Common.LocalizedStringForKey("搜索结果", true);
            }
            else
            {
                this.m_recommendLabel.text = Common.LocalizedStringForKey("系统推荐", true);
            }
            this.m_hasRecommend.selectedPage = (shownDatas.Count <= 0) ? "NO" : "YES";
            foreach (KeyValuePair<string, FriendData> pair in shownDatas)
            {
                FriendSearchCellNode node = this.m_recommendList.AddItemFromPool() as FriendSearchCellNode;
                node.FriendData = pair.Value;
                node.HasRequest = false;
            }
            // The recommendation list is also resized to its row count, and 0 rows are passed
            // through as they are.
            this.m_recommendList.ResizeToFit(shownDatas.Count);
            this.ReloadSize();
        }

        private void ReloadSize()
        {
            // For example, a request list at y 100 with a height of 300 puts the group at y 450.
            this.m_group.y = (this.m_requestList.y + this.m_requestList.size.y) + 50f;
        }

        public Dictionary<string, FriendData> SearchDatas
        {
            get
            {
                return this._searchDatas;
            }
            // The setter does not rebuild anything; ReloadRecommendList or Reload must be called
            // afterwards to show the new results.
            set
            {
                this._searchDatas.Clear();
                DictionaryConvert.addEntriesFromDictionary<string, FriendData>(this._searchDatas, value);
            }
        }
    }
}
