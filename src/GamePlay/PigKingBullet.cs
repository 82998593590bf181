/*
 * Base for the pig king's thrown bullets. The bullet follows a path set by the virtual
 * setMoveAction, which is empty here and is filled in by subclasses, until arriveTarget switches
 * it to Stay. After stayTime it plays ammo3 in Over and flags itself for deletion once that
 * animation ends. On deletion it spawns a PigKingAreaBullet from a copy of _config at its current
 * position. Spine events from its skeleton are forwarded to runAnimationEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using GameLib;

namespace GamePlay
{
  public class PigKingBullet : BossBullet 
  {
        private float _currentDelay;
        private float _delay;
        private PigKingBulletStatus _status;

        public PigKingBullet()
        {
            

        }

        private PigKingBulletStatus status
        {

            get
            {
                return _status;
            }

            set
            {
                _status = value;
                _currentDelay = 0f;
                if (_status == PigKingBulletStatus.Move)
                {
                    setMoveAction();
                    sa.setAnimationForTrack(0, "ammo1", true);
                }
                else if (_status == PigKingBulletStatus.Stay)
                {
                    // Stay stops the path and stretches ammo2 over the configured stayTime by
                    // setting timeScale to duration / stayTime. For example, a 1 s animation with
                    // stayTime 2 gets 0.5, so it ends together with Stay.
                    removeFixNextFuncLocus();
                    _delay = DictionaryConvert.floatValue(_config, "stayTime");
                    TrackEntry te = sa.setAnimationForTrack(0, "ammo2", false);
                    float duration = te.Animation.Duration;
                    sa.timeScale = duration / _delay;
                }
                else if (_status == PigKingBulletStatus.Over)
                {
                    // Over restores normal speed, so ammo3 plays at its authored length, which is
                    // also the delay.
                    sa.timeScale = 1.0f;
                    TrackEntry te = sa.setAnimationForTrack(0, "ammo3", false);
                    _delay = te.Animation.Duration;
                }
            }
        }
        
        protected override void prepareCreate()
        {

            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = "eft_ammo_94";
            _fixAngleType = FixAngleType.None;
            _deleteAnimeType = BulletDeleteAnimeType.None;
        }
        
        protected override void createExtraParts()
        {

            base.createExtraParts();
            _checkContactSpaceStrings = null;

            sa.state.Event += delegate(TrackEntry trackEntry, Spine.Event e) 
            {
                runAnimationEvent(e);
            };
            status = PigKingBulletStatus.Move;
        }

        public override void update(float dt)
        {

            base.update(dt);
            if (_status == PigKingBulletStatus.Stay)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = PigKingBulletStatus.Over;
                }
            }
            else if (_status == PigKingBulletStatus.Over)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    deleteLater = true;
                }
            }
        }

        protected override void presolveDelete()
        {

            base.presolveDelete();
            // Subclasses write their path keys into _config, so those keys are also present in the
            // area bullet's settings.
            Dictionary<string, object> d = DictionaryConvert.copy(_config);
            d["point"] = position;
            baseNode.unitMgr.prepareCreateUnit(UnitGroup.Bullet, "PigKingAreaBullet", d);
        }

        public override void arriveTarget(Skill skill)
        {

            status = PigKingBulletStatus.Stay;
        }

        protected virtual void setMoveAction()
        {

        }
  }
}
