/*
 * Each frame, asks every boss and resource unit whether the hero can attract it, using per-type
 * ranges, the attract type and an optional magnet strip. Ranges and type come from the parameters
 * in initialize and again in resetElapsed. pickupMagnet starts a magnet whose DelayObject later
 * calls stopMagnet. update runs the boss check, then the resource check, then advances the magnet
 * timer. isDone never returns true, so the skill runs until stopped. Stopping ends the magnet and
 * drops attraction from every resource.
 */
using System.Collections.Generic;

using Spine.Unity;

using UnityEngine;

namespace GamePlay
{
	/// <summary>
	/// 玩家技能吸收剩余资源和BOSS.
	/// </summary>
	public class HeroAttract : SkillInterval
	{
		private float _defaultRange;
		
		private AttractType _type;
		
		private float _resourceRange;
		
		private float _monsterRange;
		
		private float _energyRange;
		
		#region Magnet
		
		private bool _hasMagnet;
		
		private float _magnetRange;
		
		private DelayObject _magnetObj;
		
		private SkeletonAnimation _magnetSa1;
		
		private SkeletonAnimation _magnetSa2;
		
		#endregion
		
		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			// Must be set before updateRange, which uses it as the fallback for each missing range
			// key.
			_defaultRange = 4;
			_type = AttractType.Energy;
			object ret = null;
			if(parameters.TryGetValue("range", out ret))
			{
				updateRange(ret.toDictionary());
			}
			if(parameters.TryGetValue("type", out ret))
			{
				// The value is cast directly, so it must already hold an AttractType.
				_type = (AttractType)ret;
			}
			_magnetObj = new DelayObject();
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			_magnetObj.reset = false;
			// The timer ends the magnet when it fires; startMagnet supplies its delay.
			_magnetObj.onUpdateCall += stopMagnet;
		}

		public override void update(float dt)
		{
			base.update(dt);
			attractBoss(dt);
			attractResource();
			updateMagnet(dt);
		}
		
		public override void stop()
		{
			// Unhooking first means the timer cannot call stopMagnet again after this explicit
			// call.
			_magnetObj.onUpdateCall -= stopMagnet;
			stopMagnet();
			disattractResource();
			base.stop();
		}
		
		public override bool isDone()
		{
			return false;
		}

		public override void resetElapsed(Dictionary<string, object> parameters)
		{
			object ret = null;
			if(parameters.TryGetValue("range", out ret))
			{
				updateRange(ret.toDictionary());
			}
			if(parameters.TryGetValue("type", out ret))
			{
				_type = (AttractType)ret;
			}
		}
		
		/// <summary>
		/// Ranges from updateRange are already converted by toMP, and an unmatched type falls back
		/// to the default 4 converted the same way. Without a range dictionary, all three stored
		/// ranges stay 0.
		/// </summary>
		private float getRangeForType(AttractType type)
		{
			if(type == AttractType.Resource)
			{
				return _resourceRange;
			}else if(type == AttractType.Monster)
			{
				return _monsterRange;
			}else if(type == AttractType.Energy)
			{
				return _energyRange;
			}
			return _defaultRange.toMP();
		}
		
		private void attractResource()
		{
			Rect testVec = getMagnetBox();
			Vector3 pos = unit.bodyCenter;
			Unit[] array = unitMgr.getUs(UnitGroup.Resource).ToArray;
			foreach (Unit element in array)
			{
				AttractUnit item = element as AttractUnit;
				if(item == null)
				{
					continue;
				}
				// Failing the check calls deleteAttract, so a resource that leaves range loses its
				// attraction on the next frame.
				if(item.checkCanAttract(this.unit, this._type, getRangeForType(item.attractType), _hasMagnet, testVec))
				{
					item.createAttract(this.unit);
				}else
				{
					item.deleteAttract();
				}
			}
		}
		
		private void disattractResource()
		{
			Unit[] array = unitMgr.getUs(UnitGroup.Resource).ToArray;
			foreach (Unit element in array)
			{
				AttractUnit item = element as AttractUnit;
				if(item == null)
				{
					continue;
				}
				item.deleteAttract();
			}
		}
		
		private void attractBoss(float dt)
		{
			Rect testVec = getMagnetBox();
			Vector3 pos = unit.bodyCenter;
			Unit[] array = unitMgr.getUs(UnitGroup.Boss).ToArray;
			foreach (Unit element in array)
			{
				// Every Boss group member is cast to Boss, and it gets the hero's body center
				// rather than the hero unit.
				Boss boss = (Boss)element;
				boss.checkCanAttract(pos, _type, getRangeForType(boss.attractType), _hasMagnet, testVec);
			}
		}
		
		private void updateRange(Dictionary<string, object> parameters)
		{
			_resourceRange = parameters.floatValue("resource", _defaultRange).toMP();
			_monsterRange = parameters.floatValue("monster", _defaultRange).toMP();
			_energyRange = parameters.floatValue("energy", _defaultRange).toMP();
		}
		
		#region Magnet
		
		private void startMagnet(Dictionary<string, object> parameters)
		{
			_hasMagnet = true;
			_magnetObj.currentDelay = 0;
			// The battle input's magnet time takes priority; the pickup's own delay is used only
			// when that time is zero.
			float delay = battleData.battleInput.magnetEffectTime;
			if(delay.isZero())
			{
				delay = parameters.floatValue("delay", 0);
			}
			_magnetObj.delay = delay;
			_magnetObj.reset = false;
			_magnetRange = parameters.floatValue("width", 0).toMP();
			
			// Effects are created only when absent, so a second pickup during an active magnet
			// just restarts the timer and range.
			if(_magnetSa1 == null)
			{
				SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_resource_24");
				unit.node.addChild(sa, unit.sa.zOrder+1);
				sa.setAnimationForTrack(0, "resource1", true);
				_magnetSa1 = sa;
			}
			if(_magnetSa2 == null)
			{
				SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_resource_24");
				unit.node.addChild(sa, unit.sa.zOrder-1);
				sa.setAnimationForTrack(0, "resource2", true);
				_magnetSa2 = sa;
			}
		}
		
		private void updateMagnet(float dt)
		{
			if(_hasMagnet)
			{
				_magnetObj.update(dt);
			}
		}
		
		private void stopMagnet()
		{
			_hasMagnet = false;
			INodeChild.removeFromParent(ref _magnetSa1);
			INodeChild.removeFromParent(ref _magnetSa2);
		}
		
		/// <summary>
		/// Without a magnet this returns Rect.zero. Otherwise it returns a full-height strip
		/// centered on the hero and clamped to 0..width. Example: width 20, hero x 19, magnet width
		/// 4 gives from 17 and to 20, a strip 3 wide.
		/// </summary>
		private Rect getMagnetBox()
		{
			if(!_hasMagnet)
			{
				return Rect.zero;
			}
			Rect parent = battleData.spaceBox;
			Vector3 pos = unit.position;
			float from = Mathf.Clamp(pos.x - _magnetRange * 0.5f, 0, parent.width);
			float to = Mathf.Clamp(pos.x + _magnetRange * 0.5f, 0, parent.width);
			Rect ret = Rect.zero;
			ret.x = from;
			ret.y = 0;
			ret.width = to - from;
			ret.height = parent.height;
			return ret;
		}

		public override void pickupMagnet(Dictionary<string, object> parameters)
		{
			base.pickupMagnet(parameters);

			startMagnet(parameters);
		}
		
		#endregion
	}
}
