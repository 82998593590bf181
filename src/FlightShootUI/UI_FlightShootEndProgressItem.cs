/*
 * Shows one milestone row of an end-of-run progress display: a title built from the config's
 * maxCount, a reward list filled from the config's "list" entries, and a short pulse animation
 * when the reward is obtained. The base construction binds the children by index, and
 * ConstructFromResource then hooks up the list renderer on the reward node, so Config should only
 * be set after construction. Setting Config rebuilds the list and returns the reward node to its
 * unclaimed look. Resetting also re-arms PlayGetAnimation, which otherwise plays once per
 * configuration.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
using DG.Tweening;

namespace FlightShootUI
{
	public class UI_FlightShootEndProgressItem : GComponent
	{
		List<object> _rewardList;
		Desc_CommonDashAndFriend.UI_DashSubRewardNode _rewardNode;
		Dictionary<string, object> _config;
		public bool IsGet;
		bool _isPlayGet;
		bool _isEnd;
		public Controller m_status;
		public GProgressBar m_middleBar;
		public GTextField m_titleLabel;
		public GProgressBar m_rightBar;
		public GComponent m_rewardNode;
		public GGroup m_rewardGroup;
		public GImage m_grayIcon;
		public const string URL = "ui://1qgszcx7ovq5n";

		public UI_FlightShootEndProgressItem()
		{
		}

		public Dictionary<string, object> Config{
			set {
				_config = value;
				Reload ();
			}

            get
            {
                return _config;
            }
		}

		public bool IsEnd{
			set {
				_isEnd = value;
				// Relies on m_status being bound already, so set IsEnd only after construction.
				m_status.selectedPage = _isEnd ? "end" : "middle";
			}

            get
            {
                return _isEnd;
            }
		}

		public override void Dispose ()
		{
            base.Dispose();
		}

		public override void ConstructFromResource()
		{
            base.ConstructFromResource();
            // Needs m_rewardNode, which is filled during the base construction call just above.
            _rewardNode = m_rewardNode as Desc_CommonDashAndFriend.UI_DashSubRewardNode;
			_rewardNode.m_rewardList.itemRenderer = RenderListItem;
		}

		void Reload ()
		{
			// Setting numItems makes the list call RenderListItem for each entry, so _rewardList
			// has to be assigned first.
			_rewardList = DictionaryConvert.listValue<string, object> (_config, "list");
			_rewardNode.m_rewardList.numItems = _rewardList.Count;

			int maxCount = DictionaryConvert.intValue<string, object> (_config, "maxCount");
			m_titleLabel.text = string.Format (Common.LocalizedStringForKey ("Kill [color=#00fff0]{0}[/color] Boss", true), maxCount);

			_rewardNode.m_reachedIcon.visible = false;
			_rewardNode.m_mask.visible = false;
			// With alpha 0 the mask stays invisible even after PlayGetAnimation shows it, until
			// the fade raises it to 1.
			_rewardNode.m_mask.alpha = 0;

			// 0.73 is the resting scale; the get animation pulses up to 0.876 (0.73 × 1.2) and
			// back to it.
			_rewardNode.scale = new Vector2 (0.73f, 0.73f);
			_rewardNode.m_mask.scale = new Vector2 (1, 1);
			_rewardNode.m_reachedIcon.scale = new Vector2 (2, 2);

			// Clearing the flag lets a reconfigured item play its get animation again.
			_isPlayGet = false;
		}

        void RenderListItem (int index, GObject obj)
        {
			Desc_CommonDashAndFriend.UI_DashRewardCellNode node = obj as Desc_CommonDashAndFriend.UI_DashRewardCellNode;
			Dictionary<string, object> itemDict = ListConvert.dictionaryValue<object> (_rewardList , index);
			string key = DictionaryConvert.stringValue <string, object> (itemDict, "key");

			int count = DictionaryConvert.intValue<string, object> (itemDict, "count");
			Dictionary<string, object> objectConfig = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.GetObjectUIConfig (key);

			string url = DictionaryConvert.stringValue<string, object> (objectConfig, "url");
			node.m_icon.url = url;

			// Positive counts get a plus sign, so 5 shows "+5"; zero and negative counts show as
			// they are, so -2 shows "-2".
			if (count > 0) {
				node.m_countLabel.text = "+" + count;
			} else {
				node.m_countLabel.text = string.Empty + count;
			}
        }

		public void PlayGetAnimation()
		{
			// Repeated calls within one configuration play the animation only once.
			if (_isPlayGet) {
				return;
			}

			_isPlayGet = true;

			_rewardNode.m_reachedIcon.visible = true;
			_rewardNode.m_mask.visible = true;

			// All four sequences start together and each lasts 0.2 s: either two 0.1 s scale
			// steps, or a 0.1 s wait followed by a 0.1 s fade.
			Sequence rewardCellNodeAni = DOTween.Sequence ();
			// Targeting this ties each sequence to the item, so killing tweens by this target
			// stops all of them together.
			rewardCellNodeAni.SetTarget (this);
			rewardCellNodeAni.Append (m_rewardNode.TweenScale (new Vector2 (0.876f, 0.876f), 0.1f).SetEase (Ease.InSine));
			rewardCellNodeAni.Append (m_rewardNode.TweenScale (new Vector2 (0.73f, 0.73f), 0.1f).SetEase (Ease.InSine));


			Sequence titleLabelAni = DOTween.Sequence ();
			titleLabelAni.SetTarget (this);
			titleLabelAni.Append (m_titleLabel.TweenScale (new Vector2 (1.2f, 1.2f), 0.1f).SetEase (Ease.InSine));
			titleLabelAni.Append (m_titleLabel.TweenScale (new Vector2 (1, 1), 0.1f).SetEase (Ease.InSine));



			Sequence rewardIconAni = DOTween.Sequence ();
			rewardIconAni.SetTarget (this);
			rewardIconAni.Append (_rewardNode.m_reachedIcon.TweenScale (new Vector2 (1.08f, 1.08f), 0.1f).SetEase (Ease.InSine));
			rewardIconAni.Append (_rewardNode.m_reachedIcon.TweenScale (new Vector2 (1, 1), 0.1f).SetEase (Ease.InSine));


			Sequence grayMaskAni = DOTween.Sequence ();
			grayMaskAni.SetTarget(this);
			// Waits until the pulses reach their peak before fading the mask in over the cell.
			grayMaskAni.AppendInterval (0.1f);
			grayMaskAni.Append (_rewardNode.m_mask.TweenFade (1f, 0.1f).SetEase (Ease.InSine));
		}

		public static UI_FlightShootEndProgressItem CreateInstance()
		{
			return (UI_FlightShootEndProgressItem)UIPackage.CreateObject("FlightShootUI", "FlightShootEndProgressItem");
		}

		public override void ConstructFromXML(XML xml) 
		{
			base.ConstructFromXML(xml);

			// Indices follow the child and controller order of the package component, and each
			// cast depends on that order.
			m_status = GetControllerAt(0);
			m_middleBar = (GProgressBar)GetChildAt(0);
			m_titleLabel = (GTextField)GetChildAt(1);
			m_rightBar = (GProgressBar)GetChildAt(2);
			m_rewardNode = (GComponent)GetChildAt(3);
			m_rewardGroup = (GGroup)GetChildAt(4);
			m_grayIcon = (GImage)GetChildAt(5);
		}
    }
}
