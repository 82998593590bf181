/*
 * Runs a tap-driven story dialogue in which NPC lines from a configured list are typed into a
 * speech box one at a time, with entry, exit and bounce tweens. UpdateStoryText loads the list and
 * sets the state to ShowInPrepare. After that, ProcessUpdateTextRun is expected to be called
 * repeatedly to push the TextStatus state machine forward and to advance the typing effect.
 * TouchBtnEvent either skips typing or moves to the next line. A line whose location differs from
 * the previous one first plays an exit tween, and the last line ends in the End state. The
 * TextStatus setter, _canTouch and PlayTextIndex together hold the shared state that every step
 * reads.
 */
using System;
using System.Collections.Generic;
using Desc_Base;
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Desc_UpgradeShipStory
{
    public class UI_UpgradeShipStoryMain : GComponent
	{
		public string Type;
		
		private List<object> _textList;
		/// <summary>
		/// Index into _textList of the line being shown; it is reset to 0 by UpdateStoryText and
		/// only ever incremented.
		/// </summary>
		private int PlayTextIndex;
		private Dictionary<string, object> _storyConfig;

		private bool _canTouch;

		/// <summary>
		/// npc 对话框状态
		/// </summary>
		private NPCTextStepStatus _textStatus;
		/// <summary>
		/// Setting this property can do work immediately. ShowText enables touch, and
		/// ShowTextPrepare starts the NPC entry animation inside the setter itself. Every other
		/// state is only stored.
		/// </summary>
		public NPCTextStepStatus TextStatus
		{
			get { return _textStatus; }
			set
			{
				_textStatus = value;
				if (_textStatus == NPCTextStepStatus.ShowText)
				{
					_canTouch = true;
				}else if (_textStatus == NPCTextStepStatus.ShowTextPrepare)
				{
					ShowTextPrepareEvent();
				}
				else if(_textStatus == NPCTextStepStatus.ShowOutPrepare)
				{
				}
				else if(_textStatus == NPCTextStepStatus.ShowTextEnd)
				{
				}
			}
		}


		private TypingEffect _typingEffect;

		private float _npcDelayTime;

		public bool HadSubscript;

		private Sequence _subscriptSequence;

		private UI_NpcDialogBoxNode _npcDialogBoxNode;
		private UI_StoryNpcNode _npcNode;

		/// <summary>
		/// Relies on the base call having already filled the m_ child fields, because
		/// m_npcDialogBoxNode is cast here.
		/// </summary>
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			_npcDialogBoxNode = m_npcDialogBoxNode as UI_NpcDialogBoxNode;
			_npcNode = m_npcNode;

			_textList = new List<object>();
			this.TextStatus = NPCTextStepStatus.None;
		}

		/// <summary>
		/// 全屏点击按钮，用来点击NPC说话
		/// </summary>
		public void TouchBtnEvent()
		{
			if (!_canTouch)
			{
				return;
			}
			// When typing is in progress, a tap cancels it and redraws the whole line at once.
			// When the line is complete, a tap moves to the next line or ends the story. If the
			// state is ShowText but no typing effect exists, the tap does nothing.
			if (TextStatus == NPCTextStepStatus.None)
			{
				return;
			}
			if (this.TextStatus == NPCTextStepStatus.ShowText)
			{
				if (_typingEffect != null)
				{
					_typingEffect.Cancel();
					Dictionary<string, object> textData = GetTextData(PlayTextIndex);
					bool hadNpc = DictionaryConvert.boolValue(textData, "hadNpc");
					string text = DictionaryConvert.stringValue(textData, "text");
					string location = DictionaryConvert.stringValue(textData, "location");
					bool textLeftAlign = DictionaryConvert.boolValue(textData, "textLeftAlign");
					string npcType = DictionaryConvert.stringValue(textData, "npcType");
					ReloadNPCDialogText(hadNpc, text, location, npcType, textLeftAlign);

					NPCTextAnimationFinish();
				}
			}
			else if (this.TextStatus == NPCTextStepStatus.ShowTextEnd)
			{
				// For example, with 3 lines, index 2 is the last one, so the tap ends the story
				// instead of advancing.
				if (PlayTextIndex >= _textList.Count - 1)
				{
					NPCTextFinishAndComplete();
				}
				else
				{
					NPCTextTouchFinish();
				}
			}
		}

		/// <summary>
		/// Must be called on every tick. Transitions happen one step per call: ShowInPrepare, then
		/// ShowIn, then ShowTextPrepare. In ShowText, each call types more of the text until Print
		/// returns false.
		/// </summary>
		public void ProcessUpdateTextRun()
		{
			if (TextStatus == NPCTextStepStatus.None)
			{
				return;
			}
			if(TextStatus == NPCTextStepStatus.ShowInPrepare)
			{
				m_bgNode.visible = false;
				ShowInPrepareEvent();
			}
			else if(this.TextStatus == NPCTextStepStatus.ShowIn)
			{
				ShowInEvent();
			}
			else if(this.TextStatus == NPCTextStepStatus.ShowTextPrepare)
			{
			}
			else if(this.TextStatus == NPCTextStepStatus.ShowText)
			{
				if (_typingEffect != null && !_typingEffect.Print())
				{
					NPCTextAnimationFinish();
				}
			}
			else if(this.TextStatus == NPCTextStepStatus.ShowTextEnd)
			{
			}
			else if(this.TextStatus == NPCTextStepStatus.ShowOutPrepare)
			{
			}
			else if(this.TextStatus == NPCTextStepStatus.ShowOut)
			{
				
				ShowOutEvent();
			}
		}

		/// <summary>
		/// 更新剧情数组配置
		/// </summary>
		/// <param name="storyConfig"></param>
		public void UpdateStoryText(Dictionary<string, object> storyConfig)
		{
			_storyConfig = storyConfig;
			_textList.Clear();
			List<object> textList = DictionaryConvert.listValue(_storyConfig, "textList");
			_textList.AddRange(textList);
			PlayTextIndex = 0;

			this.TextStatus = NPCTextStepStatus.ShowInPrepare;
		}

		private void NPCTextAnimationFinish()
		{
			if (_typingEffect != null)
			{
				_typingEffect = null;
			}
			UpdateSubscript();
		    this.TextStatus = NPCTextStepStatus.ShowTextEnd;
		}

		/// <summary>
		/// Runs inside the TextStatus setter, so the entry animation starts in the same call that
		/// sets the state.
		/// </summary>
		private void ShowTextPrepareEvent()
		{
			PlayNPCAnimation();
		}

		private void ShowInPrepareEvent()
		{
			// Order matters: the text and dialog page must be set before the nodes are positioned
			// and the typing effect is created.
			ReloadNpcMainView();
			RestNPCAnimationView();
			this.TextStatus = NPCTextStepStatus.ShowIn;
		}

		private void ShowInEvent()
		{
			this.TextStatus = NPCTextStepStatus.ShowTextPrepare;
		}

		/// <summary>
		/// End is not handled by ProcessUpdateTextRun, so the state machine stops here.
		/// </summary>
		private void ShowOutEvent()
		{
			this.TextStatus = NPCTextStepStatus.End;
		}

		/// <summary>
		/// 重置npc剧情信息
		/// </summary>
		private void ReloadNpcMainView()
		{
			Dictionary<string, object> textData = GetTextData(PlayTextIndex);
			bool hadNpc = DictionaryConvert.boolValue(textData, "hadNpc");
			string text = DictionaryConvert.stringValue(textData, "text");
			string location = DictionaryConvert.stringValue(textData, "location");
			bool textLeftAlign = DictionaryConvert.boolValue(textData, "textLeftAlign");
			bool hadSubscript = DictionaryConvert.boolValue(textData, "hadSubscript");
			string npcType = DictionaryConvert.stringValue(textData, "npcType");
			// Stored here so that PlayNPCAnimation, which runs later, can use it as the delay
			// before the box tween.
			_npcDelayTime = DictionaryConvert.floatValue(textData, "npcDelayTime");
			ReloadNPCDialogText(hadNpc, text, location, npcType, textLeftAlign);

			HadSubscript = hadSubscript;
			if (_typingEffect != null)
			{
				_typingEffect = null;
			}
			// Called after ReloadNPCDialogText has selected the page, so typing targets the text
			// field of the correct box variant.
			var npcDialogNode = GetNpcDialogNode();
			_typingEffect = new TypingEffect(npcDialogNode.m_npcText);
			_typingEffect.Start();
		}

		/// <summary>
		/// Chooses the right-side template node for right locations, whose y is the base for the
		/// vertical tween. If the box already sits at x 0, text starts right away. This is the case
		/// when a line from the same speaker follows one whose entry tween ended at 0, so repeat
		/// lines skip the bounce.
		/// </summary>
		public void PlayNPCAnimation()
		{
			Dictionary<string, object> textData = GetTextData(PlayTextIndex);
			string location = DictionaryConvert.stringValue(textData, "location");
			GObject tempNpcNode = m_tempNpcNode;
			if (location.Equals(NPCLocation.NPCLocationRight) || location.Equals(NPCLocation.NPCLocationRightShort))
			{
				tempNpcNode = m_tempNpcNode1;
			}
			if (_npcDialogBoxNode.x == 0)
			{
				this.TextStatus = NPCTextStepStatus.ShowText;
			}
			else
			{
				PlayNPCAnimationRun(_npcDelayTime, tempNpcNode, () =>
				{
					this.TextStatus = NPCTextStepStatus.ShowText;
				});
			}
		}

		public void RestNPCAnimationView()
		{
			Dictionary<string, object> textData = GetTextData(PlayTextIndex);
			string location = DictionaryConvert.stringValue(textData, "location");
			NPCDialogAnimationPrepare(location);
		}
		
		/// <summary>
		/// Each entry of _textList is read as a dictionary with the keys hadNpc, text, location,
		/// textLeftAlign, hadSubscript, npcType and npcDelayTime.
		/// </summary>
		public Dictionary<string, object> GetTextData(int index)
		{
			return ListConvert.dictionaryValue(_textList, index);
		}
		
		

		/// <summary>
		/// 更新剧情对话框
		/// </summary>
		/// <param name="hadNpc"></param>
		/// <param name="text"></param>
		/// <param name="location"></param>
		private void ReloadNPCDialogText(bool hadNpc, string text, string location, string npcType, bool textLeftAlign = false)
		{
			_npcDialogBoxNode.m_status.selectedPage = location;
			var npcDialogNode = GetNpcDialogNode();
			_npcNode.visible = hadNpc;
			_npcNode.m_status.selectedPage = npcType;
			_npcDialogBoxNode.visible = true;
			npcDialogNode.m_subscript.visible = false;
			if (textLeftAlign)
			{
				npcDialogNode.m_npcText.align = AlignType.Left;
			}
			else
			{
				npcDialogNode.m_npcText.align = AlignType.Center;
			}
			string localClientString = Common.LocalizedStringForKey(text);
			// Only the first IconDictionary key whose IndexOf result exceeds IC.NotFound is
			// replaced, and the loop then stops, so a line with two different icon keys gets only
			// one of them replaced.
			foreach (KeyValuePair<string, string> keyAndValue in DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.IconDictionary)
			{
				int open = localClientString.IndexOf(keyAndValue.Key);
				if (open > IC.NotFound)
				{
					localClientString = localClientString.Replace(keyAndValue.Key, keyAndValue.Value);
					break;
				}
			}
			npcDialogNode.m_npcText.text = localClientString;
			_npcDialogBoxNode.m_status.selectedPage = location;
			// Left locations show the NPC unflipped, and every other location mirrors it
			// horizontally.
			if (location.Equals(NPCLocation.NPCLocationLeft) || location.Equals(NPCLocation.NPCLocationLeftShort))
			{
				_npcNode.flip = FlipType.None;
			}
			else
			{
				_npcNode.flip = FlipType.Horizontal;
			}
		}

		/// <summary>
		/// Any page other than the three named ones falls back to the right-short box.
		/// </summary>
		public UI_NpcDialogNode GetNpcDialogNode()
		{
			if (_npcDialogBoxNode.m_status.selectedPage.Equals(NPCLocation.NPCLocationLeft))
			{
				return _npcDialogBoxNode.m_left;
			}

			if (_npcDialogBoxNode.m_status.selectedPage.Equals(NPCLocation.NPCLocationRight))
			{
				return _npcDialogBoxNode.m_right;
			}
			
			if (_npcDialogBoxNode.m_status.selectedPage.Equals(NPCLocation.NPCLocationLeftShort))
			{
				return _npcDialogBoxNode.m_leftShort;
			}
			return _npcDialogBoxNode.m_rightShort;
		}

		/// <summary>
		/// Kills the previous loop so that only one subscript tween runs at a time. The subscript
		/// is reset to the template y and then loops forever, moving 44 down in 1/6 s and back up
		/// in 1/3 s. Both targets are computed after the reset. The loop runs even when
		/// HadSubscript hides the subscript.
		/// </summary>
		private void UpdateSubscript()
		{
			var npcDialogNode = GetNpcDialogNode();
			if (this._subscriptSequence != null)
			{
				this._subscriptSequence.Kill();
				this._subscriptSequence = null;
			}
			npcDialogNode.m_subscript.y = npcDialogNode.m_subscriptTemp.y;
			this._subscriptSequence = DOTween.Sequence()
				.SetTarget(this)
				.Append(npcDialogNode.m_subscript.TweenMoveY(npcDialogNode.m_subscript.y + 44f, 0.5f / 3f))
				.Append(npcDialogNode.m_subscript.TweenMoveY(npcDialogNode.m_subscript.y, 1f / 3f))
				.OnUpdate(() =>
				{
					InvalidateBatchingState();
				})
				.SetLoops(-1);
			npcDialogNode.m_subscript.visible = HadSubscript;
		}
		
		/// <summary>
		/// 播放NPC动画
		/// </summary>
		private void PlayNPCAnimationRun(float npcDelayTime, GObject npcNode, TweenCallback onComplete)
		{
			DOTween.Sequence()
				.SetTarget(this)
				.AppendInterval(npcDelayTime)
				.Append(_npcDialogBoxNode.TweenMoveX(50f, 0.5f/3f))
				.Append(_npcDialogBoxNode.TweenMoveX(0, 0.5f/3f));
			
			DOTween.Sequence()
				.SetTarget(this)
				.AppendInterval(1f/3)
				.Append(_npcNode.TweenMoveY(npcNode.y - 110f,0.5f/3))
				.Append(_npcNode.TweenMoveY(npcNode.y - 10f,0.5f/3))
				.Append(_npcNode.TweenMoveY(npcNode.y,0.5f/3))
				.OnUpdate(() =>
				{
					InvalidateBatchingState();
				})
				.OnComplete(onComplete);
			
			DOTween.Sequence()
				.SetTarget(this)
				.AppendInterval(1f/3)
				.Append(_npcNode.TweenScale(new Vector2(0.95f, 1.1f), 0.5f/3))
				.Append(_npcNode.TweenScale(new Vector2(1.1f, 0.95f), 0.5f/3))
				.Append(_npcNode.TweenScale(new Vector2(1, 1), 0.5f/3));
		}
		
		/// <summary>
		/// Left speakers leave toward x -1066 after a bounce at -1016. Right speakers leave toward
		/// 2866 after a bounce at 2816. The box overshoots its parking x by 50 and returns to it.
		/// onComplete is attached to the box sequence, which takes 1/3 s.
		/// </summary>
		private void PlayShowOutAnimationRun(string location, TweenCallback onComplete)
		{
			float npcExitX = -1066;
			float npcBounceX = npcExitX + 50;
			float boxParkX = this.m_npcDialogBoxNode1.x;
			float boxBounceX = boxParkX + 50f;
			if (location.Equals(NPCLocation.NPCLocationRight) || location.Equals(NPCLocation.NPCLocationRightShort))
			{
				npcExitX = 2866;
				npcBounceX = npcExitX - 50;
				boxParkX = m_npcDialogBoxNode2.x;
				boxBounceX = boxParkX - 50f;
			}
			
			DOTween.Sequence()
				.SetTarget(this)
				.Append(_npcNode.TweenMoveX(npcBounceX, 0.5f/3f))
				.Append(_npcNode.TweenMoveX(npcExitX, 0.5f/3f));
			
			DOTween.Sequence()
				.SetTarget(this)
				.Append(_npcDialogBoxNode.TweenMoveX(boxBounceX,0.5f/3))
				.Append(_npcDialogBoxNode.TweenMoveX(boxParkX, 0.5f/3))
				.OnUpdate(() =>
				{
					InvalidateBatchingState();
				})
				.OnComplete(onComplete);
		}
		
		/// <summary>
		/// Both sides use m_tempNpcNode3 for y. The x values and the box parking position come from
		/// the side-specific placeholder nodes.
		/// </summary>
		private void NPCDialogAnimationPrepare(string location)
		{
			if (location.Equals(NPCLocation.NPCLocationLeft) || location.Equals(NPCLocation.NPCLocationLeftShort))
			{
				_npcNode.y = this.m_tempNpcNode3.y;
				_npcNode.x = this.m_tempNpcNode.x;
				_npcDialogBoxNode.x = m_npcDialogBoxNode1.x;
			}
			else
			{
				_npcNode.y = this.m_tempNpcNode3.y;
				_npcNode.x = this.m_tempNpcNode1.x;
				_npcDialogBoxNode.x = m_npcDialogBoxNode2.x;
			}
		}

		/// <summary>
		/// 完成剧情
		/// </summary>
		public void NPCTextFinishAndComplete()
		{
			Dictionary<string, object> textData = GetTextData(PlayTextIndex);
			string location = DictionaryConvert.stringValue(textData, "location");
			PlayShowOutAnimation(location, true);
		}

		/// <summary>
		/// 播放动画
		/// </summary>
		/// <param name="location"></param>
		/// <param name="end"></param>
		private void PlayShowOutAnimation(string location, bool end)
		{
			this.TextStatus = NPCTextStepStatus.ShowOutPrepare;
			PlayShowOutAnimationRun(location, () =>
			{
				if (end)
				{
					NPCTextShowOutAnimationComplete();
				}
				else
				{
					++PlayTextIndex;
					this.TextStatus = NPCTextStepStatus.ShowInPrepare; 
				}

				NPCDialogAnimationPrepare(location);
				_canTouch = true;
			});
		}

		private void NPCTextShowOutAnimationComplete()
		{
		    this.TextStatus = NPCTextStepStatus.ShowOut;
		}

		/// <summary>
		/// If the next line has a different location, touch is blocked while the exit tween plays.
		/// If the location is the same, the line is swapped in place and ShowInPrepare is skipped,
		/// so the nodes keep their positions.
		/// </summary>
		private void NPCTextTouchFinish()
		{
			int nextTextIndex = PlayTextIndex + 1;
			Dictionary<string, object> nextTextData = GetTextData(nextTextIndex);
			string location = DictionaryConvert.stringValue(nextTextData, "location");

			Dictionary<string, object> textData = GetTextData(PlayTextIndex);
			string oLocation = DictionaryConvert.stringValue(textData, "location");
			
			if (!location.Equals(oLocation))
			{
				_canTouch = false;
				PlayShowOutAnimation(oLocation, false);
			}
			else
			{
				++PlayTextIndex;
				ReloadNpcMainView();
				this.TextStatus = NPCTextStepStatus.ShowIn;
			}
		}
		
		public new const string URL = "ui://9r267ux5f0hy0";

		public static UI_UpgradeShipStoryMain CreateInstance()
		{
			return (UI_UpgradeShipStoryMain)UIPackage.CreateObject("Desc_UpgradeShipStory", "UpgradeShipStoryMain");
		}

		public GGraph m_bgNode;
		public GComponent m_npcDialogBoxNode;
		public GGraph m_npcDialogBoxNode1;
		public GGraph m_npcDialogBoxNode2;
		public UI_StoryNpcNode m_npcNode;
		public GGraph m_tempNpcNode;
		public GGraph m_tempNpcNode1;
		public GGraph m_tempNpcNode3;
		public GButton m_fullBtn;

		/// <summary>
		/// Children are read by index 0 to 8, so their order must match the package layout. A type
		/// mismatch makes the direct casts throw.
		/// </summary>
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			m_bgNode = (GGraph)GetChildAt(0);
			m_npcDialogBoxNode = (GComponent)GetChildAt(1);
			m_npcDialogBoxNode1 = (GGraph)GetChildAt(2);
			m_npcDialogBoxNode2 = (GGraph)GetChildAt(3);
			m_npcNode = (UI_StoryNpcNode)GetChildAt(4);
			m_tempNpcNode = (GGraph)GetChildAt(5);
			m_tempNpcNode1 = (GGraph)GetChildAt(6);
			m_tempNpcNode3 = (GGraph)GetChildAt(7);
			m_fullBtn = (GButton)GetChildAt(8);
		}
	}
}
