/*
 * Shows smoke from a config dictionary in two phases. In Prepare it waits "prepareTime" seconds,
 * then switches to Smoke. In Smoke, sprite and spine types spawn a new effect node each "delay"
 * seconds, while the particle type creates one particle system on entering the phase and keeps it
 * on a bone every frame. The status setter resets the timer and loads the phase's delay. The skill
 * finishes when a non-zero "duration" has elapsed or when a boss unit receives the configured
 * track.
 */
namespace GamePlay
{
	using System.Collections.Generic;
	using UnityEngine;
	using QuavoLin.NotificationCenter;
	using Spine;
	using Spine.Unity;

	public class SmokeDisplay : SkillInterval
	{
		private	static	readonly string				SmokeDisplayTypeSprite = "sprite";
		private	static	readonly string				SmokeDisplayTypeParticle = "particle";
		private float								_currentDelay;
		private float								_delay;
		private bool								_normalOver = false;
		private Dictionary<string, object>			_config;
		private SkeletonAnimation					_sa;
		private	CCParticleSystem					_particleNode;
		private Bone								_particleBone;
		private	string								_type;
		private	SmokeStatus							_status;
		/// <summary>
		/// Each phase change zeroes the timer. For the particle type the system is created here, on
		/// entering Smoke, so it is built only once.
		/// </summary>
		private SmokeStatus 						status {get{ return _status; } set{
				_status = value;
				_currentDelay = 0;
				if (_status == SmokeStatus.Prepare)
				{
					// With no "prepareTime" the delay is 0, so the first update already satisfies
					// 0 >= 0 and moves to Smoke.
					_delay = _config.floatValue("prepareTime", 0);
				}
				else if (_status == SmokeStatus.Smoke)
				{
					_delay = _config.floatValue("delay");
					if (_type.equals(SmokeDisplayTypeParticle)) { createSmoke(); }
				}
			}
		}

