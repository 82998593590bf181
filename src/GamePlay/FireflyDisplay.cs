/*
 * Attaches a spine effect, configured entirely by the parameters, to a named bone of a boss and
 * keeps it there every frame. With selfParent, the effect is a child of the boss skeleton and
 * takes the bone's coordinates directly. Otherwise it sits under a named child of the unit's base
 * node and copies the boss scale once at start, and each update converts the bone position through
 * world space.
 */
using System.Collections.Generic;

using Spine;

using UnityEngine;

namespace GamePlay
{
	/// <summary>
	/// 萤火虫特效表现
	/// </summary>
	public class FireflyDisplay : SkillInterval
	{
		protected Spine.Unity.SkeletonAnimation _sa;
		private bool _normalOver;

		private Bone _bone;
		private Dictionary<string, object> _config;
		private bool _selfParent;

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			this._normalOver = false;
			this._config = parameters;

			this._selfParent = this._config.boolValue("selfParent");
		}
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			var spineKey = this._config.stringValue("spineKey");
			var animationName = this._config.stringValue("animationName");

			var sa = this.cacheMgr.getSkeletonAnimationForKey(spineKey);

			// zOrder falls back to IC.NotFound when the key is absent.
			var zOrder = this._config.intValue("zOrder", IC.NotFound);
			Boss boss = this.unit as Boss;
			if (this._selfParent)
			{
				// 跟随怪物身体一起变换,而且是Boss的子节点
				this.animeMgr.addChild(boss.sa, sa, spineKey, zOrder);
			}
			else
			{
				var parentName = this._config.stringValue("parent", ShowTag.BattleSpaceGroundForeNode);
				this.animeMgr.addChild(this.unit.baseNode.getChild(parentName), sa, spineKey, zOrder);
			}

			// As a child of the boss the effect already follows its transform, so the scale is
			// copied only in the detached case.
			if (!this._selfParent)
			{
				sa.scaleX = boss.sa.scaleX;
				sa.scaleY = boss.sa.scaleY;
			}
			
			this._sa = sa;

			if (animationName != null)
			{
				this._sa.setAnimationForTrack(0, animationName, this._config.boolValue("loop"));
			}

			if (this._config.ContainsKey("scale"))
			{
				this._sa.scale = this._config["scale"].toFloat();
			}

			// "boneName" must be in the config; if no bone matches, update leaves the effect where
			// it was placed.
			this._bone = boss.sa.Skeleton.FindBone(this._config["boneName"].toString());
		}
		public override void update(float dt)
		{
			base.update(dt);

			if (this._bone != null)
			{
				Boss boss = this.unit as Boss;
				var p = new Vector3(this._bone.WorldX, this._bone.WorldY);
				if (this._selfParent)
				{
					this._sa.position = p;
				}
				else
				{
					// Bone coordinates are in the boss skeleton's space, so they go to world space
					// and then into the base node's space.
					p = boss.sa.convertToWorldSpace(p);
					p = this.unit.baseNode.convertToNodeSpace(p);
					this._sa.position = p;
				}
			}
		}

		public override void stop()
		{
			this._sa.removeFromParent();

			base.stop();
		}

		public override bool isDone()
		{
			return this._normalOver;
		}
	}
}
