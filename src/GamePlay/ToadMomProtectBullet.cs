/*
 * A boss protector missile that faces the boss's direction and plays "ammo2" then "ammo3". It has
 * health taken from the config and may have a survive timer. When destroyed, it awards a score
 * only if its lives reached zero, and it removes its node after the "ammo4" animation instead of
 * at once.
 */
namespace GamePlay
{
    public class ToadMomProtectBullet : BossMissileSkeletonBullet
    {
//---------------------- PROTECTED ------------------------/
        protected override void prepareCreate()
        {//override
            base.prepareCreate();
            _animeSkeletonName = "eft_ammo_118";
            maskType = BulletMaskType.BgLessEnemy;
            _checkContactSpaceStrings = null;
            // Depends on the source unit that created it.
            dependSource = true;
            _deleteAnimeType = BulletDeleteAnimeType.None;
            _fixAngleType = FixAngleType.BehindShoulder;
        }
        protected override void createNode()
        {//override
            base.createNode();
            string[] animes = { "ammo2", "ammo3" };
            sa.runSeriesAnimation(animes);
        }
        protected override void createExtraParts()
        {//override
            base.createExtraParts();
            _damageObject.damageType = DamageType.Single;
            // Faces angle 0 when the boss's x scale is positive, otherwise FC.PI.
            fixAngle((sourceUnit.scaleX > 0) ? 0 : FC.PI);
            if (_config.ContainsKey("duration"))
            {
                // Without a "duration" key, no survive timer is started.
                triggerSurvive(_config);
            }
            // Lives start full at the config "health".
            maxLives = DictionaryConvert.floatValue(_config, "health");
            currentLives = maxLives;
        }

        protected override void presolveDelete()
        {//override
            base.presolveDelete();
            // 防卫生命销毁不应有奖励
            if (FloatConvert.isZero(currentLives))
            {
                dropOutScore(DictionaryConvert.intValue(_config, "score"));
            }
            // The base does not remove the node; instead it is removed after one play of "ammo4".
            _needDeleteNode = false;
            var track = sa.setAnimationForTrack(0, "ammo4", loop: false);
            INodeAction.runRemoveAction(node, track.Animation.Duration);
        }
    }
}
