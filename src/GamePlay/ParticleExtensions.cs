/*
 * Extension methods let a ParticleSystem be scaled in one call by forwarding to ParticleScaler. An
 * options class holds four flags that all default to true.
 */
using UnityEngine;

namespace GamePlay
{
    public static class ParticleExtensions
    {
        /// <summary>
        /// 粒子缩放
        /// </summary>
        /// <param name="particles">粒子系统</param>
        /// <param name="scale">大小</param>
        /// <param name="includeChildren">是否包含子系统</param>
        public static void Scale(this ParticleSystem particles, float scale, bool includeChildren = true)
        {
            // Passes null options, and child systems are included unless the caller says
            // otherwise.
            ParticleScaler.Scale(particles, scale, includeChildren, null);
        }

        public static void ScaleByTransform(this ParticleSystem particles, float scale, bool includeChildren = true)
        {
            ParticleScaler.ScaleByTransform(particles, scale, includeChildren);
        }
    }

    public class ParticleScalerOptions
    {
        public bool shape = true;
        public bool velocity = true;
        public bool clampVelocity = true;
        public bool force = true;
    }
}
