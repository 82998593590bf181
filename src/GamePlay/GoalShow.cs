/*
 * Displays a score goal as a badge at the right middle of the screen, counting down the points the
 * player still needs, and hands off to a reward once the battle score reaches the goal. start
 * loads the skeleton, head node and effect, registers for the wave-complete notification on the
 * battle's notice center and enters Stay. Each update re-anchors the badge. In Stay, update
 * compares statMgr's score with _config's score and moves to Over. Once Over's removal animation
 * time has passed, reward posts GoalRuleRewardNotification with _config. Wave notices pause and
 * resume the badge, and stop unregisters it.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using QuavoLin.NotificationCenter;
using Spine;
using Spine.Unity;

namespace GamePlay {
	public class GoalShow {

		#region instance method or var

		protected Dictionary <string, object> _config;
		protected SkeletonAnimation _sa;
		protected RankHeadNode _iconNode;
		protected SkeletonAnimation _effectSa;
		public BaseNode baseNode;
		/// <summary>
		/// Set as soon as Over begins, while the removal animation still plays. deleteLater follows
		/// later, from reward.
		/// </summary>
		public bool prepareDelete;
		public bool deleteLater;
		private float _currentDelay;
		private float _delay;
		private Bone bone1;
		private Bone bone2;
		private Bone icBone1;
		private Bone icBone2;
		private Bone icBone;
		private GoalShowStatus _status;
		#endregion

		#region public api

		public GoalShow (Dictionary <string, object> parameters) {
			_config = parameters;
		}
		#endregion

		#region private api

		#region SetAndGet
		protected virtual string iconName {
			get {
				return null;
			}
		}
		/// <summary>
		/// Written into _config under rewardClass by reward, before the notification is posted.
		/// </summary>
		protected virtual string rewardClass {
			get {
				return "GoalReward";
			}
		}
		protected virtual string prepareAnimate {
			get {
				return null;
			}
		}
		protected virtual string stayAnimate {
			get {
				return null;
			}
		}
		protected virtual string overAnimate {
			get {
				return null;
			}
		}
		protected virtual string iconBone {
			get {
				return null;
			}
		}
		protected virtual string iconBone1 {
			get {
				return null;
			}
		}
		protected virtual string iconBone2 {
			get {
				return null;
			}
		}
		protected virtual string scoreBone {
			get {
				return null;
			}
		}
		/// <summary>
		/// Every assignment restarts the timer. PausePrepare plays overAnimate and waits its
		/// duration before Pause hides the skeleton. Resume shows it, replays the intro and
		/// reassigns Stay, whose empty branch stops the nesting. Over takes its hold from
		/// runRemoveActionByAnimation's return value.
		/// </summary>
		private GoalShowStatus status {
			get {
				return _status;
			}
			set {
				_status = value;
				_currentDelay = 0;
				if (_status == GoalShowStatus.Stay) {
				} else if (_status == GoalShowStatus.PausePrepare) {
					TrackEntry track;

					track = _sa.setAnimationForTrack (0, overAnimate);
					_delay = track.Animation.Duration;
				} else if (_status == GoalShowStatus.Pause) {
					_sa.visible = false;
				} else if (_status == GoalShowStatus.Resume) {
					_sa.visible = true;
					_sa.runSeriesAnimation (new string[] {prepareAnimate, stayAnimate});
					status = GoalShowStatus.Stay;
				} else if (_status == GoalShowStatus.Over) {
					_delay = _sa.runRemoveActionByAnimation (overAnimate);
					prepareDelete = true;
				}
			}
		}
		#endregion

		#region logic

		/// <summary>
		/// Needs baseNode to be a BattleNode with a BattleScene. _sa is created before any status
		/// assignment, since the setter uses it. The handler is registered with this as its owner,
		/// which is what stop's RemoveRegister(this) removes.
		/// </summary>
		public virtual void start() {
			string key = "eft_ui_81";
			BattleScene scene = baseNode.baseScene as BattleScene;
			SkeletonAnimation sa;

			sa = scene.cacheMgr.getSkeletonAnimationForKey (key, true);
			baseNode.getChild (ShowTag.BattleForeAnimateNode, false).addChild(sa, floor:Floor.TopFloor);

			_sa = sa;
			_sa.runSeriesAnimation (new string[] {prepareAnimate, stayAnimate});
			_sa.cascadeOpacityEnabled = true;
			_sa.opacity = 0.8f;
			int userAvatar;
			int userId;
			bool hadVip;
			userAvatar = _config.intValue("userAvatar");
			userId = _config.intValue("userId");
			hadVip = _config.boolValue("hadVIP");
			RankHeadNode iconNode;
			iconNode = RankHeadNode.PVPankHeadNode ();
			_sa.addChild (iconNode);
			iconNode.updateAvatar (userAvatar, userId, hasVIP:hadVip);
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
			BattleNode node = baseNode as BattleNode;
			node.noticeCenter.Register (GamePlayNoticeDefine.BattleCompleteUpdateWaveNotification, this, (NotificationMessage msg) =>
				{
					completeUpdateWave(msg);
					return ;
				}
			);
			status = GoalShowStatus.Stay;
		}
		/// <summary>
		/// updateScore runs first in every state, so the badge stays anchored and its remaining
		/// score stays current.
		/// </summary>
		public void update(float dt) {
			updateScore (dt);
			if (status == GoalShowStatus.Stay) {
				BattleNode node = baseNode as BattleNode;
				int score = node.statMgr.statScoreInt;
				// Example: with a goal of 500, a score of 480 stays in Stay and shows 20; at 500
				// or more the badge moves to Over.
				int goal = _config.intValue ("score");
				if (score >= goal) {
					status = GoalShowStatus.Over;
				}
			} else if (status == GoalShowStatus.PausePrepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = GoalShowStatus.Pause;
				}
			} else if (status == GoalShowStatus.Over) {
				_currentDelay += dt;
				// reward follows once the hold returned by runRemoveActionByAnimation has passed.
				if (_currentDelay >= _delay) {
					reward ();
				}
			}
		}
		protected virtual void updateScore(float dt) {
			if (_sa == null || !_sa.parentExist) {
				return;
			}
			// Places the skeleton so bone1 lands on the right-middle screen point, offset by the
			// root bone's position.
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
			BattleNode node = baseNode as BattleNode;
			int currScore = node.statMgr.statScoreInt;
			int goalScore = _config.intValue ("score");
			// Shows the points still needed, clamped at 0 once the score passes the goal.
			_iconNode.userScore = Mathf.Max (0, goalScore - currScore);
			_iconNode.scale = Mathf.Abs (icBone1.WorldX - icBone2.WorldX) / _iconNode.contentSize.x;
			_iconNode.position = new Vector3 (icBone.WorldX, icBone.WorldY);
			_iconNode.rotation = icBone.WorldRotationX;
			_effectSa.position = _iconNode.position;
		}
		/// <summary>
		/// Unregisters first, while baseNode still points at the BattleNode. After this no wave
		/// notice reaches the object.
		/// </summary>
		public virtual void stop() {
			BattleNode node = baseNode as BattleNode;
			node.noticeCenter.RemoveRegister (this);
			bone1 = null;
			bone2 = null;
			icBone1 = null;
			icBone2 = null;
			icBone = null;
			INodeChild.removeFromParent (ref _sa);
			_iconNode = null;
			baseNode = null;
		}
		/// <summary>
		/// Changes the caller's dictionary in place and posts it as the notification data.
		/// </summary>
		public virtual void reward() {
			_config ["rewardClass"] = rewardClass;
			BattleNode node = baseNode as BattleNode;
			node.noticeCenter.Post (GoalRule.GoalRuleRewardNotification, data:_config);
			deleteLater = true;
		}
		protected virtual void completeUpdateWave(NotificationMessage msg) {
			RoomInfo info = msg.UserInfo as RoomInfo;
			int currBatch = info.currBatch;
			int currMaxBatch = info.currMaxBatch;
			// Example: with currMaxBatch 5, currBatch 4 pauses and currBatch 0 resumes. With
			// currMaxBatch 1 and currBatch 0 both conditions match, and the pause wins.
			if (currMaxBatch == currBatch + 1) {
				pause ();
			} else if (currBatch == 0) {
				resume ();
			}
		}
		protected virtual void pause() {
			// Only a badge in Stay can pause. During Over or a running PausePrepare the notice is
			// ignored.
			if (status == GoalShowStatus.Stay) {
				status = GoalShowStatus.PausePrepare;
			}
		}
		protected virtual void resume() {
			// Only a fully hidden badge resumes. A resume arriving during PausePrepare is dropped,
			// and the pause then completes.
			if (status == GoalShowStatus.Pause) {
				status = GoalShowStatus.Resume;
			}
		}
		#endregion

		#endregion
	}
}
