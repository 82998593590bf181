/*
 * Makes a falling boss bullet that shows a warning effect for half a second and then drops in a
 * straight line. Entering Prepare fixes _delay at 0.5 and spawns a warning skeleton animation in
 * the scene at the bullet's x. That animation plays a series and is scheduled for removal around
 * "resource3". update counts the delay and then switches to Stay, which starts the line locus. The
 * ammo skeleton depends on whether the source boss is enraged.
 */
using System;
using UnityEngine;
using _Spine = Spine;
using Spine.Unity;


namespace GamePlay
{
    public class VikingDropBullet : BossBullet
    {
        //状态
        private VikingDropBulletStatus _status;
        
        //当前延时时间
        private float _currentDelay;
        
        //延时
        private float _delay;

        public VikingDropBullet() : base()
        {
        }

        private VikingDropBulletStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                
                // The timer resets before the branches, so Prepare's 0.5 s counts from the moment
                // it is entered.
                _currentDelay = 0;

                if(_status == VikingDropBulletStatus.Prepare)
                {
					_delay = 0.5f;
					
                    //增加一个红色警告线动画
					BattleData battleData = (BattleData)baseNode.baseData;
					Rect spaceBox = battleData.spaceBox;
					// The warning sits at the bullet's x, with y at spaceBox.y + spaceBox.height
					// less one converted unit.
					Vector3 targetPoint = new Vector3(node.position.x, spaceBox.y + spaceBox.height - 1f.toMP());
					SkeletonAnimation effHud = cacheMgr.getSkeletonAnimationForKey("eft_resource_10", false);
					baseNode.baseScene.addChild(effHud, Floor.TopFloor);
					// targetPoint is in baseNode's space, but the effect is a child of the scene,
					// so it is converted to world space.
					effHud.position = baseNode.convertToWorldSpace(targetPoint);
					
					string[] seriesAni = new string[]{"resource1", "resource2"};
			        effHud.runSeriesAnimation(seriesAni);
					
					effHud.scale = baseNode.scale;

					//设置时间,延时结束时播放消失动画并移除
					_Spine.Animation ani = effHud.skeleton.Data.FindAnimation("resource3");
					// The delay given is _delay minus resource3's length. For example, a 0.2 s
					// resource3 gets 0.3 s, so it finishes as the 0.5 s wait ends.
					effHud.runRemoveActionByAnimation("resource3", _delay - ani.Duration, false);
					
                }
                else if(_status == VikingDropBulletStatus.Stay)
                {
                    // 3π/2 is the same downward radian the mirror shot uses when it starts above
                    // the space centre.
                    _config["targetRadian"] = FC.PI_2 * 3;
                    triggerLocus(_config, LocusType.Line);
                }
            }
        }
		
        override protected void prepareCreate()
        {
            base.prepareCreate();
			_animeType = UnitAnimeType.Skeleton;
			_animeSkeletonName = ((Boss)sourceUnit).isRage? "eft_ammo_167" : "eft_ammo_74";
			
			_fixAngleType = FixAngleType.Sprite;
        }
        
		override protected void createNode()
        {
            base.createNode();
			
			//动画持续
			sa.setAnimationForTrack(0, "ammo2", true);
        }
        
        override protected void createExtraParts()
        {
            base.createExtraParts();
			
			
			// Space contact is checked against the B strings from creation onward.
			_checkContactSpaceStrings = DataUtils.bulletCheckContactSpaceBStrings;
			
            status = VikingDropBulletStatus.Prepare;
        }
        
        //循环更新
        public override void update(float dt)
        {
            base.update(dt);
            
            if(_status == VikingDropBulletStatus.Prepare)
            {
                _currentDelay += dt;
                
                if(_currentDelay >= _delay)
                {
                    // Stay has no timer, so once falling the bullet stays in Stay until something
                    // else deletes it.
                    status = VikingDropBulletStatus.Stay;
                }
            }		
        }
    }
}
