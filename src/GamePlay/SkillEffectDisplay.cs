/*
 * Plays one or more effect skeleton animations, one per entry in the "effectConfig" list, under
 * the unit's fore skeleton node. The skill's opacity and visibility start as copies of the unit's
 * and are pushed to every node when they change. Each update removes nodes whose status has become
 * Over, and the skill is done once none remain. stop removes all nodes at once.
 */
namespace GamePlay
{
	using System.Collections.Generic;
	using UnityEngine;

	public class SkillEffectDisplay : SkillInterval
	{
		private ExtendList<EffectSkeletonAnimation>	_effectNodes;
		private bool								_normalOver = false;
		private Dictionary<string, object>			config;
		private float								_opacity;
		/// <summary>
		/// Returns early when the value is unchanged, otherwise pushes it to every current node;
		/// nodes added later take the value in addSpineWithKey.
		/// </summary>
		private float								opacity { get{ return _opacity; } set{ if (_opacity == value) return; _opacity = value; foreach (var node in _effectNodes.ToArray) node.opacity = opacity; } }
		private bool								_visible;
		private bool								visible	{ get{ return _visible; } set{ if (_visible == value) return; _visible = value; foreach (var node in _effectNodes.ToArray) node.visible = visible; } }

		/// <summary>
		/// False while any node is set to run forever, true otherwise, including when there are no
		/// nodes.
		/// </summary>
		public bool autoOver
		{ get
			{
				foreach (var node in _effectNodes.ToArray)
				{
					if (node.status == CastEffectStatus.Forever) return false;
				}
				return true;
			}
		}

		public override	void initialize(Dictionary<string, object> parameters) 
		{
			base.initialize(parameters);
			this.config = parameters;
			_effectNodes = new ExtendList<EffectSkeletonAnimation>();
		}
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			// Copied before the nodes are created so that each new node starts with the unit's
			// current opacity and visibility.
			this.opacity = this.unit.opacity;
			this.visible = this.unit.visible;
			var effectConfig = config["effectConfig"].toList();
			foreach (Dictionary<string, object> spineConfig in effectConfig) { addSpineWithKey(spineConfig);	}
		}

		private void addSpineWithKey(Dictionary<string, object> spineConfig) 
		{
			var fsNode = unit.baseNode.getChild(ShowTag.BattleForeSkeletonNode);
			// Falls back to Floor.ThirteenthFloor when the entry has no "zOrder".
			var zOrder = spineConfig.intValue("zOrder", Floor.ThirteenthFloor);
			var eftNode = CCNode.node<EffectSkeletonAnimation>("Node");
			eftNode.opacity = opacity;
			eftNode.visible = visible;
			eftNode.unit = unit;
			eftNode.baseScale = 1;
			eftNode.config = spineConfig;
			eftNode.cascadeOpacityEnabled = true;
			fsNode.addChild(eftNode, zOrder);
			_effectNodes.Add(eftNode);
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (_normalOver) return;
			bool hasOver = false;
			foreach (var node in _effectNodes.ToArray)
			{
				if (node.status == CastEffectStatus.Over)
				{
					node.removeFromParent();
					hasOver = true;
				}
			}
			if (hasOver)
			{
				// Done after the loop, which walks a ToArray snapshot, to drop the nodes already
				// removed from the scene.
				_effectNodes.RemoveAll(x=>x.status == CastEffectStatus.Over);
			}
			// An empty "effectConfig" list therefore ends the skill on its first update.
			if (_effectNodes.Count == 0) _normalOver = true;
		}


		public override void	stop()
		{
			// Nodes are detached before base.stop clears unit.
			foreach (var node in _effectNodes.ToArray)
			{
				node.removeFromParent();
			}
			_effectNodes.Clear();
			base.stop();
		}

		public override bool isDone() { return _normalOver; }

		public override void updateVisible(bool visible) { this.visible = visible; }

		public override void updateOpacity(float opacity) { this.opacity = opacity; }
	}
}
