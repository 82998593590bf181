/*
 * Shared base for the boar skills: bullets they shoot get zero fixed node angle and body radian,
 * and a looping "ammo1" track on the "eft_ammo_83" spine.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using Facebook.Unity;


namespace GamePlay
{
	public class BoarSkill : StageCounter
	{
		public override void updateShotBulletProperty(Dictionary<string, object> parameters)
		{
			parameters["nodeFixAngle"] = 0;
			parameters["bodyFixRadian"] = 0;
            parameters["spineKey"] = "eft_ammo_83";
            parameters["track"] = "ammo1";
            parameters["loop"] = true;
		}
	}
}
