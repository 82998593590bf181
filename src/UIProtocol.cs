/*
 * Gathers preset combinations of SceneUIShowState and ResourceReloadOption values built with
 * bitwise OR, plus string labels for resource locations. All fields are static readonly, so none
 * can be reassigned after the class is initialized.
 */
using UnityEngine;

public class UIProtocol {

	public static readonly SceneUIShowState kDefaultShowState 	 = SceneUIShowState.None;
	/// <summary>
	/// kShowAllState and SceneUIShowSideAndTop are built from the same four corner values, so they
	/// hold equal values and compare equal.
	/// </summary>
	public static readonly SceneUIShowState kShowAllState  		 = SceneUIShowState.CornerLeftTop | SceneUIShowState.CornerRightTop | SceneUIShowState.CornerLeftBottom | SceneUIShowState.CornerRightBottom;
	public static readonly SceneUIShowState SceneUIShowSideAndTop  = SceneUIShowState.CornerLeftTop | SceneUIShowState.CornerRightTop | SceneUIShowState.CornerLeftBottom | SceneUIShowState.CornerRightBottom;

	/// <summary>
	/// ResourceReloadDefault, ResourceReloadNoAvatar and ResourceReloadAreaMap are the same
	/// Resource, Gold and Diamond combination; ResourceReloadResource uses none of those three.
	/// </summary>
	public static readonly ResourceReloadOption ResourceReloadDefault   = ResourceReloadOption.Resource | ResourceReloadOption.Gold | ResourceReloadOption.Diamond;	
	public static readonly ResourceReloadOption ResourceReloadResource  = ResourceReloadOption.Role | ResourceReloadOption.Hero | ResourceReloadOption.TimeItem;
	public static readonly ResourceReloadOption ResourceReloadNoAvatar  = ResourceReloadOption.Resource | ResourceReloadOption.Gold | ResourceReloadOption.Diamond;
	/// <summary>
	/// ResourceReloadOnly, ResourceReloadOnlyRevenge and ResourceReloadShipDash each hold a single
	/// option rather than a combination.
	/// </summary>
	public static readonly ResourceReloadOption ResourceReloadOnly  	= ResourceReloadOption.Gold;
	public static readonly ResourceReloadOption ResourceReloadOnlyRevenge  	= ResourceReloadOption.HonourPoint;
	public static readonly ResourceReloadOption ResourceReloadShop  	= ResourceReloadOption.Gold | ResourceReloadOption.Diamond | ResourceReloadOption.HonourPoint;
	/// <summary>
	/// The honour shop preset is the shop preset above with PveBaseScore added.
	/// </summary>
	public static readonly ResourceReloadOption ResourceReloadHonourShop = ResourceReloadOption.Gold | ResourceReloadOption.Diamond | ResourceReloadOption.HonourPoint | ResourceReloadOption.PveBaseScore;
	public static readonly ResourceReloadOption ResourceReloadOnlyShipAttack = ResourceReloadOption.Gold | ResourceReloadOption.ShipAttack;
	public static readonly ResourceReloadOption ResourceReloadAreaMap  = ResourceReloadOption.Resource | ResourceReloadOption.Gold | ResourceReloadOption.Diamond;
	public static readonly ResourceReloadOption ResourceReloadShipDash  = ResourceReloadOption.DashEnter;

	/// <summary>
	/// Unlike the option presets, these are plain strings with no shared bits, and all five values
	/// are distinct.
	/// </summary>
	public static readonly string ResourceLocationTypeLeft 		 = "left";
	public static readonly string ResourceLocationTypeMiddle 	 = "middle";
	public static readonly string ResourceLocationTypeRight		 = "right";
	public static readonly string ResourceLocationTypeAreaMap 	 = "areaMap"; 		// 地图
	public static readonly string ResourceLocationTypeSpaceShip  = "spaceShip"; 	// 飞船
}
