/*
 * A skill interval that adds nothing to what it inherits.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

namespace GamePlay
{
	public class HeroParticleDisplay: SkillInterval
	{
		public HeroParticleDisplay ()
		{
		}
	}
}
