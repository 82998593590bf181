/*
 * Holds one bullet stream's cooldown, running elapsed time, angle and speed as plain fields that
 * start at zero.
 */
namespace GamePlay
{
	internal class MonsterSkill281BulletData
	{
		internal float cooldown;

		internal float elapsed;

		internal float angle;

		internal float speed;

		public MonsterSkill281BulletData()
		{
		}
	}
}
