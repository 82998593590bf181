/*
 * A boss bullet that follows a Line locus from its config and plays the animation named by
 * "track", looping when "loop" is set.
 */
namespace GamePlay
{
    public class SlimeBossBullet : BossBullet
    {
        protected override void prepareCreate()
        {//override
            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
            _fixAngleType = FixAngleType.Sprite;
        }

        protected override void createExtraParts()
        {//override
            base.createExtraParts();
            // 添加轨迹
            triggerLocus(_config, LocusType.Line);
            sa.setAnimationForTrack(0, ObjectConvert.toString(_config["track"]), DictionaryConvert.boolValue(_config, "loop"));
            // The sprite's vertical scale copies the source unit's horizontal scale, so a mirrored
            // boss flips the bullet.
            sa.scaleY = sourceUnit.node.scaleX;
        }
    }
}
