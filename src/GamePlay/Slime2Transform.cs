/*
 * Plays the slime boss merging its split body back in. Prepare sends the small sub boss stored
 * under SlimeTransform.SlimeSplitBossRef to the big body's centre at speed 10. Combine deletes the
 * sub boss, plays the combine track and an impact effect, and triggers the configured display
 * skills. A boss in rage then plays the transform track before Over, which returns the boss to
 * walking and signals a normal finish. Each phase's entry work runs in the status setter, which
 * ignores repeated values and clears _currentDelay.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

namespace GamePlay
{
    public class Slime2Transform : Transform
    {
        private float _currentDelay;
        private float _delay;
        private Vector3 _targetVec;
        private Slime2TransfromStatus _status;
        private string BossTrackSlimeThirdSmallCombine = "SlimeThirdSmallCombine";
        private string BossTrackSlimeThirdBigCombine = "SlimeThirdBigCombine";
        private string BossTrackSlimeThirdCombine = "SlimeThirdCombine";

        public Slime2Transform()
        {
        }

        private Slime2TransfromStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status == value)
                {
                    return;
                }
                _status = value;
                _currentDelay = 0f;
                Boss boss = (Boss)unit;
                if (_status == Slime2TransfromStatus.Prepare)
                {
                    _duration = float.MaxValue;
                    boss.removeLinearVelocity();
                    boss.track = BossTrackSlimeThirdBigCombine;
                    // The meeting point is fixed to where the big body stands when Prepare begins.
                    _targetVec = boss.bodyCenter;
                    Boss subBoss = boss.getOtherInfo(SlimeTransform.SlimeSplitBossRef) as Boss;
                    if (subBoss != null)
                    {
                        subBoss.presolveContactEnemyCount++;
                        subBoss.removeLinearVelocity();
                        subBoss.updateFaceToTarget(boss);
                        subBoss.track = BossTrackSlimeThirdSmallCombine;
                        subBoss.updateLinearVelocity(10f, _targetVec);
                        // Example: 25 units away at speed 10 gives 2.5 s before Combine.
                        _delay = Vector3.Distance(subBoss.bodyCenter, _targetVec).toDP() / 10f;
                    }
                    else
                    {
                        // Without a sub boss the merge starts at once; this nested assignment runs
                        // Combine's entry work before Prepare's setter returns.
                        status = Slime2TransfromStatus.Combine;
                    }
                }
                else if (_status == Slime2TransfromStatus.Combine)
                {
                    Boss subBoss = boss.getOtherInfo(SlimeTransform.SlimeSplitBossRef) as Boss;
                    if (subBoss != null)
                    {
                        // The sub boss is marked for deletion and its reference removed, so a
                        // later lookup finds nothing.
                        subBoss.deleteLater = true;
                        boss.removeOtherInfo(SlimeTransform.SlimeSplitBossRef);
                    }
                    boss.removeLinearVelocity();
                    _delay = boss.setTrack(BossTrackSlimeThirdCombine);
                    var sa = cacheMgr.getSkeletonAnimationForKey("eft_impact_27");
                    // The impact effect sits at the boss's zOrder on the parent node, at the
                    // 'root' bone position.
                    boss.node.parent.addChild(sa, boss.node.zOrder);
                    sa.position = boss.sa.getBonePosition(boss.node.parent, "root");
                    sa.runRemoveActionByAnimation("impact1");
                    boss.addFixNextFunc("removeSkill", CommonDefine.Display, true, 0);
                    // Each 'display' entry names a skill class and its parameters, and is
                    // triggered with the Display tag.
                    List<object> displayList = boss.data.getOtherConfig("display").toList();
                    foreach (Dictionary<string, object> displayObject in displayList)
                    {
                        string displayClass = displayObject.stringValue("class");
                        Dictionary<string, object> displayParameters = displayObject.dictionaryValue("params");

                        var target = new TriggerSkillParamsObject();
                        target.className = displayClass;
                        target.tag = CommonDefine.Display;
                        target.parameters = displayParameters;
                        unit.triggerFixNextFuncSkill(target);
                    }
                }
                else if (_status == Slime2TransfromStatus.Transform)
                {
                    // BossTrackTransform is inherited; the time returned for it is the wait before
                    // Over.
                    _delay = boss.setTrackByStatus(BossTrackTransform);
                }
                else if (_status == Slime2TransfromStatus.Over)
                {
                    // Over needs no wait: _normalOver is set during the transition itself.
                    _delay = 0f;
                    boss.setTrackByStatus(BossTrack.Walk);
                    boss.removeLinearVelocity();
                    _normalOver = true;
                }
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);

            status = Slime2TransfromStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);

            if (_status == Slime2TransfromStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = Slime2TransfromStatus.Combine;
                }
            }
            else if (_status == Slime2TransfromStatus.Combine)
            {
                _currentDelay += dt;
                // Rage is read when the combine animation ends, not when the merge began.
                if (_currentDelay >= _delay)
                {
                    Boss boss = (Boss)unit;
                    if (boss.isRage)
                    {
                        status = Slime2TransfromStatus.Transform;
                    }
                    else
                    {
                        status = Slime2TransfromStatus.Over;
                    }
                }
            }
            else if (_status == Slime2TransfromStatus.Transform)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = Slime2TransfromStatus.Over;
                }
            }
        }
    }
}
