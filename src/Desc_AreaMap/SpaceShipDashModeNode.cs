/*
 * Pairs the dash mode button with its bottom plate and runs the unlock and star effects on them.
 * ConstructFromResource gives the button a reference to m_bottom, so the button can set the
 * plate's icon and effect. When the node is added to the stage it caches the plate's center, and
 * the star effect is placed there.
 */
using FairyGUI;
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;

namespace Desc_AreaMap
{
	public class SpaceShipDashModeNode : UI_SpaceShipDashModeNode
	{
		public Vector2 bottomCenter;
		public SpaceShipDashModeNode() 
		{
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			SpaceShipDashModeButton spaceShipModeButton = m_top as SpaceShipDashModeButton;
			// Must happen at construction, because the button's Reload writes into Bottom.
			spaceShipModeButton.Bottom = m_bottom;
			onAddedToStage.Add(AddToStage);
		}



		private void AddToStage()
		{
			// Center of the plate in this node's coordinates: xy (100, 50) with size (80, 40)
			// gives (140, 70).
			bottomCenter = m_bottom.xy + new Vector2 (m_bottom.size.x / 2, m_bottom.size.y / 2);
		}
			
		public void PlayUnlockAnimation()
		{
			// Both parts start hidden. The bottom pops to 1.1 and then 1 over 1/3 s and waits 1/6
			// s. Only then does the button run its own unlock, which scales the top back up.
			m_bottom.scale = new Vector2 (0, 0);
			m_top.scale = new Vector2 (0, 0);
			DOTween.Sequence ()
				.Append (this.m_bottom.TweenScale (new Vector2 (1.1f, 1.1f), 1f / 6f))
				.Append (this.m_bottom.TweenScale (new Vector2 (1, 1), 1f / 6f))
				.AppendInterval (1f / 6f)
				.AppendCallback (() => {
					SpaceShipDashModeButton spaceShipModeButton = m_top as SpaceShipDashModeButton;
					spaceShipModeButton.PlayUnlockAnimation();
				}).SetTarget (this);

		}

		public void PlayStarAnimation()
		{
			SkeletonAnimation circleEffSA = SkeletonAnimation_Init.getSkeletonAnimationGGraph ("eft_impact_106", 2f, null);
			AddChild(circleEffSA.graph);
			circleEffSA.graph.xy = bottomCenter;
			TrackEntry trackEntry = circleEffSA.setAnimationForTrack (0, "impact1",false,0f);
			// The one-shot effect removes itself once the "impact1" animation has run its full
			// length.
			circleEffSA.graph.runRemoveAction (trackEntry.Animation.Duration);

		}
	}


}
