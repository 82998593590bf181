/*
 * Plays a slime boss splitting into a big and a small body. In Prepare the boss walks to the first
 * configured location. In Split it plays the split animation while two sets of timers spawn slime
 * effects at the 'ni2' and 'ni3' bones. In Move the big body goes to the second location while a
 * new 'SlimeSplitBoss' unit travels to the third, and Over stops both. The sub boss is stored on
 * the unit under SlimeTransform.SlimeSplitBossRef so that Over can reach it, and initialize must
 * run before Split because it builds the timer lists.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

namespace GamePlay
{
    public class Slime1Transform : Transform
    {
        private float _currentDelay;
        /// <summary>
        /// For Prepare and Move, _delay is travel time (distance divided by speed); for Split it is
        /// the track time that setTrack returns.
        /// </summary>
        private float _delay;
        private Vector3 _targetVec;
        private List<SlimeDisplayTimer> _timers1;
        private List<SlimeDisplayTimer> _timers2;
        private Slime1TransfromStatus _status;
        private string BossTrackSlimeSecondStageSplit = "SlimeSecondStageSplit";

        public Slime1Transform()
        {
        }

        private Slime1TransfromStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                // Setting the same phase again does nothing, so its entry work never repeats.
                if (_status == value)
                {
                    return;
                }
                _status = value;
                _currentDelay = 0f;
                Boss boss = (Boss)unit;
                if (_status == Slime1TransfromStatus.Prepare)
                {
                    // The inherited _duration is pushed to float.MaxValue; this transform reports
                    // its end through _normalOver in Over.
                    _duration = float.MaxValue;
                    boss.setTrackByStatus(BossTrack.Walk);
                    // 'stage2slimeSecondStage' must hold at least one entry whose 'location' list
                    // has three points, used in turn by Prepare, by Move and by Move's small body.
                    Dictionary<string, object> slime = boss.config.listValue("stage2slimeSecondStage")[0].toDictionary();
                    Dictionary<string, object> locationObj = slime.listValue("location")[0].toDictionary();
                    _targetVec = unit.getRoomLocationVec(locationObj, false);
                    float speed = slime.floatValue("speed");
                    boss.updateLinearVelocity(speed, _targetVec);
                    // Example: 6 units from the body centre at speed 3 gives a 2 s walk.
                    _delay = Vector3.Distance(boss.bodyCenter, _targetVec).toDP() / speed;
                }
                else if (_status == Slime1TransfromStatus.Split)
                {
                    boss.removeLinearVelocity();
                    _delay = boss.setTrack(BossTrackSlimeSecondStageSplit);
                    // Registered with the Display tag, the same tag given to the display skills
                    // triggered in Move.
                    boss.addFixNextFunc("removeSkill", CommonDefine.Display, true, 0);
                }
                else if (_status == Slime1TransfromStatus.Move)
                {
                    Dictionary<string, object> slime = boss.config.listValue("stage2slimeSecondStage")[0].toDictionary();
                    // Both bone points are read before either body is repositioned, so they come
                    // from the same split pose.
                    Vector3 smallBonePoint = boss.sa.getBonePosition(unit.baseNode, "small");
                    Vector3 bigBonePoint = boss.sa.getBonePosition(unit.baseNode, "big");

                    Vector3 bigTargetVec = bigBonePoint;
                    unit.setBodyPosition(bigTargetVec);
                    boss.track = SlimeSecondStage.BossTrackSlimeSecondStageBigMove;
                    _targetVec = unit.getRoomLocationVec(slime.listValue("location")[1].toDictionary(), true);
                    float speed = slime.floatValue("speed");
                    boss.updateLinearVelocity(speed, _targetVec);
                    _delay = Vector3.Distance(boss.bodyCenter, _targetVec).toDP() / speed;

                    List<object> bigDisplayList = boss.data.getOtherConfig("bigDisplay").toList();
                    // Each 'bigDisplay' entry names a skill class and its parameters, and is
                    // triggered on the boss with the Display tag.
                    foreach (Dictionary<string, object> bigDisplayObject in bigDisplayList)
                    {
                        string bigDisplayClass = bigDisplayObject.stringValue("class");
                        Dictionary<string, object> bigDisplayParameters = bigDisplayObject.dictionaryValue("params");

                        var target = new TriggerSkillParamsObject();
                        target.className = bigDisplayClass;
                        target.tag = CommonDefine.Display;
                        target.parameters = bigDisplayParameters;
                        boss.triggerFixNextFuncSkill(target);
                    }

                    Dictionary<string, object> param = unit.config.copy();
                    // The sub boss gets a copy of this unit's config plus a 'mainBoss' reference
                    // back to it.
                    param["mainBoss"] = unit;
                    Boss subBoss = (Boss)unitMgr.createUnit(UnitGroup.Boss, "SlimeSplitBoss", param);
                    Vector3 smallTargetVec = smallBonePoint;
                    subBoss.setBodyPosition(smallTargetVec);
                    subBoss.track = SlimeSecondStage.BossTrackSlimeSecondStageSmallAtkPrepare;
                    // Stored so that Over, and later Slime2Transform, can find the sub boss.
                    unit.setOtherInfo(SlimeTransform.SlimeSplitBossRef, subBoss);
                    Vector3 smallEndVec = unit.getRoomLocationVec(slime.listValue("location")[2].toDictionary(), false);
                    subBoss.updateFaceToTargetVec(smallEndVec);
                    // The small body's speed is chosen so it arrives when the big one does. It is
                    // the distance from the small body's center divided by the same _delay.
                    subBoss.updateLinearVelocity(Vector3.Distance(subBoss.bodyCenter, smallEndVec).toDP() / _delay, smallEndVec);
                }
                else if (_status == Slime1TransfromStatus.Over)
                {
                    // Expects the sub boss stored in Move to still be there.
                    Boss subBoss = unit.getOtherInfo(SlimeTransform.SlimeSplitBossRef) as Boss;
                    subBoss.removeLinearVelocity();
                    boss.removeLinearVelocity();
                    _normalOver = true;
                }
            }
        }

        public override void initialize(Dictionary<string, object> parameters)
        {
            base.initialize(parameters);

            _timers1 = new List<SlimeDisplayTimer>();
            // Two groups of three timers: animations boss2 to boss4 at bone 'ni2', and boss1,
            // boss5 and boss6 at bone 'ni3'.
            int[] ts1 = { 2, 3, 4 };
            for (int i = 0; i < ts1.Length; i++)
            {
                int j = ts1[i];
                SlimeDisplayTimer timer = new SlimeDisplayTimer();
                timer.interval = 1f / 3f;
                timer.currentDelay = timer.interval;
                // Starting delays of 0, 1/6 and 1/3 s stagger the three timers in each group; the
                // interval is 1/3 s.
                timer.delay = i * 5f / 30f;
                timer.animation = "boss" + j;
                timer.bone = "ni2";
                _timers1.Add(timer);
            }

            _timers2 = new List<SlimeDisplayTimer>();
            int[] ts2 = { 1, 5, 6 };
            for (int i = 0; i < ts2.Length; i++)
            {
                int j = ts2[i];
                SlimeDisplayTimer timer = new SlimeDisplayTimer();
                timer.interval = 1f / 3f;
                timer.currentDelay = timer.interval;
                timer.delay = i * 5f / 30f;
                timer.animation = "boss" + j;
                timer.bone = "ni3";
                _timers2.Add(timer);
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            // In rage, the state machine is not started here.
            if (_isRage)
            {
                return;
            }
            status = Slime1TransfromStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (_status == Slime1TransfromStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = Slime1TransfromStatus.Split;
                }
            }
            else if (_status == Slime1TransfromStatus.Split)
            {
                _currentDelay += dt;

                // A timer first burns off its starting delay, then accumulates time; whenever
                // trigger reports true, it spawns one effect and restarts its count from zero.
                for (int i = 0; i < _timers1.Count; i++)
                {
                    SlimeDisplayTimer timer = _timers1[i];
                    if (timer.delay > 0)
                    {
                        timer.delay -= dt;
                        continue;
                    }
                    timer.currentDelay += dt;
                    if (!timer.trigger)
                    {
                        continue;
                    }
                    createSlime(timer.animation, timer.bone);
                    timer.currentDelay = 0;
                }

                for (int i = 0; i < _timers2.Count; i++)
                {
                    SlimeDisplayTimer timer = _timers2[i];
                    if (timer.delay > 0)
                    {
                        timer.delay -= dt;
                        continue;
                    }
                    timer.currentDelay += dt;
                    if (!timer.trigger)
                    {
                        continue;
                    }
                    createSlime(timer.animation, timer.bone);
                    timer.currentDelay = 0;
                }

                // The split ends on the track time, whatever the timers are doing.
                if (_currentDelay >= _delay)
                {
                    status = Slime1TransfromStatus.Move;
                }
            }
            else if (_status == Slime1TransfromStatus.Move)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = Slime1TransfromStatus.Over;
                }
            }
        }

        public override void stop()
        {
            Boss boss = (Boss)unit;
            // Stops any walking motion if the transform is cut short.
            boss.removeLinearVelocity();
            base.stop();
        }

        private void createSlime(string animation, string bone)
        {
            Boss boss = (Boss)unit;
            var sa = cacheMgr.getSkeletonAnimationForKey("eft_boss_5");
            // The effect goes on the boss's parent at TenthFloor and is placed at the bone
            // position in that parent's space.
            boss.node.parent.addChild(sa, Floor.TenthFloor);
            sa.position = boss.sa.getBonePosition(boss.node.parent, bone);
            TrackEntry entry = sa.setAnimationForTrack(0, animation, false);
            // The effect is removed after one play of the animation, or at once when no track
            // entry comes back.
            if (entry != null)
            {
                sa.runRemoveAction(entry.Animation.Duration);
            }
            else
            {
                sa.removeFromParent();
            }
        }
    }
}
