/*
 * Animates a daily PVP player marker that slides horizontally across the battle and, when moving
 * left, can strike the hero or the first Ship unit. start loads a looping skeleton into the back
 * animation layer, hangs a translucent rank head node for the player on it, places it at
 * mid-height near one screen edge and enters Prepare. The owner then calls update every frame and
 * stop at the end. update leaves Prepare on its first call, moves the skeleton while in Stay and
 * refits the head node to the skeleton's bones every frame. Hitting a unit spawns effects and sets
 * deleteLater, and so does passing the far edge.
 */
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;
using FairyGUI;

namespace GamePlay {
	public class DailyPVPRuleMoveObject {

		#region instance method or var

		protected SkeletonAnimation _sa;
		protected RankHeadNode _iconNode;
		public BaseNode baseNode;
		/// <summary>
		/// Only ever set to true here: on collision, or once the skeleton passes the far edge for
		/// its direction.
		/// </summary>
		public bool deleteLater;
		/// <summary>
		/// Time spent in the current Prepare phase. The status setter zeroes it on every
		/// assignment.
		/// </summary>
		private float _currentDelay;
		private float _delay;
		private DailyPVPRuleMoveObjectStatus _status;
		public DailyPVPRuleMoveObjectDirection direction;
		/// <summary>
		/// Looked up by name in start. bone1 and bone2 (iconBone1, iconBone2) give the icon's
		/// width, and bone3 (iconBone) gives its position.
		/// </summary>
		private Bone bone1;
		private Bone bone2;
		private Bone bone3;
		#endregion

		#region public api

		public DailyPVPRuleMoveObject () {
		}

		#endregion

		#region private api

		#region SetAndGet

		private string iconName {
			get {
				return "DayScoreGoalShowIcon";
			}
		}
		private string stayAnimate {
			get {
				return "ui3";
			}
		}
		private string iconBone {
			get {
				return "C1";
			}
		}
		private string iconBone1 {
			get {
				return "bone6";
			}
		}
		private string iconBone2 {
			get {
				return "bone7";
			}
		}
		private string collisionForeAnimate {
			get {
				return "ui1";
			}
		}
		private string collisionBackAnimate {
			get {
				return "ui4";
			}
		}
		/// <summary>
		/// Prepare gets a zero hold, so the first update after start finds _currentDelay &gt;= 0
		/// and switches to Stay, even when dt is 0.
		/// </summary>
		public DailyPVPRuleMoveObjectStatus status {
			get {
				return _status;
			}
			set {
				_status = value;
				_currentDelay = 0;
				if (_status == DailyPVPRuleMoveObjectStatus.Prepare) {
					_delay = 0;
				}
			}
		}
		#endregion

		#region logic

