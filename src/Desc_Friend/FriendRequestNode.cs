/*
 * The incoming-requests tab. It rebuilds a pooled list of FriendRequestCellNode rows from
 * FriendDataHandler's RequestDatas whenever FriendNode opens this tab and on each
 * RequestDataReloadNotification.
 */
namespace Desc_Friend
{
    using FairyGUI;
    using System;
    using System.Collections.Generic;
    using QuavoLin;
    using QuavoLin.NotificationCenter;

    public class FriendRequestNode : UI_FriendRequestNode
    {
        public FriendRequestNode()
        {
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            NotificationCenter.Default.Register("RequestDataReloadNotification", this, delegate (NotificationMessage a) {
                this.ReloadRequestList();
            });
        }

        public override void Dispose()
        {
            NotificationCenter.Default.RemoveRegister(this);
            base.Dispose();
        }

        public void ReloadRequestList()
        {
            Dictionary<string, FriendData> requestDatas = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.RequestDatas;
            // Rows return to the pool first, so an empty result leaves no old rows behind and
            // m_isEmpty shows the empty page.
            this.m_list.m_list.RemoveChildrenToPool();
            if (requestDatas.Count > 0)
            {
                this.m_isEmpty.selectedPage = "NO";
                // With two requests the template's {0} becomes 2. When there are no requests, the
                // header keeps its previous text.
                this.m_topLabel.text = string.Format(Common.LocalizedStringForKey("收到的邀请：{0}", true), requestDatas.Count);
                foreach (KeyValuePair<string, FriendData> pair in requestDatas)
                {
                    FriendRequestCellNode node = this.m_list.m_list.AddItemFromPool() as FriendRequestCellNode;
                    node.FriendData = pair.Value;
                }
            }
            else
            {
                this.m_isEmpty.selectedPage = "YES";
            }
        }
    }
}
