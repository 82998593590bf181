/*
 * Builds one timer record per bullet stream from the parallel "cooldown", "angle" and "speed"
 * parameter lists. During the effect phase it fires a straight-line bullet from a stream whenever
 * that stream's timer reaches its cooldown. Each bullet starts at the monster's "shoot" bone, is
 * mirrored by the monster's horizontal facing, and carries the skill config with that stream's
 * speed and angle written in. The effect phase sets the skill delay from the "effectTime" entry of
 * the config's "stop" dictionary.
 */
using System.Collections.Generic;
using Mathf = UnityEngine.Mathf;
using Vector3 = UnityEngine.Vector3;
using Rect = UnityEngine.Rect;

namespace GamePlay
{
	public class MonsterSkill248 : MonsterToHeroSkill
	{
		/// <summary>
		/// One entry per stream, each keeping its own elapsed time across frames so that streams
		/// fire independently of one another.
		/// </summary>
		private ExtendList<MonsterSkill248BulletData> _cooldownDatas;

		private int currentCount;

		public MonsterSkill248()
		{
		}

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			this._cooldownDatas = new ExtendList<MonsterSkill248BulletData>();
			List<object> cooldowns = ObjectConvert.toObjectList(DictionaryConvert.objectValue<string, object>(parameters, "cooldown", null), null);
			List<object> angles = ObjectConvert.toObjectList(DictionaryConvert.objectValue<string, object>(parameters, "angle", null), null);
			List<object> speeds = ObjectConvert.toObjectList(DictionaryConvert.objectValue<string, object>(parameters, "speed", null), null);
			// The stream count is the longest list, and shorter lists reuse their last value: with
			// cooldowns [1, 2] and angles [30], stream 1 gets cooldown 2 and angle 30.
			int streamCount = Mathf.Max(Mathf.Max(cooldowns.Count, angles.Count), speeds.Count);
			for (int i = 0; i < streamCount; i++)
			{
				MonsterSkill248BulletData bulletData = new MonsterSkill248BulletData();
				bulletData.cooldown = ObjectConvert.toFloat(cooldowns[Mathf.Min(i, cooldowns.Count - 1)], 0f);
				bulletData.angle = ObjectConvert.toFloat(angles[Mathf.Min(i, angles.Count - 1)], 0f);
				bulletData.speed = ObjectConvert.toFloat(speeds[Mathf.Min(i, speeds.Count - 1)], 0f);
				this._cooldownDatas.Add(bulletData);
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
			// Each stream adds dt on its own and fires once when it reaches its cooldown, then
			// restarts from zero, so any overshoot past the cooldown is dropped and a cooldown of
			// 0 fires on every update.
			foreach (MonsterSkill248BulletData bulletData in this._cooldownDatas.ToArray)
			{
				bulletData.elapsed += dt;
				if (bulletData.elapsed >= bulletData.cooldown)
				{
					this.createBullet(bulletData);
					bulletData.elapsed = 0f;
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
			Vector3 point = this.bulletFollowPoint();
			float angle = data.angle;
			Monster monster = (Monster)this.unit;
			// Facing right (positive scaleX) negates the configured angle, and facing left mirrors
			// it as 180 plus the angle: an angle of 30 gives -30 degrees facing right and 210
			// facing left, before conversion to radians for "targetRadian".
			if (monster.node.scaleX > 0f)
			{
				angle = -angle;
			}
			else
			{
				angle = 180f + angle;
			}
			Dictionary<string, object> bulletConfig = DictionaryConvert.copy<string, object>(this._config);
			bulletConfig["speed"] = data.speed;
			bulletConfig["point"] = point;
			bulletConfig["sourceUnit"] = this.unit;
			bulletConfig["skillId"] = this.skillId;
			bulletConfig["spineKey"] = "eft_ammo_1";
			bulletConfig["track"] = "ammo1";
			bulletConfig["loop"] = true;
			bulletConfig["collisionBox"] = DataUtils.bulletNormalCollisionBox1;
			bulletConfig["deleteAnimate"] = this.deleteAnimationName();
			bulletConfig["deleteAnimeType"] = BulletDeleteAnimeType.Valid;
			bulletConfig["targetRadian"] = FloatConvert.toRadian(angle);
			base.unitMgr.createUnit(UnitGroup.Bullet, "MonsterSLineBullet", bulletConfig, -1);
			this.soundManager.addSound("MonsterCounterFish");
		}

		/// <summary>
		/// Returns a fixed impact animation name and increments currentCount once for each bullet
		/// created.
		/// </summary>
		private string deleteAnimationName()
		{
			string result = "eft_impact_1.impact1";
			this.currentCount++;
			return result;
		}
	}
}
