/*
 * A boss bullet that flies along a straight locus, bounces through a ReboundObject it owns, and
 * drops a child bullet at a fixed interval while it flies. The rebound helper is built in
 * prepareCreate, started in createExtraParts and ticked at the end of each update, and it reports
 * bounces back through reboundSucc. Contacts go to the rebound helper first, and a contact the
 * base check confirms switches the status to Over, which ends the bullet through triggerSurvive.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GamePlay
{
    public class ArcherReboundBullet : BossBullet, ReboundObjectDelegate
    {
        ReboundObject _reboundObject;

        float _currentDelay = 0;
        float _delay = 0;

        int _currentCount = 0;

        ArcherReboundBulletStatus _status;
        ArcherReboundBulletStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                // Same-value writes are ignored, so the Move locus and the Over survive call each
                // fire once per change even if contacts keep reporting.
                if (_status == value)
                {
                    return;
                }
                _status = value;
                if (_status == ArcherReboundBulletStatus.Move)
                {
                    triggerLocus(_config, LocusType.Line);
                }
                else if (_status == ArcherReboundBulletStatus.Over)
                {
                    triggerSurvive(2);
                }
            }
        }

        protected override void prepareCreate()
        {
            base.prepareCreate();
            _reboundObject = new ReboundObject(_config);
            _reboundObject.unit = this;
            _reboundObject.listener = this;

            _animeType = UnitAnimeType.Skeleton;
            // The cast assumes the source unit is a Boss, and its rage flag picks the skeleton.
            _animeSkeletonName = ((Boss)sourceUnit).isRage ? "eft_ammo_148" : "eft_ammo_96";
            _deleteAnimeType = BulletDeleteAnimeType.Valid;
            _triggerDamageAnimeString = "eft_impact_43.impact" + (IntConvert.toCCRandomIndex(3) + 1);
            maskType = BulletMaskType.BgLessHero;

            _delay = DictionaryConvert.floatValue(_config, "cooldown", 0.12f);
        }

        protected override void createNode()
        {
            base.createNode();
            sa.setAnimationForTrack(0, "ammo1", true);
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();

            _reboundObject.start();

            //造成魔法伤害
            _damageObject.damageType = DamageType.Single;

            status = ArcherReboundBulletStatus.Move;
        }

        public override void update(float dt)
        {
            base.update(dt);

            _currentDelay += dt;
            // The timer is reset to zero rather than reduced, so overshoot is dropped and at most
            // one child spawns per frame; with a 0.12 delay and 0.05 steps, children come at 0.15,
            // 0.30 and so on.
            if (_currentDelay >= _delay)
            {
                _currentDelay = 0;

                _currentCount ++;

                var parameters = new Dictionary<string, object>();
                parameters["point"] = position;
                parameters["number"] = _config["number"];
                parameters["sourceUnit"] = sourceUnit;
                parameters["skillId"] = skillId;
                parameters["radian"] = Vector3Convert.radian(getBodyVelocity(), 0);
                parameters["index"] = _currentCount;
                // Entries of the config's child dictionary are merged into the same parameters the
                // child bullet receives.
                DictionaryConvert.addEntriesFromDictionary(parameters, ObjectConvert.toDictionary(_config["child"]));
                baseNode.unitMgr.prepareCreateUnit(UnitGroup.Bullet, "ArcherReboundChildBullet", parameters);
            }
            
            _reboundObject.update(dt);
        }

        protected override void deleteExtraParts()
        {
            _reboundObject.unit = null;
            _reboundObject.listener = null;
            base.deleteExtraParts();
        }

        public void reboundSucc()
        {
            skillManager.updateRadian(_reboundObject.reboundTRadian);
            soundManager.addSound("BossCounterArcherRebound");
        }

        public override bool checkContactSpace(Contact contact)
        {
            if (!_reboundObject.checkContactSpace(contact))
            {
                return false;
            }

            var info = base.checkContactSpace(contact);
            if (info)
            {
                status = ArcherReboundBulletStatus.Over;
            }

            // Returns false on every path, so a confirmed hit only changes the status here.
            return false;
        }
    }
}
