/*
 * Drives a lightning strike through a timed chain of states: a warning that re-aims horizontally
 * at the hero every traceTime until warnTime runs out, a prepareTime wait, then the ammo1 strike,
 * after which the bullet deletes itself. The status setter does each state's entry work and resets
 * _currentDelay. update then advances the current state's timer and assigns the next state once
 * that timer reaches _delay. A second timer, _currentWarnDelay, runs across both warning states
 * and can end the warning early. The setter uses the timing values that prepareCreate reads from
 * the config.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using _Spine = Spine;
using Spine.Unity;


namespace GamePlay
{
    /// <summary>
    /// Lightning that spawns at the top of the space above the hero, or above the space center when
    /// there is no hero. It warns while tracking the hero's x, then waits prepareTime, plays ammo1
    /// and deletes itself.
    /// </summary>
    public class WarriorLightningBullet : BossBullet
    {
        //当前延时时间
        private float _currentDelay;
        
        //延时
        private float _delay;
        //当前警告延时
        private float _currentWarnDelay;
        //警告延时
        private float _warnDelay;
        
        //警告保持时间
        private float _warnTime;
        //寒光追踪时间
        private float _traceTime;
        //释放时间
        private float _prepareTime;
        private float _speed;
        
        private WarriorLightningBulletStatus _status;

        public WarriorLightningBullet() : base()
        {
        }

        private WarriorLightningBulletStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                _currentDelay = 0;
                if(_status == WarriorLightningBulletStatus.WarnPrepare)
                {
                    //红色警告
                    _currentWarnDelay = 0;
                    // _warnDelay is set only here, so the warning budget is counted once from the
                    // start of the warning, not once per trace. For example, warnTime 1.0 and
                    // traceTime 0.4 give aims at about 0.4 and 0.8, and the warning ends at 1.0.
                    _warnDelay = _warnTime;
                    _delay = _traceTime;
                    // warning1 keeps looping through WarnStay and Prepare, because neither state
                    // changes the animation. Stay replaces it with ammo1.
                    sa.setAnimationForTrack(0, "warning1", true);
                }
                else if(_status == WarriorLightningBulletStatus.WarnStay)
                {
                    _delay = _traceTime;
                    // The previous tracking locus is removed before a new one starts.
                    removeFixNextFuncLocus();
                    // With no hero, no locus is started, so the bullet stays where it is for this
                    // trace period.
                    if(unitMgr.heroExist)
                    {
                        var dic = new Dictionary<string, object>();
                        // Tracking is horizontal only. The target keeps the bullet's own y.
                        dic["targetVec"] = new Vector3(unitMgr.hero.bodyCenter.x, bodyCenter.y);
                        dic["speed"] = _speed;
                        
                        triggerFixNextFuncLocus(dic, LocusType.Line, false, "Locus", false, false);
                        Debug.Log("this.bodyCenter.y:" + bodyCenter.y);
                    }
                    
                }
                else if(_status ==  WarriorLightningBulletStatus.WarnOver)
                {
                    removeFixNextFuncLocus();
                    // WarnOver moves straight on to Prepare within the same assignment.
                    status = WarriorLightningBulletStatus.Prepare;
                }
                else if(_status == WarriorLightningBulletStatus.Prepare)
                {
                    _delay = _prepareTime;
                }
                else if(_status == WarriorLightningBulletStatus.Stay)
                {
					// _delay takes ammo1's duration, so Over is reached as the strike animation
					// ends.
					var te = sa.setAnimationForTrack(0, "ammo1", false);
					_delay= te.Animation.Duration;
                }
                else if(_status == WarriorLightningBulletStatus.Over)
                {
                    // Over only flags deletion. update has no Over branch, so no timer runs after
                    // this.
                    deleteLater = true;
                }
            }
        }

        override protected void prepareCreate()
        {
            base.prepareCreate();
			
			_fixAngleType = FixAngleType.Sprite;
			_deleteAnimeType = BulletDeleteAnimeType.None;
			
			_animeSkeletonName = "eft_ammo_19";
			_animeType = UnitAnimeType.Skeleton;
			
			_checkContactSpaceStrings = null;
			
			_damageObject.damageType = DamageType.Continue;
			maskType = BulletMaskType.LessHero;
			
            _warnTime = _config.floatValue("warnTime");
            _traceTime = _config.floatValue("traceTime");
            _prepareTime = _config.floatValue("prepareTime");
            _speed = _config.floatValue("speed");
        }
        
		override protected void createExtraParts()
        {
            base.createExtraParts();
            
            // The spawn height is spaceBox.yMax, the top edge. Later tracking keeps the bullet at
            // this height.
            var pos = Vector3.zero;
            var spaceBox = battleData.spaceBox;
            if(unitMgr.heroExist)
            {
                pos = new Vector3(unitMgr.hero.bodyCenter.x, spaceBox.yMax);
            }
            else
            {
                pos = new Vector3(spaceBox.center.x, spaceBox.yMax);
            }
			
            setBodyPosition(pos);
            
            status = WarriorLightningBulletStatus.WarnPrepare;
        }

        //循环更新
        public override void update(float dt)
        {
            base.update(dt);
            if(_status == WarriorLightningBulletStatus.WarnPrepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = WarriorLightningBulletStatus.WarnStay;
                }
            }
            else if(_status == WarriorLightningBulletStatus.WarnStay)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    // Assigning WarnStay again re-enters the setter, which resets _currentDelay
                    // and starts a fresh locus toward the hero's current x. This refreshes the aim
                    // every traceTime.
                    status = WarriorLightningBulletStatus.WarnStay;
                }
            }
            else if(_status == WarriorLightningBulletStatus.Prepare)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = WarriorLightningBulletStatus.Stay;
                }
            }
            else if(_status == WarriorLightningBulletStatus.Stay)
            {
                _currentDelay += dt;
                if (_currentDelay >= _delay)
                {
                    status = WarriorLightningBulletStatus.Over;
                }
            }

            // The warn timer runs across WarnPrepare and WarnStay. Once it passes warnTime, the
            // warning ends whatever the trace delay is.
            if(_status == WarriorLightningBulletStatus.WarnPrepare ||
               _status == WarriorLightningBulletStatus.WarnStay )
            {
                _currentWarnDelay += dt;
                if(_currentWarnDelay >= _warnDelay)
                {
                    // This can happen in the same frame as a WarnStay refresh above. If it does,
                    // WarnOver's setter removes that new locus before moving on to Prepare.
                    status = WarriorLightningBulletStatus.WarnOver;
                }
            }
        }
        
        public override void arriveTarget(Skill skill)
        {
            // The tracking locus is cleared before the base arrival handling.
            removeFixNextFuncLocus();
            base.arriveTarget(skill);
        }
    }
}
