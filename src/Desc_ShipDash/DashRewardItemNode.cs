/*
 * Shows one reward tier of the dash reward list: a score label taken from the config's param value
 * and a sub-list of reward cells. ConstructFromResource must run before Config is assigned,
 * because it caches the sub-node and binds RenderListItem. Assigning Config stores it and reloads
 * at once. IsEnd picks the end or normal page of the status controller.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using QuavoLin.NotificationCenter;
using Desc_CommonDashAndFriend;
using Desc_Common;

namespace Desc_ShipDash
{
	public class DashRewardItemNode : UI_DashRewardItemNode
	{
		private List<object> _rewardList;
		private UI_DashSubRewardNode _rewardNode;
		private bool _isEnd;
		private Dictionary<string, object> _config;
		
		public DashRewardItemNode()
		{
		}
		
		public bool IsEnd
		{
			get
			{
				return _isEnd;
			}
			set
			{
				_isEnd = value;
				m_status.selectedPage = _isEnd ? "end" : "normal";
			}
		}
		
		public Dictionary<string, object> Config
		{
			get
			{
				return _config;
			}
			set
			{
				_config = value;
				Reload();
			}
		}
		

		public override void Dispose()
		{
			base.Dispose();
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			_rewardNode = m_subRewardNode as UI_DashSubRewardNode;
			_rewardNode.m_rewardList.itemRenderer = RenderListItem;
		}

		private void Reload()
		{
			_rewardList = DictionaryConvert.listValue(_config, "list");
			// Setting numItems makes the list render each reward through RenderListItem, which
			// reads _rewardList, so the list is stored on the line above first.
			_rewardNode.m_rewardList.numItems = _rewardList.Count;
			int rewardLevel = DictionaryConvert.intValue(_config, "param");
			m_scoreLabel.text = ObjectConvert.toString(rewardLevel);
		}
		
		private void RenderListItem(int index, GObject obj)
        {
            UI_DashRewardCellNode resource = obj as UI_DashRewardCellNode;

            var item = ListConvert.dictionaryValue(_rewardList, index);
            string itemId = DictionaryConvert.stringValue(item, "key");
            int count = DictionaryConvert.intValue(item, "count");

            var itemConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(itemId);
            string iconUrl = DictionaryConvert.stringValue(itemConfig, "url");
            resource.m_icon.url = iconUrl;
            // Positive counts get a plus sign, so 4 shows "+4"; zero and negative counts show the
            // plain number.
            if (count > 0)
            {
                resource.m_countLabel.text = "+" + count;
            }
            else
            {
                resource.m_countLabel.text = string.Empty + count;
            }
        }

	}
}
