/*
 * A variant of SnakeBurstPBullet whose mask type always reads BgLessEnemy and which is created at
 * one tenth scale.
 */
using UnityEngine;

namespace GamePlay
{
    public class SnakeBackBurstPBullet : SnakeBurstPBullet
    {
        public override BulletMaskType maskType
        {
            // Whatever is set, the getter reports BgLessEnemy; the setter still stores the value
            // in the base.
            get { return BulletMaskType.BgLessEnemy; }
            set { base.maskType = value; }
        }

        protected override void createExtraParts()
        {//override
            base.createExtraParts();
            node.scale = 0.1f;
        }

        private void moveRate(float rate)
        {
            node.scale = 0.9f * rate + 0.1f;
        }
    }
}
