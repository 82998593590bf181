/*
 * Makes a bouncing boss bullet that travels in a line and uses a ReboundObject to detect and
 * resolve rebounds. The ReboundObject holds this bullet as both unit and listener. When it reports
 * a bounce through reboundSucc, the status goes from Move to Stay: the bullet stops, turns to the
 * rebound radian, shakes, plays a sound and an impact effect. After 0.1 s, update sets Move again,
 * which restores speed and fires a fan of child bullets. A contact that passes both the rebound
 * check and the base space check sets Over.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using _Spine = Spine;
using Spine.Unity;


namespace GamePlay
{
    public class VikingReboundBullet : BossBullet, ReboundObjectDelegate
    {
        //状态
        private VikingReboundBulletStatus _status;
        
        //当前延时时间
        private float _currentDelay;
        
        //延时
        private float _delay;
		
		//弹射对象
		private ReboundObject _reboundObject;
		

        public VikingReboundBullet() : base()
        {
        }

        private VikingReboundBulletStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                // Setting the current status again does nothing, so repeated reboundSucc calls
                // during Stay neither restart the pause nor replay effects.
                if(_status == value)
                {
                    return;
                }
                
				// needStatus keeps the previous status. Speed restoration and child spawning run
				// only for Stay to Move; the stop, shake and sound run only for Move to Stay.
				VikingReboundBulletStatus needStatus = _status;
                _status = value;
                
                _currentDelay = 0;
                if(_status == VikingReboundBulletStatus.Move)
                {
                    if(needStatus == VikingReboundBulletStatus.Stay)
                    {
						skillManager.updateSpeedRate(1);
						skillManager.updateRadian(_reboundObject.reboundTRadian);
						
						createChildBullet();
					}
                }
                else if(_status == VikingReboundBulletStatus.Stay)
                {
                    if(needStatus == VikingReboundBulletStatus.Move)
                    {
						//反弹  受到弹射的第一次创建和之后的创建   最终弹射都要经过这里做声音，震动和特效的处理
						skillManager.updateSpeedRate(0);
						skillManager.updateRadian(_reboundObject.reboundTRadian);
						baseNode.shake("Rebound");
						soundManager.addSound("BossCounterVikingSkullContact");
					}
					
					// The impact effect plays on every entry into Stay, placed at the rebound
					// point and rotated by reboundMAngle.
					SkeletonAnimation eft_sa = cacheMgr.getSkeletonAnimationForKey("eft_impact_30", false);
					node.parent.addChild(eft_sa, node.zOrder + 1);
					eft_sa.rotation = _reboundObject.reboundMAngle;//反弹角度
					eft_sa.position = _reboundObject.reboundPoint;
					eft_sa.runRemoveActionByAnimation("impact1");


					// This pause is how long the bullet rests at a bounce before update returns it
					// to Move.
					_delay = 0.1f;
					
                }
                else if(_status == VikingReboundBulletStatus.Over)
                {
                   triggerSurvive(2);
                }
            }
        }

        override protected void prepareCreate()
        {
            base.prepareCreate();
			
			// The ReboundObject is built here from config because later steps use it. start() is
			// called in createExtraParts, and the object is updated every frame.
			_reboundObject = new ReboundObject(_config);
			_reboundObject.unit = this;
			_reboundObject.listener = this;
			
            _animeType = UnitAnimeType.Skeleton;
			_animeSkeletonName = ((Boss)sourceUnit).isRage? "eft_ammo_167" : "eft_ammo_74";
			
			_fixAngleType = FixAngleType.Sprite;
			
			maskType = BulletMaskType.LessHero;
        }
		
		override protected void createNode()
        {
            base.createNode();
			
			sa.setAnimationForTrack(0, "ammo1", true);
        }

        override protected void createExtraParts()
        {
            base.createExtraParts();
			
			//创建弹射对象
			_reboundObject.start();

			_damageObject.damageType = DamageType.multipleSingle;
			
            triggerLocus(_config, LocusType.Line);

			status = VikingReboundBulletStatus.Move;
        }
        
        //循环更新
        public override void update(float dt)
        {
            base.update(dt);
			
			if(_status == VikingReboundBulletStatus.Stay)
            {
                _currentDelay += dt;
                if(_currentDelay >= _delay)
                {
                    status = VikingReboundBulletStatus.Move;
                }
            }

			// Runs after the status handling, on every frame and in every status.
			_reboundObject.update(dt);
        }

		override protected void deleteExtraParts()
		{
			// Clears both back-references so the rebound object no longer points at this bullet
			// once it is deleted.
			_reboundObject.unit = null;
			_reboundObject.listener = null;
			
			base.deleteExtraParts();
		}
        
		public void reboundSucc()
		{
			status = VikingReboundBulletStatus.Stay;
		}

		//子弹和其他物体的最终碰撞结果。
		public override bool checkContactSpace(Contact contact)
		{
			//第一步就是判断反弹否
			if (!_reboundObject.checkContactSpace(contact))
			{
				// A contact the rebound check rejects ends here and never reaches the base space
				// check.
				return false;
			}
			bool _CheckContactSpace = base.checkContactSpace(contact);
			if (_CheckContactSpace)
			{
				status = VikingReboundBulletStatus.Over;
			}
			// Always returns false, so the base result is used only to switch to Over and is not
			// reported to the caller.
			return false;
		}
		
		private void createChildBullet()
		{
			Dictionary<string, object> childDic = _config["child"].toDictionary();
			
            //生产子弹数量
            int createCount = childDic.intValue("count");
			// A count of 0 falls back to three children.
			if(createCount == 0)
			{
				createCount = 3;
			}
			
			//生产子弹角度
			float createAngle = childDic.floatValue("angle").toRadian();
			
			//撞击点
			float mAngle = IntConvert.toRadian(_reboundObject.reboundMAngle);
			// Spreads the fan evenly around the mirror angle. For example, angle 60° with count 3
			// gives a start of mAngle − 30° and a step of 30°, so children sit at −30°, 0° and
			// +30°.
			float startRadian = mAngle - createAngle * 0.5f;					//镜像开始角度
			float deltaRadian = createAngle / (createCount - 1);
			
			float radius = FloatConvert.toMP(childDic.floatValue("radius"));

			Vector3 v = position;

			for(int i=0;i<createCount;i++)
			{
				Dictionary<string, object> config = childDic.copy();
				config["nodeFixAngle"] = 0;
				config["bodyFixRadian"] = 0;
				float cRadian = startRadian + i * deltaRadian;
				// Each child spawns radius converted units from the parent's current position,
				// along its own fan radian.
				config["point"] = v + cRadian.toV3() * radius;
				
                // A configured startAngle gives every child the same start radian. Without it,
                // children start along the mirror angle.
                if(childDic.containsKey("startAngle"))
                {
                    float startAngle = childDic.floatValue("startAngle");
                    float startRadian2 = getRadianByStraightUp(startAngle);
                    config["startRadian"] = startRadian2;
                }
                else
                {
				    config["startRadian"] = mAngle;
                }
				
				unitMgr.createUnit(UnitGroup.Bullet, "VikingReboundChildBullet", config);
			}
		}
    }
}
