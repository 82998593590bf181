/*
 * Creates a boss bullet that plays an optional skeleton track and moves along an SA locus. The
 * locus is driven by the config's "orbit" section, with rotation to follow the path turned on.
 */
using GamePlay;

namespace GamePlay
{
	public class BossSABullet : BossBullet
	{
		public BossSABullet ()
		{
		}

		protected override void prepareCreate()
		{
			base.prepareCreate ();
			
			_animeType = UnitAnimeType.Skeleton;
		}
		
		protected override void createNode()
		{
			base.createNode ();
			
			object trackValue;
			// Unlike BossBurstCBullet, the track is optional. With no "track" key, no animation is
			// set on track 0.
			if (_config.TryGetValue ("track", out trackValue))
			{
				sa.setAnimationForTrack (0, ObjectConvert.toString (trackValue), DictionaryConvert.boolValue (_config, "loop"), 0);
			}
		}
		
		protected override void createExtraParts()
		{
			base.createExtraParts ();

			// "needRotate" is set on the dictionary returned by DictionaryConvert.copy of "orbit".
			// That dictionary then replaces "orbit" in the config the SA locus receives.
			var orbit = DictionaryConvert.copy (
					DictionaryConvert.dictionaryValue (_config, "orbit"));
			orbit ["needRotate"] = true;
			_config ["orbit"] = orbit;

			triggerLocus (config, LocusType.SA);
		}
	}
}
