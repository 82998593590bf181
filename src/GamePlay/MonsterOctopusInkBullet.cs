/*
 * Ink splash that plays "petskills1" once from the "eft_petskills_31" skeleton and lives exactly
 * as long as that animation. It deals single-hit damage with an impact effect and has no delete
 * animation.
 */
using UnityEngine;
using Spine;

namespace GamePlay
{
	public class MonsterOctopusInkBullet : MonsterBullet
	{	
		public MonsterOctopusInkBullet()
		{
		}

        protected override void Awake()
        {
            base.Awake();

            _needUpdateFixture = true;
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();

			_deleteAnimeType = BulletDeleteAnimeType.None;
			_damageObject.damageType = DamageType.Single;
			
            _checkContactSpaceStrings = null;

            _animeSkeletonName = "eft_petskills_31";

            _triggerDamageAnimeString = "eft_impact_72.impact1";
        }
		
		protected override void createExtraParts()
		{
			base.createExtraParts();

            TrackEntry fTrackEntry = sa.setAnimationForTrack(0, "petskills1", false);
			
			// Limits the bullet's lifetime to the animation's length.
			triggerSurvive(fTrackEntry.Animation.Duration);
		}
	}
}
