/*
 * Shows a popup after an area is unlocked, listing modes first unlocked here and reward gains over
 * the previous area, then animating them in and, on a tap, out. Setting AreaData runs Reload,
 * which builds the entry list, fills the pooled list, and starts DOTween sequences plus a
 * repeating firework timer. The screen button only becomes tappable at the end of that chain.
 * ScreenBtnEvent stops the timer, slides the entries off, fades out and removes the popup. Dispose
 * stops tweens and the timer so no callback reaches a disposed node.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using FairyGUI;
using DG.Tweening;
using Desc_Base;

namespace Desc_AreaMap
{
	public class AreaUnlockPopupNode : UI_AreaUnlockPopupNode
	{
		/// <summary>
		/// Modes shown as new only when first unlocked in this area; if none qualifies, a reward
		/// comparison entry is offered instead.
		/// </summary>
		private List<string> _exploreList;
		/// <summary>
		/// Modes checked for either a fresh unlock or a reward increase compared with the previous
		/// area.
		/// </summary>
		private List<string> _modeList;
		/// <summary>
		/// Map node whose explore button and friend boss node are the fly-to targets for mode
		/// icons.
		/// </summary>
		private AreaMapNode _areaMapNode;
		private AreaData _areaData;

		public event AreaMapUnlockMode OnUnlockMode;
		public event AreaMapUnlockModeStar OnUnlockModeStar;

		public AreaMapNode AreaMapNode { set { _areaMapNode = value; } get { return _areaMapNode; } }
		/// <summary>
		/// The setter runs Reload at once, so ConstructFromResource must already have filled
		/// _exploreList and _modeList, and each assignment restarts the whole reveal.
		/// </summary>
		public AreaData AreaData { set { _areaData = value; Reload(); } get { return _areaData; } }

		public AreaUnlockPopupNode() {}

		public override void Dispose()
		{
			// Stops tweens targeted at this node and its children, and removes the repeating
			// firework timer.
			this.stopAllChildActions();
			Timers.inst.Remove(CreateFireWork);

			base.Dispose();
		}
		
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			_exploreList = new List<string>{"surprise"};
			_modeList = new List<string>{"friendBoss", "spaceShipDash"};

			// Taps stay blocked until the reveal timeline in Reload re-enables the button.
			m_screenButton.touchable = false;
			m_screenButton.onClick.Add(ScreenBtnEvent);
		}

		private void Reload()
		{
			SoildLabel titleLabel = m_node.m_titleLabel as SoildLabel;
			titleLabel.Text = String.Format(Common.LocalizedStringForKey("{0}已解锁"), Common.LocalizedStringForKey(_areaData.Name));

			// The area whose AreaId is one lower is the baseline for every comparison below.
			AreaData preAreaData = DataHandler<AreaDataHandler, Dictionary<string, object>>.Instance.GetAreaData(_areaData.AreaId - 1);
			List<object> modeList = new List<object>();
			
			for (int i = 0; i < _exploreList.Count; ++i)
			{
				string mode = _exploreList.stringValue(i);
				// Counts as new only when locked in the previous area and not locked in this one.
				if (preAreaData.HasUnlockMode(mode) == UnlockStatus.Locked && _areaData.HasUnlockMode(mode) != UnlockStatus.Locked)
				{
					modeList.Add(new Dictionary<string, object>
						{
							{"mode", mode},
							{"isNew", true}
						});
				}
			}

			// A reward entry appears only when no explore mode became new. It carries the previous
			// rewards and the non-empty difference so the entry node gets both.
			if (modeList.Count == 0)
			{
				List<object> preReward = preAreaData.GetModeMostReward("reward");
				List<object> nowReward = _areaData.GetModeMostReward("reward");
				List<object> rewardList = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.DiffObjectList(preReward, nowReward);
				if (rewardList.Count > 0)
				{
					modeList.Add(new Dictionary<string, object>{{"mode", "reward"}, {"originReward", preReward}, {"reward", rewardList}});
				}
			}

			for (int i = 0; i < _modeList.Count; ++i)
			{
				string mode = _modeList.stringValue(i);
				// Each unlocked mode yields either a new entry or a reward-difference entry, never
				// both, and nothing when the difference is empty.
				if (_areaData.HasUnlockMode(mode) != UnlockStatus.Locked)
				{
					if (preAreaData.HasUnlockMode(mode) == UnlockStatus.Locked)
					{
						modeList.Add(new Dictionary<string, object>
							{
								{"mode", mode},
								{"isNew", true}
							});
					}
					else
					{
						List<object> preReward = preAreaData.GetModeMostReward(mode);
						List<object> nowReward = _areaData.GetModeMostReward(mode);
						List<object> rewardList = DataHandler<ObjectDataHandler, Dictionary<string, object>>.Instance.DiffObjectList(preReward, nowReward);
						if (rewardList.Count > 0)
						{
							modeList.Add(new Dictionary<string, object>{{"mode", mode}, {"originReward", preReward}, {"reward", rewardList}});
						}
					}
				}
			}

			// Moves entries flagged isNew ahead of the others. List.Sort is unstable, so order
			// within each group is not fixed by this comparison.
			modeList.Sort((object x, object y) => { 
				Dictionary<string, object> modeX = x.toDictionary(); 
				Dictionary<string, object> modeY = y.toDictionary(); 
				bool isNewX = modeX.boolValue("isNew");
				bool isNewY = modeY.boolValue("isNew");
				if (isNewX)
				{ 
					return -1; 
				} 
				if (isNewY)
				{ 
					return 1; 
				} 
				return 0; 
			});

			GList nodeList = m_node.m_list;
			nodeList.touchable = false;
			nodeList.RemoveChildrenToPool();

			// Centres the row with entries 150 apart. With a node width of 1862 and 3 entries,
			// offsetX = 0 - 1 * 150 = -150, giving -150, 0 and 150. A width of 2062 shifts each
			// entry by +100.
			float offsetX = (m_node.size.x - 1862f) / 2f - (modeList.Count - 1) / 2f * 150;
			for (int i = 0; i < modeList.Count; ++i)
			{
				Dictionary<string, object> modeConfig = modeList.dictionaryValue(i);
				AreaModeUnlockNode modeNode = nodeList.AddItemFromPool() as AreaModeUnlockNode;
				modeNode.OffsetX = offsetX + i * 150;
				modeNode.AreaData = _areaData;
				modeNode.ModeConfig = modeConfig;
			}

			GGraph background = m_background;
			// Start state: background transparent and both labels at zero scale. The tweens bring
			// the background to 0.8 alpha and the title to full size over 5/30 s.
			background.alpha = 0.0f;

			titleLabel.scale = new Vector2(0f, 0f);
			m_node.m_tapLabel.scale = new Vector2(0f, 0f);

			background.TweenFade(0.8f, 5.0f / 30);
			titleLabel.TweenScale(new Vector2(1f, 1f), 5f / 30f);

			for (int i = 0; i < m_node.m_list.numItems; ++i)
			{
				AreaModeUnlockNode modeNode = m_node.m_list.GetChildAt(i) as AreaModeUnlockNode;
				// Each entry starts at this popup's width, off the right edge, then moves to x -24
				// and settles at 0. Entries are staggered one frame (1/30 s) per index.
				modeNode.x = size.x;

				Sequence sequence = DOTween.Sequence();
				sequence
					.AppendInterval(i * 1 / 30f)
					.Append(modeNode.TweenMoveX(-24f, 5 / 30f).setCurveEase())
					.Append(modeNode.TweenMoveX(0f, 3 / 30f).setCurveEase())
					.SetTarget(this);
			}

			// Timeline: after 19/30 s the mirrored celebration spines play. 23/30 s later the
			// first firework fires and a 1-second timer starts. After another 1.4 s the tap label
			// pops in and starts pulsing. 0.5 s later taps are enabled, about 2.9 s in total.
			Sequence sequenceC = DOTween.Sequence();
			sequenceC
				.AppendInterval(19f / 30f)
				.AppendCallback(() => 
				{ 
					CreateCelebrateAnimation(m_node.m_celebrate1, 1f); 
					CreateCelebrateAnimation(m_node.m_celebrate2, -1f);
				})
				.AppendInterval(23f / 30f)
				.AppendCallback(() => 
				{ 
					CreateFireWork();
					// A repeat count of 0 keeps the timer firing until ScreenBtnEvent or Dispose
					// removes it.
					Timers.inst.Add(1.0f, 0, CreateFireWork);
				})
				.AppendInterval(1.4f)
				.AppendCallback(() => 
				{ 
					Sequence sequence = DOTween.Sequence();
                    sequence
						.Append(m_node.m_tapLabel.TweenScale(new Vector2(1f, 1f), 5 / 30f).setCurveEase())
						.AppendCallback(() => { 
							Sequence sequenceA = DOTween.Sequence();
							// SetLoops(-1) repeats the 0.9-to-1 pulse indefinitely, so it keeps
							// running until tweens on the tap label are stopped.
							sequenceA
								.Append(m_node.m_tapLabel.TweenScale(new Vector2(0.9f, 0.9f), 10 / 30f).setCurveEase())
								.Append(m_node.m_tapLabel.TweenScale(new Vector2(1f, 1f), 10 / 30f).setCurveEase())
								.SetLoops(-1)
								.SetTarget(m_node.m_tapLabel);
                        });
                    sequence.SetTarget(m_node.m_tapLabel);
                })
				.AppendInterval(0.5f)
				.AppendCallback(() => m_screenButton.touchable = true)
				.SetTarget(this);

		}

		private void CreateCelebrateAnimation(GGraph graph, float scaleX)
		{
			SkeletonAnimation sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_146", 2.0f, graph);
			sa.setAnimationForTrack(0, "ui1", false);
			// A scaleX of -1 mirrors the second celebration so the two play symmetrically.
			graph.scaleX = scaleX;
		}

		private void CreateBottomFireWork()
		{
			ParticleSystem_Init.getParticleSystemGGraph("Particle15", m_node.m_firework);
		}

		/// <summary>
		/// Adds one to a random index over five to choose the left and right anchor names. The
		/// param argument lets the method serve as a Timers callback. Each spine is inserted just
		/// before its anchor, so it draws beneath it, and is removed once its animation duration
		/// elapses.
		/// </summary>
		private void CreateFireWork(object param = null)
		{
			int index1 = IntConvert.toCCRandomIndex(5) + 1;
			GGraph fire1 = m_node.GetChild(String.Format("leftFirework{0}", index1)).asGraph;
			// A spawn happens only when the anchor graph exists and is attached to a parent.
			if (fire1 != null && fire1.parent != null)
			{
				SkeletonAnimation sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_137", 2.0f, null);
				fire1.AddBeforeMe(sa.graph);
				sa.graph.xy = fire1.xy;
				TrackEntry trackEntry = sa.setAnimationForTrack(0, "ui1", false);
				sa.graph.runRemoveAction(trackEntry.Animation.Duration);
			}
			int index2 = IntConvert.toCCRandomIndex(5) + 1;
			GGraph fire2 = m_node.GetChild(String.Format("rightFirework{0}", index2)).asGraph;
			if (fire2 != null && fire2.parent != null)
			{
				SkeletonAnimation sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_137", 2.0f, null);
				fire2.AddBeforeMe(sa.graph);
				sa.graph.xy = fire2.xy;
				TrackEntry trackEntry = sa.setAnimationForTrack(0, "ui1", false);
				sa.graph.runRemoveAction(trackEntry.Animation.Duration);
			}
		}


		/// <summary>
		/// Stops the fireworks and locks input, then slides each entry to x -52 and off to the
		/// popup width, staggered 2/30 s per index. The labels then shrink, the background fades,
		/// and the popup is removed after the delay.
		/// </summary>
		private void ScreenBtnEvent()
		{
			Timers.inst.Remove(CreateFireWork);

			m_node.m_tapLabel.stopAllActions();
			m_screenButton.touchable = false;
			bool anima1 = false;
			bool anima2 = false;

			for (int i = 0; i < m_node.m_list.numItems; ++i)
			{
				AreaModeUnlockNode modeNode = m_node.m_list.GetChildAt(i) as AreaModeUnlockNode;
				Sequence sequence = DOTween.Sequence();
					sequence
						.AppendInterval(i * 2 / 30f)
						.Append(modeNode.TweenMoveX(-52f, 10 / 30f).setCurveEase())
						.Append(modeNode.TweenMoveX(size.x, 5 / 30f).setCurveEase())
						.SetTarget(this);
			}

			float delay = 2.0f / 30;
			if (anima1)
			{
				delay = 76.0f / 30;
			}
			else if (anima2)
			{
				delay = 50.0f / 30;
			}

			GGraph background = m_background;
			Sequence sequence1 = DOTween.Sequence();
			// Label shrinking runs inside a callback, so it is not awaited. The fade starts 10/30
			// s in and takes 5/30 s before the delay and removal.
			sequence1
				.AppendInterval(5.0f / 30)
				.AppendCallback(() => 
				{
					m_node.m_titleLabel.TweenScale(new Vector2(0.0f, 0.0f), 4.0f / 30);
					m_node.m_tapLabel.TweenScale(new Vector2(0.0f, 0.0f), 4.0f / 30);
				})
				.AppendInterval(5.0f / 30)
				.Append(background.TweenFade(0.0f, 5.0f / 30))
				.AppendInterval(delay)
				.AppendCallback(this.removeCallBack())
				.SetTarget(this);
		}

		/// <summary>
		/// Builds an overlay over the explore button's background and a copy of the hidden mode
		/// icon. The overlay grows, holds, and pops away. The copy moves left 52, up to y 0, then
		/// down to 84 above the overlay, while an inner wrapper swings horizontally and the icon
		/// scales down to nothing.
		/// </summary>
		private void PlayExploreModeAnimation(AreaModeUnlockNode unlockNode)
		{
			ExploreModeButton exploreButton = _areaMapNode.m_exploreButton as ExploreModeButton;
			GImage buttonBackground = exploreButton.m_selectModeNode.m_background;
			GImage background = UIPackage.CreateObject("Resource_SplitUI", "TranslucentBackground2").asImage;
			background.size = buttonBackground.size;
			AddChild(background);
			background.SetPivot(0.5f, 0.5f);
			// Converting local to root and back to local places the overlay exactly over the
			// button even though the two have different parents.
			background.position = RootToLocal(buttonBackground.parent.LocalToRoot(buttonBackground.position, GRoot.inst), GRoot.inst);

			background.scale = new Vector2(0f, 0f);

			Sequence sequenceA = DOTween.Sequence();
			sequenceA
				.AppendInterval(22.0f / 30)
				.Append(background.TweenScale(new Vector2(1f, 1f), 8f  / 30).setCurveEase())
                .AppendInterval(10.0f / 30)
                .Append(background.TweenScale(new Vector2(1.1f, 1.1f), 3f  / 30).setCurveEase())
				.Append(background.TweenScale(new Vector2(0f, 0f), 3f  / 30).setCurveEase())
				.SetTarget(this);

			GLoader icon = unlockNode.m_icon;
			icon.visible = false;
			GComponent wrapper = UIObjectFactory.NewObject("component").asCom;
			AddChild(wrapper);
			wrapper.position = RootToLocal(unlockNode.LocalToRoot(icon.position, GRoot.inst), GRoot.inst);

			Sequence sequence = DOTween.Sequence();
			sequence
				.Append(wrapper.TweenMoveX(wrapper.position.x - 52, 10 / 30f).setCurveEase())
				.Append(wrapper.TweenMoveY(0, 10f / 30f).setCurveEase())
				.Append(wrapper.TweenMoveY(background.y - 84, 10 / 30f).setCurveEase())
				.SetTarget(this);

			GComponent armatureWrapper = UIObjectFactory.NewObject("component").asCom;
			wrapper.AddChild(armatureWrapper);

			Sequence sequenceB = DOTween.Sequence();
			sequenceB
				.AppendInterval(10.0f / 30)
				.Append(armatureWrapper.TweenMoveX(288, 5f / 30f).setCurveEase())
				.Append(armatureWrapper.TweenMoveX(-205, 10f / 30f).setCurveEase())
				.Append(armatureWrapper.TweenMoveX(84, 5f / 30f).setCurveEase())
				.SetTarget(this);

			GImage armatureIcon = UIObjectFactory.NewObject("image").asImage;
			// The copy reuses the texture behind the original loader's URL, so it looks identical
			// while the original stays hidden.
			armatureIcon.texture = UIPackage.GetItemAssetByURL(icon.url) as NTexture;
			armatureIcon.size = icon.size;
			armatureIcon.SetPivot(0.5f, 0.5f);
			armatureWrapper.AddChild(armatureIcon);

			Sequence sequenceC = DOTween.Sequence();
			sequenceC
				.AppendInterval(20.0f / 30)
				.Append(armatureIcon.TweenScale(new Vector2(0.5f, 0.5f), 10f / 30f).setCurveEase())
				.Append(armatureIcon.TweenScale(new Vector2(0.6f, 0.6f), 3f / 30f).setCurveEase())
                .Append(armatureIcon.TweenScale(new Vector2(0.5f, 0.5f), 3f / 30f).setCurveEase())
                .AppendInterval(2.0f / 30)
                .Append(armatureIcon.TweenScale(new Vector2(0.55f, 0.55f), 5f / 30f).setCurveEase())
                .Append(armatureIcon.TweenScale(new Vector2(0.0f, 0.0f), 5f / 30f).setCurveEase())
				.SetTarget(this);
		}

		private void PlayModeAnimation(AreaModeUnlockNode unlockNode)
		{
			GLoader icon = unlockNode.m_icon;
			icon.visible = false;
			string mode = unlockNode.ModeConfig.stringValue("mode");
			Vector2 position = new Vector2(0, 0);
			// Only friendBoss gets a target. Any other mode flies towards this popup's local
			// origin.
			if (mode.Equals("friendBoss"))
			{
				FriendBossModeNode node = _areaMapNode.m_friendBoss as FriendBossModeNode;
				position = RootToLocal(node.LocalToRoot(node.bottomCenter, GRoot.inst), GRoot.inst);
			}

			// The flight starts from the icon's centre rather than its top-left corner.
			Vector2 startPosition = new Vector2(icon.x + icon.size.x / 2, icon.y + icon.size.y / 2);
			GComponent wrapper = UIObjectFactory.NewObject("component").asCom;
			AddChild(wrapper);
			wrapper.position = RootToLocal(unlockNode.LocalToRoot(startPosition, GRoot.inst), GRoot.inst);

			Sequence sequence = DOTween.Sequence();
			// X moves on the outer wrapper and Y on the nested wrapper, so the two tweens combine
			// into a curved path. The 31 + 19 frames of X match the 50 frames of Y.
			sequence
				.Append(wrapper.TweenMoveX(wrapper.position.x - 286, 31.0f / 30).setCurveEase())
				.Append(wrapper.TweenMoveX(position.x, 19f / 30f).setCurveEase());

			GComponent armatureWrapper = UIObjectFactory.NewObject("component").asCom;
			wrapper.AddChild(armatureWrapper);

			Sequence sequenceA = DOTween.Sequence();
			sequenceA
				.Append(armatureWrapper.TweenMoveY(position.y - wrapper.position.y, 50f / 30f).setCurveEase());

			GComponent innerArmatureWrapper = UIObjectFactory.NewObject("component").asCom;
			armatureWrapper.AddChild(innerArmatureWrapper);
			innerArmatureWrapper.SetScale(0f, 0f);

			Sequence sequenceC = DOTween.Sequence();
			// OnUnlockMode fires 53/30 s in, after growth, shrink and a small bump.
			// OnUnlockModeStar fires at 58/30 s, once the wrapper has shrunk to zero.
			sequenceC
				.Append(innerArmatureWrapper.TweenScale(new Vector2(1, 1), 5f / 30f).setCurveEase())
				.Append(innerArmatureWrapper.TweenScale(new Vector2(0.2f, 0.2f), 45f / 30f).setCurveEase())
				.AppendCallback(() => 
				{ 
					innerArmatureWrapper.TweenScale(new Vector2(0.4f, 0.4f), 5f / 30).setCurveEase();
				})
				.AppendInterval(3f / 30f)
				.AppendCallback(() => 
				{ 
					if (OnUnlockMode != null)
					{
						OnUnlockMode(mode);
					}
				})
				.AppendInterval(2f / 30f)
				.Append(innerArmatureWrapper.TweenScale(new Vector2(0f, 0f), 3f / 30f).setCurveEase())
				.AppendCallback(() => 
				{ 
					if (OnUnlockModeStar != null)
					{
						OnUnlockModeStar(mode);
					}
				})
				.SetTarget(this);
                	
			GGraph starGraph = ParticleSystem_Init.getParticleSystemGGraph("Particle14");
			innerArmatureWrapper.AddChild(starGraph);
			// The star particles are removed after 55/30 s, shortly before the wrapper finishes
			// shrinking.
			starGraph.runRemoveAction(55f / 30);

			SkeletonAnimation armSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_143", 2.0f, null);
			innerArmatureWrapper.AddChild(armSa.graph);
			armSa.setAnimationForTrack(0, "ui1", true);
		}
	}
}
