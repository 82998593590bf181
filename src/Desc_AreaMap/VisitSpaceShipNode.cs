/*
 * Shows a friend's visiting ship that follows a bone named "ship"+FollowIndex in the shared locus
 * Spine animation. Setting FriendData reloads the avatar, the name and the ship Spine, and turns
 * the per-frame follow on; setting it to null turns the follow off. LocusNode and FollowIndex must
 * be set before FriendData. The visit cycle plays the locus animations ui3_1, ui3_2 and ui3_3 in
 * order. The friend boss cycle plays ui1_1, then ui1_2 looped with a help effect, then ui1_3, and
 * then removes the locus and this node. Each step waits for the previous Spine animation's
 * duration through a DOTween interval targeted at this node.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using DG.Tweening;
using Spine;
using Spine.Unity;

namespace Desc_AreaMap
{
	public class VisitSpaceShipNode : UI_VisitSpaceShipNode
	{
		private FriendBossModeButton _friendBossModeButton;
		private SkeletonAnimation _shipNode;
		private SkeletonAnimation _locusNode;
		private int _followIndex;
		private string _followBone;
		private FriendData _friendData;

		public VisitSpaceShipNode()
		{
		}

		public FriendBossModeButton FriendBossModeButton
		{
			get
			{
				return _friendBossModeButton;
			}
			set
			{
				_friendBossModeButton = value;
			}
		}

		public SkeletonAnimation LocusNode
		{
			get
			{
				return _locusNode;
			}
			set
			{
				_locusNode = value;
			}
		}
		public int FollowIndex
		{
			get
			{
				return _followIndex;
			}
			set
			{
				_followIndex = value;
				// The bone name is derived here: FollowIndex 2 follows bone "ship2".
				_followBone = "ship" + _followIndex;
			}
		}


		public FriendData FriendData
		{
			get
			{
				return _friendData;
			}
			set
			{
				_friendData = value;
				// Assigning null still runs Reload, which stops the follow timer and returns
				// early.
				Reload ();
			}
		}

		public override void Dispose()
		{
			Timers.inst.Remove(OnUpdating);
			this.stopAllChildActions ();
			base.Dispose ();
		}

		public override void ConstructFromResource()
		{


			base.ConstructFromResource();
		}

		private void Reload()
		{
			// The timer is removed first, so the callback is never registered twice and a null
			// friend leaves no follow running.
			Timers.inst.Remove (OnUpdating);
			if (_friendData == null)
			{
				return;
			}
			if (_shipNode != null)
			{
				
				// Detaches the previous ship Spine before a new one is created for the new friend.
				_shipNode.graph.SetNativeObject (null);
				_shipNode = null;
			}

			bool v = this._friendData.HadVIP;

			Desc_Base.AvatarNode avatarCenter = m_avatar as Desc_Base.AvatarNode;
			avatarCenter.Reload(this._friendData.UserId, this._friendData.Avatar.toString(), v, false);

			m_title.text = this._friendData.UserName;

			// Resets the scale so the Spine is created at unit scale; the 0.75 scale and facing
			// are applied after it is created.
			m_graph.SetScale (1f, 1f);
			string spaceShipSpine = String.Format ("eft_ui_5_{0}", this._friendData.SpaceShipId);
			_shipNode  = SkeletonAnimation_Init.getSkeletonAnimationGGraph (spaceShipSpine, 2f, m_graph);


			// Indexes 1 and 3 are mirrored horizontally (x = -0.75), and every other index uses
			// +0.75. PlayLeaveAnimation swaps the two, so a leaving ship turns around.
			if (_followIndex == 1 || _followIndex == 3)
			{
				m_graph.SetScale (-0.75f, 0.75f);
			} else
			{
				m_graph.SetScale (0.75f, 0.75f);
			}
			_shipNode.setAnimationForTrack(0, "ui6",true,0.0f);

			Timers.inst.AddUpdate(OnUpdating);
		}

		private void OnUpdating(object param = null)
		{

			// Runs every frame: it snaps this node to the locus bone's position, computed for this
			// node.
			UnityEngine.Vector3 bonePosition =  _locusNode.getBonePosition (this, _followBone);
			this.position = bonePosition;

		}
		public void PlayVisitAnimation()
		{
			// The first visit plays at once. The looping sequence then waits 180 s before each
			// later visit, forever, until the node's actions are stopped.
			DOTween.Sequence ()
				.AppendInterval (180).AppendCallback(PlayEnterAnimation)
				.SetLoops(-1)
				.SetTarget (this);
			PlayEnterAnimation ();
		}

		public void StopVisitAnimation()
		{
			
			this.stopAllActions ();
		}

		private void  PlayEnterAnimation()
		{
			// Skipped while a guide is running or when no friend is recommended; the 180 s loop
			// keeps going and tries again at its next turn.
			if (DataHandler<GuideDataHandler, Dictionary<string, object>>.Instance.IsGuiding)
			{
				return;
			}
			FriendData friendData = DataHandler<FriendDataHandler, Dictionary<string, object>>.Instance.RecommendData;

			if (friendData == null)
			{
				return;
			}
			// The node accepts touches only while a friend is visiting; PlayClearAnimation turns
			// touches off again.
			touchable = true;
			this.FriendData = friendData;
			// Visited is set on the friend that was just assigned, after Reload has used its data.
			this.FriendData.Visited = true;
			TrackEntry trackEntryEnter = _locusNode.setAnimationForTrack(0, "ui3_1",false,0.0f);

			DOTween.Sequence ()
				.AppendInterval (trackEntryEnter.Animation.Duration).AppendCallback(PlayLoopAnimation)
				.SetTarget (this);
		}

		private void PlayLoopAnimation()
		{

			TrackEntry trackEntryLoop = _locusNode.setAnimationForTrack(0, "ui3_2",false,0.0f);

			DOTween.Sequence ()
				.AppendInterval (trackEntryLoop.Animation.Duration).AppendCallback(PlayExitAnimation)
				.SetTarget (this);

		}

		private void PlayExitAnimation()
		{
			TrackEntry trackEntryExit = _locusNode.setAnimationForTrack(0, "ui3_3",false,0.0f);
		
			DOTween.Sequence ()
				.AppendInterval (trackEntryExit.Animation.Duration).AppendCallback(PlayClearAnimation)
				.SetTarget (this);
		}
		private void PlayClearAnimation()
		{
			this.FriendData = null;
			touchable = false;
		}

		public void PlayFriendBossAnimation()
		{

			TrackEntry trackEntry = _locusNode.setAnimationForTrack(0, "ui1_1",false,0.0f);

			DOTween.Sequence ()
				.AppendInterval (trackEntry.Animation.Duration).AppendCallback(PlayAttackAnimation)
				.SetTarget (this);
		}

		private void PlayAttackAnimation()
		{
			TrackEntry trackEntry = _locusNode.setAnimationForTrack(0, "ui1_2",true,0.0f);
			// ui1_2 loops, and the leave step starts after four of its durations.
			DOTween.Sequence ()
				.AppendInterval (trackEntry.Animation.Duration * 4).AppendCallback(PlayLeaveAnimation)
				.SetTarget (this);

			SkeletonAnimation helpSA = SkeletonAnimation_Init.getSkeletonAnimationGGraph ("eft_ui_125", 2f, null);
			helpSA.graph.name = "Effect";
			// Inserted at index 0 so it draws behind the ship. Its name "Effect" is how
			// PlayLeaveAnimation finds and removes it.
			AddChildAt (helpSA.graph, 0);
			helpSA.graph.xy = new UnityEngine.Vector2(200f, 288f);
			helpSA.setAnimationForTrack(0, "ui2_"+_followIndex,true,0.0f);
			// Only follow index 1 drives the boss button's help animation; PlayLeaveAnimation
			// stops it again for the same index.
			if (_followIndex == 1)
			{
				_friendBossModeButton.PlayHelpAnimation ();
			}
		}

		private void PlayLeaveAnimation()
		{
			GObject effect = GetChild ("Effect");
			RemoveChild(effect);
			if (_followIndex == 1)
			{
				_friendBossModeButton.StopHelpAnimation ();
			}

			if (_followIndex == 1 || _followIndex == 3)
			{
				m_graph.SetScale (0.75f, 0.75f);
			} else
			{
				m_graph.SetScale (-0.75f, 0.75f);
			}

			TrackEntry trackEntry = _locusNode.setAnimationForTrack(0, "ui1_3",false,0.0f);

			DOTween.Sequence ()
				.AppendInterval (trackEntry.Animation.Duration).AppendCallback(PlayRemoveAnimation)
				.SetTarget (this);
		}

		private void PlayRemoveAnimation()
		{
			// Clears FriendData first, which stops the follow timer, and only then detaches the
			// locus graph and this node.
			this.FriendData = null;
			_locusNode.graph.SetNativeObject(null);
			_locusNode.graph.RemoveFromParent ();

			this.RemoveFromParent ();
		}
	}
}
