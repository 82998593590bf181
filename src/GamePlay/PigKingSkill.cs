/*
 * Shared base for the PigKing skills. createOtherBullet builds parabola bullets from the skill's
 * bone point and hands "call" keys to the inherited createCall overload. That overload receives
 * _minionCount by reference together with the _minions list. Shot bullets are created with zero
 * angle adjustments and the PigKingShotBullet class.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
/// <summary>
/// 猪王技能.
/// </summary>
public class PigKingSkill : StageCounter
{
	/// <summary>
	/// Summoned units; subclasses prune them by waitingDelete.
	/// </summary>
	protected List<Unit> _minions;
	
	/// <summary>
	/// Passed by reference to createCall. PigKingThirdSkill subtracts from it as minions are
	/// removed.
	/// </summary>
	protected int _minionCount;
	
	public PigKingSkill()
	{
	}
	
	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);
		
		this._minions = new List<Unit>();
	}
	
	public override void createOtherBullet(Dictionary<string, object> bulletObj, string key)
	{
		if (key == "parabola")
		{
			createParabolaBullet(bulletObj);
		}
		else if (key == "call")
		{
			createCall(bulletObj);
		}
	}
	
	public override void updateShotBulletProperty(Dictionary<string, object> parameters)
	{
		// Zeroes the node angle and body radian adjustments so the shot bullet is not rotated.
		parameters["nodeFixAngle"] = 0;
		parameters["bodyFixRadian"] = 0;
		parameters["className"] = "PigKingShotBullet";
	}
	
	private void createParabolaBullet(Dictionary<string, object> bulletObj)
	{
		var point = getBonePointByOtherConfig();

		Dictionary<string, object> parameters = DictionaryConvert.copy(bulletObj);
		parameters["nodeFixAngle"] = 0;
		parameters["bodyFixRadian"] = 0;
		parameters["point"] = point;
		updateBulletProperty(parameters, "parabola");
		this.unitMgr.createUnit(
			UnitGroup.Bullet,
			"PigKingParabolaBullet",
			parameters
			);
	}
	
	private void createCall(Dictionary<string, object> bulletObj)
	{
		createCall(bulletObj, ref this._minionCount, this._minions);
	}
}

}
