/*
 * Shows gold resource effects around a boss and handles its drops when it is deleted.
 * startWithUnit sets the Gold flag only when the boss data has bit 1 set and its gold config
 * enables "anime". With that flag it creates a start-point animation and a looping light. update
 * moves both to the boss's coin bone every frame and, every 0.2 seconds, spawns a short-lived star
 * that cycles through three animations. The light list is taken from the DataUtils pool in
 * initialize and returned to it in stop.
 */
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
	public class ResourceDisplay : SkillInterval
	{
		/// <summary>
		/// Looping start-point animation; its bone gives the position and rotation of each spawned
		/// star.
		/// </summary>
		SkeletonAnimation _startNode;
		/// <summary>
		/// Looping lights that follow the boss; stars are not kept here because each one removes
		/// itself.
		/// </summary>
		ExtendList<SkeletonAnimation> _lightNodes;

		float _currentDelay;
		float _delay;
		/// <summary>
		/// Cycles 0, 1, 2 to pick coin_light1 to coin_light3.
		/// </summary>
		int _lightIndex;
		Spine.Bone _startBone;

		bool _normalOver;

		Spine.Bone _moveBone;

		BossResourceDisplayType resourceType;

		public ResourceDisplay() : base()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_lightNodes = DataUtils.Instance.popSa();

			_delay = .2f;
			_normalOver = false;
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			var boss = (Boss)this.unit;
			var unitData = (BossUnitData)boss.unitData;

			if (((int)unitData.resourceType & 1) > 0)
			{
				// The anime key defaults to false, so a missing key leaves Gold off.
				var goldConfig = unitData.goldConfig.toDictionary();
				var anime = goldConfig.boolValue("anime", false);
				if (anime)
				{
					resourceType |= BossResourceDisplayType.Gold;
				}
			}

			const string saName = "eft_resource_motionstreak";
			// Registers the spine data before any getSkeletonAnimationForKey call that uses this
			// key.
			cacheMgr.addSpineDataForKey(saName);

			if (((int)resourceType & (int)BossResourceDisplayType.Gold) > 0)
			{
				_startNode = cacheMgr.getSkeletonAnimationForKey(saName);
				var ccc = this.unit.baseNode.getChild(ShowTag.BattleBackSkeletonNode);
				animeMgr.addChild(ccc, _startNode, saName);

				_startNode.setAnimationForTrack(0, "start_point", true, 0f);
				_startNode.position = this.unit.position;
				_startNode.visible = this.unit.visible;
				_startBone = _startNode.Skeleton.FindBone("coin_motionstreak_point");
				// Without Gold, _moveBone stays null and update follows unit.position instead.
				_moveBone = boss.sa.Skeleton.FindBone("coin_point");
			}

			if (((int)resourceType & (int)BossResourceDisplayType.Gold) > 0)
			{
				addResourceLight(BossResourceDisplayType.Gold);
			}
		}

		public override void update(float dt)
		{
			base.update(dt);

			var modelPosition = Vector3.zero;
			if (_moveBone != null)
			{
				var boss = (Boss)unit;
				modelPosition = new Vector3(_moveBone.WorldX, _moveBone.WorldY);
				modelPosition = boss.sa.convertToWorldSpace(modelPosition);
				// Skeleton space, then world, then base node space, which is the space the
				// attached nodes are placed in.
				modelPosition = boss.baseNode.convertToNodeSpace(modelPosition);
			}
			else
			{
				modelPosition = unit.position;
			}

			foreach (var e in _lightNodes.ToArray)
			{
				e.position = modelPosition;
			}

			if (_startNode != null)
			{
				_startNode.position = modelPosition;
			}

			// Without Gold, _startBone is null, so no stars spawn and the timer does not run.
			if (_startBone == null)
			{
				return;
			}

			// With _delay 0.2 and dt of 1/60, about every 12th frame spawns a star; the index runs
			// 0,1,2,0, giving coin_light1, 2, 3, 1.
			_currentDelay += dt;
			if (_currentDelay >= _delay)
			{
				_currentDelay = 0f;

				if (((int)resourceType & (int)BossResourceDisplayType.Gold) > 0)
				{
					addResourceStar(BossResourceDisplayType.Gold, _lightIndex);
				}
				_lightIndex++;
				if (_lightIndex >= 3)
				{
					_lightIndex = 0;
				}
			}
		}

		public override void stop()
		{
			removeResourceNodes(true);
			base.stop();
		}

		public override bool isDone()
		{
			return _normalOver;
		}

		/// <summary>
		/// By default drops happen only when the unit has no lives left and did not die by suicide.
		/// Each UnitDrop flag that is true forces its drop anyway. For example, with lives left and
		/// only UnitDropGold set, only gold drops.
		/// </summary>
		public override bool prepareDeleteUnit()
		{
			var isShow = true;
			if (!unit.currentLives.isZero())
			{
				isShow = false;
			}
			if (unit.otherData.UnitSuicide)
			{
				isShow = false;
			}

			var isDropScore = isShow;
			var isDropGold = isShow;
			var isDropItem = isShow;
			var isDropEnergy = isShow;
			var isDropFuel = isShow;
			var isDropShipEnergy = isShow;
			var isDropMagnet = isShow;
			var isDropBoxItem = isShow;

			// Each of these assignments can only set true, because it runs only when its flag is
			// true.
			if (unit.otherData.UnitDropScore)
			{
				isDropScore = unit.otherData.UnitDropScore;
			}
			if (unit.otherData.UnitDropGold)
			{
				isDropGold = unit.otherData.UnitDropGold;
			}
			if (unit.otherData.UnitDropItem)
			{
				isDropItem = unit.otherData.UnitDropItem;
			}
			if (unit.otherData.UnitDropEnergy)
			{
				isDropEnergy = unit.otherData.UnitDropEnergy;
			}
			if (unit.otherData.UnitDropFuel)
			{
				isDropFuel = unit.otherData.UnitDropFuel;
			}
			if (unit.otherData.UnitDropShipEnergy)
			{
				isDropShipEnergy = unit.otherData.UnitDropShipEnergy;
			}
			if (unit.otherData.UnitDropMagnet)
			{
				isDropMagnet = unit.otherData.UnitDropMagnet;
			}
			if (unit.otherData.UnitDropBoxItem)
			{
				isDropBoxItem = unit.otherData.UnitDropBoxItem;
			}
			var boss = (Boss)unit;
			if (isDropGold)
			{
				var hasDrop = false;
				boss.dropOutGold(ref hasDrop);
				if (hasDrop)
				{
					// After gold has dropped, the gold visuals are removed, but the list is
					// cleared rather than pooled, so stop can still recycle it.
					removeResourceNodes();
				}
			}
			if (isDropScore)
			{
				boss.dropOutScore();
			}
			if (isDropItem)
			{
				boss.dropOutItem();
			}
			if (isDropEnergy)
			{
				boss.dropOutEnergy();
			}
			if (isDropFuel)
			{
				boss.dropOutFuel();
			}
			if (isDropShipEnergy)
			{
				boss.dropOutShipEnergy();
			}
			if (isDropMagnet)
			{
				boss.dropOutMagnet();
			}
			if (isDropBoxItem)
			{
				boss.dropOutBoxItem();
			}
			return true;
		}

		void addResourceLight(BossResourceDisplayType type)
		{
			var saName = "eft_resource_motionstreak";
			var boss = (Boss)unit;

			var node = cacheMgr.getSkeletonAnimationForKey(saName);
			var baseNode = unit.baseNode.getChild(ShowTag.BattleSpaceGroundBackNode);
			animeMgr.addChild(baseNode, node, saName);
			node.Skeleton.SetSkin("default");

			if (_moveBone != null)
			{
				var modelPosition = new Vector3(_moveBone.WorldX, _moveBone.WorldY);
				var worldPosition = boss.sa.convertToWorldSpace(modelPosition);
				var basePosition = unit.baseNode.convertToNodeSpace(worldPosition);
			}
			else
			{
				node.position = boss.position;
			}

			if (type == BossResourceDisplayType.Gold)
			{
				node.setAnimationForTrack(0, "coin_light_for_monster", true, 0f);
			}
			node.visible = unit.visible;

			_lightNodes.Add(node);
		}

		void addResourceStar(BossResourceDisplayType type, int index)
		{
			if (_startNode == null)
			{
				return;
			}
			var modelPosition = new Vector3(_startBone.WorldX, _startBone.WorldY);
			var worldPosition = _startNode.convertToWorldSpace(modelPosition);
			var basePosition = unit.baseNode.convertToNodeSpace(worldPosition);

			var saName = "eft_resource_motionstreak";
			var node = cacheMgr.getSkeletonAnimationForKey(saName);
			var baseNode = unit.baseNode.getChild(ShowTag.BattleForeAnimateNode);
			animeMgr.addChild(baseNode, node, saName);
			node.Skeleton.SetSkin("default");

			var an = "coin_light1";
			if (type == BossResourceDisplayType.Gold)
			{
				// Index 0 to 2 maps to coin_light1 to coin_light3; other types keep coin_light1.
				an = "coin_light" + (index + 1);
			}

			var trackEntry = node.setAnimationForTrack(0, an, false, 0f);
			float actionDuration = 0f;
			// When no track entry comes back, the duration stays 0 and is passed as is to
			// runRemoveAction.
			if (trackEntry != null)
			{
				actionDuration = trackEntry.Animation.Duration;
			}

			node.runRemoveAction(actionDuration);
			node.position = basePosition;
			// The star is placed where the start node's bone sits, in base node space, and turned
			// to match that bone.
			node.rotation = _startBone.WorldRotationX;

			node.opacity = unit.node.opacity;
		}

		void removeResourceNodes(bool recycle = false)
		{
			// recycle true returns the list to the pool and drops the reference; false keeps the
			// emptied list for further use.
			INodeChild.removeFromParent(ref _startNode);
			foreach (var e in _lightNodes.ToArray)
			{
				e.removeFromParent();
			}
			if (recycle)
			{
				DataUtils.Instance.pushSa(_lightNodes, true);
				_lightNodes = null;
			}
			else
			{
				_lightNodes.Clear();
			}
		}

		public override void updateVisible(bool visible)
		{
			if (_startNode != null)
			{
				_startNode.visible = visible;
			}
			foreach (var e in _lightNodes.ToArray)
			{
				e.visible = visible;
			}
		}
	}
}
