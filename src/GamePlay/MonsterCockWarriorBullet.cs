/*
 * Straight-line monster bullet that only turns fixture updates on in Awake.
 */
namespace GamePlay {
    using UnityEngine;

    public class MonsterCockWarriorBullet : MonsterSLineBullet {
        public MonsterCockWarriorBullet() {
        }

        protected override void Awake() {
            base.Awake();

            this._needUpdateFixture = true;
        }
    }
}
