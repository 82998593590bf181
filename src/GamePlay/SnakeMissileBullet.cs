/*
 * A SnakeMissileBullet adds nothing to BossMissileSkeletonBullet.
 */
using UnityEngine;

namespace GamePlay
{
    public class SnakeMissileBullet : BossMissileSkeletonBullet
    {
    }
}
