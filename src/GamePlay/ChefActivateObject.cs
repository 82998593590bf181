/*
 * Holds a delay together with a Spine skeleton animation and one of its bones.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

namespace GamePlay
{
    internal class ChefActivateObject
    {
        public float delay;
        public SkeletonAnimation sa;
        public Spine.Bone bone;

        public ChefActivateObject() {
        }
    }
}
