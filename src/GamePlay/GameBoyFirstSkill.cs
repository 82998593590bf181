/*
 * Runs a boss skill as a timed state machine. It opens with one or more Fail plays, then Prepare
 * starts the round and its effects, Stay hides the boss while summoned minions are alive, and
 * StayOver and Over wind down before _normalOver is raised. The status setter does each state's
 * entry work and sets _delay, while update adds dt to a timer and moves on when the timer passes
 * it. Each roundCreateBullet call pauses the round, and updateMinions resumes it once no tracked
 * minion is left.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

namespace GamePlay
{
    public class GameBoyFirstSkill : GameBoySkill
    {
        /// <summary>
        /// _failCount is how many Fail plays to make before Prepare; _currentFailCount counts the
        /// plays made so far and is raised in the setter, not in update.
        /// </summary>
        protected int _failCount;
        protected int _currentFailCount;
        /// <summary>
        /// _currentDelay is the time spent in the current state and _delay is that state's length;
        /// every status assignment zeroes _currentDelay.
        /// </summary>
        protected float _currentDelay;
        protected float _delay;
        /// <summary>
        /// Time spent in Stay; StayOver uses it to finish the looping track's current cycle.
        /// </summary>
        protected float _currentEffectTime;
        /// <summary>
        /// Set by roundStop; Stay ends only once the round has stopped and no minions remain.
        /// </summary>
        protected bool _needStayOver;
        protected GameBoyFirstSkillStatus _status;
        protected GameBoyFirstSkillStatus status
        {
            get 
            {
                return _status;
            }
            set
            {
                _status = value;

                // The reset comes before the branches, which works here because the StayOver
                // branch reads _currentEffectTime rather than _currentDelay.
                _currentDelay = 0;
                Boss boss = unit as Boss;

                if (_status == GameBoyFirstSkillStatus.Fail)
                {
                    string spliceKey = boss.data.getSpliceKey(_otherConfigName);
                    // Stores one plus IntConvert.toWDRandomIndex(3) under the boss's splice key
                    // for _otherConfigName, before the Fail track is set.
                    unit.setOtherInfo(spliceKey, (IntConvert.toWDRandomIndex(3) + 1).ToString());

                    _delay = boss.setTrackByStatus(getSkillTrack("Fail"), true);
                    // Counted on entry, so the first Fail from startWithUnit already counts as
                    // one; with a failCount of 0 or less, one Fail still plays.
                    _currentFailCount++;
                }
                else if (_status == GameBoyFirstSkillStatus.Prepare)
                {
                    _delay = boss.setTrackByStatus(skillPrepareTrack);
                    // The round is started on entering Prepare, with appendDelay set first, and
                    // update drives it every frame from then on.
                    _roundObject.appendDelay = 26f / 12f;
                    _roundObject.start();

                    // Neither effect is kept in a field; each is left to
                    // runRemoveActionByAnimation once added to the boss node.
                    SkeletonAnimation sa1 = cacheMgr.getSkeletonAnimationForKey("eft_boss_1");
                    boss.node.addChild(sa1);
                    sa1.runRemoveActionByAnimation("boss1", 20f / 12f, true);

                    SkeletonAnimation sa2 = cacheMgr.getSkeletonAnimationForKey("eft_boss_1");
                    boss.node.addChild(sa2);
                    sa2.runRemoveActionByAnimation("boss2", 22f / 12f, true);
                }
                else if (_status == GameBoyFirstSkillStatus.Stay)
                {
                    // Stealth is added on entering Stay and removed on entering Over.
                    boss.addStealth(1);
                    boss.track = skillTrack;
                }
                else if (_status == GameBoyFirstSkillStatus.StayOver)
                {
                    float delay = boss.getTrackAnimateDelay(boss.track);
                    // Waits out the rest of the current loop cycle: with a 0.8 s cycle and 2.0 s
                    // in Stay, ceil(2.5) * 0.8 - 2.0 = 0.4 s.
                    _delay = Mathf.Ceil(_currentEffectTime / delay) * delay - _currentEffectTime;
                }
                else if (_status == GameBoyFirstSkillStatus.Over)
                {
                    boss.removeStealth();

                    _delay = boss.setTrackByStatus(skillOverTrack);
                    _normalOver = true;

                    SkeletonAnimation sa = cacheMgr.getSkeletonAnimationForKey("eft_boss_1");
                    boss.node.addChild(sa);
                    sa.runRemoveActionByAnimation("boss3");
                }
            }
        }

        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            _currentFailCount = 0;
            // A failCount in the config is used when present; otherwise the count is one plus
            // IntConvert.toWDRandomIndex(2).
            _failCount = _config.intValue("failCount", (int)IntConvert.toWDRandomIndex(2) + 1);
            status = GameBoyFirstSkillStatus.Fail;
        }
        public override void update(float dt)
        {
            base.update(dt);
            // The round is updated in every state; it is first started on entering Prepare.
            _roundObject.update(dt);

            switch (_status)
            {
                case GameBoyFirstSkillStatus.Fail:
                    _currentDelay += dt;
                    if (_currentDelay >= _delay)
                    {
                        // Example: with _failCount 2, the first Fail ends with the count at 1 and
                        // replays Fail, and the second ends at 2 and moves to Prepare.
                        if (_currentFailCount >= _failCount)
                        {
                            status = GameBoyFirstSkillStatus.Prepare;
                        }
                        else
                        {
                            status = GameBoyFirstSkillStatus.Fail;
                        }
                    }
                    break;
                case GameBoyFirstSkillStatus.Prepare:
                    // Minion cleanup also runs during Prepare, because the round may already be
                    // creating minions; the result is ignored here.
                    updateMinions(dt);

                    _currentDelay += dt;
                    if (_currentDelay >= _delay)
                    {
                        status = GameBoyFirstSkillStatus.Stay;
                    }
                    break;
                case GameBoyFirstSkillStatus.Stay:
                    _currentEffectTime += dt;
                    // Stay ends only when both conditions hold: no minions remain and roundStop
                    // has fired.
                    bool over = updateMinions(dt);
                    if (over && _needStayOver)
                    {
                        status = GameBoyFirstSkillStatus.StayOver;
                    }
                    break;
                case GameBoyFirstSkillStatus.StayOver:
                    _currentDelay += dt;
                    if (_currentDelay >= _delay)
                    {
                        status = GameBoyFirstSkillStatus.Over; 
                    }
                    break;
                case GameBoyFirstSkillStatus.Over:
                    _currentDelay += dt;
                    if (_currentDelay >= _delay)
                    {
                        _normalOver = true;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Drops minions flagged waitingDelete, then returns true only when the list is empty and
        /// _minionCount is zero, unpausing the round in that case so it can create its next bullet.
        /// </summary>
        bool updateMinions(float dt)
        {
            updatePrepareDeleteUnit();

            if (_minions.Count > 0) { return false; }
            if (_minionCount > 0) { return false; }

            if (_roundObject.paused)
                _roundObject.paused = false;

            return true;
        }

        public override void stop()
        {
            base.stop();
        }
        public override void roundStop(RoundObject roundObject)
        {
            _needStayOver = true;
        }
        public override void roundCreateBullet(List<object> bulletObjs, RoundObject roundObject)
        {
            base.roundCreateBullet(bulletObjs, roundObject);
            // Pausing after each bullet batch makes the round wait until updateMinions finds every
            // minion gone.
            roundObject.paused = true;
        }

        void updatePrepareDeleteUnit()
        {
            //移除等待删除的单位
            int count = _minions.RemoveAll(x => x.waitingDelete);
            // Keeps _minionCount in step with the list by subtracting however many entries
            // RemoveAll dropped.
            _minionCount -= count;
        }
    }
}
