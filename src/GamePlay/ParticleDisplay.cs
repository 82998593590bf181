/*
 * Attaches a particle system, loaded by the config's "name", to a parent node. That parent is the
 * child named by "parent" under the unit's base node, or else the unit's own node. Each frame the
 * particles move to the world position of the unit skeleton bone named by "bone". isDone is always
 * false, so the effect runs until stop detaches the particles and clears the references.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace GamePlay
{
	public class ParticleDisplay : SkillInterval
	{
		Dictionary<string, object> _config;
		Spine.Bone _bone;
		CCParticleSystem _particleSystem;
		INode _parentNode;

		public ParticleDisplay() : base()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_config = parameters;
		}

		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);

			var bone = _config.stringValue("bone");
			_bone = this.unit.sa.Skeleton.FindBone(bone);

			var parent = _config.stringValue("parent");
			if (parent != null)
			{
				_parentNode = this.unit.baseNode.getChild(parent);
			}
			else
			{
				_parentNode = this.unit.node;
			}

			var resourceName = _config.stringValue("name");
			_particleSystem = CCParticleSystem.paticle(resourceName);
			_parentNode.addChild(_particleSystem);

			updateByBone();
		}

		public override void update(float dt)
		{
			base.update(dt);

			updateByBone();
		}

		void updateByBone()
		{
			// Bone coordinates are in skeleton space; they go to world space through unit.sa, then
			// into the parent node's space, since the particle position is relative to that
			// parent.
			var modelPosition = new Vector3(_bone.WorldX, _bone.WorldY);
			var worldPosition = unit.sa.convertToWorldSpace(modelPosition);
			var particlePosition = _parentNode.convertToNodeSpace(worldPosition);
			_particleSystem.position = particlePosition;
		}

		public override void stop()
		{
			_particleSystem.removeFromParent();
			_particleSystem = null;

			_bone = null;
			_config = null;
			_parentNode = null;

			base.stop();
		}

		public override bool isDone()
		{
			return false;
		}

		public override void updateVisible(bool visible)
		{
			_particleSystem.visible = visible;
		}

		public override void changeParticleSystem(string before, string after)
		{
			base.changeParticleSystem(before, after);
			// Renames only when the current name matches, so unrelated swaps leave this system
			// untouched.
			if (_particleSystem.particleName.equals(before))
			{
				_particleSystem.particleName = after;
			}
		}
	}
}
