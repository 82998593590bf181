/*
 * Plays the eft_boom_16 skeleton's boom1 once as a continuous-damage area, and triggerSurvive
 * keeps the bullet alive for that animation's duration. An optional range entry in _config scales
 * the node by range / 3.5, so range 7 gives scale 2.
 */
namespace GamePlay
{
  public class PigKingAreaBullet : BossBullet 
  {

        public PigKingAreaBullet()
        {
            

        }

        protected override void prepareCreate()
        {



            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = "eft_boom_16";
            _fixAngleType = FixAngleType.None;
            _deleteAnimeType = BulletDeleteAnimeType.None;
            _needUpdateFixture = true;

        }

        protected override void createNode()
        {

            base.createNode();
            if (DictionaryConvert.containsKey(_config, "range"))
            {
                node.scale = ObjectConvert.toFloat(_config["range"])/3.5f;
            }
        }

        protected override void createExtraParts()
        {


            base.createExtraParts();
            _damageObject.damageType = DamageType.Continue;
            _checkContactSpaceStrings = null;

            Spine.TrackEntry te = sa.setAnimationForTrack(0, "boom1", false);
            triggerSurvive(te.Animation.Duration);
        }
  }

}
