/*
 * Serializable pair of a particle type and its particle system, registered with ResourceMananger
 * by Resource.Awake.
 */
using UnityEngine;

[System.Serializable]
public class ReParticle
{
    public GameEnum.ParticleType ParticleType;
    public ParticleSystem Particle;

    public ReParticle(GameEnum.ParticleType particleType, ParticleSystem particle = null)
    {
        ParticleType = particleType;
        Particle = particle;
    }
}
