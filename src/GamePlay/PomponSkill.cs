/*
 * Configures the look of both shot and aimed bullets. Neither kind gets an angle correction, both
 * play the same looping spine animation on one track, and each gets an impact animation whose
 * variant is chosen at random.
 */
namespace GamePlay
{
	using System.Collections.Generic;

	public class PomponSkill : StageCounter
	{
		public override void updateShotBulletProperty(Dictionary<string, object> parameters)
		{
			parameters["nodeFixAngle"] = 0;
			parameters["bodyFixRadian"] = 0;
			parameters["spineKey"] = "eft_ammo_97";
			parameters["track"] = "ammo1";
			parameters["loop"] = true;
			// The suffix is a random index plus one, so each bullet may end with a different
			// impact variant.
			parameters["deleteAnimate"] = "eft_impact_44.impact" + (IntConvert.toCCRandomIndex(3) + 1);
		}

		public override void updateAimBulletProperty(Dictionary<string, object> parameters)
		{
			parameters["nodeFixAngle"] = 0;
			parameters["bodyFixRadian"] = 0;
			parameters["spineKey"] = "eft_ammo_97";
			parameters["track"] = "ammo1";
			parameters["loop"] = true;
			parameters["deleteAnimate"] = "eft_impact_44.impact" + (IntConvert.toCCRandomIndex(3) + 1);
		}
	}
}
