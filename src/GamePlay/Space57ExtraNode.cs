/*
 * Background extra that adds a rain particle emitter and reacts to an update notification. Setting
 * baseNode to a BattleNode registers for "Space57ExtraNodeUpdateNotification", which plays "bg1"
 * and then "bg2" in series on a Spine animation found among the children of parentNodes[1]. Each
 * update pins the rain emitter beyond the top-right of the battle's spaceBox. clean drops the
 * particle reference before the base cleanup runs.
 */
using Spine;
using UnityEngine;
using Spine.Unity;
using QuavoLin;

namespace GamePlay
{
	public class Space57ExtraNode : SpaceSprintExtraNode
	{
		//场景下雨节点
		private CCParticleSystem _particleNode;
		private SkeletonAnimation _sa;

		public Space57ExtraNode ()
		{
		}

		public override BaseNode baseNode {
			set {
				base.baseNode = value;

				// 注册更新通知的监听事件
				if(baseNode is BattleNode) {
					BattleNode battleNode = baseNode as BattleNode;
					// The listener is registered with this object as its owner; each assignment to
					// a BattleNode registers again.
					battleNode.noticeCenter.Register("Space57ExtraNodeUpdateNotification", this, (QuavoLin.NotificationCenter.NotificationMessage msg)=>{
						// 更新背景动画
						updateAnime(msg);
					});
				}

				return;
			}

			get {
				return base.baseNode;
			}
		}

		protected override void createParams(){
			base.createParams();

			_particleNode = getParticleSystemNodeByName("rain");
			_particleNode.scale = 2;

			INode node = parentNodes [1];
			// Without a break, this keeps the last SkeletonAnimation child found.
			foreach(INode child in node.childrenArray){
				if(child is SkeletonAnimation){
					_sa = child as SkeletonAnimation;
				}
			}


		}

		public override void update (float dt)
		{

			base.update(dt);

			BattleData data = baseNode.baseData as BattleData;


			// 场景下雨节点
			var rect = data.spaceBox;
			// With spaceBox x=0, width=1000, y=0, height=600, the emitter sits at x = 1300 minus
			// FloatConvert.toMP(5.0f) and y = 780.
			_particleNode.position = new Vector3 (rect.x + rect.width * 1.3f - FloatConvert.toMP(5.0f), rect.y + rect.height * 1.3f );
		}

		public override void clean(bool cleanup = false) {
			if (_particleNode != null) {
				_particleNode = null;
			}
			base.clean (cleanup);
		}

		private void updateAnime(QuavoLin.NotificationCenter.NotificationMessage msg){
			// If createParams found nothing, the child is looked up again here, this time stopping
			// at the first match.
			if (_sa == null){
				INode node = parentNodes [1];
				foreach(INode child in node.childrenArray){
					if(child is SkeletonAnimation){
						_sa = child as SkeletonAnimation;
						break;
					}
				}
			}

			string[] s = new string[]{"bg1", "bg2"};
			_sa.runSeriesAnimation(s);
		}
	}
}
