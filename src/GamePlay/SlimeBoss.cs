/*
 * A hall boss tied to a SlimeSplitBoss kept in its other info: the split part is marked for
 * deletion when this boss's lives reach zero after damage, or when this boss's extra parts are
 * deleted, and transform chases branch by stage.
 */
using UnityEngine;

namespace GamePlay
{
    public class SlimeBoss : HallBoss
    {
        public override void bossDamage(Contact contact)
        {
            base.bossDamage(contact);
            // Only a hit that leaves lives at zero removes the split part.
            if (!FloatConvert.isZero(currentLives))
            {
                return;
            }
            SlimeSplitBoss slimeSplitBoss = getOtherInfo(SlimeTransform.SlimeSplitBossRef) as SlimeSplitBoss;
            if (slimeSplitBoss != null)
            {
                slimeSplitBoss.deleteLater = true;
            }
        }

        protected override void deleteExtraParts()
        {
            SlimeSplitBoss slimeSplitBoss = getOtherInfo(SlimeTransform.SlimeSplitBossRef) as SlimeSplitBoss;
            if (slimeSplitBoss != null)
            {
                slimeSplitBoss.deleteLater = true;
            }
            base.deleteExtraParts();
        }

        public override string getTransformChaseNextAction()
        {
            // Stages 1 and 2 get their own transform actions, and any other stage uses the generic
            // Transform.
            if (stage == 1)
            {
                return BossAction.Slime1Transform;
            }
            if (stage == 2)
            {
                return BossAction.Slime2Transform;
            }
            return BossAction.Transform;
        }

        void triggerSlime1Transform()
        {
            triggerChase("Slime1Transform", false, "transform", CommonDefine.Transform);
        }

        void triggerSlime2Transform()
        {
            triggerChase("Slime2Transform", false, "transform", CommonDefine.Transform);
        }
    }
}
