/*
 * Plays an effect animation, named by eftName and animeName, just above the boss node and ends
 * once that animation's duration has elapsed. The effect is placed at the named boss bone,
 * converted into base-node space, or at the position parameter when no boneName is given. It
 * copies the boss's horizontal scale. With needUpdatePosition it follows the bone each frame, and
 * stop removes it.
 */
using System.Collections.Generic;
using Spine;
using UnityEngine;

namespace GamePlay
{
	public class MiredWitchBulletEffectDisplay : SkillInterval
	{

		float _currentDelay;

		float _delay;

		bool _normalOver;

		Spine.Unity.SkeletonAnimation _sa;

		string _boneName;

		string _animeName;

		string _eftName;

		Vector3 _position;

		bool _needUpdatePosition;

		bool _loop;

		Bone _foodBone;

		public override void initialize (Dictionary<string, object> parameters)
		{
			base.initialize (parameters);

			_boneName = parameters.stringValue ("boneName");
			_animeName = parameters.stringValue ("animeName");
			_eftName = parameters.stringValue ("eftName");
			_needUpdatePosition = parameters.boolValue ("needUpdatePosition", false);
			_loop = parameters.boolValue ("loop", false);
			_position = parameters.vector3Value ("position");
		}

		public override void startWithUnit (Unit unit)
		{
			base.startWithUnit (unit);
			_delay = 0;
			_currentDelay = 0;

			var boss = unit as Boss;
			var sa = cacheMgr.getSkeletonAnimationForKey (_eftName);
			// Adding the effect to the boss node's parent one z step higher draws it over the boss
			// without making it a child of the boss.
			boss.node.parent.addChild (sa, boss.node.zOrder + 1);
			if (_boneName != null) 
			{
				_foodBone = boss.sa.Skeleton.FindBone (_boneName);
				sa.position = unit.baseNode.convertToNodeSpace (boss.sa.convertToWorldSpace(_foodBone.WorldX, _foodBone.WorldY));
			} 
			else 
			{
				sa.position = _position;
			}
			// Copying scaleX makes the effect face the same way as the boss.
			sa.scaleX = unit.node.scaleX;
			var trackEntry = sa.setAnimationForTrack (0, _animeName, _loop);
			// Even with loop set, the display ends after one animation cycle, because the end time
			// is the duration of a single pass.
			_delay = trackEntry.Animation.Duration;
			_sa = sa;
		}

		public override void update (float dt)
		{
			base.update (dt);

			// This needs boneName, because _foodBone is only looked up when a bone name is given.
			if (_needUpdatePosition) 
			{
				var boss = unit as Boss;
				_sa.position = boss.baseNode.convertToNodeSpace (boss.sa.convertToWorldSpace(_foodBone.WorldX, _foodBone.WorldY));
				_sa.scaleX = boss.node.scaleX;
			}

			_currentDelay += dt;
			if (_currentDelay >= _delay) 
			{
				_normalOver = true;
			}
		}

		public override void stop ()
		{
			_foodBone = null;
			_sa.removeFromParent ();
			base.stop ();
		}

		public override bool isDone ()
		{
			return _normalOver;
		}
	}
}
