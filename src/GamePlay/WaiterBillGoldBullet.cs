/*
 * Makes a visual coin that flies from its spawn point to its source unit and then deletes itself.
 * It has no fixture, and its contact damage handler does nothing. createExtraParts sets targetUnit
 * to the source, speed to 15 and a targetVecRate of (0, 0.3) in its own config, then starts a
 * DirectFollow locus. The coin deletes itself on arriveTarget, or as soon as the source is waiting
 * for deletion.
 */
using System;
using UnityEngine;
using _Spine = Spine;
using Spine.Unity;


namespace GamePlay
{
    public class WaiterBillGoldBullet : BossBullet
    {
        //当前延时时间
        private float _currentDelay;

        //延时
        private float _delay;
        
        public WaiterBillGoldBullet() : base()
        {
        }

        override protected void prepareCreate()
        {
            base.prepareCreate();
			
			_animeType = UnitAnimeType.Skeleton;
			_animeSkeletonName = "eft_resource_motionstreak";
			
			_fixAngleType = FixAngleType.Sprite;
			
			_deleteAnimeType = BulletDeleteAnimeType.None;
        }
		
        override protected void createNode()
        {
            base.createNode();
			
			//动画持续
			sa.setAnimationForTrack(0, "coin", true);
        }
		
		//创建碰撞区域
		protected override void createFixture()
		{
			//不需要碰撞区域
		}
        
        override protected void createExtraParts()
        {
            base.createExtraParts();
			
			// Written before triggerLocus reads the config, so a speed passed in at creation is
			// replaced by 15.
			_config["speed"] = 15;
			_config["targetUnit"] = sourceUnit;
			
			_config["targetVecRate"] = new Vector3(0f, 0.3f);
			
			triggerLocus(_config, LocusType.DirectFollow);
			
			_checkContactSpaceStrings = null;
			
			_damageObject.damageType = DamageType.multipleSingle;
        }
		
		public override void update(float dt)
        {
			base.update(dt);
			
			//必需删除
			if(sourceUnit.waitingDelete)
			{
				// Deletes the coin together with its source, so it never follows a unit that is
				// being removed.
				deleteLater = true;
			}
		}
		
		public override void arriveTarget(Skill skill)
		{
			deleteLater = true;
		}
		
		//重写，金币在碰撞时，不扣钱。不做任何处理
		public override void triggerTargetDamageByContact(Unit unit, Contact contact)
		{
			//不处理
		}
    }
}
