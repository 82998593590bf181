/*
 * Base state machine for monster skills that leave the hero, act once and return: Prepare, Toward,
 * Effect, Back, Over. Every change goes through the skillStatus setter, which resets
 * _currentSkillDelay and calls the matching virtual action. Update itself only advances Prepare by
 * timer. Toward and Back end when the locus calls arriveTarget after _skillDelay has passed.
 * Subclasses override the actions and drive Effect themselves, and stop runs the over action when
 * the skill is cut short so the monster goes back to following.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GamePlay
{
    public class MonsterToEnemyOnce : MonsterFollower, LocusProtocol
    {
        /// <summary>
        /// Time spent in the current skillStatus, cleared on every status change.
        /// </summary>
        protected float _currentSkillDelay = 0;
        protected float _skillDelay = 0;

        private MonsterToEnemyOnceStatus _skillStatus;

        protected MonsterToEnemyOnceStatus skillStatus
        {
            get
            {
                return _skillStatus;
            }
            set
            {
                // Ignoring the same value means each entry action runs once per real change.
                if (_skillStatus == value)
                {
                    return;
                }
                _skillStatus = value;
                _currentSkillDelay = 0;
                if (_skillStatus == MonsterToEnemyOnceStatus.Prepare)
                {
                    playPrepareAction();
                }
                else if (_skillStatus == MonsterToEnemyOnceStatus.Toward)
                {
                    playTowardAction();
                }
                else if (_skillStatus == MonsterToEnemyOnceStatus.Effect)
                {
                    playEffectAction();
                }
                else if (_skillStatus == MonsterToEnemyOnceStatus.Back)
                {
                    playBackAction();
                }
                else if (_skillStatus == MonsterToEnemyOnceStatus.Over)
                {
                    playOverAction();
                    // Set only when Over is reached through the state machine; stop runs
                    // playOverAction without setting it.
                    _normalOver = true;
                }
            }
        }

        /// <summary>
        /// Set true at start; while it is true, playTowardAction does not send the monster Back
        /// when no target is found.
        /// </summary>
        protected bool firstSearch = false;
        public override void startWithUnit(Unit unit)
        {
            base.startWithUnit(unit);
            firstSearch = true;
            // In the base class Prepare sets _skillDelay to 0, so the next update moves to Toward.
            skillStatus = MonsterToEnemyOnceStatus.Prepare;
        }

        public override void update(float dt)
        {
            base.update(dt);
            if (_skillStatus == MonsterToEnemyOnceStatus.Prepare)
            {
                _currentSkillDelay += dt;
                if (_currentSkillDelay >= _skillDelay)
                {

                    skillStatus = MonsterToEnemyOnceStatus.Toward;
                }
            }
        }

        public override void stop()
        {
            // Restores follow mode when stopped before Over, so the monster does not stay stuck in
            // a skill pose.
            if (skillStatus != MonsterToEnemyOnceStatus.Over)
            {
                playOverAction();
            }
            base.stop();
        }

        protected virtual void playPrepareAction()
        {
            // A zero delay makes Prepare end on the first update.
            _skillDelay = 0;
        }

        protected virtual bool playTowardCheckAction()
        {
            return true;
        }

        protected virtual void playTowardAction()
        {
            // Subclass hook; returning false leaves the skill in Toward with no locus started.
            if (!playTowardCheckAction())
            {
                return;
            }
            // Keeps the current target while it is still valid, otherwise takes the first target
            // from _target.
            if (!checkTargetUnit())
            {
                targetUnit = _target.getFirstTarget();
            }
            Monster monster = (Monster)unit;
            monster.isFollow = false;
            monster.node.rotation = 0;
            Dictionary<string, object> towardConfig = towardLocusConfig();
            if (checkTargetUnit())
            {
                towardConfig["targetUnit"] = targetUnit;
            }
            else
            {
                // No target on a later search sends the monster back instead of flying nowhere.
                if (!firstSearch)
                {
                    skillStatus = MonsterToEnemyOnceStatus.Back;
                    return;
                }
            }
            if (towardLocus != null)
            {
                // The locus moves the monster and reports arrival through arriveTarget, because
                // the config's "delegate" is this object.
                monster.triggerLocus(towardConfig, towardLocus);
            }
        }

        // 外部定义locus
        protected virtual Dictionary<string, object> towardLocusConfig()
        {
            // "delegate" makes this skill the LocusProtocol receiver for the locus.
            return new Dictionary<string, object> {
            {"speed", _moveSpeed},
            {"delegate", this},
        };
        }

        protected virtual void playEffectAction()
        {
            Monster monster = (Monster)unit;
            // Removing the locus skill ends the toward movement when the effect starts.
            monster.removeSkillByTag(CommonDefine.Locus);
        }

        protected virtual void playBackAction()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["speed"] = _backSpeed;
            dic["delegate"] = this;
            Monster monster = (Monster)unit;
            // Back flies at _backSpeed; with _skillDelay at 0, arrival goes straight to Over.
            monster.triggerLocus(dic, LocusType.FlyBack);
            _skillDelay = 0;
        }

        protected virtual void playOverAction()
        {
            Monster monster = (Monster)unit;
            monster.isFollow = true;
            monster.track = MonsterTrack.PetFollow;
            // Removes any pending locus skill so a queued movement does not override following.
            monster.removeFixNextFuncSkill(CommonDefine.Locus);
        }

        private string towardLocus
        {
            get
            {
                return LocusType.FlyToward;
            }
        }

        /// <summary>
        /// Arrival counts only once the status delay has passed; if _skillDelay is longer than the
        /// flight, the arrival is ignored and the state does not change here.
        /// </summary>
        void LocusProtocol.arriveTarget(Skill skill)
        {
            if (skillStatus == MonsterToEnemyOnceStatus.Toward)
            {
                if (_currentSkillDelay >= _skillDelay)
                {
                    skillStatus = MonsterToEnemyOnceStatus.Effect;
                }
            }
            else if (skillStatus == MonsterToEnemyOnceStatus.Back)
            {
                if (_currentSkillDelay >= _skillDelay)
                {
                    skillStatus = MonsterToEnemyOnceStatus.Over;
                }
            }
        }
    }
}
