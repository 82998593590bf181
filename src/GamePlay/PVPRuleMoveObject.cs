/*
 * Moves an opponent's head icon across the battlefield on a Spine animation and plays hit effects
 * when it reaches the player's hero or first ship. start places the animation at one screen edge
 * and enters Prepare. In Stay, update moves it each frame and checks for a hit, and in every state
 * it keeps the icon fitted to three bones. Passing the far edge or hitting sets deleteLater.
 * update needs start to have run and stop not yet called.
 */
using UnityEngine;
using FairyGUI;
using Spine;
using Spine.Unity;
using QuavoLin;

namespace GamePlay
{
	public class PVPRuleMoveObject
	{
		protected SkeletonAnimation _sa;

		protected RankHeadNode _iconNode;

		public BaseNode baseNode;
		public bool deleteLater;	//是否稍后移除

		private float _currentDelay;
		private float _delay;

		private PVPRuleMoveObjectStatus _status;
		/// <summary>
		/// Right starts at screen x 0 and travels until past the space box's right edge; Left
		/// starts at the view width and travels until x drops below 0.
		/// </summary>
		public DailyPVPRuleMoveObjectDirection direction;

		//骨头
		private Bone bone1;			//骨头1
		private Bone bone2;			//骨头2
		private Bone bone3;			//骨头3

		public PVPRuleMoveObject()
		{

		}

		/**
		 * 图标名称
		 */
		private string iconName
		{
			get { return "DayScoreGoalShowIcon"; }
		}
		/**
		 * 站立动画
		 */
		private string stayAnimate
		{
			get { return "ui3"; }
		}
		/**
		 * 图标骨头名称
		 */
		private string iconBone
		{
			get { return "C1"; }
		}
		/**
		 * 图标骨头名称1
		 */
		private string iconBone1
		{
			get { return "bone6"; }
		}
		/**
		 * 图标骨头名称2
		 */
		private string iconBone2
		{
			get { return "bone7"; }
		}
		/**
		 * 碰撞前景动画
		 */
		private string collisionForeAnimate
		{
			get { return "ui1"; }
		}
		/**
		 * 碰撞背景动画
		 */
		private string collisionBackAnimate
		{
			get { return "ui4"; }
		}
		/**
		 * 状态
		 */
		public PVPRuleMoveObjectStatus status 
		{
			get { return _status; }
			set
			{
				_status = value;
				// Every status change restarts the timer; Prepare also gets a zero delay, so the
				// first update after start passes 0 >= 0 and moves straight to Stay.
				_currentDelay = 0f;
				if (_status == PVPRuleMoveObjectStatus.Prepare)
				{
					_delay = 0f;
				}
			}
		}

		/**
		 * 开始
		 */
		public virtual void start(DailyPVPBattleData config)
		{
			string animateName = "eft_ui_81";
			BattleScene battleScene = (BattleScene)baseNode.baseScene;
			SkeletonAnimation sa = battleScene.cacheMgr.getSkeletonAnimationForKey(animateName, false);
			baseNode.getChild(ShowTag.BattleBackAnimateNode).addChild(sa, -1);
			_sa = sa;

			// Track 0 loops the stay animation for the object's whole life, and the bones read
			// below move with it.
			_sa.setAnimationForTrack(0, stayAnimate, true);

			//骨头1
			bone1 = _sa.Skeleton.FindBone(iconBone1);
			bone2 = _sa.Skeleton.FindBone(iconBone2);
			bone3 = _sa.Skeleton.FindBone(iconBone);
			RankHeadNode _icNode = RankHeadNode.PVPankHeadNode();
			_sa.addChild(_icNode);
			_icNode.updateAvatar(config.Avatar, config.UserId, config.HadVIP);
			_iconNode = _icNode;
			_iconNode.cascadeOpacityEnabled = true;
			// The head icon is drawn at 0.7 opacity with cascading enabled.
			_iconNode.opacity = 0.7f;
			_iconNode.userName = config.Name;

			//屏幕中点
			Vector2 size = (Vector2)SingletonData<Director>.Instance.viewSize;
			// The start point is at mid view height, x 0 for Right and the view width otherwise,
			// converted into the parent's space.
			Vector3 point = new Vector3(direction == DailyPVPRuleMoveObjectDirection.Right ? 0f : size.x, size.y * 0.5f);
			point = _sa.parent.convertToNodeSpace(point);
			// Shifted right by the bone1–bone2 span in both directions; e.g. a start x of 1280
			// with bones 150 apart gives 1430.
			_sa.position = new Vector3(point.x + Mathf.Abs(bone1.WorldX - bone2.WorldX), point.y);
			updateScore(0f);

			status = PVPRuleMoveObjectStatus.Prepare;
		}

