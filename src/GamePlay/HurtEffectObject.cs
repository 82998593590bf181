/*
 * Tracks one repeating hit effect. Each resetEffect spawns a fresh skeleton animation from the
 * unit's cache under a parent skeleton and restarts a cooldown timer. update keeps every live copy
 * pinned to a bone and drops copies that no longer have a parent, and checkStatus reports when the
 * cooldown has run out. checkEqual matches an existing tracker to a new request by parent, bone,
 * animation source and animation name. unit must be set before resetEffect, which is also what
 * finds the bone.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
	internal class HurtEffectObject
	{
		public Unit unit;

		UnitMixEffectObject _config;

		List<SkeletonAnimation> _sas;

		float _checkTime;
		float _currentCheckTime;

		Spine.Bone _bone;

		public HurtEffectObject(UnitMixEffectObject parameters)
		{
			_config = parameters;
			_checkTime = _config.checkTime;
			if (_checkTime.isZero())
			{ 
				// A zero configured interval falls back to half a second, so checkStatus can still
				// fire.
				_checkTime = .5f;
			}
			// Starting past the interval makes checkStatus true before the first resetEffect.
			_currentCheckTime = _checkTime + .1f;
			_sas = new List<SkeletonAnimation>();
		}

		public void update(float dt)
		{
			bool hasEmpty = false;
			// Until resetEffect runs the list is empty, so _bone, still null, is not read here.
			foreach (var e in _sas)
			{
				if (!e.parentExist)
				{
					hasEmpty = true;
				}
				else
				{
					e.position = new Vector3(_bone.WorldX, _bone.WorldY);
				}
			}
			if (hasEmpty)
			{
				_sas.RemoveAll(x => { return !x.parentExist; });
			}

			_currentCheckTime += dt;
		}

		public bool isDone()
		{
			var parentSa = _config.parentSa;
			if (!parentSa.parentExist)
			{
				// Finished only when the parent skeleton is gone and every spawned copy has been
				// pruned.
				if (_sas.Count == 0)
				{
					return true;
				}
			}
			return false;
		}

		public bool checkStatus()
		{
			if (
				!_checkTime.isZero() &&
				_currentCheckTime >= _checkTime
			   )
			{
				return true;
			}
			return false;
		}

		public bool checkEqual(UnitMixEffectObject parameters)
		{
			var parentSa = _config.parentSa;
			var boneName = _config.boneName;
			var saName = _config.saName;
			var animationName = _config.animationName;

			var parameterSa = parameters.parentSa;
			var parameterBoneName = parameters.boneName;
			var parameterSaName = parameters.saName;
			var parameterAnimationName = parameters.animationName;

			if (
				parentSa == parameterSa &&
				boneName == parameterBoneName &&
				saName == parameterSaName &&
				animationName == parameterAnimationName
			   )
			{
				return true;
			}
			return false;
		}

		public void resetEffect()
		{
			var parentSa = _config.parentSa;
			var boneName = _config.boneName;
			var saName = _config.saName;
			var animationName = _config.animationName;

			_bone = parentSa.Skeleton.FindBone(boneName);
			var sa = unit.cacheMgr.getSkeletonAnimationForKey(saName);
			parentSa.addChild(sa);
			sa.runRemoveActionByAnimation(animationName);
			sa.position = new Vector3(_bone.WorldX, _bone.WorldY);
			_sas.Add(sa);

			// Restarts the cooldown: with a 0.5 interval, checkStatus turns true after 0.5s of
			// accumulated update time.
			_currentCheckTime = 0;
		}
	}
}
