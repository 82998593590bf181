/*
 * Launches a timed series of dog bullet data objects during Stay, one per DelayObject tick, while
 * its own sub-status is Stay. Every live bullet data is updated each frame. After the planned
 * count has been launched, the sub-status turns Over, and the skill enters its base Over phase
 * only when all bullet data report done. Each bullet data gets this class as its listener, and
 * addAttackInstance turns an attack instance into a HeroDogBullet unit.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
	public class BuffSkill5 : BuffSkill,
		HeroBulletDataDelegate
	{
		private DelayObject _stayTimeObj;
		private int _currentCount;
		private int _count;
		private BuffSkill5Status status;
		private ExtendList<HeroBulletData> _bulletDatas;
		
		public BuffSkill5()
		{
		}
		
		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			
			_bulletDatas = new ExtendList<HeroBulletData>();
			
			_stayTimeObj = new DelayObject();
			_stayTimeObj.delay = DictionaryConvert.floatValue(_config, "cooldown");
			// stayTime 6 with cooldown 1.5 gives 4 launches; any fractional result rounds up.
			_count = Mathf.CeilToInt(DictionaryConvert.floatValue(_config, "stayTime") / _stayTimeObj.delay);
			Vector3 point = ObjectConvert.toVector3(_config["point"]);
			_config["point"] = new Vector3(0, point.y);
		}
		
		public override void startWithUnit(Unit unit)
		{
			base.startWithUnit(unit);
			
			_stayTimeObj.onUpdateCall += createBullet;
		}
		
		public override void stop()
		{
			_stayTimeObj.onUpdateCall -= createBullet;
			
			base.stop();
		}
		
		protected override void playSkillStayAction()
		{
			base.playSkillStayAction();
			
			status = BuffSkill5Status.Stay;
		}
		
		protected override void updateSkillStay(float dt)
		{
			base.updateSkillStay(dt);
			
			updateAttack(dt);
			
			if (status == BuffSkill5Status.Stay)
			{
				_stayTimeObj.update(dt);
			}
			else if (status == BuffSkill5Status.Over)
			{
				if (_bulletDatas.Count == 0)
				{
					skillStatus = BuffSkillStatus.Over;
				}
			}
		}
		
		private void updateAttack(float dt)
		{
			bool anyDone = false;
			// Iterates a snapshot so the done entries can be removed in one pass afterwards.
			foreach (HeroBulletData bulletData in _bulletDatas.ToArray)
			{
				bulletData.update(dt);
				if (bulletData.isDone())
				{
					anyDone = true;
				}
			}
			if (anyDone)
			{
				_bulletDatas.RemoveAll((HeroBulletData x) => x.isDone());
			}
		}
		
		private void createBullet()
		{
			HeroBulletData bulletData = HeroBulletData.getBulletData(HeroBulletData.HeroBulletTypeDog);
			bulletData.listener = this;
			bulletData.loadConfig(DictionaryConvert.copy(_config));
			_bulletDatas.Add(bulletData);
			
			_currentCount++;
			if (_currentCount >= _count)
			{
				status = BuffSkill5Status.Over;
			}
			else
			{
				status = BuffSkill5Status.Stay;
			}
		}
		
		public void addAttackInstance(HeroAttackInstance instance)
		{
			Dictionary<string, object> bulletConfig = createBulletConfig(instance);
			unitMgr.createUnit(UnitGroup.Bullet, "HeroDogBullet", bulletConfig);
		}
		
		private Dictionary<string, object> createBulletConfig(HeroAttackInstance instance)
		{
			Vector3 bornVec = ObjectConvert.toVector3(_config["point"]);
			// The spawn point comes from the configured point, whose x was set to 0 in initialize.
			// The locus config computed from it is stored on the instance before the bullet config
			// is assembled.
			instance.locusConfig = instance.bulletData
											.updateLocusConfig(1f, ref bornVec, null);
			
			Dictionary<string, object> bulletConfig = instance.bulletData.config;
			bulletConfig["data"] = instance;
			bulletConfig["sourceUnit"] = unit;
			bulletConfig["spineKey"] = "RobotDog";
			bulletConfig["skillId"] = skillId;
			return bulletConfig;
		}
	}
}
