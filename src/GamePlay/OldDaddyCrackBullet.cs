/*
 * Runs a three-step crack on the ground. Prepare plays ammo1. Stay plays ammo2, shakes baseNode
 * and drives a RoundObject built from _config. Over plays ammo3 and then flags the bullet for
 * deletion. While in Stay, the round object calls back through the RoundObjectDelegate methods:
 * roundCreateBullet spawns homing or aim bullets from definitions under the bullet section of
 * _config, and roundStop moves the crack to Over. If the source unit is being deleted first, the
 * crack goes to Over directly.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLib;
using Spine;
using Spine.Unity;

namespace GamePlay
{
    public class OldDaddyCrackBullet : BossBullet,RoundObjectDelegate 
    {
        private float _currentDelay;
        private float _delay;
        private RoundObject _roundObject;
        private OldDaddyCrackBulletStatus _status;

        public OldDaddyCrackBullet()
        {
            

        }

        private OldDaddyCrackBulletStatus status
        {

            get
            {
                return _status;
            }

            set
            {
                _status = value;
                _currentDelay = 0f;
                if (_status == OldDaddyCrackBulletStatus.Prepare)
                {
                    // Prepare and Over time themselves by the length of the animation they start.
                    // Stay sets no delay because it ends through the roundStop callback instead.
                    TrackEntry te = sa.setAnimationForTrack(0, "ammo1", false);
                    _delay = te.Animation.Duration;
                }
                else if (_status == OldDaddyCrackBulletStatus.Stay)
                {
                    sa.setAnimationForTrack(0, "ammo2", false);
                    // The round object is started here, and update ticks it only while in Stay, so
                    // no bullets are requested before ammo1 has finished.
                    _roundObject.start();
                    baseNode.runMuleShakeAction();
                }
                else if (_status == OldDaddyCrackBulletStatus.Over)
                {
                    TrackEntry te = sa.setAnimationForTrack(0, "ammo3", false);
                    _delay = te.Animation.Duration;
                }
            }
        }

        protected override void prepareCreate()
        {

            base.prepareCreate();
            _animeType = UnitAnimeType.Skeleton;
            _animeSkeletonName = "eft_ammo_102";
            _roundObject = new RoundObject(_config);
            _roundObject.listener = this;
            maskType = BulletMaskType.BgLessEnemy;
        }

        protected override void createExtraParts()
        {
            base.createExtraParts();
            _deleteAnimeType = BulletDeleteAnimeType.None;
            _fixAngleType = FixAngleType.None;
            _damageObject.damageType = DamageType.multiple;
            _checkContactSpaceStrings = null;

            status = OldDaddyCrackBulletStatus.Prepare;
        }
	
        public override void update(float dt)
        {

            base.update(dt);
            // A source unit being deleted forces Over from any earlier status; the status check
            // keeps ammo3 and its timer from restarting on every frame.
            if (sourceUnit.waitingDelete 
                && _status != OldDaddyCrackBulletStatus.Over)
            {
                status = OldDaddyCrackBulletStatus.Over;
            
            }

            if (_status == OldDaddyCrackBulletStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = OldDaddyCrackBulletStatus.Stay;
                }
            }
            else if (_status == OldDaddyCrackBulletStatus.Stay)
            {
                _roundObject.update(dt);
            }
            else if (_status == OldDaddyCrackBulletStatus.Over)
            {
                _currentDelay += dt;
                if(_currentDelay >= _delay){
                    deleteLater = true;
                } 
            }
        }

        protected override void deleteExtraParts()
        {
            _roundObject.listener = null;
            base.deleteExtraParts();
        }

        /************* implements RoundObjectDelegate ******************/
        public void roundCreateBullet(List<object> bulletObjs, RoundObject roundObject)
        {

            // Each entry is a key into the bullet section of _config, and the foreach cast
            // requires every entry to be a string. Types other than homing and aim create nothing.
            foreach (string key in bulletObjs)
            {
                Dictionary<string, object> bulletObj = DictionaryConvert.dictionaryValue(DictionaryConvert.dictionaryValue(_config, "bullet"), key);
                string type = DictionaryConvert.stringValue(bulletObj, "type");
                if (type == "homing")
                {
                    createHomingBullet(bulletObj);
                }
                else if (type == "aim")
                {
                    createAimBullet(bulletObj);
                }
            }    
        }

        public void roundStop(RoundObject roundObject)
        {

            // Ending the round plays ammo3; update then deletes the bullet once that animation's
            // duration has passed.
            status = OldDaddyCrackBulletStatus.Over;
        }

        public void roundNext(Dictionary<string, object> roundObj)
        {

        }
        /************* implements RoundObjectDelegate ******************/

        private void createHomingBullet(Dictionary<string, object> bulletObj)
        {

            // The spawn settings are built on the result of DictionaryConvert.copy, then given the
            // source unit, the skill id and this bullet's number entry.
            Dictionary<string, object> d = DictionaryConvert.copy(bulletObj);
            d["sourceUnit"] = sourceUnit;
            d["skillId"] = skillId;
            d["number"] = _config["number"];

            // The launch point is the position of an atk bone of this bullet's skeleton, with the
            // bone's number chosen at random and read relative to baseNode.
            int index = IntConvert.toWDRandomIndex(5) + 1;
            string bone = "atk" + index;
            Vector3 p = sa.getBonePosition(baseNode, bone);
            d["point"] = p;

            Unit enemy = getCurrentEnemy();
            Vector3 enemyVec = enemy.damageCenter;
            Vector3 vec = bodyCenter;
            // The start direction depends on which side the current enemy is on. With startAngle,
            // getRadianByStraightUp gets side 1 when the bullet's center is left of the enemy and
            // -1 otherwise. Without it, the radian is 0 toward the right or PI toward the left.
            // Example: bullet x 2 and enemy x 5 gives 0; an equal x counts as the left side.
            if (d.ContainsKey("startAngle"))
            {
                float angle = ObjectConvert.toFloat(d["startAngle"]);
                float r = getRadianByStraightUp(angle, (vec.x < enemyVec.x)?1:-1);
                d["startRadian"] = r;
            }
            else
            {
                d["startRadian"] = (vec.x < enemyVec.x)?0f:FC.PI;
            }
            unitMgr.createUnit(UnitGroup.Bullet, "OldDaddyHomingFollowBullet", d);
        }

        private void createAimBullet(Dictionary<string,object> bulletObj)
        {
            
            Dictionary<string, object> d = DictionaryConvert.copy(bulletObj);
            d["sourceUnit"] = sourceUnit;
            d["skillId"] = skillId;
            d["number"] = _config["number"];

            // Uses the same random atk bone launch point as createHomingBullet, but sets no start
            // direction.
            int index = IntConvert.toWDRandomIndex(5) + 1;
            string bone = "atk" + index;
            Vector3 p = sa.getBonePosition(baseNode, bone);
            d["point"] = p;

            unitMgr.createUnit(UnitGroup.Bullet, "OldDaddyAimBullet", d);
        }

    }

}