		/// <summary>
		/// Needs baseNode set, with a BattleScene as its baseScene. direction must be chosen before
		/// the call, because the start position depends on it. config is read once and not kept.
		/// </summary>
		public virtual void start(DailyPVPBattleData config) {
			string key = "eft_ui_81";
			BattleScene scene = baseNode.baseScene as BattleScene;
			SkeletonAnimation sa;

			sa = scene.cacheMgr.getSkeletonAnimationForKey (key);
			baseNode.getChild (ShowTag.BattleBackAnimateNode, false).addChild(sa, floor:-1);

			_sa = sa;
			_sa.setAnimationForTrack (0, stayAnimate, loop:true);
			bone1 = _sa.Skeleton.FindBone (iconBone1);
			bone2 = _sa.Skeleton.FindBone (iconBone2);
			bone3 = _sa.Skeleton.FindBone (iconBone);
			RankHeadNode iconNode;
			int avatar;
			int uId;
			bool hadVIP;

			avatar = config.Avatar;
			uId = config.UserId;
			hadVIP = config.HadVIP;
			iconNode = RankHeadNode.DailyPVPRankHeadNode ();
			_sa.addChild (iconNode);
			iconNode.updateAvatar (avatar, uId, hasVIP:hadVIP);
			_iconNode = iconNode;
			_iconNode.cascadeOpacityEnabled = true;
			// Cascading opacity is turned on before setting 0.7, so the head node's children fade
			// with it.
			_iconNode.opacity = 0.7f;
			_iconNode.userName = config.Name;
			_iconNode.dailyPVPMove ();

			Vector2 viewSize = (Vector2)SingletonData<Director>.Instance.viewSize;
			// Example: a 1280 by 720 view gives screen point (1280, 360) for Left and (0, 360) for
			// Right. With bone1 and bone2 40 apart, either point is then shifted 40 to the right
			// in parent space.
			Vector3 point = new Vector3(direction == DailyPVPRuleMoveObjectDirection.Right ? 0 : viewSize.x, viewSize.y * 0.5f);
			point = _sa.parent.convertToNodeSpace (point);
			_sa.position = new Vector3 (point.x + Mathf.Abs (bone1.WorldX - bone2.WorldX), point.y);

			// Fits the icon to the bones at once, rather than waiting for the first update.
			updateScore (0);

			status = DailyPVPRuleMoveObjectStatus.Prepare;
		}
		public void update(float dt) {
			if (_status == DailyPVPRuleMoveObjectStatus.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = DailyPVPRuleMoveObjectStatus.Stay;
				}
			} else if (_status == DailyPVPRuleMoveObjectStatus.Stay) {
				// Sign of the step: -1 for Left, +1 for any other direction.
				float direction = this.direction == DailyPVPRuleMoveObjectDirection.Left ? -1 : 1;
				Vector3 point = _sa.position;
				// Each frame moves by 5 times dt.toMP().
				point = new Vector3 (point.x + direction * 5 * dt.toMP(), point.y);
				_sa.position = point;
				// Only left-moving markers test for collision. Right-moving ones just travel until
				// x passes the right side of spaceBox.
				if (this.direction == DailyPVPRuleMoveObjectDirection.Left) {
					updateCollision (dt);
					if (point.x < 0) {
						deleteLater = true;
					}
				} else if (this.direction == DailyPVPRuleMoveObjectDirection.Right) {
					BattleData data = baseNode.baseData as BattleData;
					if (point.x > data.spaceBox.x + data.spaceBox.width) {
						deleteLater = true;
					}
				}
			}
			// Runs in every state, so the icon follows the bones while the stay animation loops.
			updateScore (dt);
		}
		protected virtual void updateScore(float dt) {
			// Scale makes the icon's content width match the bone span: a 40 unit span on an 80
			// wide icon gives 0.5.
			_iconNode.scale = Mathf.Abs (bone1.WorldX - bone2.WorldX) / _iconNode.contentSize.x;
			// Bone world coordinates are in the skeleton's own space. That is the icon's parent
			// space, since the icon is a child of _sa.
			_iconNode.position = new Vector3 (bone3.WorldX, bone3.WorldY);
		}
		protected virtual void updateCollision(float dt) {
			Vector3 point = Vector3.zero;
			// With no hero the first Ship unit is used; with neither, no collision is tested.
			if (baseNode.unitMgr.heroExist) {
				Unit hero = baseNode.unitMgr.hero;
				point = hero.position;
			} else {
				Unit tmpUnit = baseNode.unitMgr.getFirstUnit (UnitGroup.Ship);
				if (tmpUnit != null) {
					point = tmpUnit.position;
				} else {
					return;
				}
			}
			Vector3 p = _sa.position;
			// Only horizontal distance counts: a hit needs the x gap to be below 1.0f.toMP(),
			// whatever the y gap.
			if (Mathf.Abs (point.x - p.x) < 1.0f.toMP()) {
				collision ();
			}
		}
		/// <summary>
		/// Removes the skeleton, which carries the icon as a child, and drops every reference.
		/// update must not run after this, as _sa and the bones are gone.
		/// </summary>
		public virtual void stop() {
			INodeChild.removeFromParent (ref _sa);
			_iconNode = null;
			bone1 = null;
			bone2 = null;
			bone3 = null;
			baseNode = null;
		}
		protected virtual void collision() {
			// Effects appear at the hero when one exists, otherwise where the marker is, which
			// covers a hit on a Ship unit.
			Vector3 position;
			position = _sa.position;
			if (baseNode.unitMgr.heroExist) {
				position = baseNode.unitMgr.hero.position;
			}
			{
				string key = "eft_ui_80";
				BattleScene scene = baseNode.baseScene as BattleScene;
				SkeletonAnimation sa;

				sa = scene.cacheMgr.getSkeletonAnimationForKey (key, true);
				baseNode.getChild (ShowTag.BattleBackAnimateNode, false).addChild(sa, floor:-2);

				sa.position = position;
				sa.runRemoveActionByAnimation (collisionBackAnimate);
			}
			{
				string key = "eft_ui_80";
				BattleScene scene = baseNode.baseScene as BattleScene;
				SkeletonAnimation sa;

				sa = scene.cacheMgr.getSkeletonAnimationForKey (key, true);
				baseNode.getChild (ShowTag.BattleForeAnimateNode, false).addChild (sa, floor: Floor.ThirteenthFloor);

				sa.position = position;
				sa.runRemoveActionByAnimation (collisionForeAnimate);
			}
			{
				// A third effect goes into the UI batch node instead of the battle layers, doubled
				// in size and placed at x 0, y equal to the GRoot height.
				string key = "eft_ui_11";
				string actionName;
				SkeletonAnimation sa;

				actionName = "ui1";
				sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph (key, 1, null);
				baseNode.baseUI.uiBatchNode.AddChild (sa.graph);
				sa.graph.scale = new Vector2(2.0f, 2.0f);
				sa.graph.sortingOrder = 1;
				sa.graph.position = new Vector2 (0, GRoot.inst.height);
				sa.runRemoveActionByAnimationWithGraph (actionName); 
			}
			// Set only after all effects are spawned. This object keeps no reference to any of
			// them.
			deleteLater = true;
		}
		#endregion

		#endregion
	}
}
