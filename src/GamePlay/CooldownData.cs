/*
 * Tracks one cooldown timer. Setting cooldowning to true restarts elapsed at zero, update advances
 * it while canCooldown holds, and it switches itself off once elapsed reaches cooldown.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class CooldownData
	{
		public float cooldown;
		public float elapsed;
        public bool canCooldown = true;
		
		public CooldownData ()
		{
		}
		
		/// <summary>
		/// Copies the running state but leaves canCooldown at its default of true.
		/// </summary>
		public CooldownData (CooldownData data) : this()
		{
			cooldowning = data.cooldowning;
			cooldown = data.cooldown;
			elapsed = data.elapsed;
		}
		
		private bool _cooldowning;
		public bool cooldowning {
			get {
				return _cooldowning;
			}
			set {
				if (_cooldowning == value)
				{
					return;
				}
				
				_cooldowning = value;
				if (_cooldowning)
					elapsed = 0;
			}
		}
		
		public float percentage {
            get {
                if (_cooldowning)
                {
                    // Example: cooldown 4 and elapsed 1 give 0.25; a timer that is not running
                    // reports 1.
                    return Mathf.Clamp01(elapsed / cooldown);
                }
                return 1f;
            }
		}
		
		public void loadData(Dictionary<string, object> config)
		{
			cooldown = config.floatValue("cooldown", 0);
		}
		
		public void update(float dt)
		{
            if (!canCooldown)
            {
                return;
            }
			chargeCooldown(dt);
		}
		
		public void chargeCooldown(float dt)
		{
			if (!cooldowning)
			{
				return;
			}
			
			elapsed += dt;
			
			// A cooldown of 0 ends on the first charge call.
			if (cooldown <= elapsed)
			{
				elapsed = 0;
				cooldowning = false;
			}
		}
	}
}
