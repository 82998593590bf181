using Spine.Unity;

namespace GamePlay
{
	/// <summary>
	/// 箱子发光特效(例如老虎机会显示箱子有发光特效)
	/// </summary>
	public class BoxDisplay : SkillInterval
	{
		/// <summary>
		/// 发光特效的骨骼动画
		/// </summary>
		private SkeletonAnimation _sa;

		/// <summary>
		/// 初始化方法
		/// </summary>
		public BoxDisplay()
		{
		}

		/// <summary>
		/// 开始方法
		/// </summary>
		/// <param name="unit">箱子单位</param>
		public override void startWithUnit(Unit unit)
		{
			// Base start must run first; it sets the unit whose config is read below.
			base.startWithUnit(unit);

			// 发光
			var tLightShow = DictionaryConvert.boolValue(this.unit.config, "superBattleBox", false);

			// 发光
			if (tLightShow)
			{
				// 从新创建 发光特效
				SkeletonAnimation tSkeletonAnimation = cacheMgr.getSkeletonAnimationForKey(
					"eft_ui_92", false);
				// Track 0 loops, so the glow lasts until stop removes it.
				tSkeletonAnimation.setAnimationForTrack(0, "ui1", true);
				// Attached as a child of the box, so it moves with the box.
				this.unit.node.addChild(tSkeletonAnimation);

				_sa = tSkeletonAnimation;
			}
		}

		/// <summary>
		/// 特效结束方法
		/// </summary>
		public override void stop()
		{
			// Passed by ref; when no glow was made, _sa is still null here.
			INodeChild.removeFromParent(ref _sa);
			
			base.stop();
		}

		/// <summary>
		/// 方法的轮询
		/// </summary>
		/// <returns>是否技能真正的结束 true持续的结束</returns>
		public override bool isDone()
		{
			// Never ends by itself; the glow lasts until stop is called from outside.
			return false;
		}
	}
}
