/*
 * Tracks a ship's energy against a capacity of base plus added energy, floored at 0. It also holds
 * the multiply rule built from the same parameters, tagged as skill-sourced.
 */
namespace GamePlay
{
    using System.Collections.Generic;
    using UnityEngine;

    public class ShipMultiplyData : NSObject
    {
        public float originEnergy;
        public float additionEnergy;
        public float currentEnergy;
        public MultiplyRuleObject multiplyObj { get; private set; }


		public float energy
        {
            get
            {
                return Mathf.Max(0f, this.originEnergy + this.additionEnergy);
            }
        }

		public float energyPercent
        {
            get
            {
                // With capacity 80 and current 40 this gives 0.5; a capacity of 0 gives NaN.
                return (this.currentEnergy / this.energy);
            }
        }

		public void init(Dictionary<string, object> parameters)
		{
            this.originEnergy = DictionaryConvert.floatValue(parameters, "energy", 0f);
			this.additionEnergy = 0f;
			this.currentEnergy = 0f;
			this.multiplyObj = new MultiplyRuleObject( parameters );
			this.multiplyObj.source = MultiplyRuleSource.Skill;
		}

		public void changeEnergy(float f)
		{
            // Keeps current energy between 0 and capacity.
            this.currentEnergy = Mathf.Clamp(this.currentEnergy + f, 0f, this.energy);
		}
	}
}
