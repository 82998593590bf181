// Stands in for the Particle Scaler asset. Scaling by transform scales the particle object's
// transform (its children follow). The engine stand-in's particle systems simulate no sizes or
// speeds, so scaling their values has nothing to change.
using GamePlay;
using UnityEngine;

public static class ParticleScaler
{
    public static void Scale(ParticleSystem particles, float scale, bool includeChildren, ParticleScalerOptions options)
    {
    }

    public static void ScaleByTransform(ParticleSystem particles, float scale, bool includeChildren)
    {
        particles.transform.localScale = particles.transform.localScale * scale;
    }
}
