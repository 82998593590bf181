/*
 * Shows a player's rank badge pinned to the right middle of the screen during daily PVP, driven by
 * whatever battle data the owner passes each frame. start loads a skeleton on the top fore layer,
 * adds a rank head node and a second looping skeleton under it, then hides everything in None.
 * update turns the data into state changes. Non-null data shows the badge through Prepare and
 * refreshes avatar, score and rank. Null data plays the closing animation in Over and hides the
 * badge again once that animation's duration has passed. Each frame, updateScore re-anchors the
 * skeleton and fits the icon to its bones.
 */
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;

namespace GamePlay {
	public class DailyPVPRuleShowObject {

		#region instance method or var

		protected SkeletonAnimation _sa;
		protected RankHeadNode _iconNode;
		/// <summary>
		/// Second looping skeleton, a child of _sa, moved onto the icon's position in every
		/// updateScore.
		/// </summary>
		protected SkeletonAnimation _effectSa;
		public BaseNode baseNode;
		private float _currentDelay;
		private float _delay;
		private DailyPVPRuleShowObjectStatus _status;
		/// <summary>
		/// bone1 ("bone2") and bone2 ("root") anchor the skeleton to the screen. The ic bones size,
		/// place and rotate the icon.
		/// </summary>
		private Bone bone1;
		private Bone bone2;
		private Bone icBone1;
		private Bone icBone2;
		private Bone icBone;
		#endregion

		#region public api

		public DailyPVPRuleShowObject () {
		}
		/// <summary>
		/// Null after stop.
		/// </summary>
		public RankHeadNode iconNode {
			get {
				return _iconNode;
			}
		}
		#endregion

		#region private api

		#region SetAndGet
		private string iconName {
			get {
				return "PVPGoalShowIcon";
			}
		}
		private string prepareAnimate {
			get {
				return "ui13";
			}
		}
		private string stayAnimate {
			get {
				return "ui14";
			}
		}
		private string overAnimate {
			get {
				return "ui15";
			}
		}
		private string iconBone {
			get {
				return "F1";
			}
		}
		private string iconBone1 {
			get {
				return "bone14";
			}
		}
		private string iconBone2 {
			get {
				return "bone15";
			}
		}
		private string rankBone {
			get {
				return "F4";
			}
		}
		private string scoreBone {
			get {
				return "F3";
			}
		}
		/// <summary>
		/// Every assignment restarts the timer and applies the new state's look. PausePrepare and
		/// Over both play overAnimate once and make its duration the hold that update counts down.
		/// Resume reassigns Stay from inside the setter; Stay has no branch, so the nesting ends
		/// there.
		/// </summary>
		private DailyPVPRuleShowObjectStatus status {
			get {
				return _status;
			}
			set {
				_status = value;
				_currentDelay = 0;
				if (_status == DailyPVPRuleShowObjectStatus.None) {
					_sa.visible = false;
				} else if (_status == DailyPVPRuleShowObjectStatus.Prepare) {
					_sa.visible = true;
					_sa.runSeriesAnimation (new string[] {prepareAnimate, stayAnimate});
				} else if (_status == DailyPVPRuleShowObjectStatus.PausePrepare) {
					TrackEntry track;
					
					track = _sa.setAnimationForTrack (0, overAnimate);
					_delay = track.Animation.Duration ;
				} else if (_status == DailyPVPRuleShowObjectStatus.Pause) {
					_sa.visible = false;
				} else if (_status == DailyPVPRuleShowObjectStatus.Resume) {
					_sa.visible = true;
					_sa.runSeriesAnimation (new string[] {prepareAnimate, stayAnimate});
					status = DailyPVPRuleShowObjectStatus.Stay;
				} else if (_status == DailyPVPRuleShowObjectStatus.Over) {
					TrackEntry track;

					track = _sa.setAnimationForTrack (0, overAnimate);
					_delay = track.Animation.Duration ;
				}
			}
		}
		#endregion

		#region logic

