/*
 * Shared base for the OldDaddy skills that extends StageCounter's bullet creation.
 * createOtherBullet sends "crack" and "sunlight" keys to builders. Each builder copies the bullet
 * config, fills in point and property fields, and asks unitMgr for the units. Sunlight rays are
 * kept in _sunlights, so aim bullets can land on a live ray's stop point and subclasses can wait
 * for the rays to end. roundCreateBullet also plays the lightning sound once per call when any
 * created bullet is of type sunlight.
 */
namespace GamePlay
{
using System.Collections.Generic;
using UnityEngine;

public class OldDaddySkill : StageCounter
{
	/// <summary>
	/// Entries are never removed here, so every reader skips rays already marked waitingDelete.
	/// </summary>
	protected List<Unit> _sunlights;
	
	public OldDaddySkill()
	{
	}
	
	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);
		
		this._sunlights = new List<Unit>();
	}
	
	public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
	{
		if (key == "crack")
		{
			createCrackBullet(bulletObj);
		}
		
		if (key == "sunlight")
		{
			createSunlightBullet(bulletObj);
		}
	}
	
	void createCrackBullet(Dictionary<string, object> bulletObj)
	{
		// The copy receives the point and parent fields, so bulletObj itself is left unchanged.
		Dictionary<string, object> parameters = DictionaryConvert.copy(bulletObj);
		
		Boss boss = (Boss)unit;
		Unit enemy = boss.getCurrentEnemy();
		
		// The crack lands at the boss's current enemy position.
		parameters["point"] = enemy.position;
		
		parameters["parent"] = ShowTag.BattleBackAnimateNode;
		
		updateBulletProperty(parameters, "crack");
		
		this.unitMgr.createUnit(
			UnitGroup.Bullet,
			"OldDaddyCrackBullet",
			parameters
			);
	}
	
	private void createSunlightBullet(Dictionary<string, object> bulletObj)
	{
		var angles = DictionaryConvert.listValue(bulletObj, "angle");
		
		Vector3 point = getBonePointByOtherConfig();
		
		// Creates one ray per configured angle, all starting from the same bone point.
		for (var i = 0; i < angles.Count; i++)
		{
			Dictionary<string, object> parameters = DictionaryConvert.copy(bulletObj);
			parameters["point"] = point;
			parameters["bone"] = this._otherConfig["bone"];
			// Draws the ray just above the boss; the OldDaddySecondSkill effect sits at +2, above
			// the ray.
			parameters["zOrder"] = unit.node.zOrder + 1;
			float angle = ObjectConvert.toFloat(angles[i % angles.Count]) ;
			float radian = unit.getRadianByStraightUp(angle);
			parameters["radian"] = radian;
			updateBulletProperty(parameters, "sunlight");
			Unit ray = this.unitMgr.createUnit(
				UnitGroup.Bullet,
				"OldDaddySunlightBullet",
				parameters
				);
			
			_sunlights.Add(ray);
		}
	}
	
	public override void createAimBullet(Dictionary<string, object> bulletObj)
	{
		var points = new List<object>();
		foreach (Unit ray in _sunlights)
		{
			if (ray.waitingDelete)
			{
				continue;
			}
			
			// Rays that have not yet reported a stopPoint are skipped as targets.
			var stopPoint = ray.getOtherInfo("stopPoint");
			if (stopPoint == null)
			{
				continue;
			}

			points.Add(stopPoint);
		}
		
		Vector3 point = getBonePointByOtherConfig();
		
		// Aims at a randomly chosen live stop point, falling back to the bone point when there is
		// none. For example, three live rays give toWDRandomIndex(3).
		if (points.Count > 0)
		{
			point = ObjectConvert.toVector3(points[IntConvert.toWDRandomIndex(points.Count)], Vector3.zero);
		}

		Dictionary<string, object> parameters = DictionaryConvert.copy(bulletObj);
		parameters["point"] = point;
		updateBulletProperty(parameters, "aim");
		this.unitMgr.createUnit(
			UnitGroup.Bullet,
			"OldDaddyAimBullet",
			parameters
			);
	}
	
	public override void roundCreateBullet(List<object> bulletObjs, RoundObject roundObject)
	{
		base.roundCreateBullet(bulletObjs, roundObject);
		// The sound is keyed on the bullet's configured "type", unlike createOtherBullet, which
		// uses the key.
		var hasLightning = false; 
		foreach (string key in bulletObjs)
		{
			Dictionary<string, object> bulletObj = DictionaryConvert.dictionaryValue(
				DictionaryConvert.dictionaryValue(_config, "bullet"), key);
			string type = DictionaryConvert.stringValue(bulletObj, "type");
			if (type == "sunlight")
			{
				hasLightning = true;
			}
		}
		if (hasLightning)
		{
			this.soundManager.addSound("BossCounterOldDaddyLightning");
		}
	}
}

}
