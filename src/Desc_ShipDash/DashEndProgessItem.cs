/*
 * Shows one milestone on a dash end-progress bar: a score label and a sub-node listing rewards,
 * with a highlight animation when the milestone is reached. ConstructFromResource must run first,
 * because it caches the sub-node and binds the list renderer that Reload relies on. Assigning
 * Config rebuilds the reward list and resets every animated part to its unreached look.
 * PlayGetAnimation then runs only once, until the next Config assignment clears its guard. IsEnd
 * switches the status controller between its end and middle pages.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using QuavoLin.NotificationCenter;
using Desc_CommonDashAndFriend;
using Desc_Common;

namespace Desc_ShipDash
{
	public class DashEndProgessItem : UI_DashEndProgessItem
	{
		private List<object> _rewardList;
		private UI_DashSubRewardNode _rewardNode;
		private Dictionary<string, object> _config;
		public bool IsGet = false;
		/// <summary>
		/// Guards PlayGetAnimation so that repeated calls between Config assignments start the
		/// pulse only once; Reload clears it.
		/// </summary>
		private bool _isPlayGet = false;
		private bool _isEnd = false;

		public DashEndProgessItem()
		{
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

		public bool IsEnd
		{
			get
			{
				return _isEnd;
			}
			set
			{
				_isEnd = value;
				m_status.selectedPage = _isEnd ? "end" : "middle";
			}
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			_rewardNode = m_rewardNode as UI_DashSubRewardNode;
			_rewardNode.m_rewardList.itemRenderer = RenderListItem;
		}


		/// <summary>
		/// Setting numItems makes the list call RenderListItem for each row, so _rewardList must be
		/// stored first. Reload then puts back the start state that PlayGetAnimation animates from:
		/// the mask is hidden at alpha 0, the reached icon is hidden at scale 2, and the reward
		/// node is at its 0.73 rest scale.
		/// </summary>
		private void Reload()
		{
			_rewardList = DictionaryConvert.listValue(_config, "list");
			_rewardNode.m_rewardList.numItems = _rewardList.Count;
			int rewardLevel = DictionaryConvert.intValue(_config, "param");
			m_scoreNode.m_scoreLabel.text = ObjectConvert.toString(rewardLevel);
			_rewardNode.m_reachedIcon.visible = false;
			_rewardNode.m_mask.visible = false;
            _rewardNode.m_mask.alpha = 0;
            _rewardNode.scale = new Vector2(0.73f, 0.73f);
            _rewardNode.m_mask.scale = new Vector2(1f, 1f);
            _rewardNode.m_reachedIcon.scale = new Vector2(2f, 2f);
			_isPlayGet = false;
		}

        private void RenderListItem(int index, GObject obj)
        {
            UI_DashRewardCellNode resource = obj as UI_DashRewardCellNode;

            var item = ListConvert.dictionaryValue(_rewardList, index);
            string itemId = DictionaryConvert.stringValue(item, "key");
            int count = DictionaryConvert.intValue(item, "count");

            // The icon URL comes from the UI config of the item named by the reward's key.
            var itemConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig(itemId);
            string iconUrl = DictionaryConvert.stringValue(itemConfig, "url");
            resource.m_icon.url = iconUrl;
            // Positive counts get a plus sign, so 5 shows "+5"; zero and negative counts show the
            // plain number, so 0 shows "0" and -3 shows "-3".
            if (count > 0)
            {
                resource.m_countLabel.text = "+" + count;
            }
            else
            {
                resource.m_countLabel.text = string.Empty + count;
            }
        }

        public void PlayGetAnimation()
        {
            if (_isPlayGet)
            {
                return;
            }
            
            _isPlayGet = true;
            _rewardNode.m_reachedIcon.visible = true;
            _rewardNode.m_mask.visible = true;
            // All four sequences start together, are targeted at this item and last 0.2 seconds.
            // The reward node goes from 0.73 up to 0.876 (1.2 times its rest scale) and back. The
            // score node goes to 1.2 and back, and the reached icon goes from its reset scale of 2
            // to 1.08 and then 1. The mask waits 0.1 seconds and then fades to full opacity.
            var rewardNodePulse = DOTween.Sequence();
            rewardNodePulse.SetTarget(this).Append(m_rewardNode.TweenScale(new Vector2(0.876f, 0.876f),0.1f).SetEase(DG.Tweening.Ease.InSine)).Append(m_rewardNode.TweenScale(new Vector2(0.73f, 0.73f),0.1f).SetEase(DG.Tweening.Ease.InSine));
            var scorePulse = DOTween.Sequence();
            scorePulse.SetTarget(this).Append(m_scoreNode.TweenScale(new Vector2(1.2f, 1.2f), 0.1f).SetEase(DG.Tweening.Ease.InSine)).Append(m_scoreNode.TweenScale(new Vector2(1f, 1f), 0.1f).SetEase(DG.Tweening.Ease.InSine));
            var reachedIconPulse = DOTween.Sequence();
            reachedIconPulse.SetTarget(this).Append(_rewardNode.m_reachedIcon.TweenScale(new Vector2(1.08f, 1.08f), 0.1f).SetEase(DG.Tweening.Ease.InSine)).Append(_rewardNode.m_reachedIcon.TweenScale(new Vector2(1f, 1f), 0.1f).SetEase(DG.Tweening.Ease.InSine));
            var maskFade = DOTween.Sequence();
            maskFade.SetTarget(this).AppendInterval(0.1f).Append(_rewardNode.m_mask.TweenFade(1f, 0.1f).SetEase(DG.Tweening.Ease.InSine));
        }
	}
}
