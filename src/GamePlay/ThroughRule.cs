/*
 * Runs a timed "through" sequence as a state machine, started by StartThroughNotification while
 * idle. Setting status runs that state's entry actions and resets the delay timer, and some states
 * immediately set the next one; progressUpdate advances the timed and waiting states each frame.
 * The sequence removes bosses and bullets, disables attack, plays an effect, and makes the hero
 * invincible with raised fuel speed and score around each effect. It then dashes until
 * RewardStopNotification arrives, clears bosses again, and finally restores attack and posts
 * NormalStartNotification.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;
using QuavoLin.NotificationCenter;

namespace GamePlay
{
    public class ThroughRule : Rule
    {
        public static readonly string StartThroughNotification = "StartThroughNotification";

        /// <summary>
        /// Time spent in the current state, reset on each status change and compared with _delay in
        /// progressUpdate.
        /// </summary>
        private float _currentDelay;
        private float _delay;
        private ThroughRuleStatus _status;
        /// <summary>
        /// Set by RewardStopNotification; ends the Dash state on the next update.
        /// </summary>
        private bool _needDashOver;
        /// <summary>
        /// Hero whose invincibleCount this rule changed, kept so the decrement reaches the same
        /// hero as the increment.
        /// </summary>
        private Hero _currentHero;
        public ThroughRule(Dictionary<string, object> parameters) : base(parameters)
        {}

        private ThroughRuleStatus status
        {
            get{ return _status;}
            set{
                // Setting the same state again returns early, so entry actions such as the
                // invincibility and fuel increments never run twice for one state.
                if(_status == value){
                    return;
                }
                _status = value;
                _currentDelay = 0;
                // Assigning status inside this setter re-enters it, so Start runs the Prepare
                // entry actions before returning, and EndOver runs through Stop to None in one
                // assignment.
                if(_status == ThroughRuleStatus.Start){
                    _currentHero = this.unitMgr.hero;
                    // Cleared here so a RewardStopNotification from before this sequence cannot
                    // end the dash at once.
                    _needDashOver = false;
                    this.skillBox.updateSkillBoxOption(SkillBoxOption.DisableAttack);
                    List<Unit> bosses = this.unitMgr.getUnits(UnitGroup.Boss);
                    foreach(Boss cell in bosses){
                        cell.suicide();
                    }
                    this.unitMgr.deleteAllBullet(false);
                    this.noticeCenter.Post(ElectricStayDisplay.ElectricStayDisplayNotification, new Dictionary<string, object>{{"show", false}});
                    this.status = ThroughRuleStatus.Prepare;
                }
                else if(_status == ThroughRuleStatus.Prepare){
                    SkeletonAnimation effectSkeleton = this.cacheMgr.getSkeletonAnimationForKey("eft_resource_18");
                    this.baseNode.getChild(ShowTag.BattleForeSkeletonNode).addChild(effectSkeleton, Floor.FirstFloor);
                    effectSkeleton.runRemoveActionByAnimation("resource1");
                    _delay = 1;
                    // Paired with the decrement in DashBegin, as are the fuel speed rate and score
                    // increases; EndPrepare and EndOver form the same pair for the ending phase.
                    _currentHero.invincibleCount ++;
                    BattleData data = battleData;
                    data.fuelData.increaseSpeedRate();
                    data.fuelData.increaseScore();
                }
                else if(_status == ThroughRuleStatus.DashBegin){
                    this.skillBox.updateSkillBoxOption(SkillBoxOption.EnableAttack);
                    this.noticeCenter.Post(EnemyRule.RewardNotification);
                    this.noticeCenter.Post(HeroSprint.HeroSprintSpaceDashNotification, new Dictionary<string, object>{{"stage", 1}});
                    _currentHero.invincibleCount --;
                    BattleData data = battleData;
                    data.fuelData.decreaseSpeedRate();
                    data.fuelData.decreaseScore();
                    // The hero is dropped during the dash and read again from unitMgr at DashOver.
                    _currentHero = null;
                    this.status = ThroughRuleStatus.Dash;
                }
                else if(_status == ThroughRuleStatus.Dash){

                }
                else if(_status == ThroughRuleStatus.DashOver){
                    List<Unit> bosses = this.unitMgr.getUnits(UnitGroup.Boss);
                    foreach(Boss cell in bosses){
                        cell.suicide();
                    }
                    this.unitMgr.deleteAllBullet(false);
                    this.skillBox.updateSkillBoxOption(SkillBoxOption.DisableAttack);
                    _currentHero = this.unitMgr.hero;
                }
                else if(_status == ThroughRuleStatus.EndPrepare){
                    // With a zero delay, the next progressUpdate moves straight on to End.
                    _delay = 0;
                    // Guarded against a null hero, as is the matching decrement in EndOver.
                    if(_currentHero != null){
                        _currentHero.invincibleCount ++;
                    }
                    BattleData data = battleData;
                    data.fuelData.increaseSpeedRate();
                    data.fuelData.increaseScore();
                }
                else if(_status == ThroughRuleStatus.End){
                    SkeletonAnimation effectSkeleton = this.cacheMgr.getSkeletonAnimationForKey("eft_resource_18");
                    this.baseNode.getChild(ShowTag.BattleForeSkeletonNode).addChild(effectSkeleton, Floor.FirstFloor);
                    effectSkeleton.runRemoveActionByAnimation("resource1");
                    _delay = 1;
                }
                else if(_status == ThroughRuleStatus.EndOver){
                    // _delay is still 1 from the End state here and is passed on with the
                    // notification.
                    this.noticeCenter.Post(HeroSprint.HeroSprintSpaceOverNotification, null, new Dictionary<string, object>{{"delay", _delay}});
                    if(_currentHero != null){
                        _currentHero.invincibleCount --;
                    }
                    BattleData data = battleData;
                    data.fuelData.decreaseSpeedRate();
                    data.fuelData.decreaseScore();
                    this.status = ThroughRuleStatus.Stop;
                }
                else if(_status == ThroughRuleStatus.Stop){
                    this.skillBox.updateSkillBoxOption(SkillBoxOption.EnableAttack);
                    this.noticeCenter.Post(ElectricStayDisplay.ElectricStayDisplayNotification, new Dictionary<string, object>{{"show", true}});
                    _currentHero = null;
                    this.noticeCenter.Post(EnemyRule.NormalStartNotification);
                    this.status = ThroughRuleStatus.None;
                }
            }
        }

        public override void start ()
        {
            base.start ();
            this.noticeCenter.Register(StartThroughNotification, this ,delegate(NotificationMessage msg) {
                // Only an idle rule starts the sequence; a trigger that arrives mid-sequence is
                // ignored.
                if(this.status == ThroughRuleStatus.None){
                    this.status = ThroughRuleStatus.Start;
                }
            });
            this.noticeCenter.Register(EnemyRule.RewardStopNotification, this ,delegate(NotificationMessage msg) {
                _needDashOver = true;
            });
        }

        public override void progressUpdate (float dt)
        {
            base.progressUpdate (dt);
            // Example: with _delay 1 and dt about 0.016, Prepare lasts about 63 updates before
            // DashBegin.
            if(_status == ThroughRuleStatus.Prepare){
                _currentDelay += dt;
                if(_currentDelay >= _delay){
                    this.status = ThroughRuleStatus.DashBegin;
                }
            }
            else if(_status == ThroughRuleStatus.Dash){
                if(_needDashOver){
                    this.status = ThroughRuleStatus.DashOver;
                }
            }
            else if(_status == ThroughRuleStatus.DashOver){
                // DashOver waits until the Boss group is empty before ending.
                List<Unit> bosses = this.unitMgr.getUnits(UnitGroup.Boss);
                if(bosses.Count == 0){
                    this.status = ThroughRuleStatus.EndPrepare;
                }
            }
            else if(_status == ThroughRuleStatus.EndPrepare){
                _currentDelay += dt;
                if(_currentDelay >= _delay){
                    this.status = ThroughRuleStatus.End;
                }
            }
            else if(_status == ThroughRuleStatus.End){
                _currentDelay += dt;
                if(_currentDelay >= _delay){
                    this.status = ThroughRuleStatus.EndOver;
                }
            }
        }

        /// <summary>
        /// Clears the hero and removes both registrations made in start, so a stopped rule ignores
        /// later triggers.
        /// </summary>
        public override void stop ()
        {
            _currentHero = null;
            this.noticeCenter.RemoveRegister(StartThroughNotification, this);
            this.noticeCenter.RemoveRegister(EnemyRule.RewardStopNotification, this);
            base.stop();
        }
    }
}
