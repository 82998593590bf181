/*
 * Common base for the frog boss skills. It styles shot and homing bullets, with the shot spine
 * depending on rage, and handles "call" bullets by spawning a group of enemies. createCall reads
 * the wave's extra config, copies each enemy entry and places its activation at the firing bone.
 * It points any chase entries at the bone plus the bullet's location offset, marks rage, scales
 * health to the boss's, and hands the config to the rule manager to create the bosses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GamePlay;

namespace GamePlay
{
	public class FrogSkill : StageCounter
	{
		public FrogSkill()
		{
		}
		
		/// <summary>
		/// Only the "call" key is handled; other keys create nothing.
		/// </summary>
		public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
		{
			if (key == "call")
			{
				createCall(bulletObj);
			}
		}
		
		public override void updateShotBulletProperty(Dictionary<string, object> parameters)
		{
			parameters["nodeFixAngle"] = 0;
			parameters["bodyFixRadian"] = 0;
			// Rage switches the shot bullet's spine; both variants loop the "ammo1" track.
			parameters["spineKey"] = (this.unit as Boss).isRage ? "eft_ammo_149" : "eft_ammo_68";
			parameters["track"] = "ammo1";
			parameters["loop"] = true;
		}
		
		public override void updateHomingBulletProperty(Dictionary<string, object> parameters)
		{
			parameters["nodeFixAngle"] = 0;
			parameters["bodyFixRadian"] = 0;
			parameters["animate"] = new Dictionary<string, object>() { { "name", "ui://BattleOther/BossFrog1" } };
			parameters["className"] = "FrogHomingBullet";
		}
		
		private void createCall(Dictionary<string, object> bulletObj)
		{
			Boss boss = this.unit as Boss;
			// Both points are converted with toDP before use, so the later sums are in the same
			// units.
			Vector3 bonePoint = Vector3Convert.toDP(getBonePointByOtherConfig());
			Vector3 point = Vector3Convert.toDP(unit.getRoomLocationVec(bulletObj.dictionaryValue("location"), false));
			BattleData battleData = this.battleData;
			string waveId = bulletObj.stringValue("waveId");
			Dictionary<string, object> extraConfig = battleData.bossTeamData.getExtraConfig(waveId);
			// A wave with no extra config spawns nothing.
			if (extraConfig == null)
			{
				return;
			}
			List<Dictionary<string, object>> enemys = extraConfig.listValue<Dictionary<string, object>>("enemy", null);
			int len = enemys.Count;
			List<Dictionary<string, object>> _enemyArray = new List<Dictionary<string, object>>();
			for (int i = 0; i < len; i++)
			{
				// Each enemy entry and each nested dictionary that is changed below is copied
				// before it is written.
				Dictionary<string, object> enemy = enemys.dictionaryValue(i).copy();
				_enemyArray.Add(enemy);
				float x = bonePoint.x;
				float y = bonePoint.y;
				Dictionary<string, object> activate = enemy.dictionaryValue("activate");
				activate = activate != null ? activate.copy() : new Dictionary<string, object>();
				activate["location"] = new Dictionary<string, object>() { { "x", x }, { "y", y } };
				enemy["activate"] = activate;
				BossUnitData unitData = (enemy["unitData"] as BossUnitData).copy() as BossUnitData;
				// The unit data is copied and given an activation object built from the entry
				// after its location has been set to the bone point.
				unitData.activateObj = new BossActivateObject(enemy);
				enemy["unitData"] = unitData;
				// Iterates over a copy because enemy[key] is reassigned inside the loop, and
				// changing a Dictionary while enumerating it throws.
				foreach (KeyValuePair<string, object> element in enemy.copy())
				{
					string key = element.Key;
					if (key.Contains("eaveChase"))
					{
						object value = element.Value;
						if (value is List<object>)
						{
							List<object> chaseConfig = value.toList().copy();
							Dictionary<string, object> chaseElement = chaseConfig[0].toDictionary().copy();
							chaseConfig[0] = chaseElement;
							// Only the first chase step is retargeted, to the bone point plus the
							// bullet's location offset: a bone at (100, 50) and a location of (30,
							// -20) give (130, 30).
							chaseElement["targetLocation"] = new Dictionary<string, object>() { { "x", x + point.x }, { "y", y + point.y } };
							enemy[key] = chaseConfig;
						}
					}
				}
				Dictionary<string, object> basic = enemy.dictionaryValue("basic");
				basic = basic != null ? basic.copy() : new Dictionary<string, object>();
				basic["rage"] = boss.isRage;
				enemy["basic"] = basic;
			}
			// Replaces the config's enemy list with the adjusted copies before it is passed to
			// createBoss.
			extraConfig["enemy"] = _enemyArray;
			foreach (Dictionary<string, object> enemyConfig in _enemyArray)
			{
				BossUnitData unitData = enemyConfig["unitData"] as BossUnitData;
				// Each spawned enemy's health is set from the boss's current health rate.
				unitData.updateHealthByRate(boss.unitData.healthRate);
			}
			Dictionary<string, object> skillParams = new Dictionary<string, object>(){ { "config", extraConfig } };
			ruleMgr.createBoss(skillParams);
		}
	}
}
