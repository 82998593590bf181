/*
 * One-shot hero explosion that plays the boom1 clip of eft_boom_6 once, scaled from an optional
 * radius in the config. It deals single-target damage and passes 0.5 to triggerSurvive.
 * HeroBazookaBullet and HeroParabolaBullet create it where they are deleted.
 */
namespace GamePlay
{
    public class HeroAreaBullet : HeroBullet
    {
        protected override void prepareCreate()
        {
            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = "eft_boom_6";
            _fixAngleType = FixAngleType.None;
            _deleteAnimeType = BulletDeleteAnimeType.Valid;
            _needUpdateFixture = true;
        }

        protected override void createNode()
        {
            base.createNode();

            if (DictionaryConvert.containsKey(_config, "radius"))
            {
                // Example: a radius of 7 gives a node scale of 2; without a radius key the base
                // scale is kept.
                node.scale = ObjectConvert.toFloat(_config["radius"]) / 3.5f;
            }

            sa.setAnimationForTrack(0, "boom1", false);
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            _damageObject.damageType = DamageType.Single;
            _checkContactSpaceStrings = null;
            triggerSurvive(0.5f);
        }
    }
}
