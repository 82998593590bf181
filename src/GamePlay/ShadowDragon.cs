/*
 * A hall boss that maps its four chase phases, prepare, transform chase, transform and
 * retransform, to chase actions under its own name, each with the matching animation key, false
 * and CommonDefine.Transform.
 */
using UnityEngine;

namespace GamePlay
{
    public class ShadowDragon : HallBoss
    {
        public override void triggerPrepareChase()
        {
            triggerChase("ShadowDragonPrepareChase", false, "prepareChase", CommonDefine.Transform);
        }

        public override void triggerTransformChase()
        {
            triggerChase("ShadowDragonTransformChase", false, "transformChase", CommonDefine.Transform);
        }

        public override void triggerTransform()
        {
            triggerChase("ShadowDragonTransform", false, "transform", CommonDefine.Transform);
        }

        public override void triggerRetransform()
        {
            triggerChase("ShadowDragonRetransform", false, "retransform", CommonDefine.Transform);
        }
    }
}
