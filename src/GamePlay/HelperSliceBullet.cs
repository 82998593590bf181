/*
 * Skeleton bullet that loops the configured track, deals continuous damage, and passes one cycle's
 * length of that animation to triggerSurvive.
 */
using Spine;

namespace GamePlay
{
	public class HelperSliceBullet : MonsterBullet
	{
		public HelperSliceBullet()
		{
		}
			
		protected override void prepareCreate()
		{
			base.prepareCreate();

			_animeType = UnitAnimeType.Skeleton;
			_damageObject.damageType = DamageType.Continue;
			_needUpdateFixture = true;
		}

		protected override void createExtraParts()
		{
			base.createExtraParts();
			TrackEntry trackEntry = sa.setAnimationForTrack(0, _config["track"].ToString(), true);
			triggerSurvive(trackEntry.Animation.Duration);
		}
	}
}
