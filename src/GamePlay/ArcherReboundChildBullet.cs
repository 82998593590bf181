/*
 * Trail bullet left by the rebound bullet, with the same rage-dependent skeleton as its parent. On
 * creation it takes its angle from the config radian and its lifetime from the config. On deletion
 * it keeps its node to play a closing animation before removal.
 */
using UnityEngine;
using System;
using Spine;

namespace GamePlay
{
    /// <summary>
    /// Trail shot left behind by the rebound bullet.
    /// </summary>
    public class ArcherReboundChildBullet : BossBullet
    {
        protected override void prepareCreate()
        {
            base.prepareCreate();

            _animeType = UnitAnimeType.Skeleton;
            // The source unit must be a Boss, since it is cast here to read its rage state.
            _animeSkeletonName = ((Boss)sourceUnit).isRage ? "eft_ammo_148" : "eft_ammo_96";
            _deleteAnimeType = BulletDeleteAnimeType.Valid;
            maskType = BulletMaskType.BgLessHero;
        }

        protected override void createNode()
        {
            base.createNode();
            string[] group = new string[] { "ammo2", "ammo4" };
            sa.runSeriesAnimation(group);
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();

            // Faces the direction the parent was moving when it was spawned.
            fixAngle(DictionaryConvert.floatValue(_config, "radian"));

            triggerSurvive(_config);
        }

        protected override void presolveDelete()
        {
            base.presolveDelete();

            //移除
            _needDeleteNode = false;
            TrackEntry te = sa.setAnimationForTrack(0, "ammo5", false);
            INodeAction.runRemoveAction(node, te.Animation.Duration);
        }
    }
}
