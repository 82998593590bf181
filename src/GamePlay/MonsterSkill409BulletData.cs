/*
 * Plain holder of a bullet emitter's cooldown, elapsed time, count and speed.
 */
using Spine;
using UnityEngine;

namespace GamePlay
{
    internal class MonsterSkill409BulletData
    {
        internal float cooldown;
        internal float elapsed;
        internal int count;
        internal float speed;
    }
}
