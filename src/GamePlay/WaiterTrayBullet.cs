/*
 * Makes a tray thrown by a boss that flies on a line or sine locus, stops on its first contact,
 * and scatters gold coins when its lives run out. Move builds a fresh locus config from _config.
 * Stay plays a one-shot attack animation, sets the Forbid mask and removes the locus.
 * beginContactBySingle only queues Stay, and update applies it on the next frame. update deletes
 * the tray once that animation ends, or in any state when its damage centre leaves leaveBox. Every
 * deletion plays "panzi_death" before the node is removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using _Spine = Spine;
using Spine.Unity;


namespace GamePlay
{
	public class WaiterTrayBullet : BossBullet
    {
		//当前延时时间
        private float _currentDelay;
        
        //延时
        private float _delay;
		
		//当前状态
        private WaiterTrayBulletStatus _status;
		
		//延迟改变状态
		private bool _needChangeStatus;
		private WaiterTrayBulletStatus _targetStatus;
		

        public WaiterTrayBullet() : base()
        {
        }
		
		private WaiterTrayBulletStatus status
        {
            get
            {
                return _status;
            }
            set
            {
				_status = value;
                
                _currentDelay = 0;

                if(_status == WaiterTrayBulletStatus.Move)
                {
					//构造配置
					float speed = _config.floatValue("speed");
					var config = new Dictionary<string, object>();
					config["speed"] = speed;
					
					float angle = _config.floatValue("angle").toRadian();
					config["targetRadian"] = angle;
					
					string locusType = LocusType.Line;
					
					Dictionary<string, object> sinConfig = _config.dictionaryValue("sin");
					//sin特别处理
					if(sinConfig != null)
					{
						locusType = LocusType.Sin;
						
						float time = sinConfig.floatValue("time");
						float sinAngle = sinConfig.floatValue("angle").toRadian();
						// The amplitude is the travel over a quarter period times tan(sinAngle). For
						// example, time 2, speed 4, angle 0 and sinAngle 45° give 2·0.25·4·1·1 = 2.
						float amplitude = time * 0.25f * speed * Mathf.Abs(Mathf.Cos(angle)) * Mathf.Tan(sinAngle);
						config["a"] = amplitude;
						
						// The wave's centre line is the tray's current body-centre y, shifted by
						// amplitude times the configured k.
						config["k"] = bodyCenter.y + amplitude * sinConfig.floatValue("k");
						config["t"] = sinConfig.floatValue("t").toRadian();
						// The angular speed gives one full wave every time seconds; for example,
						// time 2 gives ω = π.
						config["w"] = FC.PIX2 / time;
					}
					config["continuousUpdate"] = true;
					
					triggerLocus(config, locusType);
                }
				else if(_status == WaiterTrayBulletStatus.Stay)
                {
					_Spine.TrackEntry te = sa.setAnimationForTrack(0, "panzi_atk", false);
					_delay = te.Animation.Duration;
					
					maskType = BulletMaskType.Forbid;
					
					skillManager.removeSkillByTag(CommonDefine.Locus);
                }
            }
        }

        override protected void prepareCreate()
        {
            base.prepareCreate();
			
			_animeType = UnitAnimeType.Skeleton;
			_animeSkeletonName = "Boss2087";
			
			_fixAngleType = FixAngleType.Sprite;
			
			ignoreContactCount = 1;
			
			maskType = BulletMaskType.BgLessHero;
			
			dependSource = true;
			
			maxLives = _config.floatValue("health");
			
			currentLives = maxLives;
			
			_deleteAnimeType = BulletDeleteAnimeType.None;
        }
		
		override protected void createNode()
        {
            base.createNode();
			
			//动画持续
			sa.setAnimationForTrack(0, "panzi_fly", true);
        }
		
		override protected void createExtraParts()
        {
            base.createExtraParts();
			
            status = WaiterTrayBulletStatus.Move;
        }
		
		//循环更新
        public override void update(float dt)
        {
            base.update(dt);
			
			if(_needChangeStatus)
            {
                _needChangeStatus = false;
                status = _targetStatus;
            }

			if(_status == WaiterTrayBulletStatus.Stay)
			{
				_currentDelay += dt;
                if(_currentDelay >= _delay)
                {
					deleteLater = true;
				}
			}
			
			// This check runs in every status, so a tray that flies out of leaveBox is deleted
			// without any contact.
			if(!leaveBox.Contains(damageCenter))
			{
				deleteLater = true;
			}
        }
		
		override protected void presolveDelete()
        {
            base.presolveDelete();
			
			// Every deletion keeps the node alive for the death animation, whatever its cause.
			_needDeleteNode = false;
			_Spine.TrackEntry te = sa.setAnimationForTrack(0, "panzi_death", false);
			node.runRemoveAction(te.Animation.Duration);
        }
		
		//碰撞开始
        override public void beginContactBySingle(Contact contact)
        {
            if(_status == WaiterTrayBulletStatus.Move)
            {
                _needChangeStatus = true;
				_targetStatus = WaiterTrayBulletStatus.Stay;
            }
        }
		
		//受到伤害
        public override bool hurtWithObj(HurtObj obj)
        {
			// The base damage is applied first, so currentLives already reflects this hit when it
			// is checked.
			bool ret = base.hurtWithObj(obj);
			
			int gold = _config.intValue("gold") + _config.intValue("extraGold");
			
			//掉落金币并飞向英雄
			if(currentLives.isZero() && gold > 0)
			{
				int totalNum = 15;
				// Integer division: each coin gets gold / 15, and the remainder adds one to each
				// of the first extraNum coins. For example, 32 gold gives two coins of 3 and
				// thirteen of 2.
				int goldPerCoin = Mathf.FloorToInt(gold / totalNum);
				int extraNum = gold - goldPerCoin * totalNum;
				
				Vector3 point = position;
				
				for(int i=0;i<totalNum;i++)
				{
					
					int generateNum = goldPerCoin;
					if(i < extraNum)
					{
						++generateNum;
					}
					
					// The fifteenth coin takes whatever gold is still left.
					if(i == totalNum - 1)
					{
						generateNum = gold;
					}
					
					Dictionary<string, object> config = new Dictionary<string, object>();
					config["prepareTime"] = 5;
					config["speed"] = 5;
					
					if(_config.containsKey("goldCoin"))
					{
						// The goldCoin entries are merged on top of the defaults, prepareTime 5
						// and speed 5.
						config.addEntriesFromDictionary(_config["goldCoin"].toDictionary());
					}

					float generateRadius = FloatConvert.toCCRandom01(3f.toMP()); //最终写死
					float generateAngle = FloatConvert.toCCRandom01(FC.PIX2);
					config["point"] = point + generateRadius * generateAngle.toV3();
					// Each coin heads along the same random angle that was used to offset its
					// spawn point.
					config["targetRadian"] = generateAngle;
					config["gold"] = generateNum;
					
					baseNode.unitMgr.prepareCreateUnit(UnitGroup.Resource, "ScatterGoldCoin", config);
				
					gold -= generateNum;
					// With less than 15 gold, only that many coins of 1 spawn; for example, 4 gold
					// gives four coins before the loop breaks.
					if(gold <= 0) break;
					
				}
			}
			
			return ret;
        }
    }
}
