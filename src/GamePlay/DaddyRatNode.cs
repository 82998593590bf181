/*
 * Drives a Spine effect node through a timed chain of states: Prepare, Animate, Effect, Rotate and
 * Over. Each state is entered through the status setter, which resets the timer and picks the
 * delay for that state. The update override adds frame time and advances one state once the delay
 * is reached. It also keeps the target point in step with a live target unit and pins the node to
 * a bone of the locus node every frame. Entering Over spawns an impact effect at the target point
 * and flags the node for removal.
 */
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
	/// <summary>
	/// 大大鼠节点
	/// </summary>
	class DaddyRatNode : SkeletonAnimation
	{
		/// <summary>
		/// 当前目标点
		/// </summary>
		private Vector3 _targetPos;
		/// <summary>
		/// 目标点
		/// </summary>
		public Vector3 targetPos;
		/// <summary>
		/// 基节点
		/// </summary>
		private System.WeakReference _wrBaseNode;
		/// <summary>
		/// 目标单位
		/// </summary>
		private System.WeakReference _wrTargetUnit;
		/// <summary>
		/// 位置节点
		/// </summary>
		private System.WeakReference _wrLocusNode;
		/// <summary>
		/// 准备时间
		/// </summary>
		public float prepareTime;
		/// <summary>
		/// 炸弹所在位置
		/// </summary>
		public string boneName;
		//当前时间
		private float _currentDelay;
		//延时
		private float _delay;
		//状态
		private DaddyRatNodeStatus _status;
		//在下一帧删除
		public bool deleteLater;

		/// <summary>
		/// 基节点
		/// </summary>
		public BaseNode baseNode
		{
			// Base node, target unit and locus node are held through weak references, so each
			// getter returns null once its object has been collected; assigning null clears the
			// reference.
			set { _wrBaseNode = (value != null) ? new System.WeakReference(value) : null; }
			get { return (_wrBaseNode == null) ? null : (BaseNode)_wrBaseNode.Target; }
		}

		/// <summary>
		/// 目标单位
		/// </summary>
		public Unit targetUnit
		{
			set { _wrTargetUnit = (value != null) ? new System.WeakReference(value) : null; }
			get { return (_wrTargetUnit == null) ? null : (Unit)_wrTargetUnit.Target; }
		}

		/// <summary>
		/// 位置节点
		/// </summary>
		public SkeletonAnimation locusNode
		{
			set { _wrLocusNode = (value != null) ? new System.WeakReference(value) : null; }
			get { return (_wrLocusNode == null) ? null : (SkeletonAnimation)_wrLocusNode.Target; }
		}

		/// <summary>
		/// 状态
		/// </summary>
		public DaddyRatNodeStatus status
		{
			set
			{
				// Setting the current state again is ignored, so the timer is not reset and the
				// animation is not replayed.
				if (_status == value)return;
				_status = value;
				_currentDelay = 0;
				if (_status == DaddyRatNodeStatus.Prepare)
				{
					visible = false;
					// The node stays hidden for prepareTime seconds, so prepareTime must be set
					// before the status is set to Prepare.
					_delay = prepareTime;
				}
				else if (_status == DaddyRatNodeStatus.Animate)
				{
					visible = true;
					position = locusNode.getBonePosition(parent, boneName);
					// The state lasts as long as the ammo1 animation, whose duration setTrack
					// returns.
					_delay = setTrack("ammo1", false);
				}
				else if (_status == DaddyRatNodeStatus.Effect)
				{
					_delay = setTrack("ammo2", false);
					// The ammo2 animation starts, but this state lasts a fixed 0.2 seconds because
					// this value replaces the animation duration.
					_delay = 0.2f;
				}
				else if (_status == DaddyRatNodeStatus.Rotate)
				{
					// The node turns from its current position toward the last known target point,
					// then waits for the ammo3 animation to finish.
					rotation = position.radian(_targetPos).toAngle();
					_delay = setTrack("ammo3", false);
				}
				else if (_status == DaddyRatNodeStatus.Over)
				{
					// Over needs the base node to be alive and to belong to a BattleScene; the
					// impact is drawn one z level above this node.
					var battleScene = (BattleScene)baseNode.baseScene;
					var node = battleScene.cacheMgr.getSkeletonAnimationForKey("eft_impact_68", false);
					parent.addChild(node, zOrder + 1);
					node.position = _targetPos;
					node.runRemoveActionByAnimation("impact1");
					deleteLater = true;
				}
			}
			get { return _status; }
		}

		/// <summary>
		/// 设置轨迹
		/// </summary>
		private float setTrack(string track, bool loop)
		{
			var trackEntry = setAnimationForTrack(0, track, loop);
			// Returns the length in seconds of the animation just started on track 0, which
			// callers use as the state delay.
			return trackEntry.Animation.Duration;
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void update(float dt)
		{
			base.update(dt);
			// Once the node is flagged for removal, it stops advancing states and stops following
			// the bone.
			if (deleteLater)return;
			//刷新目标坐标
			if (targetUnit != null && !targetUnit.waitingDelete)
			{
				// If the target is gone or waiting for deletion, the last recorded point is kept,
				// so the shot still lands where the target was.
				_targetPos = targetUnit.position;
			}
			if (_status == DaddyRatNodeStatus.Prepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = DaddyRatNodeStatus.Animate;
				}
			}
			else if (_status == DaddyRatNodeStatus.Animate)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = DaddyRatNodeStatus.Effect;
				}
			}
			else if (_status == DaddyRatNodeStatus.Effect)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = DaddyRatNodeStatus.Rotate;
				}
			}
			else if (_status == DaddyRatNodeStatus.Rotate)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = DaddyRatNodeStatus.Over;
				}
			}
			//设置位置
			position = locusNode.getBonePosition(parent, boneName);
		}
	}
}
