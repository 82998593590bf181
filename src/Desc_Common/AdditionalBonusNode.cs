/*
 * Shows up to two bonus lines, one for a positive monster score and one for a positive ship score.
 * The node is sized to the widest line and pops in with a scale animation. ConstructFromResource
 * must run before ReloadView because it creates _list. ResetView shrinks everything to zero, and
 * PlayShowAnimation grows it back with a small overshoot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;
using FairyGUI;
using DG.Tweening;

namespace Desc_Common
{
	public class AdditionalBonusNode : UI_AdditionalBonusNode
	{
		/// <summary>
		/// Set by ReloadView: true when at least one score was positive.
		/// </summary>
		public Boolean HadTowBonus = false;

		/// <summary>
		/// Rebuilt on each ReloadView, monster entry first, then ship.
		/// </summary>
		List<Object> _list;

		public AdditionalBonusNode()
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
			// Scores of zero or below add no line; monster 0 and ship 30 yield a single line "+30"
			// under the ship label.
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



			// Setting numItems creates or reuses the children that the loop then fills and
			// measures.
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

			// List and background follow the widest line, with 40 units of padding on the
			// background.
			m_textList.width = widthMax;

			m_background.width = widthMax + 40;

			HadTowBonus = _list.Count > 0;
		}

		public void ResetView()
		{
			// Call ResetView before PlayShowAnimation, since the tweens scale up from whatever
			// scale is current.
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
			// Each step lasts 0.2/3 ≈ 0.067 s, so the background reaches 1.1 and settles back to 1
			// in about 0.133 s.
			seq.Append(m_background.TweenScale(new Vector2(1.1f, 1.1f), 0.2f / 3f).SetEase(Ease.InOutSine));
			seq.Append(m_background.TweenScale(new Vector2(1f, 1f), 0.2f / 3f).SetEase(Ease.InOutSine));

			for(Int32 i=0; i<m_textList.numItems; i++)
			{
				UI_AddithionBonusTextNode textNode = m_textList.GetChildAt(i) as UI_AddithionBonusTextNode;
				Sequence seq2 = DOTween.Sequence();
				seq2.SetTarget(this);
				// Each line has its own sequence, all running together, delayed one step behind
				// the background; SetTarget(this) ties every tween to this node.
				seq2.Append(textNode.TweenScale(new Vector2(1.1f, 1.1f), 0.2f / 3f).SetEase(Ease.InOutSine).SetDelay(0.2f/3f));
				seq2.Append(textNode.TweenScale(new Vector2(1f, 1f), 0.2f / 3f).SetEase(Ease.InOutSine));
			}
		}
	}
}
