/*
 * Keeps a list of HurtEffectObject entries for one unit and drives them each frame. addMixEffect
 * reuses an entry that checkEqual matches, or creates one bound to this unit, and then calls
 * resetEffect when checkStatus allows. update skips finished entries and removes them in one pass,
 * and stop clears the list.
 */
using System.Collections.Generic;

using Spine;
using Spine.Unity;

using UnityEngine;

namespace GamePlay
{
	/// <summary>
	/// 受伤特效表现
	/// </summary>
	public class HurtEffectDisplay : SkillInterval
	{
		private bool _normalOver;
		private ExtendList<HurtEffectObject> _hurtObjs;

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			this._normalOver = false;
			this._hurtObjs = new ExtendList<HurtEffectObject>();
		}
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
		}
		public override void update(float dt)
		{
			base.update(dt);
			bool anyDone = false;
			// Iteration runs over a copy, so the list can be pruned afterwards without disturbing
			// the loop, and finished entries are not updated again.
			foreach (var hurtObj in this._hurtObjs.ToArray)
			{
				if (hurtObj.isDone())
				{
					anyDone = true;
					continue;
				}
				hurtObj.update(dt);
			}
			if (anyDone)
			{
				this._hurtObjs.RemoveAll(x => x.isDone());
			}
		}

		public override void stop()
		{
			this._hurtObjs.Clear();

			base.stop();
		}

		public override bool isDone()
		{
			return this._normalOver;
		}

		public override void addMixEffect(UnitMixEffectObject obj)
		{
			base.addMixEffect(obj);

			HurtEffectObject effect = null;
			foreach (var hurtObj in this._hurtObjs.ToArray)
			{
				if (hurtObj.checkEqual(obj))
				{
					effect = hurtObj;
					break;
				}
			}
			if (effect == null)
			{
				effect = new HurtEffectObject(obj);
				effect.unit = this.unit;
				this._hurtObjs.Add(effect);
			}

			if (effect.checkStatus())
			{
				effect.resetEffect();
			}
		}
	}
}
