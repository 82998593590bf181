using System.Collections.Generic;
using Mathf = UnityEngine.Mathf;
using Vector3 = UnityEngine.Vector3;
using Rect = UnityEngine.Rect;

namespace GamePlay
{
	/// <summary>
	/// Fires several independent bullet streams during the effect phase, each with its own
	/// cooldown, angle and speed.
	/// </summary>
	public class MonsterSkill248 : MonsterToHeroSkill
	{
		private ExtendList<MonsterSkill248BulletData> _cooldownDatas;

		private int currentCount;

		public MonsterSkill248()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			this._cooldownDatas = new ExtendList<MonsterSkill248BulletData>();
			List<object> list = ObjectConvert.toObjectList(DictionaryConvert.objectValue<string, object>(parameters, "cooldown", null), null);
			List<object> list2 = ObjectConvert.toObjectList(DictionaryConvert.objectValue<string, object>(parameters, "angle", null), null);
			List<object> list3 = ObjectConvert.toObjectList(DictionaryConvert.objectValue<string, object>(parameters, "speed", null), null);
			// The stream count is the longest of the three lists; shorter lists reuse their last
			// entry, so cooldown [1, 2] with angle [10, 20, 30] gives three streams with cooldowns
			// 1, 2, 2. An empty list would make the index negative.
			int num = Mathf.Max(Mathf.Max(list.Count, list2.Count), list3.Count);
			for (int i = 0; i < num; i++)
			{
				MonsterSkill248BulletData monsterSkill248BulletData = new MonsterSkill248BulletData();
				monsterSkill248BulletData.cooldown = ObjectConvert.toFloat(list[Mathf.Min(i, list.Count - 1)], 0f);
				monsterSkill248BulletData.angle = ObjectConvert.toFloat(list2[Mathf.Min(i, list2.Count - 1)], 0f);
				monsterSkill248BulletData.speed = ObjectConvert.toFloat(list3[Mathf.Min(i, list3.Count - 1)], 0f);
				this._cooldownDatas.Add(monsterSkill248BulletData);
			}
		}

		protected override void playAnimateAction()
		{
			this._effectDelay = 0f;
		}

		protected override void playEffectAction()
		{
			Monster monster = (Monster)this.unit;
			monster.track = MonsterTrack.PetSkill1;
			this._skillDelay = DictionaryConvert.floatValue<string, object>(DictionaryConvert.dictionaryValue<string, object>(this._config, "stop", null), "effectTime", 0f);
		}

		protected override void updateEffect(float dt)
		{
			base.updateEffect(dt);
			// Every stream advances on the same frame time, and at most one bullet per stream
			// fires per frame even when dt spans several cooldowns.
			foreach (MonsterSkill248BulletData current in this._cooldownDatas.ToArray)
			{
				current.elapsed += dt;
				if (current.elapsed >= current.cooldown)
				{
					this.createBullet(current);
					// Reset to zero rather than subtracting the cooldown, so any overshoot is
					// dropped and the real interval drifts a little past the cooldown.
					current.elapsed = 0f;
				}
			}
		}

		private Vector3 bulletFollowPoint()
		{
			Monster monster = (Monster)this.unit;
			return monster.sa.getBonePosition(monster.baseNode, "shoot");
		}

		private void createBullet(MonsterSkill248BulletData data)
		{
			Vector3 vector = this.bulletFollowPoint();
			float angle = data.angle;
			Monster monster = (Monster)this.unit;
			// Facing right negates the angle. Facing left mirrors it about 180 degrees, so an
			// angle of 30 becomes -30 facing right and 210 facing left.
			if (monster.node.scaleX > 0f)
			{
				angle = -angle;
			}
			else
			{
				angle = 180f + angle;
			}
			// The config is copied so per-bullet keys are not written back into the shared skill
			// config.
			Dictionary<string, object> dictionary = DictionaryConvert.copy<string, object>(this._config);
			dictionary["speed"] = data.speed;
			dictionary["point"] = vector;
			dictionary["sourceUnit"] = this.unit;
			dictionary["skillId"] = this.skillId;
			dictionary["spineKey"] = "eft_ammo_1";
			dictionary["track"] = "ammo1";
			dictionary["loop"] = true;
			dictionary["collisionBox"] = DataUtils.bulletNormalCollisionBox1;
			dictionary["deleteAnimate"] = this.deleteAnimationName();
			dictionary["deleteAnimeType"] = BulletDeleteAnimeType.Valid;
			dictionary["targetRadian"] = FloatConvert.toRadian(angle);
			base.unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", dictionary, -1);
			this.soundManager.addSound("MonsterCounterFish");
		}

		private string deleteAnimationName()
		{
			// Always returns the same animation name; the counter only records how many bullets
			// were made.
			string result = "eft_impact_1.impact1";
			this.currentCount++;
			return result;
		}
	}
}
