/*
 * A hall boss that starts an interval skill for its display on creation, removes that display's
 * node on deletion, and picks stage-specific transform actions.
 */
using UnityEngine;
using Spine.Unity;

namespace GamePlay
{
    public class TheSingerBoss : HallBoss
    {
        protected override void createExtraParts()
        {
            base.createExtraParts();
            triggerSkillInterval("TheSingerDisplay", CommonDefine.TheSingerDisplay);
        }

        protected override void deleteExtraParts()
        {
            // The display node is kept in otherData and may be absent, so it is removed only when
            // set.
            var sa = otherData.TheSingerDisplayRectNode;
            if (sa != null)
            {
                sa.removeFromParent();
            }
            
            base.deleteExtraParts();
        }

        public override string getTransformChaseNextAction()
        {
            // Stage 1 gives TheSinger1Transform, stage 2 gives TheSinger2Transform, and any other
            // stage the generic Transform.
            if (stage == 1)
            {
                return BossAction.TheSinger1Transform;
            }
            if (stage == 2)
            {
                return BossAction.TheSinger2Transform;
            }
            return BossAction.Transform;
        }

        void triggerTheSinger1Transform()
        {
            triggerChase("TheSinger1Transform", false, "transform", CommonDefine.Transform);
        }

        void triggerTheSinger2Transform()
        {
            triggerChase("TheSinger2Transform", false, "transform", CommonDefine.Transform);
        }
    }
}
