/*
 * Makes a homing boss bullet whose health is scaled by the boss's health rate. It follows its
 * target from creation and stops on its first contact. beginContactBySingle only records a pending
 * switch to Stay, and update applies it at the start of the next frame. The Stay setter plays a
 * one-shot "fishammo2" animation, sets the Forbid mask and removes the locus skill. The bullet is
 * deleted once that animation's length has passed. Contact with other bullets is refused unless
 * they are also VikingFollowBullets.
 */
using System;
using UnityEngine;
using _Spine = Spine;
using Spine.Unity;


namespace GamePlay
{
	public class VikingFollowBullet : BossBullet
    {
		//当前延时时间
        private float _currentDelay;
        
        //延时
        private float _delay;
		
		//延迟改变状态
		private bool _needChangeStatus;
		private VikingFollowBulletStatus _targetStatus;
		
		//计时器
		private float _elapsed;
		
		//当前状态
		private VikingFollowBulletStatus _status;
		

        public VikingFollowBullet() : base()
        {
        }
		
		private VikingFollowBulletStatus status
        {
            get
            {
                return _status;
            }
            set
            {
				_status = value;
                
                _currentDelay = 0;

                if(_status == VikingFollowBulletStatus.Move)
                {
					// Move drives the bullet with a DirectFollow locus built from its own _config.
					triggerLocus(_config, LocusType.DirectFollow);
                }
				else if(_status == VikingFollowBulletStatus.Stay)
                {
					_Spine.TrackEntry te = sa.setAnimationForTrack(0, "fishammo2", false);
					_delay = te.Animation.Duration;
					
					maskType = BulletMaskType.Forbid;
					
					// Removing the locus skill stops the movement, so the impact animation plays
					// where the contact happened.
					skillManager.removeSkillByTag(CommonDefine.Locus);
                }
            }
        }

        override protected void prepareCreate()
        {
            base.prepareCreate();
			
			_animeType = UnitAnimeType.Skeleton;
			_animeSkeletonName = ((Boss)sourceUnit).isRage? "eft_ammo_167" : "eft_ammo_74";
			
			_fixAngleType = FixAngleType.Sprite;
			
			maskType = BulletMaskType.BgLessHero;
			
			dependSource = true;
			
			//根据自身血量设置血量
			Boss boss = (Boss)sourceUnit;
			float bossHealthRate = boss.unitData.healthRate;
			// For example, a configured health of 100 with a boss healthRate of 0.5 gives 50
			// lives.
			maxLives = _config.floatValue("health") * bossHealthRate;
			
			currentLives = maxLives;
			
			_deleteAnimeString = "eft_boom_14.boom1";
        }
		
		override protected void createNode()
        {
            base.createNode();
			
			//动画持续
			sa.setAnimationForTrack(0, "fishammo1", true);
        }
		
		override protected void createExtraParts()
        {
            base.createExtraParts();
			
			_checkContactSpaceStrings = null;
			
			//创建时就进入跟随状态
			status = VikingFollowBulletStatus.Move;
        }
		
		//循环更新
        public override void update(float dt)
        {
            base.update(dt);
			
			if(_needChangeStatus)
            {
                _needChangeStatus = false;
                // The Stay side effects (animation change, mask change, skill removal) run here in
                // update, not inside the contact callback.
                status = _targetStatus;
            }

			if(_status == VikingFollowBulletStatus.Stay)
			{
				_currentDelay += dt;
                if(_currentDelay >= _delay)
                {
					deleteLater = true;
				}
			}
			
			//计时器
			_elapsed += dt;
        }
		
		override protected void presolveDelete()
        {
            base.presolveDelete();
        }
		
		public override bool checkContactUnit(Unit unit)
        {
            // A bullet that is not a VikingFollowBullet is rejected outright. Other
            // VikingFollowBullets and all non-bullet units go to the base check.
            if(unit.group == UnitGroup.Bullet && !(unit is VikingFollowBullet))
            {
                return false;
            }
            
            return base.checkContactUnit(unit);
        }
		
		//碰撞开始
        override public void beginContactBySingle(Contact contact)
        {
            // Only a contact during Move queues Stay; later contacts are ignored. The base
            // beginContactBySingle is not called here.
            if(_status == VikingFollowBulletStatus.Move)
            {
                _needChangeStatus = true;
				_targetStatus = VikingFollowBulletStatus.Stay;
            }
        }
		
		public override UnitLayer originLayer
		{
            get
            {
                return UnitLayer.VikingFollowBullet;
            }
        }
    }
}
