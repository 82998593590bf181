/*
 * Runs a boss's bamboo skill with a timed state machine and supplies the shot settings for
 * bamboo-hat bullets. Prepare plays the prepare track and adds three effect skeletons around the
 * boss, keeping one in _sa. Stay starts _roundObject and advances it each frame, and roundStop
 * switches to StayOver, which waits to the end of the current animation cycle. Over plays the
 * closing track and lets _sa remove itself. BambooHatSkill fills in bullet parameters and can
 * place a shot at a height given as a fraction of the play area.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

namespace GamePlay
{
    public class BambooHatSecondSkill : BambooHatSkill
    {
        private float _currentDelay;
        private float _delay;
        /// <summary>
        /// The looping effect that stays with the boss until Over or stop removes it.
        /// </summary>
        private SkeletonAnimation _sa;
        private BambooHatSecondSkillStatus _status;

        private string BossTrackBambooHatSecondSkillPrepare = "BambooHatSecondSkillPrepare";
        private string BossTrackBambooHatSecondSkill = "BambooHatSecondSkill";
        private string BossTrackBambooHatSecondSkillOver = "BambooHatSecondSkillOver";

        public BambooHatSecondSkill()
        {
        }

        private BambooHatSecondSkillStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;

                Boss boss = (Boss)unit;

                if (_status == BambooHatSecondSkillStatus.Prepare)
                {
                    _delay = boss.setTrack(BossTrackBambooHatSecondSkillPrepare);

                    float delay = 0;
                    var bamboo0 = cacheMgr.getSkeletonAnimationForKey("eft_ammo_116");
                    // zOrder − 1 puts this effect behind the boss skeleton; the other two go in
                    // front.
                    boss.node.addChild(bamboo0, boss.sa.zOrder - 1);
                    delay = bamboo0.runRemoveActionByAnimation("ammo1");

                    var bamboo1 = cacheMgr.getSkeletonAnimationForKey("eft_ammo_116");
                    boss.node.addChild(bamboo1, boss.sa.zOrder + 1);
                    // delay is overwritten here, so only the ammo2 value is passed to _sa.
                    delay = bamboo1.runRemoveActionByAnimation("ammo2");

                    _sa = cacheMgr.getSkeletonAnimationForKey("eft_ammo_116");
                    boss.node.addChild(_sa, boss.sa.zOrder + 1);
                    string[] arr = new string[] { "ammo3" };
                    _sa.runSeriesAnimation(arr, delay, true);
                }
                else if (_status == BambooHatSecondSkillStatus.Stay)
                {
                    // The track is assigned directly rather than through setTrack, so _delay is
                    // not updated here.
                    boss.track = BossTrackBambooHatSecondSkill;
                    _roundObject.start();
                }
                else if (_status == BambooHatSecondSkillStatus.StayOver)
                {
                    float delay = boss.getTrackAnimateDelay(boss.track);
                    // _currentDelay still holds the Stay time, because the reset comes after this
                    // branch. Example: a 0.5 s cycle and 1.2 s elapsed give ceil(2.4) × 0.5 − 1.2
                    // = 0.3 s.
                    _delay = Mathf.Ceil(_currentDelay / delay) * delay - _currentDelay;
                }
                else if (_status == BambooHatSecondSkillStatus.Over)
                {
                    _delay = boss.setTrack(BossTrackBambooHatSecondSkillOver);
                    _sa.runRemoveActionByAnimation("ammo4");
                    // Cleared so that stop does not detach the effect that is already removing
                    // itself.
                    _sa = null;
                }

                _currentDelay = 0f;
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            status = BambooHatSecondSkillStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (_status == BambooHatSecondSkillStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = BambooHatSecondSkillStatus.Stay;
                }
            }
            else if (_status == BambooHatSecondSkillStatus.Stay)
            {
                _currentDelay += dt;
                _roundObject.update(dt);
            }
            else if (_status == BambooHatSecondSkillStatus.StayOver)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = BambooHatSecondSkillStatus.Over;
                }
            }
            else if (_status == BambooHatSecondSkillStatus.Over)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    _normalOver = true;
                }
            }
        }

        public override void stop()
        {
            // Detaches _sa if the skill stops before Over has handed it off.
            INodeChild.removeFromParent(ref _sa);
            base.stop();
        }

        public override void roundStop(RoundObject roundObject)
        {
            status = BambooHatSecondSkillStatus.StayOver;
        }
    }

    public class BambooHatSkill : StageCounter
    {
        public BambooHatSkill()
        {
        }

        public override void updateShotBulletProperty(Dictionary<string, object> parameters)
        {
            parameters["nodeFixAngle"] = 0;
            parameters["bodyFixRadian"] = 0;
            parameters["spineKey"] = "eft_ammo_117";
            parameters["track"] = "ammo1";
            parameters["loop"] = true;
            parameters["className"] = "BambooHatShotBullet";

            // Without a 'y' entry, the point is left as given.
            if (!parameters.ContainsKey("y"))
            {
                return;
            }

            float dy = parameters.floatValue("y");
            var point = ObjectConvert.toVector3(parameters["point"], default(Vector3));
            var data = battleData;
            Rect spaceBox = data.spaceBox;
            // 'y' is a fraction of the play area's height, measured from spaceBox.y; x is kept and
            // z becomes 0. Example: y 0.5, height 10 and spaceBox.y 2 give 7.
            point = new Vector3(point.x, dy * spaceBox.height + spaceBox.y);
            parameters["point"] = point;
        }
    }
}
