/*
 * Plain field container for one spaceship reward entry, with no behaviour; callers fill and read
 * its fields directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpaceShipRewardData {

	public int id;
	public int spaceShipId;
	public int order;
	public int rewardId;
	public bool claimed;

	public bool unlock;

	public int index;
	public int currentIndex;
	public bool bigReward;

	public Dictionary<string, object> unlockConfig;
}
