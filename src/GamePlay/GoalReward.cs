/*
 * Runs a goal-reward marker that enters from the right edge of the screen, slides left and, on
 * reaching the hero, plays hit effects and drops energy pickups. It is built from a parameter
 * dictionary read for userAvatar, userId, hadVIP and energy. Its animation and bone names come
 * from virtual properties, which return null in this class. start loads the skeleton and head node
 * and sets Prepare with a short hold. update then moves the marker left each frame in Stay and
 * tests for hero contact. collision spawns the effects, scatters Energy resource units around the
 * contact point and sets deleteLater.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using FairyGUI;

namespace GamePlay {
	public class GoalReward {

		#region instance method or var

		/// <summary>
		/// The caller's dictionary, kept by reference. start reads the avatar from it and collision
		/// reads the energy settings.
		/// </summary>
		protected Dictionary <string, object> _config;
		protected SkeletonAnimation _sa;
		protected RankHeadNode _iconNode;
		public BaseNode baseNode;
		public bool deleteLater;
		private float _currentDelay;
		private float _delay;
		private Bone icBone1;
		private Bone icBone2;
		private Bone icBone;
		private GoalRewardStatus _status;
		#endregion

		#region public api

		public GoalReward (Dictionary <string, object> parameters) {
			_config = parameters;
		}
		#endregion

		#region private api

		#region SetAndGet
		/// <summary>
		/// Each name property returns null here, and start and collision pass these names to the
		/// skeleton as they are.
		/// </summary>
		protected virtual string iconName {
			get {
				return null;
			}
		}
		protected virtual string stayAnimate {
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
		protected virtual string collisionForeAnimate {
			get {
				return null;
			}
		}
		protected virtual string collisionBackAnimate {
			get {
				return null;
			}
		}
		/// <summary>
		/// Every assignment zeroes the timer. Prepare holds for 0.3 of update's dt, so with dt 0.25
		/// the second update moves it to Stay.
		/// </summary>
		public GoalRewardStatus status {
			get {
				return _status;
			}
			set {
				_status = value;
				_currentDelay = 0;
				if (_status == GoalRewardStatus.Prepare) {
					_delay = 0.3f;
				}
			}
		}
		#endregion

		#region logic

		public virtual void start() {
			string key = "eft_ui_81";
			BattleScene scene = baseNode.baseScene as BattleScene;
			SkeletonAnimation sa;

			sa = scene.cacheMgr.getSkeletonAnimationForKey (key);
			baseNode.getChild (ShowTag.BattleBackAnimateNode, false).addChild(sa, floor: -1);

			_sa = sa;
			_sa.setAnimationForTrack (0, stayAnimate, loop:true);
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
			iconNode.PVPMove ();
			_iconNode = iconNode;
			_iconNode.cascadeOpacityEnabled = true;
			_iconNode.opacity = 0.7f;

			icBone1 = _sa.Skeleton.FindBone (iconBone1);
			icBone2 = _sa.Skeleton.FindBone (iconBone2);
			icBone = _sa.Skeleton.FindBone (iconBone);

			Vector2 viewSize = (Vector2)SingletonData<Director>.Instance.viewSize;
			Vector3 point = new Vector3(viewSize.x, viewSize.y * 0.5f);
			point = _sa.parent.convertToNodeSpace (point);
			// The marker starts at the view's right edge at mid-height, shifted right by the icon
			// bone span: 40 past the edge for a 40 unit span.
			_sa.position = new Vector3 (point.x + Mathf.Abs (icBone1.WorldX - icBone2.WorldX), point.y);
			status = GoalRewardStatus.Prepare;
		}
		/// <summary>
		/// Prepare only waits. Stay moves left by 5 times dt.toMP() per frame, then tests for the
		/// hero. deleteLater is set only by collision.
		/// </summary>
		public void update(float dt) {
			if (_status == GoalRewardStatus.Prepare) {
				_currentDelay += dt;
				if (_currentDelay >= _delay) {
					status = GoalRewardStatus.Stay;
				}
			} else if (_status == GoalRewardStatus.Stay) {
				Vector3 point = _sa.position;
				point = new Vector3 (point.x - 5 * dt.toMP(), point.y);
				_sa.position = point;
				updateCollision (dt);
			}
			updateScore (dt);
		}
		protected virtual void updateScore(float dt) {
			// Scales the content width to the icon bone span and puts the icon on icBone.
			_iconNode.scale = Mathf.Abs (icBone1.WorldX - icBone2.WorldX) / _iconNode.contentSize.x;
			_iconNode.position = new Vector3 (icBone.WorldX, icBone.WorldY);
		}
		protected virtual void updateCollision(float dt) {
			// Without a hero nothing is tested, and the marker keeps moving left.
			if (!baseNode.unitMgr.heroExist) {
				return;
			}
			Unit hero = baseNode.unitMgr.hero;
			Vector3 position1;
			Vector3 position2;
			position1 = hero.position;
			position2 = _sa.position;
			// Only the x gap counts; a hit needs it to be below 1.0f.toMP().
			if (Mathf.Abs (position1.x - position2.x) < 1.0f.toMP()) {
				collision ();
			}
		}
		public virtual void stop() {
			icBone1 = null;
			icBone2 = null;
			icBone = null;
			INodeChild.removeFromParent (ref _sa);
			_iconNode = null;
			baseNode = null;
		}
		/// <summary>
		/// Effects and the energy drop land at the hero when one exists, otherwise at the marker's
		/// own position.
		/// </summary>
		protected virtual void collision() {
			Vector3 position;
			position = _sa.position;
			if (baseNode.unitMgr.heroExist) {
				position = baseNode.unitMgr.hero.position;
			}
			string key = "eft_ui_80";
			BattleScene scene = baseNode.baseScene as BattleScene;
			SkeletonAnimation sa;

			sa = scene.cacheMgr.getSkeletonAnimationForKey (key, true);
			baseNode.getChild (ShowTag.BattleBackAnimateNode, false).addChild (sa, floor:-2);
			sa.position = position;
			sa.runRemoveActionByAnimation (collisionBackAnimate);
			{
				string key1 = "eft_ui_80";
				BattleScene scene1 = baseNode.baseScene as BattleScene;
				SkeletonAnimation sa1;

				sa1 = scene1.cacheMgr.getSkeletonAnimationForKey (key1, true);
				baseNode.getChild (ShowTag.BattleForeAnimateNode, false).addChild(sa1, floor: Floor.ThirteenthFloor);

				sa1.position = position;
				sa1.runRemoveActionByAnimation (collisionForeAnimate);
			}
			{
				string key1 = "eft_ui_11";
				string actionName;
				SkeletonAnimation sa1;

				actionName = "ui1";
				sa1 = SkeletonAnimation_Init.getSkeletonAnimationGGraph (key1, 1, null);
				baseNode.baseUI.uiBatchNode.AddChild (sa1.graph);
				sa1.graph.scale = new Vector2(2.0f, 2.0f);
				sa1.graph.sortingOrder = 1;
				sa1.graph.position = new Vector2 (0, GRoot.inst.height);
				sa1.runRemoveActionByAnimationWithGraph (actionName); 
			}
			// The energy settings are the energy sub-dictionary of _config. dropOutEnergy returns
			// without dropping when it is missing.
			Dictionary <string, object> dict = DictionaryConvert.dictionaryValue<string, object>(_config, "energy");
			dropOutEnergy (dict, position);
			deleteLater = true;
		}
		/// <summary>
		/// Rolls whether to drop at all, then how many pickups, then creates that many Energy
		/// resource units evenly spaced in angle around point, sharing total equally.
		/// </summary>
		private void dropOutEnergy(Dictionary <string, object> energyConfig, Vector3 point) {
			if (energyConfig == null) {
				return;
			}
			float total = energyConfig.floatValue ("total");
			// Nothing drops when total is zero or negative.
			if (total <= 0) {
				return;
			}
			//获活的能量
			float multiple = 1;
			//随机一个能量类型出能量
			{
				Dictionary <string, object> weightDict;
				weightDict = DictionaryConvert.dictionaryValue<string, object>(energyConfig, "weight");
				float weight1Null 		= weightDict.floatValue ("void");
				float weight1Green 		= weightDict.floatValue ("green");
				float weight1Purple 	= weightDict.floatValue ("purple");
				// Example: void 1, green 1 and purple 2 give a total of 4, so a roll below 0.25
				// returns with no drop.
				float weight1Total = weight1Null + weight1Green + weight1Purple;
				float value = FloatConvert.toCCRandom01 (1f);
				if (value < weight1Null / weight1Total) {
					return;
				}
				if (weight1Green > 0 && value <= (weight1Null + weight1Green) / weight1Total) {
					multiple = 1;
				} else {
					multiple = 1;
				}
			}
			//几个能量
			int count = 0;
			{
				Dictionary <string, object> countDict = DictionaryConvert.dictionaryValue<string, object>(energyConfig, "count");
				int min = countDict.intValue ("min");
				int max = countDict.intValue ("max");
				// count runs from min to max. For example, min 3, max 6 and a roll of 0.5 give
				// RoundToInt(1.5), which is 2 because Mathf.RoundToInt rounds halves to even, so
				// count is 5.
				count = Mathf.RoundToInt ((max - min) * FloatConvert.toCCRandom01 (1f)) + min;
			}
			//掉落
			if (count <= 0) {
				return;
			}
			// count is at least 1 here. total 10 over 5 pickups gives 2 energy each.
			float energy = total / count;
			// Angular step between pickups: 5 pickups sit 2π/5, or 72 degrees, apart.
			float angle = 2 * FC.PI / count;
			for (int index = 0; index < count; index ++) {
				Dictionary <string, object> config;
				config = new Dictionary <string, object> ();
				// The radius is count times a random factor, so larger drops spread wider.
				float randomWidth = count * FloatConvert.toCCRandom01 (5f);
				Vector3 position = point + FloatConvert.toV3 (angle * index) * randomWidth;
				config ["point"] = position;
				config ["energy"] = energy;
				config ["multiple"] = multiple;
				// animateIndex cycles 0, 1, 2 across pickups.
				config ["animateIndex"] = (index % 3);
				// Each pickup is a new Resource unit of type Energy, configured by point, energy,
				// multiple and animateIndex.
				baseNode.unitMgr.createUnit (UnitGroup.Resource, "Energy", config);
			}
		}
		#endregion

		#endregion
	}
}