		/**
		 * 更新
		 */
		public void update(float dt)
		{
			if (_status == PVPRuleMoveObjectStatus.Prepare)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					status = PVPRuleMoveObjectStatus.Stay;
				}
			}
			else if (_status == PVPRuleMoveObjectStatus.Stay)
			{
				//移动
				float ds = direction == DailyPVPRuleMoveObjectDirection.Left ? -1 : 1;
				Vector3 position = _sa.position;
				// Moves by 5 times dt.toMP() per frame, negated for Left.
				position = new Vector3(position.x + (ds * 5f) * dt.toMP(), position.y );
				_sa.position = position;
				updateCollision(dt);

				if (direction == DailyPVPRuleMoveObjectDirection.Left)
				{
					//位置移除左侧
					if (position.x < 0f)
					{
						deleteLater = true;
					}
				}
				else if (direction == DailyPVPRuleMoveObjectDirection.Right)
				{
					//位置移动右侧
					BattleData bd = (BattleData)baseNode.baseData;
					// The right limit is the space box's x plus its width; e.g. x 0 and width 2000
					// flags removal once past 2000.
					if (position.x > bd.spaceBox.x + bd.spaceBox.width)
					{
						deleteLater = true;
					}
				}
			}
			// Runs in every state so the icon stays on the bones as the animation moves them.
			updateScore(dt);
		}

		/**
		 * 更新分数
		 */
		protected virtual void updateScore(float dt)
		{
			// Only lays out the icon; dt is not used. Scale is the bone1–bone2 span over the
			// icon's width, e.g. bones 120 apart on a 60-wide icon give scale 2. Position follows
			// bone3.
			_iconNode.scale = Mathf.Abs(bone1.WorldX - bone2.WorldX) / _iconNode.contentSize.x;
			_iconNode.position = new Vector3(bone3.WorldX, bone3.WorldY);
		}

		/**
		 * 更新碰撞
		 */
		protected virtual void updateCollision(float dt)
		{
			Vector3 pos1 = Vector3.zero;
			// Uses the hero's position, else the first ship's. With neither present, no collision
			// check happens.
			if (baseNode.unitMgr.heroExist)
			{
				Unit unit = baseNode.unitMgr.hero;
				pos1 = unit.position;
			}
			else
			{
				Unit unit = baseNode.unitMgr.getFirstUnit(UnitGroup.Ship);
				if (unit != null)
				{
					pos1 = unit.position;
				}
				else
				{
					return;
				}
			}

			Vector3 pos2 = _sa.position;
			// A hit needs only the horizontal distance to be under 1f.toMP(); vertical position is
			// ignored.
			if (Mathf.Abs(pos1.x - pos2.x) < 1f.toMP())
			{
				collision();
			}
		}

		/**
		 * 移除
		 */
		public virtual void stop()
		{
			// Detaches the animation, which carries the icon, and drops the references; update
			// reads _sa and the bones, so it must not run after this.
			INodeChild.removeFromParent(ref _sa);
			_iconNode = null;

			bone1 = null;
			bone2 = null;
			bone3 = null;

			baseNode = null;
		}

		/**
		 * 碰撞
		 */
		protected virtual void collision()
		{
			Vector3 position = _sa.position;
			// Effects play at the hero's position when a hero exists, otherwise at this object's
			// own position, also when the hit came from a ship.
			if (baseNode.unitMgr.heroExist)
			{
				position = baseNode.unitMgr.hero.position;
			}

			BattleScene battleScene = (BattleScene)baseNode.baseScene;

			// Back and fore layers use the same animation key, and each is removed after playing
			// its own animation name.
			SkeletonAnimation skBack = battleScene.cacheMgr.getSkeletonAnimationForKey("eft_ui_80", true);
			baseNode.getChild(ShowTag.BattleBackAnimateNode).addChild(skBack, -2);
			skBack.position = position;
			skBack.runRemoveActionByAnimation(collisionBackAnimate);

			SkeletonAnimation skFore = battleScene.cacheMgr.getSkeletonAnimationForKey("eft_ui_80", true);
			baseNode.getChild(ShowTag.BattleForeAnimateNode).addChild(skFore, Floor.ThirteenthFloor);
			skFore.position = position;
			skFore.runRemoveActionByAnimation(collisionForeAnimate);

			SkeletonAnimation graph = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_11", 1f, null);
			baseNode.baseUI.uiBatchNode.AddChild(graph.graph);
			graph.graph.scale = new Vector2(2f, 2f);
			graph.graph.sortingOrder = 1;
			// The UI overlay effect is doubled in size and placed at x 0 with y at the root's full
			// height, on sorting order 1.
			graph.graph.position = new Vector2(0, GRoot.inst.height);
			graph.runRemoveActionByAnimationWithGraph("ui1");

			// Flags the object for removal after the hit.
			deleteLater = true;
		}
	}
}
