/*
 * Plain data holder for one bullet's timing, angle and speed values, with no behaviour.
 */
using UnityEngine;

namespace GamePlay
{
	internal class MonsterSkill248BulletData {
		internal float cooldown;
		internal float elapsed;
		internal float angle;
		internal float speed;
	}
}
