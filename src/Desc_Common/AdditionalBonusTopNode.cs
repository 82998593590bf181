/*
 * Shows up to two bonus lines, one for a positive monster score and one for a positive ship score.
 * The node is sized to its widest line and animated in by scaling. ReloadView fills the list and
 * needs _list from ConstructFromResource. ResetView sets all scales to zero so that
 * PlayShowAnimation can grow them back with an overshoot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;
using FairyGUI;
using DG.Tweening;

namespace Desc_Common
{
	public class AdditionalBonusTopNode : UI_AdditionalBonusTopNode
	{
		/// <summary>
		/// True after ReloadView when at least one score was positive.
		/// </summary>
		public Boolean HadTowBonus = false;

		/// <summary>
		/// Working list rebuilt each ReloadView, monster entry before ship entry.
		/// </summary>
		List<Object> _list;

		public AdditionalBonusTopNode()
		{
			
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			_list = new List<object>();
		}

		public void ReloadView(Int32 monsterScore, Int32 shipScore)
		{
			_list.Clear();
			// Non-positive scores are skipped; monster 12 and ship 0 produce only the "+12" line
			// under the monster label.
			if(monsterScore > 0)
			{
				Dictionary<String, Object> data = new Dictionary<String, Object>();
				data.Add("key", "monster");
				data.Add("score", monsterScore);
				_list.Add(data);
			}

			if(shipScore > 0)
			{
				Dictionary<String, Object> data = new Dictionary<String, Object>();
				data.Add("key", "ship");
				data.Add("score", shipScore);
				_list.Add(data);
			}



			// numItems sets the child count before the loop reads each child's width.
			m_textList.numItems = _list.Count;
			Single widthMax = 0f;
			for(Int32 i=0; i<m_textList.numItems; i++)
			{
				UI_AddithionBonusTextNode textNode = m_textList.GetChildAt(i) as UI_AddithionBonusTextNode;
				Dictionary<String, Object> data = _list.dictionaryValue(i);
				Int32 score = data.intValue("score");
				String key = data.stringValue("key");
				if(key.Equals("monster"))
				{
					textNode.m_title.text = Common.LocalizedStringForKey("宠物") + String.Format(" +{0}", score);
				}
				else
				{
					textNode.m_title.text = Common.LocalizedStringForKey("飞船") + String.Format(" +{0}", score);
				}

				widthMax = Mathf.Max(widthMax, textNode.actualWidth);
			}

			m_textList.width = widthMax;

			// The background is 40 units wider than the widest text line.
			m_background.width = widthMax + 40;

			HadTowBonus = _list.Count > 0;
		}

		public void ResetView()
		{
			// PlayShowAnimation scales up from the current scale, so this reset should come first.
			m_background.scale = new Vector2(0f, 0f);
			for(Int32 i=0; i<m_textList.numItems; i++)
			{
				UI_AddithionBonusTextNode textNode = m_textList.GetChildAt(i) as UI_AddithionBonusTextNode;
				textNode.scale = new Vector2(0f, 0f);

			}
		}

		public void PlayShowAnimation()
		{
			Sequence seq = DOTween.Sequence();
			seq.SetTarget(this);
			// Two steps of 0.2/3 ≈ 0.067 s each: overshoot to 1.1, then settle to 1.
			seq.Append(m_background.TweenScale(new Vector2(1.1f, 1.1f), 0.2f / 3f).SetEase(Ease.InOutSine));
			seq.Append(m_background.TweenScale(new Vector2(1f, 1f), 0.2f / 3f).SetEase(Ease.InOutSine));

			for(Int32 i=0; i<m_textList.numItems; i++)
			{
				UI_AddithionBonusTextNode textNode = m_textList.GetChildAt(i) as UI_AddithionBonusTextNode;
				Sequence seq2 = DOTween.Sequence();
				seq2.SetTarget(this);
				// Lines start one step after the background and animate in parallel, each in its
				// own sequence targeted at this node.
				seq2.Append(textNode.TweenScale(new Vector2(1.1f, 1.1f), 0.2f / 3f).SetEase(Ease.InOutSine).SetDelay(0.2f/3f));
				seq2.Append(textNode.TweenScale(new Vector2(1f, 1f), 0.2f / 3f).SetEase(Ease.InOutSine));
			}
		}
	}
}
