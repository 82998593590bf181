/*
 * Pairs the mode button (m_top) with its bottom base: it hands the bottom to the button, records
 * the bottom's center each time the node is added to stage, and plays the unlock pop-in and a
 * one-shot star effect at that center.
 */
using DG.Tweening;
using FairyGUI;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace Desc_AreaMap
{
	public class FriendBossModeNode : UI_FriendBossModeNode
	{
		public Vector2 bottomCenter;

		public FriendBossModeNode()
		{
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			// m_top must be a FriendBossModeButton; otherwise the cast yields null and the next
			// line throws.
			FriendBossModeButton friendBossModeButton = m_top as FriendBossModeButton;
			friendBossModeButton.Bottom = m_bottom;

			onAddedToStage.Add(AddToStage);
		}

		private void AddToStage()
		{
			// Center in this node's coordinates: a bottom at (100,50) with size (80,40) gives
			// (140,70); before the first add to stage the value is (0,0).
			this.bottomCenter = m_bottom.xy + new Vector2(m_bottom.size.x / 2f, m_bottom.size.y / 2f);
		}

		public void PlayUnlockAnimation()
		{
			m_bottom.scale = new Vector2(0f, 0f);
			m_top.scale = new Vector2(0f, 0f);

			// The bottom overshoots to 1.1 and settles at 1 over 1/3 s, waits 1/6 s, and then the
			// button starts its own unlock growth from zero scale.
			Sequence popIn = DOTween.Sequence().Append(m_bottom.TweenScale(new Vector2(1.1f, 1.1f), 0.16666667f)).Append(m_bottom.TweenScale(new Vector2(1f, 1f), 0.16666667f)).AppendInterval(0.16666667f).AppendCallback(delegate
			{
				FriendBossModeButton friendBossModeButton = m_top as FriendBossModeButton;
				friendBossModeButton.PlayUnlockAnimation();
			}).SetTarget(this);
		}

		public void PlayStarAnimation()
		{
			SkeletonAnimation starEffect = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_impact_106", 2f, null);
			AddChild(starEffect.graph);
			starEffect.graph.xy = this.bottomCenter;
			TrackEntry trackEntry = starEffect.setAnimationForTrack(0, "impact1", false, 0f);
			// Removes the effect graph after one run of the non-looping animation, using the
			// animation's duration as the delay.
			starEffect.graph.runRemoveAction(trackEntry.Animation.Duration);
		}
	}
}
