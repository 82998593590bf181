/*
 * Shows the current PVP rival's head, score and name in a Spine panel pinned to the right screen
 * edge at mid height. A private status machine drives it. Rival data brings the panel in through
 * Prepare. Null data plays the closing animation in Over and then hides it in None. PausePrepare,
 * Pause and Resume play out, hide and reshow it. Each frame the panel is repositioned from two
 * bones and the icon is fitted to three others. start must run before update.
 */
using FairyGUI;
using UnityEngine;
using Spine;
using Spine.Unity;
using QuavoLin;

namespace GamePlay
{
	public class PVPRuleShowObject
	{
		protected SkeletonAnimation _sa;

		protected RankHeadNode _iconNode;
		/// <summary>
		/// Looping effect placed at the icon's position on every layout.
		/// </summary>
		protected SkeletonAnimation _effectSa;

		public BaseNode baseNode;

		private float _currentDelay;
		private float _delay;
		private PVPRuleShowObjectStatus _status;

		//骨头
		private Bone bone1;			//骨头1
		private Bone bone2;			//骨头2
		private Bone icBone1;		//骨头3
		private Bone icBone2;		//骨头4
		private Bone icBone;		//骨头5

		public PVPRuleShowObject()
		{

		}

		/**
		 * 图标名称
		 */
		private string iconName 
		{
			get { return "PVPGoalShowIcon"; }
		}
		/**
		 * 准备动画
		 */
		private string prepareAnimate
		{
			get { return "ui13"; }
		}
		/**
		 * 停留动画
		 */
		private string stayAnimate
		{
			get { return "ui14"; }
		}
		/**
		 * 结束动画
		 */
		private string overAnimate
		{
			get { return "ui15"; }
		}
		/**
		 * 图标骨头名称
		 */
		private string iconBone
		{
			get { return "F1"; }
		}
		/**
		 * 图标骨头名称1
		 */
		private string iconBone1
		{
			get { return "bone14"; }
		}
		/**
		 * 图标骨头名称2
		 */
		private string iconBone2
		{
			get { return "bone15"; }
		}
		/**
		 * 排名骨头名称
		 */
		private string rankBone
		{
			get { return "F4"; }
		}
		/**
		 * 分数骨头名称
		 */
		private string scoreBone
		{
			get { return "F3"; }
		}

		/**
		 * 状态
		 */
		private PVPRuleShowObjectStatus status 
		{
			get { return _status; }
			set
			{
				_status = value;
				// Every transition restarts the timer; PausePrepare and Over set _delay to the
				// over animation's length so update can wait it out.
				_currentDelay = 0f;
				switch (_status)
				{
					case PVPRuleShowObjectStatus.None:
						_sa.visible = false;
						break;
					case PVPRuleShowObjectStatus.Prepare:
						_sa.visible = true;
						// Plays the prepare animation, then the stay animation.
						_sa.runSeriesAnimation(new string[]{ prepareAnimate, stayAnimate});
						break;
					case PVPRuleShowObjectStatus.Stay:
						break;
					case PVPRuleShowObjectStatus.PausePrepare:
						Spine.TrackEntry predisTrack = _sa.setAnimationForTrack(0, overAnimate, false);
						_delay = predisTrack.Animation.Duration;
						break;
					case PVPRuleShowObjectStatus.Pause:
						_sa.visible = false;
						break;
					case PVPRuleShowObjectStatus.Resume:
						_sa.visible = true;
						_sa.runSeriesAnimation(new string[]{ prepareAnimate, stayAnimate });
						// Shows the panel and replays the intro, then re-enters this setter as
						// Stay, which only resets the timer.
						status = PVPRuleShowObjectStatus.Stay;
						break;
					case PVPRuleShowObjectStatus.Over:
						Spine.TrackEntry resTrack = _sa.setAnimationForTrack(0, overAnimate, false);
						_delay = resTrack.Animation.Duration;
						break;
					default:
						break;
				}
			}
		}