		public override	void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			_config = parameters;
			this._duration = parameters.floatValue("duration");
			_type = _config.stringValue("type");
			_normalOver = false;
		}
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			status = SmokeStatus.Prepare;
		}

		public override void stop()
		{
			INodeChild.removeFromParent(ref _particleNode);
			_particleBone = null;
			_sa = null;
			base.stop();
		}

		public override void update(float dt)
		{
			base.update(dt);
			if (_status == SmokeStatus.Prepare)
			{
				_currentDelay += dt;
				// Example: prepareTime 0.5 and dt 0.2 give 0.2, 0.4, 0.6, so Smoke begins on the
				// third update.
				if (_currentDelay >= _delay) status = SmokeStatus.Smoke;
			}
			else if (_status == SmokeStatus.Smoke)
			{
				_currentDelay += dt;
				if (_currentDelay >= _delay)
				{
					if (!_type.equals(SmokeDisplayTypeParticle)) { createSmoke(); }
					// The timer is zeroed rather than reduced by the delay, so leftover time is
					// dropped. With delay 0.3 and dt 0.2, a node spawns at 0.4 and again 0.4
					// later.
					_currentDelay = 0;
				}
				if (_type.equals(SmokeDisplayTypeParticle)) { updateParticle(dt); }
			}
			// A zero duration means no time limit. Otherwise the inherited _elapsed is compared
			// with it.
			if (!_duration.isZero() && _elapsed >= _duration) _normalOver = true;
		}

		public override bool isDone() { return _normalOver; }

		/// <summary>
		/// Builds one smoke node according to _type. A null type uses a cached spine animation,
		/// "sprite" uses a sprite, and "particle" creates the shared particle system. Any other
		/// type creates nothing.
		/// </summary>
		private void	createSmoke()
		{
			INode eftNode = null;
			var zOrder = _config.intValue("zOrder");
			if (_type == null)
			{
				var spineKey = _config.stringValue("spineKey");
				var parent = _config.stringValue("parent", ShowTag.BattleForeAnimateNode);
				var parentNode = unit.baseNode.getChild(parent);
				var spineNode = cacheMgr.getSkeletonAnimationForKey(spineKey);
				parentNode.addChild(spineNode, zOrder);
				var continueTime = spineNode.runRemoveActionByAnimation(_config.stringValue("animationName"));
				// When the remove action reports a zero continue time, the spine node is removed
				// at once and receives no positioning.
				if (!continueTime.isZero()) { eftNode = spineNode; }
				else	{ spineNode.removeFromParent(); }
			}
			else if (_type.equals(SmokeDisplayTypeSprite))
			{
				var spriteName = _config.stringValue("spineKey");
				var parent = _config.stringValue("parent", ShowTag.BattleForeAnimateNode);
				var parentNode = unit.baseNode.getChild(parent);
				var spriteNode = CCSprite.sprite(spriteName);
				parentNode.addChild(spriteNode, zOrder);
				eftNode = spriteNode;
			}
			else if (_type.equals(SmokeDisplayTypeParticle))
			{
				var parent = _config.stringValue("parent", ShowTag.BattleForeAnimateNode);
				_particleNode = CCParticleSystem.paticle(_config.stringValue("spineKey"));
				unit.baseNode.getChild(parent).addChild(_particleNode, zOrder);
				_particleNode.position = unit.position;
				// The particle is kept on the named bone by updateParticle.
				_sa = _config.objectValue("skeletonAnimation") as SkeletonAnimation;
				var boneName = _config.stringValue("boneName");
				if (boneName != null && _sa)	{ _particleBone = _sa.Skeleton.FindBone(boneName); }
			}
			// Only spine and sprite nodes are placed here. They go to the configured bone's
			// position when both "boneName" and "skeletonAnimation" are given, otherwise to the
			// unit's position, and take the unit node's rotation.
			if (eftNode != null)
			{
				var point = unit.position;
				var sa = _config.objectValue("skeletonAnimation") as SkeletonAnimation;
				var boneName = _config.stringValue("boneName");
				if (boneName != null && sa)	{ point = sa.getBonePosition(unit.baseNode, boneName); }
				eftNode.position = point;
				eftNode.rotation = unit.node.rotation;
				if (_config.ContainsKey("scaleNode"))
				{
					var scaleNode = _config["scaleNode"] as CCNode;
					eftNode.scaleX = scaleNode.scaleX;
					eftNode.scaleY = scaleNode.scaleY;
				}
				if (_config.ContainsKey("opactiy")) eftNode.opacity = _config["opactiy"].toFloat();
				// With "fadeTime" set, the node fades out and is removed over that time.
				if (_config.ContainsKey("fadeTime")) INodeAction.runRemoveActionByFadeOut(eftNode, _config["fadeTime"].toFloat());
			}
		}

		public override void updateTrack(string track)
		{
			base.updateTrack(track);
			// Only boss units can end the skill by track. When the incoming track equals the
			// config's "track", it finishes.
			if (unit.group != UnitGroup.Boss) return;
			string trackValue = _config.stringValue("track");
			if (trackValue == track)
			{
				_normalOver = true;
			}
		}

		public override void updateVisible(bool visible)
		{
			// Only the particle system follows visibility changes; spawned sprite and spine nodes
			// are not touched.
			if(_particleNode!=null)_particleNode.visible = visible;
		}


		private void updateParticle(float dt)
		{
			// Without a bone the particle stays where createSmoke placed it, at the unit's
			// position.
			if(_particleBone==null)return;
			// The bone's world coordinates are in the skeleton's space, so they are converted to
			// world space and then into the particle's parent space.
			Vector3 point = new Vector3(_particleBone.WorldX,_particleBone.WorldY);
			point = _sa.convertToWorldSpace(point);
			point = _particleNode.parent.convertToNodeSpace(point);
			_particleNode.position = point;
		}
	}
}
