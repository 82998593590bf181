/*
 * UI_VIPNode subclass whose Dispose and ConstructFromResource overrides only defer to the base
 * class.
 */
using UnityEngine;

namespace Desc_Icon
{
    public class VIPNode : UI_VIPNode
    {

        private Spine.Unity.SkeletonAnimation _saNode;

        public VIPNode()
        {

        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
        }
    }
}
