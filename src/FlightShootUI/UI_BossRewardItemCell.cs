/*
 * Shows one boss-kill reward tier: a localized title with the required kill count, and a list of
 * reward icons with counts. Setting Config rebuilds the list and the title. Setting IsEnd switches
 * the controller page between end and normal. ConstructFromResource wires the list renderer, so it
 * must run before Config is assigned.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;

namespace FlightShootUI
{
    public class UI_BossRewardItemCell : GComponent
	{
		/// <summary>
		/// 奖励节点
		/// </summary>
		private Desc_CommonDashAndFriend.UI_DashSubRewardNode _rewardNode;

		private List<object> _rewardList;

		public bool IsEnd
		{
			get { return _isEnd; }
			set
			{
				_isEnd = value;
				m_status.selectedPage = _isEnd ? "end" : "normal";
			}
		}

		private bool _isEnd;

		/// <summary>
		/// 配置表
		/// </summary>
		private Dictionary<string,object> _config;
		/// <summary>
		/// Setting this calls Reload right away, so the cell must already have been constructed.
		/// </summary>
		public Dictionary<string, object> Config
		{
			get { return _config; }
			set
			{
				_config = value;
				Reload();
			}
		}
		
		public new const string URL = "ui://1qgszcx7ovq5a";

		public static UI_BossRewardItemCell CreateInstance()
		{
			return (UI_BossRewardItemCell)UIPackage.CreateObject("FlightShootUI","BossRewardItemCell");
		}

		public Controller m_status;
		public GComponent m_rewardNode;
		public GTextField m_titleLabel;
		public GImage m_rightBg;
		public GImage m_middleBg;

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			m_status = GetControllerAt(0);
			m_rewardNode = (GComponent)GetChildAt(0);
			m_titleLabel = (GTextField)GetChildAt(1);
			m_rightBg = (GImage)GetChildAt(2);
			m_middleBg = (GImage)GetChildAt(3);
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			Awake();
		}
		
		public override void Dispose()
		{
			OnDestroy();
			base.Dispose();
		}
		
		/// <summary>
		/// The renderer is attached before any numItems assignment, so every list cell is drawn
		/// through RenderListItem.
		/// </summary>
		private void Awake()
		{
			_rewardNode = m_rewardNode as Desc_CommonDashAndFriend.UI_DashSubRewardNode;
			_rewardNode.m_rewardList.itemRenderer = RenderListItem;
		}

		private void OnDestroy(){}

		/// <summary>
		/// The config needs a list under the key list and an int under the key maxCount. Setting
		/// numItems to the list count makes the list render one cell per entry.
		/// </summary>
		private void Reload()
		{
			_rewardList = DictionaryConvert.listValue(_config, "list");
			_rewardNode.m_rewardList.numItems = _rewardList.Count;
			var killCount = DictionaryConvert.intValue(_config, "maxCount");
			m_titleLabel.text = string.Format(Common.LocalizedStringForKey("Kill [color=#00fff0]{0}[/color] Boss"),killCount);
		}
		
		/// <summary>
		/// The icon URL comes from the object UI config looked up by the entry's key. Positive
		/// counts get a plus sign and other values do not, so 3 shows as +3 and 0 shows as 0.
		/// </summary>
		private void  RenderListItem(int index, GObject obj) {
			Desc_CommonDashAndFriend.UI_DashRewardCellNode cell = obj as Desc_CommonDashAndFriend.UI_DashRewardCellNode;
			Dictionary<string, object> data = ListConvert.dictionaryValue(_rewardList, index);
			string key = DictionaryConvert.stringValue(data, "key");
			int count = DictionaryConvert.intValue(data, "count");
			Dictionary<string, object> uiRewardConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(key);
			var resKey = DictionaryConvert.stringValue(uiRewardConfig, "url");
			cell.m_icon.url = resKey;
			if (count > 0)
			{
				cell.m_countLabel.text = "+" + count;
			}
			else
			{
				cell.m_countLabel.text = "" + count;
			}
		}
	}
}
