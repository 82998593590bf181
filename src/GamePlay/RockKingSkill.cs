/*
 * Base for the RockKing staves. createOtherBullet routes the bullet keys "cycleMissile",
 * "zoneControl" and "call" to their creators; any other key does nothing. The base cycleMissile
 * creator is empty, so subclasses supply it. Zone-control bullets start at the bone point from the
 * other config. Summoned minions are collected in _minions and _minionCount, which subclasses
 * read.
 */
namespace GamePlay
{
	using System.Collections.Generic;
	using UnityEngine;

	public class RockKingSkill : StageCounter
	{
		/// <summary>
		/// Units summoned by "call". Created in initialize, so initialize must run before any call.
		/// </summary>
		protected List<Unit> _minions;

		protected int _minionCount;

		/// <summary>
		/// Becomes true after the first zone-control bullet and is not reset in this class.
		/// </summary>
		private bool createCounterSfx;

		public override void initialize(Dictionary<string, object> parameters)
		{
			base.initialize(parameters);
			this._minions = new List<Unit>();
		}

		public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
		{
			if (key == "cycleMissile")
			{
				this.createCycleBullet(bulletObj);
			}
			else if (key == "zoneControl")
			{
				this.createZoneControlBullet(bulletObj);
			}
			else if (key == "call")
			{
				this.createCall(bulletObj);
			}
		}

		protected virtual void createCycleBullet(Dictionary<string, object> bulletObj)
		{
		}

		protected virtual void createZoneControlBullet(Dictionary<string, object> bulletObj)
		{
			Vector3 bonePointByOtherConfig = this.getBonePointByOtherConfig();
			Dictionary<string, object> parameters = DictionaryConvert.copy(bulletObj);
			parameters["point"] = bonePointByOtherConfig;
			this.updateBulletProperty(parameters, "zoneControl");
			// With an "x" entry, the bullet heads for that position (x after toMP, y from the bone
			// point). Without one, it targets the enemy, starting in the direction the unit faces.
			if (parameters.ContainsKey("x"))
			{
				parameters["targetVec"] = new Vector3(FloatConvert.toMP(ObjectConvert.toFloat(parameters["x"], 0f)), bonePointByOtherConfig.y);
				parameters["target"] = "position";
			}
			else
			{
				parameters["targetRadian"] = (this.unit.node.scaleX <= 0f) ? FC.PI : 0f;
				parameters["target"] = "enemy";
			}
			if (!this.createCounterSfx)
			{
				parameters["soundName"] = "BossCounterRockingZoneControl";
				this.createCounterSfx = true;
			}
			this.unitMgr.createUnit(UnitGroup.Bullet, "RockKingZoneControlBullet", parameters, -1);
		}

		private void createCall(Dictionary<string, object> bulletObj)
		{
			// Passes the count by ref, so the inherited createCall can update _minionCount along
			// with the list.
			this.createCall(bulletObj, ref this._minionCount, this._minions);
		}
	}
}
