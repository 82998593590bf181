/*
 * Shows a countdown number on a Spine animation. The first change of time finds the "number" bone,
 * creates a child node for the digits and sets a default URL pattern. Each change rebuilds one
 * sprite per digit, laid out left to right and centered, then plays "ui2" at zero and "ui1"
 * otherwise. update keeps the digit node matched to the bone every frame.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

namespace GamePlay
{
	//倒计时的骨骼动画
	public class TimeSkeletonAnimation : SkeletonAnimation
	{	
		private int _time;
		public int time{
			get{
				return this._time;
			}
			set{
				// _time starts at 0, so setting 0 first is ignored and nothing is built until a
				// nonzero value arrives.
				if(this._time == value)
				{
					return;
				}
				this._time = value;

				if(this._bone == null)
				{
					this._bone = this.Skeleton.FindBone("number");
				}
				if(this._timeNode == null)
				{
					CCNode timeNode = CCNode.node("Node");
					this.addChild(timeNode);
					this._timeNode = timeNode;
				}
				if(this.timeString == null)
				{
					this.timeString = "ui://AttackUI/Time_{0}";
				}
				
				//移除计时节点下的数字
				this._timeNode.removeAllChildren();
				
				//创建数字，对齐，这里假设锚点在中心
				float x = 0;
				float sumWidth = 0;
				float padding = 3;
				
				// Example: digits 20 and 24 wide with padding 3 are placed at x 0 and 23, and
				// sumWidth comes to 47. After the shift by 23.5 they sit at -23.5 and -0.5, so the
				// number spans -23.5 to 23.5.
				string timeString = ObjectConvert.toString(_time);
				char[] timeCharArray = timeString.ToCharArray();
				for(int i = 0, count = timeCharArray.Length; i < count; i++)
				{
					char c = timeCharArray[i];
					// Each digit character fills the {0} slot of the timeString pattern.
					string url = string.Format(this.timeString, c);
					CCSprite sprite = CCSprite.sprite(url);
					this._timeNode.addChild(sprite);
					sprite.anchorPoint = new Vector2(0, 0.5f);					//左侧中心
					sprite.position = new Vector3(x,0);
					x += sprite.contentSize.x + padding;
					sumWidth += sprite.contentSize.x + padding;
					
					if(i == timeString.Length-1)					//最后一个不需要增加padding
					{
						sumWidth -= padding;
					}
				}
				
				//调整坐标
				sumWidth *= 0.5f;
				foreach(CCNode child in this._timeNode.childrenArray)
				{
					Vector3 pos = child.position;
					child.position = new Vector3(pos.x - sumWidth, pos.y);
				}
				
				//播放动画
				string aniName = (_time == 0) ? "ui2" : "ui1";
				// The animation plays once on track 0, without looping.
				this.setAnimationForTrack(0, aniName, false, 0);
			}
		}

		public string timeString;
		private Bone _bone;
		private CCNode _timeNode;

		public TimeSkeletonAnimation()
		{}

		public override void update (float dt)
		{
			base.update (dt);

			// Before the first time change neither the node nor the bone exists, so there is
			// nothing to sync.
			if(this._timeNode != null && this._bone != null)
			{
				INodeUpdate.updatePropertyByBone(this._timeNode, this._bone);
			}
		}
	}
}
