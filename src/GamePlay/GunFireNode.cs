/*
 * Spawns a one-shot Spine effect as a child of this node and keeps this node pinned to a bone of a
 * character animation. The caller sets baseNode, animationNode and fireBone, then calls
 * createGunFire with a config. createGunFire finds the bone, builds the effect from the battle
 * cache under "spineKey", plays "track" once and schedules the node's removal after that clip
 * ends. update then calls locateGunFire every frame, and onDisable clears the references.
 */
using Spine;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

// 创建枪口火焰一类有攻击效果的效果节点
// 初始化该类时需要手动设置baseNode和animationNode
// 创建枪口火焰方法：createGunFire
namespace GamePlay
{
	public class GunFireNode:CCNode
	{

		private Bone _bone;

		// 枪口火焰节点(用于枪口火焰跟随坐标计算)
		public BaseNode baseNode;
		// 角色动画节点
		public SkeletonAnimation animationNode;
		// 定位枪口火焰的骨骼名
		public string fireBone;

		Dictionary<string, object> config;

		/// <summary>
		/// Needs baseNode to be set and its baseScene to be a BattleScene, since the cast result is
		/// used directly.
		/// </summary>
		private BattleCacheManager cacheMgr
		{
			get{
				BattleScene scene = baseNode.baseScene as BattleScene;
				
				return scene.cacheMgr;
			}
		}

		public GunFireNode ()
		{
		}

		public override void onDisable ()
		{
			_bone = null;
			baseNode = null;
			animationNode = null;

			base.onDisable ();
		}

		// 创建枪口火焰创建器
		public void createGunFire (Dictionary<string, object> config) {

			// The config is stored before the guards, so it is kept even when an early return
			// follows.
			this.config = config;

			if(animationNode == null) {
				return;
			}

			if(fireBone == null) {
				return;
			}

			if(this.config == null) {
				return;
			}

			// The bone is looked up once here; until this runs, locateGunFire returns early
			// because _bone is null.
			_bone = animationNode.Skeleton.FindBone(fireBone);

			string spineKey = DictionaryConvert.stringValue(config, "spineKey");

			SkeletonDataAsset asset = cacheMgr.getSkeletonDataAssetForKey (spineKey);

			if(asset != null)
			{
				SkeletonAnimation eft = SkeletonAnimation_Init.getSkeletonAnimation(asset,spineKey);
				
				addChild(eft);
				
				TrackEntry entry = eft.setAnimationForTrack(0,DictionaryConvert.stringValue(config,"track"),false);
				if(entry != null)
				{
					// The node removes itself when the clip's duration has passed; if the track
					// could not be set, it is removed at once instead.
					INodeAction.runRemoveAction(this,entry.Animation.Duration);
				}
				else
				{
					removeFromParent();
				}
			}
			// Runs whether or not an asset was found, so the node is placed on the bone
			// immediately rather than one frame later.
			locateGunFire ();
		}

		public override void update (float dt)
		{
			locateGunFire ();
		}

		protected virtual void locateGunFire(){
			
			if(!visible){
				return;
			}

			if(animationNode == null || _bone == null) {
				return;
			}

			Vector3 v1 = new Vector3(_bone.WorldX, _bone.WorldY);
			// Bone WorldX/WorldY are relative to the skeleton, so the point goes from
			// animationNode space to world space and then into baseNode's space.
			Vector3 v2 = baseNode.convertToNodeSpace(animationNode.convertToWorldSpace(v1));
			position = v2;
		}
	}
}