		/// <summary>
		/// Must be called with baseNode set, before any update. _sa is created before status is
		/// assigned, because the setter touches it. It ends in None, so the badge stays hidden
		/// until data arrives.
		/// </summary>
		public virtual void start() {
			string key = "eft_ui_81";
			BattleScene scene = baseNode.baseScene as BattleScene;
			SkeletonAnimation sa;

			sa = scene.cacheMgr.getSkeletonAnimationForKey (key, true);
			baseNode.getChild (ShowTag.BattleForeAnimateNode, false).addChild(sa, floor:Floor.TopFloor);

			_sa = sa;
			_sa.cascadeOpacityEnabled = true;
			_sa.opacity = 0.8f;
			RankHeadNode iconNode;
			iconNode = RankHeadNode.DailyPVPRankHeadNode ();
			_sa.addChild (iconNode);
			iconNode.anchorPoint = new Vector3 (0.5f, 0.5f);
			_iconNode = iconNode;
			SkeletonAnimation sa1;
			string key1 = "eft_ui_82";
			sa1 = scene.cacheMgr.getSkeletonAnimationForKey (key1, true);
			_sa.addChild (sa1, floor: -1 * Floor.TenthFloor);
			_effectSa = sa1;
			_effectSa.setAnimationForTrack (0, "ui1", loop:true);
			bone1 = _sa.Skeleton.FindBone ("bone2");
			bone2 = _sa.Skeleton.FindBone ("root");
			icBone1 = _sa.Skeleton.FindBone (iconBone1);
			icBone2 = _sa.Skeleton.FindBone (iconBone2);
			icBone = _sa.Skeleton.FindBone (iconBone);

			// Anchors the skeleton and fits the icon once before hiding them.
			updateScore (0);

			status = DailyPVPRuleShowObjectStatus.None;
		}
		public void update(float dt, DailyPVPBattleData config) {
			if (config == null) {
				// Only a shown badge closes. From None nothing happens, and from Over the running
				// close is not restarted.
				if (status != DailyPVPRuleShowObjectStatus.Over && status != DailyPVPRuleShowObjectStatus.None) {
					status = DailyPVPRuleShowObjectStatus.Over;
				}
			} else {
				// The intro replays only from None or Over. While the badge is already shown, each
				// frame's data just refreshes the icon. Data arriving during Over cancels the
				// close.
				if (status == DailyPVPRuleShowObjectStatus.None || status == DailyPVPRuleShowObjectStatus.Over) {
					status = DailyPVPRuleShowObjectStatus.Prepare;
				}
				_iconNode.userScore = config.Score;
				_iconNode.updateAvatar (config.Avatar, config.UserId, hasVIP:config.HadVIP);
				_iconNode.rank = config.Rank;
			}
			// A hidden badge skips positioning and timers.
			if (status== DailyPVPRuleShowObjectStatus.None) {
				return;
			}
			updateScore (dt);
			if (status == DailyPVPRuleShowObjectStatus.PausePrepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = DailyPVPRuleShowObjectStatus.Pause;
				}
			} else if (status == DailyPVPRuleShowObjectStatus.Over) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = DailyPVPRuleShowObjectStatus.None;
				}
			}
		}
		/// <summary>
		/// Places the skeleton so bone1 sits on the right-middle screen point, shifted by the root
		/// bone's own offset. Example, unscaled: the root bone is at the skeleton origin, bone1 is
		/// at (-150, 20) from it and the target is (1280, 360) in parent space. The skeleton goes
		/// to (1430, 340), which puts bone1 exactly on the target. The guard covers the time before
		/// start and after stop.
		/// </summary>
		protected virtual void updateScore(float dt) {
			if (_sa == null || !_sa.parentExist) {
				return;
			}
			Vector2 size = (Vector2)SingletonData<Director>.Instance.viewSize;
			Vector3 point = new Vector3(size.x, size.y * 0.5f);
			point = _sa.parent.convertToNodeSpace (point);
			Vector3 PointW;
			Vector3 PointW1;
			PointW = _sa.convertToWorldSpace (bone1.WorldX, bone1.WorldY);
			PointW = _sa.parent.convertToNodeSpace (PointW);
			PointW1 = _sa.convertToWorldSpace (bone2.WorldX, bone2.WorldY);
			PointW1 = _sa.parent.convertToNodeSpace (PointW1);
			_sa.position = new Vector3 (point.x - PointW.x + PointW1.x, point.y - PointW.y + PointW1.y);
			// Icon width follows the bone span and its rotation follows icBone, so the icon tracks
			// the skeleton's animation.
			_iconNode.scale = Mathf.Abs (icBone1.WorldX - icBone2.WorldX) / _iconNode.contentSize.x;
			_iconNode.position = new Vector3 (icBone.WorldX, icBone.WorldY);
			_iconNode.rotation = icBone.WorldRotationX;
			_effectSa.position = _iconNode.position;
		}
		/// <summary>
		/// Drops the bone and node references. update must not be called afterwards, since a
		/// non-null config writes to _iconNode first.
		/// </summary>
		public virtual void stop() {
			bone1 = null;
			bone2 = null;
			icBone1 = null;
			icBone2 = null;
			icBone = null;
			INodeChild.removeFromParent (ref _sa);
			_iconNode = null;
			baseNode = null;
		}
		#endregion

		#endregion
	}
}
