/*
 * A node that only stores a public percentage value.
 */
using UnityEngine;

namespace GamePlay
{
    public class CCProgressNode : CCNode
    {
        public float percentage;
    }
}