		/**
		 * 开始
		 */
		public virtual void start()
		{
			string animateName = "eft_ui_81";
			BattleScene battleScene = (BattleScene)baseNode.baseScene;
			SkeletonAnimation sa = battleScene.cacheMgr.getSkeletonAnimationForKey(animateName, true);
			// Added to the fore layer on TopFloor at 0.8 opacity with cascading enabled.
			baseNode.getChild(ShowTag.BattleForeAnimateNode).addChild(sa, Floor.TopFloor);
			_sa = sa;
			_sa.cascadeOpacityEnabled = true;
			_sa.opacity = 0.8f;


			RankHeadNode iconNode = RankHeadNode.PVPankHeadNode();
			_sa.addChild(iconNode);
			iconNode.anchorPoint = new Vector3(0.5f, 0.5f);
			_iconNode = iconNode;

			SkeletonAnimation effectSa = battleScene.cacheMgr.getSkeletonAnimationForKey("eft_ui_82", true);
			// Added to the panel at a negative TenthFloor order, looping ui1.
			_sa.addChild(effectSa, -Floor.TenthFloor);
			_effectSa = effectSa;
			_effectSa.setAnimationForTrack(0, "ui1", true);

			//骨头1
			bone1 = _sa.Skeleton.FindBone("bone2");
			//骨头2
			bone2 = _sa.Skeleton.FindBone("root");
			//骨头3
			icBone1 = _sa.Skeleton.FindBone(iconBone1);
			//骨头4
			icBone2 = _sa.Skeleton.FindBone(iconBone2);
			//骨头5
			icBone = _sa.Skeleton.FindBone(iconBone);

			// Lays the panel out once; status None then hides it until update receives rival data.
			updateScore(0f);
			status = PVPRuleShowObjectStatus.None;
		}

		/**
		 * 更新
		 */
		public void update(float dt, DailyPVPBattleData config)
		{
			if (config == null)
			{
				// Null data closes the panel from any shown state; Over and None are skipped so
				// the over animation isn't restarted each frame.
				if (status != PVPRuleShowObjectStatus.Over && status != PVPRuleShowObjectStatus.None)
				{
					status = PVPRuleShowObjectStatus.Over;
				}
			}
			else
			{
				// Data reopens the panel only from None or Over, including mid-close; in other
				// states it only refreshes the icon's score, avatar and name.
				if (status == PVPRuleShowObjectStatus.None || status == PVPRuleShowObjectStatus.Over)
				{
					status = PVPRuleShowObjectStatus.Prepare;
				}
				_iconNode.userScore = config.Score;

				_iconNode.updateAvatar(config.Avatar, config.UserId, config.HadVIP);
				_iconNode.userName = config.Name;
			}

			// A hidden panel skips layout and timers.
			if (status == PVPRuleShowObjectStatus.None)
			{
				return;
			}

			updateScore(dt);

			if (status == PVPRuleShowObjectStatus.PausePrepare)
			{
				_currentDelay += dt;
				// Example: a 0.5 s over animation with 0.25 s frames reaches the delay on the
				// second frame and hides the panel as Pause.
				if (_currentDelay >= _delay)
				{
					status = PVPRuleShowObjectStatus.Pause;
				}
			}
			else if (status == PVPRuleShowObjectStatus.Over)
			{
				_currentDelay += dt;
				// Once the over animation has fully played, None hides the panel.
				if (_currentDelay >= _delay)
				{
					status = PVPRuleShowObjectStatus.None;
				}
			}
		}

		/**
		 * 更新分数
		 */
		protected virtual void updateScore(float dt)
		{
			// No layout until the panel has a parent to convert coordinates in.
			if (_sa == null || !_sa.parentExist) 
			{
				return;
			}

			Vector2 size = (Vector2)SingletonData<Director>.Instance.viewSize;
			// The target point is the view's right edge at half height, in the parent's space.
			Vector3 point = new Vector3(size.x, size.y * 0.5f);
			point = _sa.parent.convertToNodeSpace(point);
			
			Vector3 temp1 = _sa.convertToWorldSpace(bone1.WorldX, bone1.WorldY);
			temp1 = _sa.parent.convertToNodeSpace(temp1);

			Vector3 temp2 = _sa.convertToWorldSpace(bone2.WorldX, bone2.WorldY);
			temp2 = _sa.parent.convertToNodeSpace(temp2);

			// Both bones share the current position, so it cancels out. Ignoring scale, with
			// target (1280,360), bone1 at (-100,20), bone2 at (0,0) and the panel at (500,300),
			// temp1 is (400,320) and temp2 is (500,300). That gives (1380,340), which puts bone1
			// on (1280,360).
			_sa.position = new Vector3(point.x - temp1.x + temp2.x, point.y - temp1.y  + temp2.y);

			// Scale is the icBone1–icBone2 span over the icon's width, e.g. 90 over 45 gives 2.
			// Position and rotation follow icBone, and the effect follows the icon.
			_iconNode.scale = Mathf.Abs(icBone1.WorldX - icBone2.WorldX) / _iconNode.contentSize.x;
			_iconNode.position = new Vector3(icBone.WorldX, icBone.WorldY);
			_iconNode.rotation = icBone.WorldRotationX;
			_effectSa.position = _iconNode.position;
		}

		/**
		 * 移除
		 */
		public virtual void stop()
		{
			bone1 = null;
			bone2 = null;
			icBone1 = null;
			icBone2 = null;
			icBone = null;

			// Detaches the panel with its icon and effect children; update must not run afterward.
			INodeChild.removeFromParent(ref _sa);
			_iconNode = null;

			baseNode = null;
		}
	}
}
