/*
 * Adds nothing to MonsterBullet; all of its behaviour comes from the base class.
 */
namespace GamePlay {
    using UnityEngine;

    public class MonsterSlashBullet : MonsterBullet {
    }
}
