/*
 * Holds two Spine skeleton animations and one bone as public fields.
 */
using Spine.Unity;

namespace GamePlay
{
	class ShadowDragonFourthSkillSaObject
	{
		public SkeletonAnimation sa;
		public Spine.Bone bone;
		public SkeletonAnimation wordSa;
	}
}
