/*
 * A hall boss whose transform runs a VikingTransform chase with the transform animation.
 */
using UnityEngine;

namespace GamePlay
{
    public class Viking : HallBoss
    {
        public override void triggerTransform()
        {
            triggerChase("VikingTransform", false, "transform", CommonDefine.Transform);
        }
    }
}
